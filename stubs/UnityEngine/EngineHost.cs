// Stand-in for Unity: the side of the engine that Unity's player drives (scenes, frames, input, assets).
// The console host (examples/Play) and the tests call it; the game's scripts never do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        // One frame is this much unscaled time; Time.deltaTime is FrameStep * Time.timeScale.
        public const float FrameStep = 1f / 30f;

        // Mouse over a UI element: EventSystem.current.IsPointerOverGameObject() answers this.
        public static bool PointerOverUI;

        // Every exception a script threw (message, callback, coroutine, listener) since the last Reset; each is also logged.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Clears every object (DontDestroyOnLoad ones and assets too), pending loads, invokes, coroutines and input;
        // Application.persistentDataPath = dataPath (PlayerPrefs reloaded from its file there); Random seeded; time 0, timeScale 1.
        // Registered scenes are kept.
        public static void Reset(string dataPath, int seed)
        {
            foreach (var go in Engine.objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.timers.Clear();
            Engine.destroys.Clear();
            Engine.building = Engine.mute = 0;
            SceneManager.loads.Clear();
            SceneManager.active = new Scene { name = "", buildIndex = -1 };
            Input.Clear();
            Input.mousePosition = Vector3.zero;
            PointerOverUI = false;
            Exceptions.Clear();
            Time.time = Time.deltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            RenderSettings.ambientLight = default;
            Random.InitState(seed);
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load();
        }

        // Registers a scene under its build index and name. build() creates the scene's objects (new GameObject,
        // AddComponent, SetParent, fields set); their Awake/OnEnable run after build() returns, in creation order, Start on the next frame.
        public static void RegisterScene(int buildIndex, string name, Action build) => SceneManager.scenes[buildIndex] = (name, build);

        // Loads a registered scene at once (the same as SceneManager.LoadScene does at the end of a frame):
        // destroys every scene object but the DontDestroyOnLoad ones, then builds the new one.
        // Scene loads the scripts had queued are dropped.
        public static void LoadScene(int buildIndex)
        {
            SceneManager.loads.Clear();
            SceneManager.Load(buildIndex);
        }

        // Marks a GameObject and its children as a prefab asset: outside the scene (no Awake/Start/Update, not found by Find*),
        // kept across scene loads until Reset; Object.Instantiate(it) makes live scene copies.
        // Mark it before it could wake: inside a scene's build action, or before adding its components.
        public static void MarkAsset(GameObject go)
        {
            foreach (var g in go.Tree()) g.asset = true;
        }

        // Runs one frame: Start of new behaviours, Update, Invokes and animation events, coroutines, deferred Destroy,
        // then a pending scene load. Input set for this frame is cleared after it.
        public static void Frame() => Engine.Frame();

        // Runs frames for this much unscaled time.
        public static void Wait(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameStep - 1e-3); n > 0; n--) Frame();
        }

        // The live scene objects (DontDestroyOnLoad ones included, assets not), in creation order, active or not.
        public static IEnumerable<GameObject> SceneObjects() => Engine.Live().Where(g => !g.isAsset).ToList();

        // The active scene's name.
        public static string ActiveScene => SceneManager.active.name;

        // Input for the next frame only: Input.GetKeyDown(key) is true during it.
        public static void PressKey(KeyCode key) => Input.keys.Add(key);

        // Mouse for the next frame: Input.mousePosition, GetMouseButtonDown/GetMouseButton/GetMouseButtonUp(0).
        public static void SetMouse(Vector3 position, bool down, bool held, bool up)
        {
            Input.mousePosition = position;
            (Input.down, Input.held, Input.up) = (down, held, up);
        }
    }
}
// Animation events (in Animator, copied by Instantiate): animator.AddEvent(string trigger, string method, float delay = 0f):
// after SetTrigger(trigger) (or SetBool(trigger, true), or Play(trigger)), once `delay` seconds of game time have passed,
// the animator's GameObject gets SendMessage(method), as a clip's event would.
