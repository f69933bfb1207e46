// Host program (stands in for the engine's player): the `Interface` object every world scene and the main menu hold.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The in-game interface (ControlColoresInterface): the tutorial box `Tutorial` (its back,
    /// rectangle and text) and the in-game menu `Menu` (its back and two options, `Return` and `Salir`,
    /// each holding its rectangle as child 0). Colours are set on each load; the main menu removes it.</summary>
    public static void Interface()
    {
        Transform root = Ui("Interface", null, Vector2.zero, new Vector2(1920f, 1080f)).transform;
        Transform tutorial = Ui("Tutorial", root, new Vector2(0f, -400f), new Vector2(800f, 120f)).transform;
        Img("Back", tutorial, Color.clear, Vector2.zero, new Vector2(800f, 120f));
        Img("Rectangulo", tutorial, Color.clear, Vector2.zero, new Vector2(780f, 100f));
        Txt("Texto", tutorial, "", Color.clear);
        Transform menu = Ui("Menu", root, Vector2.zero, new Vector2(1920f, 1080f)).transform;
        Img("Back", menu, Color.clear, Vector2.zero, new Vector2(1920f, 1080f));
        foreach (string option in new[] { "Return", "Salir" })
            Img("Rectangulo", Txt(option, menu, "", Color.clear).transform, Color.clear, Vector2.zero, new Vector2(160f, 2f));
        root.gameObject.AddComponent<ControlColoresInterface>();
    }
}
