/*
 * Typed entry points to the base switch: a Scenes value loads the scene of the same name, and only
 * BLOCK skips the fade.
 */
using OBTAVEL.Basement;
using OBTAVEL.SceneManagement;

namespace OBTAVEL
{
    public abstract class SceneLoader : SceneLoaderBase
    {
        public static void SwitchToScene(Scenes scene)
        {
            SwitchToScene(scene, TransitionMethod.FADE);
        }

        public static void SwitchToScene(Scenes scene, TransitionMethod method)
        {
            Switch(scene.ToString(), method != TransitionMethod.BLOCK);
        }
    }
}
