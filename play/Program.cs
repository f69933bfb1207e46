// Host program (stands in for the engine's player): the start — options, the typed commands, what `look` and `inspect` show, the saves written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Parses the options, boots a fresh engine, loads the starting scene and then passes each
/// standard-input line to Launcher.Execute; every step goes through Run, so one failing command
/// does not end the loop.
/// </summary>
public static class Program
{
    /// <summary>`[--scene NAME|INDEX] [--data DIR] [--demo]`, then one command a line from standard input.</summary>
    public static int Main(string[] args)
    {
        // With no options, build index 0 is loaded and saves go to a "savedata" folder relative to
        // the working directory; Boot makes that path absolute.
        string scene = "0", data = "savedata";
        bool demo = false;
        for (int i = 0; i < args.Length; i++)
        {
            // An option that needs a value but comes last falls through to the usage error, as
            // does any unknown word, so "--scene" alone returns 2.
            if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--demo") demo = true;
            else
            {
                // Exit code 2 marks a usage error, and nothing has been booted at this point.
                Console.Error.WriteLine("usage: play [--scene NAME|INDEX] [--data DIR] [--demo]  (commands on standard input)");
                return 2;
            }
        }
        // Boot must come before Load. It resets the host, registers the build list and the
        // prefabs, and takes the first file snapshot that Frame compares against.
        Launcher.Boot(data, demo);
        // If loading throws, Run prints the exception and the command loop still starts.
        Run(() => Launcher.Load(scene));
        string line;
        // The quit check comes before ReadLine, so a command that asked to quit ends the loop
        // without another line being read. A null line means standard input is closed.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            Run(() => Launcher.Execute(line));
        // Returns 0 whether input ran out or the game quit.
        return 0;
    }

    // A mistyped command, or an exception the engine let through, is printed and the run goes on.
    static void Run(Action action)
    {
        // ArgumentException and FormatException come from malformed commands, such as an unknown
        // key, a hold without two parts or unparsable seconds, and print one line. Anything else
        // prints the whole exception.
        try { action(); }
        catch (Exception e) when (e is ArgumentException || e is FormatException) { Host.Print("error: " + e.Message); }
        catch (Exception e) { Host.Print("exception: " + e); }
    }
}

/// <summary>The engine's player, driven by commands: the program and the tests use it alike.</summary>
public static class Launcher
{
    /// <summary>
    /// Absolute path of the save folder; Boot sets it and Snapshot reads it.
    /// </summary>
    static string data_dir;
    /// <summary>
    /// The last seen write time and size of each file in the data folder, keyed by file name. Frame
    /// compares the next snapshot against it to print "saved:" lines.
    /// </summary>
    static Dictionary<string, (DateTime, long)> files = new Dictionary<string, (DateTime, long)>();

    /// <summary>
    /// Key names match case-insensitively, so "space" and "SPACE" both give KeyCode.Space. Only
    /// these ten names are accepted.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
    {
        { "Left", KeyCode.LeftArrow }, { "Right", KeyCode.RightArrow }, { "Up", KeyCode.UpArrow }, { "Down", KeyCode.DownArrow },
        { "Space", KeyCode.Space }, { "Return", KeyCode.Return }, { "Escape", KeyCode.Escape },
        { "F", KeyCode.F }, { "P", KeyCode.P }, { "RightControl", KeyCode.RightControl },
    };

    /// <summary>A fresh engine: the data folder, the build list and the prefabs (`demo` = the demo build).</summary>
    public static void Boot(string dataDir, bool demo)
    {
        // Clears the earlier engine state, so Boot can run again in the same process.
        Host.Reset();
        data_dir = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(data_dir);
        Host.DataPath = data_dir;
        Scenes.Demo = demo;
        Scenes.Register();
        Prefabs.Register();
        // Files already in the folder at boot are recorded here, so they are not reported as saved
        // on the first frame.
        files = Snapshot();
    }

