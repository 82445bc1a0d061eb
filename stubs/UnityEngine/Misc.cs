// Stand-in for Unity: Debug, Application, PlayerPrefs, Resources/JsonUtility, 2D physics queries, camera, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    // Logs go to standard error, so the host's standard output shows only the screen.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception)
        {
            EngineHost.Exceptions.Add(exception);
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public enum SystemLanguage { English = 10, French = 14 }
    public enum NetworkReachability { NotReachable }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn");
        // The system's language: French when the user interface's culture is (LANG=fr_FR...), else English; tests may set it.
        public static SystemLanguage systemLanguage { get; set; } = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr" ? SystemLanguage.French : SystemLanguage.English;
        /// <summary>
        /// Always NotReachable in this stub, unlike Unity, which reports the device's actual
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);
    }

    // Kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> prefs = new Dictionary<string, JsonElement>();
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load() =>
            prefs = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, JsonElement>();
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }
        /// <summary>
        /// Every Set writes the file in this stub, whereas Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, object value) { prefs[key] = JsonSerializer.SerializeToElement(value); Save(); }

        public static void SetInt(string key, int value) => Set(key, new { i = value });
        public static void SetFloat(string key, float value) => Set(key, new { f = value });
        public static void SetString(string key, string value) => Set(key, new { s = value });
        public static int GetInt(string key, int defaultValue = 0) =>
            prefs.TryGetValue(key, out var e) && e.TryGetProperty("i", out var v) ? v.GetInt32() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            prefs.TryGetValue(key, out var e) && e.TryGetProperty("f", out var v) ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            prefs.TryGetValue(key, out var e) && e.TryGetProperty("s", out var v) ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
        public static void DeleteAll() { prefs.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    // Reads the Resources folder next to the running assemblies, path + ".json" or ".txt";
    // only text assets exist here.
    public static class Resources
    {
        static string Dir => Path.Combine(AppContext.BaseDirectory, "Resources");
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(TextAsset)) return null;
            var file = new[] { ".json", ".txt" }.Select(x => Path.Combine(Dir, path + x)).FirstOrDefault(System.IO.File.Exists);
            return file == null ? null : (T)(Object)new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Dir, path);
            if (!Directory.Exists(dir)) return Array.Empty<T>();
            return Directory.GetFiles(dir).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(a => a != null).ToArray();
        }
    }

    // System.Text.Json over the fields Unity serializes (public or [SerializeField]); enums as numbers or names.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (var f in Object.SerializedFields(info.Type))
            {
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        // The first enabled BoxCollider2D of an active scene object whose box holds the origin point (the direction is not used).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (var go in Engine.Live().Where(g => g.activeInHierarchy).ToList())
                foreach (var box in go.GetComponents<BoxCollider2D>())
                {
                    Vector2 c = go.transform.position;
                    if (box.enabled && Math.Abs(origin.x - c.x) <= box.size.x / 2 && Math.Abs(origin.y - c.y) <= box.size.y / 2)
                        return new RaycastHit2D { collider = box };
                }
            return default;
        }
    }

    public enum ForceMode2D { Force, Impulse }

    // No simulation: forces only add to the velocity.
    public class Rigidbody2D : Component
    {
        [field: SerializeField] public Vector2 velocity { get; set; }
        [field: SerializeField] public bool isKinematic { get; set; }
        /// <summary>
        /// The mode and the mass are ignored in this stub, unlike Unity, where both shape the
        /// change in velocity.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += force;
    }

    public class Camera : Behaviour
    {
        // The active camera tagged "MainCamera", else the first active camera.
        public static Camera main
        {
            get
            {
                var cams = Object.FindObjectsOfType<Camera>();
                // Falls back to any camera when none is tagged MainCamera, unlike Unity, which
                // then gives null.
                return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }
        /// <summary>
        /// Returns the position unchanged, unlike Unity, which maps screen pixels through the
        /// camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }
}
