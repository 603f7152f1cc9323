// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager and AsyncOperation: a scene is the builder the host
// registered under its name (Engine.RegisterScene); loading destroys what DontDestroyOnLoad doesn't keep.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly string sceneName;

        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        internal AsyncOperation(string sceneName)
        {
            this.sceneName = sceneName;
            Engine.loads.Add(this);
        }

        // Called at each frame's start: loading takes three frames and holds at 0.9 until activation is allowed,
        // then the scene is loaded; operations queue one after another.
        internal static void Progress()
        {
            if (Engine.loads.Count == 0) return;
            var op = Engine.loads[0];
            op.progress = Math.Min(0.9f, op.progress + 0.3f);
            if (op.progress < 0.9f || !op.allowSceneActivation) return;
            Engine.loads.RemoveAt(0);
            Engine.LoadNow(op.sceneName);
            op.progress = 1f;
            op.isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => new AsyncOperation(sceneName);
    }
}
