// Stand-in of the Unity engine (host): Host, the handle the host program and the tests drive the engine with (not part of Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// How the host drives the engine. UI objects: new GameObject(name, typeof(RectTransform)) makes one
    /// with a RectTransform; adding a Graphic (Text, Image) or a Selectable (Button, Slider) also turns
    /// the object's Transform into a RectTransform, as Unity does.
    public static class Host
    {
        /// Every line the game "shows": Debug.Log*, sound:, scene loaded:, not in the build list,
        /// fullscreen:, screenshot:, Application.Quit, and exceptions thrown by game code.
        public static Action<string> Print = Console.WriteLine;
        /// Application.persistentDataPath; the host creates the folder.
        public static string DataPath = "savedata";
        /// Keys held during the next frames.
        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        public static bool QuitRequested;

        /// A fresh engine: every object goes (also DontDestroyOnLoad ones and prefabs) with no messages;
        /// build list, prefabs, Resources cache, coroutines, invokes, trigger contacts, input, time,
        /// PlayerPrefs cache and QuitRequested are cleared; Random is re-seeded; tweens are killed.
        public static void Reset()
        {
            Held.Clear();
            QuitRequested = false;
            Engine.Reset();
        }

        /// Adds a scene to the build list; build creates its objects (new GameObject, AddComponent, fields).
        public static void RegisterScene(int index, string name, string path, Action build)
        {
            Engine.buildList.RemoveAll(s => s.index == index);
            Engine.buildList.Add(new Engine.SceneEntry { index = index, name = name, path = path, build = build });
        }

        /// Resources.Load(path) returns the template built (once, lazily) by build.
        public static void RegisterPrefab(string path, Func<GameObject> build) => Resources.Register(path, build);

        /// Builds a template outside any scene: not found by Find/FindObjectOfType, no messages, no
        /// Update, no physics; Instantiate copies it into the scene.
        public static GameObject Prefab(Func<GameObject> build)
        {
            Engine.prefabDepth++;
            try { return build(); }
            finally { Engine.prefabDepth--; }
        }

        /// One frame (1/60 s), a pending LoadScene included at its end.
        public static void Step() => Engine.Step();

        /// Every live scene object, active or not (templates excluded), in creation order.
        public static IEnumerable<GameObject> AllObjects() => new List<GameObject>(Engine.LiveObjects());
    }
}
