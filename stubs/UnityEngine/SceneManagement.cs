// Stand-in for Unity: scenes the host registers (build index, name, build action), loaded at the end of a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        // While false, the load stops at progress 0.9; set true, the scene loads at the end of the frame.
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static Scene active = new Scene { name = "", buildIndex = -1 };

        public static AsyncOperation LoadSceneAsync(string sceneName) =>
            LoadSceneAsync(scenes.Where(s => s.Value.name == sceneName).Select(s => s.Key).DefaultIfEmpty(-1).First(), sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, "#" + sceneBuildIndex);

        static AsyncOperation LoadSceneAsync(int index, string label)
        {
            var op = new AsyncOperation { sceneIndex = index };
            if (scenes.ContainsKey(index)) loads.Add(op);
            else Debug.LogError($"Scene '{label}' couldn't be loaded because it has not been added to the build settings");
            // A scene that is not registered still gets an operation in this stub, one that never
            // completes; Unity gives null.
            return op;
        }

        // End of frame: loads queued scenes in order; one held by allowSceneActivation == false waits at 0.9.
        internal static void RunLoads()
        {
            while (loads.Count > 0)
            {
                var op = loads[0];
                op.progress = 0.9f;
                if (!op.allowSceneActivation) return;
                loads.RemoveAt(0);
                Load(op.sceneIndex);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        // Destroys every scene object but the DontDestroyOnLoad ones (assets stay, as Unity's do), builds the new scene, then Awake/OnEnable.
        internal static void Load(int index)
        {
            var (name, build) = scenes[index];
            foreach (var go in Engine.Live().Where(g => g.transform.parent == null && !g.dontDestroy && !g.asset).ToList()) Engine.DestroyNow(go);
            Engine.Sweep();
            active = new Scene { name = name, buildIndex = index };
            Engine.building++;
            try { build(); }
            catch (Exception ex) { Debug.LogException(ex); }
            finally { Engine.building--; }
            Engine.Flush();
        }
    }
}