    /// <summary>Loads a scene by build index, name or path, and runs the frame it loads in.</summary>
    public static void Load(string sceneNameOrIndex)
    {
        int index;
        // Parsing with the invariant culture makes "2" load index 2 on any locale. A text like "1
        // - Overworld" is not an integer and is loaded by name.
        if (int.TryParse(sceneNameOrIndex, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
            SceneManager.LoadScene(index);
        else
            SceneManager.LoadScene(sceneNameOrIndex);
        // Runs the load frame at once, so files written while the scene starts are reported right
        // after the load.
        Frame();
    }

    /// <summary>One command: `wait S`, `hold KEY[+KEY] S`, `press KEY[+KEY]`, `click NAME`, `look`, `inspect NAME`.</summary>
    public static void Execute(string commandLine)
    {
        // Splits on whitespace into at most two words, the command and the rest of the line: "hold
        // Left+Up 0.5" gives "hold" and "Left+Up 0.5".
        string[] words = commandLine.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines, and lines whose first word starts with "#", do nothing.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            // For example, "wait 1.5" runs 90 frames.
            case "wait": Frames(Seconds(arg)); break;
            case "hold":
                // The argument must be exactly a key list and a duration, so "hold Left" or "hold
                // Left 1 2" throws.
                string[] parts = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 2) throw new ArgumentException("hold KEY S");
                Hold(Keys(parts[0]), () => Frames(Seconds(parts[1])));
                break;
            case "press":
                // A press holds the keys for one frame, then runs one more frame with them
                // released, so the game sees the key go down and come back up.
                Hold(Keys(arg), () => Frames(1));
                Frames(1);
                break;
            case "click": Click(arg); break;
            case "look": Look(); break;
            case "inspect": Inspect(arg); break;
            // An unknown command is printed here and does not throw, so it never reaches Run's
            // error branches.
            default: Host.Print("unknown command: " + commandLine.Trim()); break;
        }
    }

    // ---- frames, keys, saves ----

