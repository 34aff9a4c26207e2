// Stand-in of the Unity engine (not Unity itself): time, input, log, application, resources and
// the assets and components that keep the values the scripts set and read; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0, value);
        }
        internal static void Advance()
        {
            // Grows by the fixed frame length on each Advance, not by wall-clock time as in Unity.
            realtimeSinceStartup += Engine.FrameTime;
            deltaTime = Engine.FrameTime * scale;
            time += deltaTime;
        }
        internal static void Reset()
        {
            time = 0; deltaTime = 0; realtimeSinceStartup = 0; scale = 1;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing; Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>Environment variable that moves persistentDataPath (tests use a fresh folder).</summary>
        public const string DataPathVariable = "PERSISTENT_DATA_PATH";
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CarCrossing");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The language of the process culture, as Unity names the device language.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                while (!c.IsNeutralCulture && c.Parent != CultureInfo.InvariantCulture && c != CultureInfo.InvariantCulture) c = c.Parent;
                string english = c.EnglishName.Split(' ')[0];
                return Enum.TryParse(english, out SystemLanguage lang) ? lang : SystemLanguage.Unknown;
            }
        }

        /// <summary>Writes a blank PNG; a relative name lands in persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            // The blank image is saved at once; Unity saves the rendered frame once it has been
            // drawn.
            using (var image = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(64, 112))
                SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, path);
        }

    }

    public static class Resources
    {
        /// <summary>Folder of the text assets, copied next to the game by the build.</summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (Engine.assets.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            if (type == typeof(Object) || type == typeof(GameObject) || type.IsSubclassOf(typeof(Component)) || type == typeof(TextAsset))
                return null;
            // A path with no asset still yields a new empty object of the asked type, named after
            // the file, where Unity gives null.
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
    }

    public static class Input
    {
        internal static Event pendingEvent;
        internal static Touch[] pendingTouches = Array.Empty<Touch>();
        public static Touch[] touches { get; internal set; } = Array.Empty<Touch>();

        /// <summary>The host's tap: a key released, seen by OnGUI in the next frame.</summary>
        public static void SendKeyUp() => pendingEvent = new Event { type = EventType.KeyUp };

        /// <summary>The host's touch: Input.touches holds one began touch during the next frame.</summary>
        public static void SendTouch(Vector2 position) => pendingTouches = new[] { new Touch { phase = TouchPhase.Began, position = position } };

        internal static void Reset() { pendingEvent = null; pendingTouches = Array.Empty<Touch>(); touches = Array.Empty<Touch>(); }
    }

    // ---- assets ----
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds, as the host's placeholder clip gives them.</summary>
        public float length { get; set; }
    }

    public class PhysicMaterial : Object { }

    // ---- components that keep values ----
    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        Bounds? boundsValue;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Hands back the one shared material; Unity's getter gives this renderer its own copy.
        /// </summary>
        public Material material { get => mats[0]; set => mats[0] = value; }
        /// <summary>World bounds: a unit cube at the transform's position and scale, unless set.</summary>
        public Bounds bounds
        {
            get => boundsValue.HasValue ? new Bounds(transform.position + boundsValue.Value.center, boundsValue.Value.size) : new Bounds(transform.position, transform.lossyScale);
            set => boundsValue = new Bounds(value.center - transform.position, value.size);
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Canvas : Behaviour
    {
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Any parameter name is kept as set, with no controller behind it; Unity only knows the
        /// parameters its controller defines.
        /// </summary>
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even with no clip; in Unity it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.Audio
{

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>
        /// Takes any name and always returns true; Unity returns false for a name the mixer does
        /// not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { floats[name] = value; return true; }
        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
