// Stand-in for Unity's engine: scenes, built by the host's builders and loaded at the end of a frame.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    // A scene load in progress: progress rises over a few frames and holds at 0.9 while
    // allowSceneActivation is false.
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal World.SceneData data;
        public int buildIndex { get { return data != null ? data.buildIndex : -1; } }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { data = World.active }; }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            World.RequestLoad(sceneBuildIndex, mode, null);
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            World.RequestLoad(sceneBuildIndex, mode, op);
            return op;
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(scene, mode); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