    static float Seconds(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Converts seconds to frames at 60 per second, rounded to the nearest frame: 0.5 s gives 30
    /// frames, 0.01 s gives 0.6 and so 1 frame, and 0.005 s gives 0.3 and so 0 frames.
    /// </summary>
    static void Frames(float seconds) { Frames((int)Math.Round(seconds * 60f)); }

    static void Frames(int count)
    {
        // Stops early once the game asks to quit.
        for (int i = 0; i < count && !Host.QuitRequested; i++) Frame();
    }

    static void Frame()
    {
        // Steps the engine one frame, then reports each data file that is new or whose write time
        // or size changed since the last frame. A deleted file is not reported; it just drops out
        // of the snapshot.
        Host.Step();
        Dictionary<string, (DateTime, long)> now = Snapshot();
        foreach (var file in now)
            if (!files.TryGetValue(file.Key, out var before) || before != file.Value)
                Host.Print("saved: " + file.Key);
        files = now;
    }

    static Dictionary<string, (DateTime, long)> Snapshot()
    {
        var now = new Dictionary<string, (DateTime, long)>();
        // Ordering by ordinal name keeps the "saved:" lines in a stable order. A missing folder
        // gives an empty snapshot.
        if (Directory.Exists(data_dir))
            foreach (FileInfo f in new DirectoryInfo(data_dir).GetFiles().OrderBy(f => f.Name, StringComparer.Ordinal))
                now[f.Name] = (f.LastWriteTimeUtc, f.Length);
        return now;
    }

    static KeyCode[] Keys(string names)
    {
        // "Left+Up" gives two keys. Any name not in the table throws ArgumentException, which Run
        // prints as an error line.
        return names.Split('+').Select(n => keys.TryGetValue(n, out KeyCode k) ? k : throw new ArgumentException("unknown key: " + n)).ToArray();
    }

    static void Hold(KeyCode[] held, Action frames)
    {
        // The finally releases the keys even if a frame throws, so no key stays held into later
        // commands.
        foreach (KeyCode k in held) Host.Held.Add(k);
        try { frames(); }
        finally { foreach (KeyCode k in held) Host.Held.Remove(k); }
    }

    // ---- the pointer ----

    // The click goes to the nearest Button or Slider up from the object (a label's click reaches its button),
    // selects it and runs a button's onClick when it and its canvas groups are interactable; then the frame
    // runs (unless it quit).
    static void Click(string name)
    {
        // Only active objects can be clicked; inactive objects of that name are ignored.
        GameObject target = Find(name, true);
        Selectable button = null;
        // Walks from the named object up through its parents until it finds a Selectable.
        for (Transform t = target != null ? target.transform : null; t != null && button == null; t = t.parent)
            button = t.GetComponent<Selectable>();
        if (button == null) { Host.Print("click: no button " + name); return; }
        // A refused click prints one line and runs no frame.
        if (!button.enabled || !button.IsInteractable()) { Host.Print("click: " + button.name + " is not interactable"); return; }
        button.Select();
        (button as Button)?.onClick.Invoke();
        if (!Host.QuitRequested) Frame();
    }

    // ---- what the screen shows ----

    static void Look()
    {
        // Numbers are printed through Short, so they appear rounded to two decimals.
        Scene scene = SceneManager.GetActiveScene();
        Host.Print("scene: " + scene.buildIndex + " " + scene.name);
        Camera camera = Camera.main;
        if (camera != null)
            Host.Print("camera: position " + Short(camera.transform.position) + " size " + Short(camera.orthographicSize)
                + " rotation " + Short(camera.transform.eulerAngles.z) + " background " + Short(camera.backgroundColor));
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            Personaje personaje = player.GetComponent<Personaje>();
            Host.Print("player: position " + Short(player.transform.position)
                + (personaje != null ? " mode " + personaje.tipo_actual + " can move " + (personaje.puede_moverse ? "yes" : "no") : ""));
        }
        foreach (GameObject go in Host.AllObjects())
        {
            Text text = go.GetComponent<Text>();
            // Skips inactive, disabled and empty texts.
            if (text == null || !go.activeInHierarchy || !text.enabled || string.IsNullOrEmpty(text.text)) continue;
            float alpha = text.color.a;
            // The printed alpha is the colour's alpha times the alpha of each enabled CanvasGroup
            // from the object up to the root. A text of alpha 1 under two groups at 0.5 prints
            // "alpha 0.25".
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled) alpha *= group.alpha;
            }
            // The test is exactly alpha > 0, so an alpha of 0.001 still prints, shown as "alpha
            // 0".
            if (alpha > 0f) Host.Print("text: " + go.name + " " + Short(text.text) + " alpha " + Short(alpha));
        }
    }

    static void Inspect(string name)
    {
        // Unlike click, inspect falls back to an inactive object of that name.
        GameObject go = Find(name, false);
        if (go == null) { Host.Print("inspect: no object " + name); return; }
        Transform t = go.transform;
        Host.Print(go.name + ": active " + go.activeSelf + " (in hierarchy " + go.activeInHierarchy + ")"
            + " tag " + go.tag + " layer " + go.layer + " parent " + (t.parent != null ? t.parent.name : "-"));
        Host.Print("  position " + Short(t.position) + " rotation " + Short(t.eulerAngles) + " scale " + Short(t.localScale));
        Renderer renderer = go.GetComponent<Renderer>();
        // A sprite renderer adds its colour. A mesh renderer adds its main texture offset, read
        // through Value, so a failed read prints an exception name and the inspect goes on.
        if (renderer != null)
            Host.Print("  renderer: enabled " + renderer.enabled + (renderer is SpriteRenderer sprite ? " colour " + Short(sprite.color) : "")
                + (renderer is MeshRenderer ? " texture offset " + Value(() => renderer.sharedMaterial.GetTextureOffset("_MainTex")) : ""));
        Graphic graphic = go.GetComponent<Graphic>();
        if (graphic != null) Host.Print("  graphic: enabled " + graphic.enabled + " colour " + Short(graphic.color));
        foreach (Component component in go.GetComponents<Component>())
        {
            // The transform is skipped because its values are already printed.
            if (component == null || component is Transform) continue;
            Type type = component.GetType();
            Host.Print("  " + type.Name + (component is Behaviour b && !b.enabled ? " (disabled)" : ""));
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                Host.Print("    " + f.Name + " = " + Value(() => f.GetValue(component)));
            // Properties are listed only for engine types, which share GameObject's assembly. Game
            // scripts show only their public fields.
            if (type.Assembly == typeof(GameObject).Assembly)
                foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && Shown(p))
                        Host.Print("    " + p.Name + " = " + Value(() => p.GetValue(component)));
        }
    }

    // The engine components' settable properties are their inspector values, except the object-level ones
    // and those that copy on access (materials).
    static bool Shown(PropertyInfo p)
    {
        // Leaves out the properties declared on the base classes, and the material getters.
        Type d = p.DeclaringType;
        return d != typeof(UnityEngine.Object) && d != typeof(Component) && d != typeof(Behaviour) && d != typeof(MonoBehaviour)
            && p.Name != "material" && p.Name != "materials" && p.Name != "tag" && p.Name != "name" && p.Name != "enabled";
    }

    // The active object of that name first, else an inactive one.
    static GameObject Find(string name, bool activeOnly)
    {
        // Returns the first active match at once. Otherwise it keeps the first inactive match, and
        // only returns it when activeOnly is false.
        GameObject found = null;
        foreach (GameObject go in Host.AllObjects())
        {
            if (go.name != name) continue;
            if (go.activeInHierarchy) return go;
            if (found == null && !activeOnly) found = go;
        }
        return found;
    }

    // ---- short values ----

    static string Value(Func<object> get)
    {
        // A failed read prints its exception type in brackets. For reflection calls the inner
        // exception's type is used, so a null reference shows as "(NullReferenceException)" and
        // not as the invocation wrapper.
        try { return Short(get()); }
        catch (Exception e) { return "(" + (e.InnerException ?? e).GetType().Name + ")"; }
    }

    static string Short(object value)
    {
        // The order of the cases matters: a destroyed UnityEngine.Object compares equal to null
        // without being a C# null, so it must be matched before the Component case.
        switch (value)
        {
            case null: return "null";
            case UnityEngine.Object o when o == null: return "null (destroyed)";
            case Component c: return c.name + " (" + c.GetType().Name + ")";
            case UnityEngine.Object o: return o.name + " (" + o.GetType().Name + ")";
            case string s:
                s = s.Replace("\n", "\\n");
                // Newlines are escaped, and strings over 60 characters are cut to 60 followed by
                // "...".
                return "\"" + (s.Length > 60 ? s.Substring(0, 60) + "..." : s) + "\"";
            case float f: return Short((double)f);
            case double d:
                // Rounds to two places, and "0.##" drops trailing zeros: 1.5 prints "1.5", 2.0
                // prints "2" and 0.126 prints "0.13". A value that rounds to -0 prints "0".
                d = Math.Round(d, 2);
                return (d == 0 ? 0 : d).ToString("0.##", CultureInfo.InvariantCulture);
            case Vector2 v: return "(" + Short(v.x) + ", " + Short(v.y) + ")";
            case Vector3 v: return "(" + Short(v.x) + ", " + Short(v.y) + ", " + Short(v.z) + ")";
            case Color c: return "(" + Short(c.r) + ", " + Short(c.g) + ", " + Short(c.b) + ", " + Short(c.a) + ")";
            case IList list:
                var items = list.Cast<object>().Take(4).Select(Short).ToList();
                // Shows the count, then at most the first four items: a six-item list prints "[6]
                // a, b, c, d, ...".
                return "[" + list.Count + "] " + string.Join(", ", items) + (list.Count > 4 ? ", ..." : "");
            // Other structs declared outside any namespace print their public fields as {name
            // value, ...}.
            case object st when st.GetType().IsValueType && !st.GetType().IsPrimitive && !st.GetType().IsEnum && st.GetType().Namespace == null:
                return "{" + string.Join(", ", st.GetType().GetFields().Select(f => f.Name + " " + Short(f.GetValue(st)))) + "}";
            default:
                string text = value.ToString();
                // Anything else uses ToString, cut to 60 characters.
                return text.Length > 60 ? text.Substring(0, 60) + "..." : text;
        }
    }
}
