// Host program (stands in for the engine's player): scene 32 `End Screen` and scene 8 `Demo End`.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Scene 32: EndScreen turns the camera's background to its colour, fades `TheEnd`, then loads `Main`.</summary>
    static void EndScreenScene()
    {
        Persistent();
        SceneType(global::Initializer.type.start);
        MainCamera(new Vector3(0f, 0f, -10f), 5f, new Color(0.9f, 0.9f, 0.9f, 1f));
        Obj("Controlador").AddComponent<Controlador>();
        Transform canvas = Ui("Canvas", null, Vector2.zero, new Vector2(1920f, 1080f)).transform;
        Txt("TheEnd", canvas, "The End", Color.white);
        Obj("EndScreen").AddComponent<EndScreen>().color = Color.black;
    }

    /// <summary>Scene 8: ControlFinalDemo fades the white cover out, the texts in and out, then loads the menu.
    /// Its camera is not named `Main Camera`: the script removes an object of that name.</summary>
    static void DemoEndScene()
    {
        Persistent();
        SceneType(global::Initializer.type.start);
        MainCamera(new Vector3(0f, 0f, -10f), 5f, Color.black).gameObject.name = "Camera";
        Transform canvas = Ui("Canvas", null, Vector2.zero, new Vector2(1920f, 1080f)).transform;
        Color clear = new Color(1f, 1f, 1f, 0f);
        Txt("Gracias", canvas, "Thank you for playing", clear, new Vector2(0f, 30f));
        Txt("Demo", canvas, "End of the demo", clear, new Vector2(0f, -30f));
        Img("fondo_opaco", canvas, Color.black, Vector2.zero, new Vector2(1920f, 1080f));
        Obj("ControlFinalDemo").AddComponent<ControlFinalDemo>();
    }
}
