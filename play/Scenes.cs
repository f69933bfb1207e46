// Host program (stands in for the engine's player): the build list and the small helpers the scene builders share.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The demo build: set by --demo, copied into every scene's ValoresGlobales.</summary>
    public static bool Demo;

    /// <summary>The build list, at the indices the game loads; the worlds not built here are left out.</summary>
    public static void Register()
    {
        Host.RegisterScene(0, "Main", "Niveles/0 - Main", MainScene);
        Host.RegisterScene(1, "1 - Limbo", "Niveles/1 - Limbo", LimboScene);
        Host.RegisterScene(2, "1 - Overworld", "Niveles/1 - Overworld", OverworldScene);
        Host.RegisterScene(3, "1 - Level", "Niveles/1 - Level", LevelScene);
        Host.RegisterScene(8, "Demo End", "Demo End", DemoEndScene);
        Host.RegisterScene(30, "Final", "Final", FinalScene);
        Host.RegisterScene(31, "Ending", "Ending", EndingScene);
        Host.RegisterScene(32, "End Screen", "End Screen", EndScreenScene);
    }

    // ---- builder helpers ----

    /// <summary>A plain object under a parent (or at the root) at a local position.</summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>A UI object (with a RectTransform) under a parent, with a size.</summary>
    public static GameObject Ui(string name, Transform parent, Vector2 position = default(Vector2), Vector2 size = default(Vector2))
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = position;
        ((RectTransform)go.transform).sizeDelta = size;
        return go;
    }

    /// <summary>A UI image.</summary>
    public static Image Img(string name, Transform parent, Color color, Vector2 position = default(Vector2), Vector2 size = default(Vector2))
    {
        Image image = Ui(name, parent, position, size).AddComponent<Image>();
        image.color = color;
        return image;
    }

    /// <summary>A UI text.</summary>
    public static Text Txt(string name, Transform parent, string text, Color color, Vector2 position = default(Vector2))
    {
        Text label = Ui(name, parent, position, new Vector2(160, 30)).AddComponent<Text>();
        label.text = text;
        label.color = color;
        return label;
    }

    /// <summary>A UI group (CanvasGroup) with its alpha and interactable flag.</summary>
    public static CanvasGroup Group(string name, Transform parent, float alpha, bool interactable)
    {
        CanvasGroup group = Ui(name, parent).AddComponent<CanvasGroup>();
        group.alpha = alpha;
        group.interactable = interactable;
        return group;
    }

    /// <summary>A menu button: its label is child 0, named after the LocalizedText field it shows; the
    /// click action, the selection sound and the underline sized to the label.</summary>
    public static Button Btn(string name, Transform parent, string field, Color label_color, Vector2 position,
        bool interactable, UnityEngine.Events.UnityAction onClick)
    {
        GameObject go = Ui(name, parent, position, new Vector2(160f, 30f));
        go.AddComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        Button button = go.AddComponent<Button>();
        button.interactable = interactable;
        if (onClick != null) button.onClick.AddListener(onClick);
        go.AddComponent<ButtonSound>();
        go.AddComponent<AutoScaleButtonLine>();
        Localized(Txt(field, go.transform, "", label_color));
        return button;
    }

    /// <summary>A label whose text comes from LocalizedText (the object is named after the field).</summary>
    public static Text Localized(Text text)
    {
        text.gameObject.AddComponent<LocalizeThis>();
        return text;
    }

    /// <summary>Sets an inspector field, public or [SerializeField] private.</summary>
    public static void Set(object component, string field, object value)
    {
        for (Type t = component.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(component, value); return; }
        }
        throw new MissingFieldException(component.GetType().Name, field);
    }

    // ---- what every scene holds ----

    /// <summary>The scene's kind, read by the save check on every load.</summary>
    public static void SceneType(Initializer.type type)
    {
        Obj("Initializer").AddComponent<Initializer>().current_type = type;
    }

    /// <summary>The main camera with the image effects the settings and the overlay read.</summary>
    public static Camera MainCamera(Vector3 position, float size, Color background)
    {
        GameObject go = Obj("Main Camera", null, position);
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.orthographicSize = size;
        camera.backgroundColor = background;
        go.AddComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
        go.AddComponent<UnityStandardAssets.ImageEffects.TiltShift>();
        go.AddComponent<UnityStandardAssets.ImageEffects.Antialiasing>();
        return camera;
    }

    /// <summary>The global values built with the scene being built (its inspector values).</summary>
    static ValoresGlobales SceneValues;

    /// <summary>The persistent objects (a later scene's copies remove themselves): global values with the
    /// six palettes, then the audio with its mixer groups. Built first so that every other Awake finds them.</summary>
    public static void Persistent()
    {
        ValoresGlobales valores = SceneValues = Obj("ValoresGlobales").AddComponent<ValoresGlobales>();
        valores.is_demo = Demo;
        valores.paleta0 = Palette(0);
        valores.paleta1 = Palette(1);
        valores.paleta2 = Palette(2);
        valores.paleta3 = Palette(3);
        valores.paleta4 = Palette(4);
        valores.paleta5 = Palette(5);
        AudioController audio = Obj("AudioController").AddComponent<AudioController>();
        UnityEngine.Audio.AudioMixer mixer = new UnityEngine.Audio.AudioMixer();
        audio.master_mixer = new UnityEngine.Audio.AudioMixerGroup(mixer);
        audio.mixer_layers = new UnityEngine.Audio.AudioMixerGroup(mixer) { name = "Layers" };
    }

    // The six palettes, one row each (a door id picks one).
    static readonly string[][] palettes =
    {
        new[] { "E94F37", "F6F7EB", "393E41", "3F88C5", "44BBA4", "E7BB41", "F49D6E", "8E5572", "5FAD56", "D7263D" },
        new[] { "2E86AB", "A23B72", "F18F01", "C73E1D", "3B1F2B", "6A994E", "A7C957", "F2E8CF", "BC4749", "386641" },
        new[] { "264653", "2A9D8F", "E9C46A", "F4A261", "E76F51", "8AB17D", "B56576", "6D597A", "355070", "EAAC8B" },
        new[] { "0B3954", "087E8B", "BFD7EA", "FF5A5F", "C81D25", "F7B267", "F79D65", "F4845F", "F27059", "F25C54" },
        new[] { "5F0F40", "9A031E", "FB8B24", "E36414", "0F4C5C", "3D405B", "81B29A", "F2CC8F", "E07A5F", "F4F1DE" },
        new[] { "22223B", "4A4E69", "9A8C98", "C9ADA7", "F2E9E4", "BC6C25", "DDA15E", "FEFAE0", "606C38", "283618" },
    };

    static Color[] Palette(int id)
    {
        string[] row = palettes[id];
        Color[] colors = new Color[row.Length];
        for (int i = 0; i < row.Length; i++)
        {
            int rgb = Convert.ToInt32(row[i], 16);
            colors[i] = new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1f);
        }
        return colors;
    }
}
