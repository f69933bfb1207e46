// Host program (stands in for the engine's player): scenes 30 `Final` (the final level) and 31 `Ending` (the ending).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Scene 31: the diamond (`Parte1`: the central diamond, then the parts with their glitching
    /// pieces) that the camera starts zoomed on, and the logo group; EndingController runs it, then loads 0.</summary>
    static void EndingScene()
    {
        Persistent();
        SceneType(global::Initializer.type.ending);
        MainCamera(new Vector3(-71f, -60f, -15f), 20f, Color.black);

        Transform rombo = Obj("Rombo", null, new Vector3(-71f, -60f, 0f)).transform;
        Transform partes = Obj("Parte1", rombo).transform;
        Transform central = Obj("RomboCentral", partes).transform;
        central.localScale = Vector3.one * 0.1f;
        central.gameObject.AddComponent<SpriteRenderer>().color = Color.white;
        Obj("Front", central).AddComponent<SpriteRenderer>();
        for (int i = 0; i < 4; i++)
        {
            // The four parts around the centre, three glitching pieces each.
            Vector3 lado = Quaternion.Euler(0f, 0f, 90f * i) * new Vector3(3f, 0f, 0f);
            Transform parte = Obj("Parte" + (i + 1) + "_" + i, partes, lado).transform;
            for (int j = 0; j < 3; j++)
            {
                GameObject pieza = Obj("Pieza" + j, parte, new Vector3(j - 1f, 0f, 0f));
                pieza.AddComponent<SpriteRenderer>();
                pieza.AddComponent<GlitchyMovement>();
            }
        }

        EndingController ending = Obj("EndingController").AddComponent<EndingController>();
        ending.rombo = rombo;
        ending.onda = Resources.Load("Prefabs/Onda", typeof(GameObject)) as GameObject;

        Transform canvas = Ui("Canvas", null, Vector2.zero, new Vector2(1920f, 1080f)).transform;
        ending.grupo_logo = Group("Logo", canvas, 0f, false);
        Img("logo", ending.grupo_logo.transform, Color.black, Vector2.zero, new Vector2(400f, 200f));
    }
}
