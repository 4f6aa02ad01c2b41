/*
 * A dictionary keyed by BufferVars holds values of any type for the whole process. SetVar
 * overwrites, GetVar hands back a value only when it has the requested type, and Clear empties
 * everything when the runtime initializes.
 */
using System.Collections.Generic;

using UnityEngine;

namespace OBTAVEL
{
    /// Values handed from scene to scene during one run of the game.
    public static class BufferManager
    {
        static readonly Dictionary<BufferVars, object> vars = new Dictionary<BufferVars, object>();

        public static void SetVar<T>(BufferVars key, T value)
        {
            vars[key] = value;
        }

        public static T GetVar<T>(BufferVars key, T defaultValue = default)
        {
            object value;
            // A value of another type, such as an int read as float, or a stored null, gives
            // defaultValue instead of throwing.
            return vars.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static void RemoveVar(BufferVars key)
        {
            vars.Remove(key);
        }

        [RuntimeInitializeOnLoadMethod]
        static void Clear()
        {
            vars.Clear();
        }
    }

    public enum BufferVars
    {
        difficulty,
        isFirstMinigameCompleted,
        isSecondMinigameCompleted,
        isThirdMinigameCompleted,
        isLizaWinner,
        runnerEnd,
    }
}
