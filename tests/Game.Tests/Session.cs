using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // One player's session through the host's scenes, with its own save folder.
    public sealed class Session : IDisposable
    {
        /// <summary>
        /// Tests run one at a time (assembly attribute above) because PlayerPrefs, the game's
        /// singletons and the system language are shared by every session.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "pirate-test-" + Guid.NewGuid().ToString("N"));
        public Host Host;

        public Session(int seed = 1)
        {
            Directory.CreateDirectory(Dir);
            Host = new Host(Dir, seed);
        }

        // Starts again on the same save folder, as the next launch of the game.
        public void Restart(int seed = 1) => Host = new Host(Dir, seed);

        // Opens a scene as the game would load it, and runs its first frame.
        public void Load(int scene)
        {
            EngineHost.LoadScene(scene);
            EngineHost.Frame();
        }

        // A saved run's prefs, as SaveManager leaves them.
        public static void Prefs(params (string key, int value)[] prefs)
        {
            foreach ((string key, int value) in prefs)
                PlayerPrefs.SetInt(key, value);
        }

        /// <summary>
        /// Commands run in order; their results come back one per line.
        /// </summary>
        public string Do(params string[] commands) => string.Join("\n", commands.Select(Host.Execute));

        /// <summary>
        /// Null when no object has that name.
        /// </summary>
        public static T Find<T>(string name) where T : Component => Host.Find(name)?.GetComponent<T>();

        public static T The<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

        /// <summary>
        /// Deletes the save folder with everything in it.
        /// </summary>
        public void Dispose() => Directory.Delete(Dir, true);
    }
}
