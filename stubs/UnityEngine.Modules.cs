// Stand-in for the Unity engine's modules that the scripts call (UnityEngine, UnityEngine.UI,
// UnityEngine.SceneManagement, UnityEngine.Networking): PlayerPrefs kept in a JSON file, scene
// loading, and plain components that hold their values. Nothing is drawn, played or simulated.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>False, as in a release player; a host or test may set it.</summary>
        public static bool isDebugBuild;
        public static void Log(object message) => System.Console.Error.WriteLine(message);
    }

    public static class Screen
    {
        public static float dpi;
    }

    public static class Input
    {
        /// <summary>Set by the host.</summary>
        public static Vector3 mousePosition;
    }

    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> values = new Dictionary<string, object>();

        internal static void Open(string file)
        {
            path = file;
            values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)).ToDictionary(p => p.Key,
                    p => p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString())
                : new Dictionary<string, object>();
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(values));
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/{path}.txt beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        /// <summary>One world unit a pixel, from the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Collider2D : Behaviour { }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
        public void SetNativeSize() => GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(0f, 0f, 0f, 1f);
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public GameObject[] GetRootGameObjects() => Host.SceneObjects().Where(g => g.transform.parent == null).ToArray();
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static string activeScene = "";

        /// <summary>The host builds a scene's objects here; they are awoken when it returns.</summary>
        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;

        internal static void Reset()
        {
            activeScene = "";
            sceneLoaded = null;
        }

        internal static void Load()
        {
            foreach (GameObject root in GetActiveScene().GetRootGameObjects().Where(g => !g.persistent))
                Object.Destroy(root);
            activeScene = Host.pendingScene;
            Host.pendingScene = null;
            Host.building = true;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
            Host.AwakeScene();
            foreach (GameObject g in Host.SceneObjects().Where(g => g.activeInHierarchy).ToList())
                foreach (Component c in g.components.ToList())
                    if (c is MonoBehaviour && !c.destroyed)
                        Host.Call(c, "OnLevelWasLoaded", 0);
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Named by adController's using directive; no member is called.</summary>
    public class UnityWebRequest { }
}
