// Stand-in of UnityEngine.SceneManagement: an additive LoadScene makes a named empty scene and raises sceneLoaded.
// Not the real engine; no scene files exist here.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }

        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Single mode throws in this stub; Unity would unload the open scenes and load this
            // one.
            if (mode != LoadSceneMode.Additive) throw new NotSupportedException("The stand-in loads scenes additively only.");
            var scene = new Scene(sceneName);
            // The listeners run inside this call, while in Unity the load completes and
            // sceneLoaded is raised in a later frame.
            Action<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null) return;
            // Like Unity, a listener's exception is logged and the other listeners still run.
            foreach (Action<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(scene, mode);
                }
                catch (Exception e)
                {
                    PlayerLoop.Report(e);
                }
            }
        }

        // Forgets the listeners of an earlier scene; PlayerLoop.Reset calls it.
        internal static void Reset() { sceneLoaded = null; }
    }
}
