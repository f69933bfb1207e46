// Host program (stands in for the engine's player): scenes 30 `Final` (the final level) and 31 `Ending` (the ending).
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Scene 30: a level whose player starts inside the end zone.</summary>
    static void FinalScene()
    {
        WorldBasics(global::Initializer.type.level, new Color(0.1f, 0.1f, 0.1f, 1f));
        Vector3 inicio = new Vector3(-60f, 106f, 0f);
        // Here the player's child 4 is the circle's glow `destello` (EndLevelController moves it over and
        // names it "4-Destello"), so the player's own glow goes.
        Transform glow = Player(inicio, Personaje.tipo_movimiento.horizontal).transform.GetChild(4);
        glow.SetParent(null);
        Object.Destroy(glow.gameObject);
        FinalLevelObjects(inicio);
    }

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
        Obj("Interior", central).AddComponent<SpriteRenderer>();
        for (int i = 0; i < 4; i++)
        {
            // The four parts around the centre, three glitching pieces each.
            Vector3 lado = Quaternion.Euler(0f, 0f, 90f * i) * new Vector3(3f, 0f, 0f);
            Transform parte = Obj("Sector" + i, partes, lado).transform;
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

    /// <summary>Scene 30's own objects around the player's start (a world-scene base and the player come from
    /// Player.cs): the end zone (its trigger and sprite), the circle with its glow `destello`, the four
    /// rhombuses (each a shape and two collectible holders, the light inside each), the collectibles' list,
    /// the darkness, the music layers, and the credits (`Interface Creditos`: group, then three levels down
    /// the scroll).</summary>
    static void FinalLevelObjects(Vector3 inicio)
    {
        EndLevelController fin = Obj("EndLevelController", null, inicio).AddComponent<EndLevelController>();
        fin.gameObject.AddComponent<SpriteRenderer>();
        BoxCollider2D zona = fin.gameObject.AddComponent<BoxCollider2D>();
        zona.size = new Vector2(8f, 4f);
        zona.isTrigger = true;
        fin.onda = Resources.Load("Prefabs/Onda", typeof(GameObject)) as GameObject;
        fin.cpf = Obj("ControlParticulasFinal").AddComponent<ControlParticulasFinal>();

        fin.circle = Obj("Circle", null, inicio + new Vector3(0f, 15f, 1f)).transform;
        fin.circle.localScale = Vector3.one * 8f;
        fin.circle.gameObject.AddComponent<SpriteRenderer>();
        Obj("destello", fin.circle).AddComponent<SpriteRenderer>();

        fin.rombos_final = Obj("RombosFinal", null, fin.circle.position).transform;
        for (int i = 0; i < 4; i++)
        {
            Transform rombo = Obj("Rombo" + i, fin.rombos_final, Quaternion.Euler(0f, 0f, 90f * i) * new Vector3(1.5f, 0f, 0f)).transform;
            rombo.localRotation = Quaternion.Euler(0f, 0f, 45f);
            rombo.gameObject.AddComponent<SpriteRenderer>();
            rombo.gameObject.AddComponent<FollowTargetContinuous>().target = fin.circle;
            Obj("Shape", rombo).AddComponent<SpriteRenderer>();
            Transform coleccionables = Obj("Coleccionables", rombo).transform;
            for (int j = 0; j < 2; j++)
            {
                Transform holder = Obj("Coleccionable" + j, coleccionables).transform;
                holder.localScale = Vector3.zero;
                holder.gameObject.AddComponent<FollowTargetContinuous>();
                GameObject luz = Obj("Luz", holder, new Vector3(0.75f, 0f, 0f));
                luz.AddComponent<SpriteRenderer>();
                luz.AddComponent<TrailRenderer>();
                SubirBajar subir = luz.AddComponent<SubirBajar>();
                subir.direccion = new Vector3(1f, 1f, 0f);
                subir.frecuencia_x = 1f + j;
                subir.frecuencia_y = 2f + j;
                subir.amplitud_x = 1.5f;
                subir.amplitud_y = 1f;
                Obj("Halo", luz.transform).AddComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            }
        }

        GameObject oscuridad = Obj("Darkness", null, inicio + new Vector3(0f, 15f, -1f));
        oscuridad.transform.localScale = new Vector3(100f, 60f, 1f);
        oscuridad.AddComponent<SpriteRenderer>().color = Color.black;
        oscuridad.AddComponent<DarknessController>();
        Obj("ControlLuz").AddComponent<ControlLuz>();

        Transform canvas = Ui("Canvas Creditos", null, Vector2.zero, new Vector2(1920f, 1080f)).transform;
        CanvasGroup creditos = Group("Interface Creditos", canvas, 0f, false);
        Transform scroll = Ui("CreditosScroll", Ui("Mask", Ui("Viewport", creditos.transform).transform).transform, new Vector2(0f, -600f)).transform;
        Localized(Txt("credits_2", scroll, "", Color.white));
    }
}
