using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace OBTAVEL
{
    // Marks a public static method the framework runs once at start.
    [AttributeUsage(AttributeTargets.Method)]
    public class AwakeStatic : Attribute
    {
        private static readonly HashSet<Type> done = new HashSet<Type>();

        // The static awake of this type has run (so a base does not register another instance).
        public static void Done(Type type)
        {
            done.Add(type);
        }

        // One instance of the deepest concrete subclass of baseType (or baseType itself), unless Done was called for
        // baseType or a subclass; null then. The type is marked done.
        internal static object CreateDefault(Type baseType)
        {
            if (done.Any(baseType.IsAssignableFrom))
            {
                return null;
            }
            Type type = baseType.Assembly.GetTypes()
                .Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract)
                .OrderByDescending(Depth).ThenBy(t => t.FullName).First();
            Done(type);
            return Activator.CreateInstance(type);
        }

        // Runs every [AwakeStatic] method, subclasses first, so their own awake can call Done before the base looks.
        internal static void RunAll(Assembly assembly)
        {
            done.Clear();
            MethodInfo[] methods = assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.IsDefined(typeof(AwakeStatic), false))
                .OrderByDescending(m => Depth(m.DeclaringType)).ThenBy(m => m.DeclaringType.FullName)
                .ToArray();
            foreach (MethodInfo m in methods)
            {
                m.Invoke(null, null);
            }
        }

        private static int Depth(Type t)
        {
            int depth = 0;
            for (; t != null; t = t.BaseType)
            {
                depth++;
            }
            return depth;
        }
    }
}
