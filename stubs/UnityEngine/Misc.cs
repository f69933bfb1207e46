// Stand-in of the Unity engine (host): renderers, materials, camera, input, Resources, Debug, PlayerPrefs, Application, Screen and the other small parts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // ---------- assets ----------

    public class Material : Object
    {
        Color col = Color.white;
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        internal Material(string name) { this.name = name; }
        /// A copy (a renderer's own instance), named "<name> (Instance)".
        internal Material Copy(string newName) => new Material(newName)
        {
            col = col,
            offsets = new Dictionary<string, Vector2>(offsets),
        };
        internal override Object CloneAsset() => Copy(name + "(Clone)");

        public Color color { get => col; set => col = value; }
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
    }

    public sealed class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
    }

    /// A clip placeholder: silence.
    public sealed class AudioClip : Object
    {
        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; }
    }

    // ---------- renderers ----------

    public class Renderer : Component
    {
        bool on = true;
        Material shared;
        bool sharedSet;
        [NoCopy] bool ownsInstance;

        public bool enabled { get => on; set => on = value; }
        /// The renderer's own material: a copy of the shared one made on first access, as in Unity.
        public Material material
        {
            get
            {
                Material s = sharedMaterial;
                if (ownsInstance || Object.IsNull(s)) return s;
                shared = s.Copy(s.name + " (Instance)");
                ownsInstance = true;
                return shared;
            }
            set { shared = value; sharedSet = true; ownsInstance = false; }
        }
        public Material sharedMaterial
        {
            get
            {
                if (!sharedSet) { shared = new Material("Default-Material"); sharedSet = true; }
                return shared;
            }
            set { shared = value; sharedSet = true; ownsInstance = false; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public sealed class MeshRenderer : Renderer { }
    public sealed class ParticleSystemRenderer : Renderer { }

    public sealed class LineRenderer : Renderer
    {
        List<Vector3> points = new List<Vector3> { Vector3.zero, Vector3.forward };

        public int positionCount
        {
            get => points.Count;
            set
            {
                value = Math.Max(0, value);
                while (points.Count > value) points.RemoveAt(points.Count - 1);
                while (points.Count < value) points.Add(Vector3.zero);
            }
        }
        /// <summary>
        /// An index outside the current positions is silently ignored here, while Unity reports an
        /// out-of-bounds error for it.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Count) points[index] = position; }
        public Vector3 GetPosition(int index) => index >= 0 && index < points.Count ? points[index] : Vector3.zero;
        /// Sets the first positions.Length points (positionCount stays).
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Count; i++) points[i] = positions[i];
        }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public bool loop { get; set; }
        public bool useWorldSpace { get; set; } = true;
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float widthMultiplier { get; set; } = 1f;
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Play, Stop and Clear have empty bodies in this stub, so no particles are ever emitted or
        /// removed; in Unity they start, stop and clear the system's particles.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void Clear() { }
    }

    // ---------- camera ----------

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The aspect is fixed at 16:9 here, whereas a Unity camera takes its aspect from the
        /// screen or its target texture.
        /// </summary>
        internal const float Aspect = 16f / 9f;
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
        public int cullingMask { get; set; } = -1;

        /// The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.ActiveComponents(typeof(Camera)))
                    if (c.owner.tag == "MainCamera" && ((Camera)c).enabledFlag) return (Camera)c;
                return null;
            }
        }

        /// Orthographic projection (aspect 16:9): (0,0) bottom left, (1,1) top right; z is the depth in front.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float size = orthographicSize;
            return new Vector3(0.5f + local.x / (2f * size * Aspect), 0.5f + local.y / (2f * size), local.z);
        }
    }

    // ---------- input ----------

    public enum KeyCode
    {
        Return = 13, Escape = 27, Space = 32, A = 97, D = 100, F = 102, P = 112, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightControl = 305,
    }

    /// Keys come from Host.Held, read at the start of each frame.
    public static class Input
    {
        // The project's input settings: axes from negative/positive keys, buttons from keys.
        static readonly Dictionary<string, (KeyCode[] negative, KeyCode[] positive)> Axes = new Dictionary<string, (KeyCode[], KeyCode[])>
        {
            ["Horizontal"] = (new[] { KeyCode.LeftArrow, KeyCode.A }, new[] { KeyCode.RightArrow, KeyCode.D }),
            ["Vertical"] = (new[] { KeyCode.DownArrow, KeyCode.S }, new[] { KeyCode.UpArrow, KeyCode.W }),
        };
        static readonly Dictionary<string, KeyCode[]> Buttons = new Dictionary<string, KeyCode[]>
        {
            ["Action"] = new[] { KeyCode.Space },
            ["Submit"] = new[] { KeyCode.Return },
            ["Cancel"] = new[] { KeyCode.Escape },
        };

        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        internal static void NewFrame() { before = now; now = new HashSet<KeyCode>(Host.Held); }
        internal static void Reset() { now = new HashSet<KeyCode>(); before = new HashSet<KeyCode>(); }

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);

        /// -1, 0 or 1 from the axis's keys (no smoothing).
        public static float GetAxis(string axisName)
        {
            if (!Axes.TryGetValue(axisName, out var axis)) throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            float v = 0f;
            foreach (KeyCode k in axis.negative) if (now.Contains(k)) { v -= 1f; break; }
            foreach (KeyCode k in axis.positive) if (now.Contains(k)) { v += 1f; break; }
            return v;
        }

        static KeyCode[] ButtonKeys(string name) =>
            Buttons.TryGetValue(name, out KeyCode[] keys) ? keys : throw new ArgumentException("Input Button " + name + " is not setup.");
        public static bool GetButtonDown(string buttonName)
        {
            KeyCode[] keys = ButtonKeys(buttonName);
            return Array.Exists(keys, k => now.Contains(k)) && !Array.Exists(keys, k => before.Contains(k));
        }
    }

    // ---------- Resources ----------

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        internal static void Register(string path, Func<GameObject> build) { builders[path] = build; templates.Remove(path); }
        internal static void Reset() { builders.Clear(); templates.Clear(); placeholders.Clear(); }

        public static Object Load(string path) => Load(path, null);

        /// A prefab the host registered under path (or its component of the type asked), else a blank
        /// AudioClip, Material or Sprite named after the path's last part, else null. Without a type,
        /// the kind of placeholder is guessed from the path (Materials/..., Audio/..., Sprites/...).
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (builders.TryGetValue(path, out Func<GameObject> build))
            {
                if (!templates.TryGetValue(path, out GameObject t) || Object.IsNull(t)) templates[path] = t = Host.Prefab(build);
                if (type == null || type.IsAssignableFrom(typeof(GameObject))) return t;
                if (typeof(Component).IsAssignableFrom(type)) return t.GetComponent(type);
                return null;
            }
            if (type == null) type = GuessType(path);
            string kind = typeof(AudioClip).IsAssignableFrom(type) ? "clip" : typeof(Material).IsAssignableFrom(type) ? "material"
                : typeof(Sprite).IsAssignableFrom(type) ? "sprite" : null;
            if (kind == null) return null;
            string key = kind + ":" + path;
            if (placeholders.TryGetValue(key, out Object o)) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Unity's Resources.Load returns null when no asset exists at the path, but this stub
            // invents a blank clip (length 1), material or sprite and caches it per kind and path.
            o = kind == "clip" ? new AudioClip(name, 1f) : kind == "material" ? new Material(name) : (Object)new Sprite(name);
            placeholders[key] = o;
            return o;
        }

        static Type GuessType(string path)
        {
            string p = path.ToLowerInvariant();
            if (p.Contains("material")) return typeof(Material);
            if (p.Contains("audio") || p.Contains("sound") || p.Contains("music") || p.Contains("sfx")) return typeof(AudioClip);
            if (p.Contains("sprite") || p.Contains("texture")) return typeof(Sprite);
            return typeof(void);
        }
    }

    // ---------- Debug, PlayerPrefs, Application, Screen... ----------

    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();
        public static void Log(object message) => Host.Print(Text(message));
        /// <summary>
        /// Warnings and errors are printed exactly like Log messages, with no marker of their
        /// level, whereas Unity records each with its own severity.
        /// </summary>
        public static void LogWarning(object message) => Host.Print(Text(message));
        public static void LogError(object message) => Host.Print(Text(message));
    }

    /// Kept in playerprefs.txt in Host.DataPath (one "int key value" line each), written on every SetInt.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        internal static void ResetCache() => values = null;
        static string FilePath => Path.Combine(Host.DataPath, "playerprefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), v = Unescape(parts[2]);
                    if (parts[0] == "int" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
                }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Every SetInt rewrites the whole file at once, while Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static int GetInt(string key) => Values.TryGetValue(key, out int i) ? i : 0;

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string v = kv.Value.ToString(CultureInfo.InvariantCulture);
                sb.Append("int\t").Append(Escape(kv.Key)).Append('\t').Append(v).Append('\n');
            }
            Directory.CreateDirectory(Host.DataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }
    }

    public static class Application
    {
        public static string persistentDataPath => Host.DataPath;
        public static bool isPlaying => true;
        /// Ends the run: printed, and Host.QuitRequested is set.
        public static void Quit()
        {
            Host.Print("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    public static class Screen
    {
        static bool full = true;
        internal static void ResetState() => full = true;
        /// Printed as "fullscreen: true|false" when it changes.
        public static bool fullScreen
        {
            get => full;
            set
            {
                if (value == full) return;
                full = value;
                Host.Print("fullscreen: " + (value ? "true" : "false"));
            }
        }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Always 0 here, whatever quality is in use; Unity returns the index of the active quality
        /// level.
        /// </summary>
        public static int GetQualityLevel() => 0;
    }

    public static class Cursor
    {
        /// <summary>
        /// Setting this only stores the flag; in Unity it shows or hides the system cursor.
        /// </summary>
        public static bool visible { get; set; } = true;
    }

    public static class ScreenCapture
    {
        // A valid 1x1 transparent PNG.
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        /// Writes a blank placeholder image to Host.DataPath/filename and prints "screenshot: <filename>".
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            Directory.CreateDirectory(Host.DataPath);
            File.WriteAllBytes(Path.Combine(Host.DataPath, filename), BlankPng);
            Host.Print("screenshot: " + filename);
        }
    }

    /// Editor drawing: does nothing here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    // ---------- attributes (no effect here) ----------

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute { }
    public sealed class SpaceAttribute : PropertyAttribute { }
}
