// Host program (stands in for the engine's player): the pieces the world scenes (limbo, overworlds, levels) share.
//
//   Transform Scenes.WorldBasics(Initializer.type type, Color background)
//     Builds, in this order, the persistent objects (their global values carry the fresh-game arrays,
//     so the scene also starts alone with --scene), the Initializer of that type, the main camera
//     (CameraController, TransitionController, bloom; size 18) with that background, the overlay
//     canvas (`fondo_opaco` with FondoOpaco, `SaveIndicador`), `Interface` (play/Interface.cs),
//     `Controlador` (current_background_color = background) and `SelectorColoresBase`, which it
//     returns: the parent of the coloured blocks.
//   GameObject Scenes.Block(string name, Transform parent, Vector3 position, Vector2 size)
//     A coloured block (SolidoColor + ShapeConColor, 1x1 box scaled to size) on layer 8: a solid.
//   GameObject Scenes.StopPoint(string name, Transform parent, Vector3 position)
//     A half-unit coloured block on layer 16 (SolidoColor.stop): the player moving across it lands on it.
//   PuertaGlobal Scenes.Door(string name, Transform parent, Vector3 position, bool global_details, bool final_details)
//     A door: its 2x2 trigger, FocusController, PuertaGlobal with its moving piece `Puerta` (the door
//     sprite), three details (the third is the shadow), `BackPuerta`, and when asked
//     `DetallesPuertaGlobal` (base, six rays, centre) and `DetallesPuertaFinal` (square, `Indicadores`
//     with four arrows). The door id comes from the name (`Puerta3` -> 3, any other -> -1).
//   PuertaTrigger Scenes.DoorTrigger(PuertaGlobal door, Vector3 position)
//     The door's trigger, a child of the door at that world position: a 1x1 trigger box, PuertaTrigger
//     (its wave `Prefabs/Onda`) and its moving piece (front, back, trail).
//   LineRenderer Scenes.DoorLine(PuertaGlobal door, params Vector3[] points)
//     The door's completed line (`contenedor_indicadores`, hidden until drawn): a LineRenderer whose
//     child `Puntos` holds one sprite per world point, the last with its diamond `Rombo`.
using UnityEngine;

public static partial class Scenes
{
    public static Transform WorldBasics(Initializer.type type, Color background)
    {
        Persistent();
        // This scene's own global values: the fresh-game arrays, as in the editor's inspector (a copy
        // that meets the menu's global values removes itself).
        ValoresGlobales valores = SceneValues;
        valores.global_estado = new int[4];
        valores.tutoriales_estado = new int[2];
        valores.coleccionables_estado = new int[8];

        SceneType(type);
        Camera camera = MainCamera(new Vector3(0f, 0f, -10f), 18f, background);
        camera.gameObject.AddComponent<CameraController>();
        camera.gameObject.AddComponent<TransitionController>();

        Transform canvas = Ui("Canvas", null, Vector2.zero, new Vector2(1920f, 1080f)).transform;
        Img("SaveIndicador", canvas, new Color(1f, 1f, 1f, 0f), new Vector2(900f, 500f), new Vector2(32f, 32f));
        Img("fondo_opaco", canvas, new Color(0f, 0f, 0f, 0f), Vector2.zero, new Vector2(1920f, 1080f)).gameObject.AddComponent<FondoOpaco>();
        Interface();

        Obj("Controlador").AddComponent<Controlador>().current_background_color = background;
        return Obj("SelectorColoresBase").AddComponent<SelectorColoresBase>().transform;
    }

    public static GameObject Block(string name, Transform parent, Vector3 position, Vector2 size)
    {
        GameObject go = Obj(name, parent, position);
        go.layer = 8;
        go.transform.localScale = new Vector3(size.x, size.y, 1f);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<ShapeConColor>();
        go.AddComponent<SolidoColor>();
        return go;
    }

    public static GameObject StopPoint(string name, Transform parent, Vector3 position)
    {
        GameObject go = Block(name, parent, position, new Vector2(.5f, .5f));
        go.layer = 16;
        go.GetComponent<SolidoColor>().stop = true;
        return go;
    }

    public static PuertaGlobal Door(string name, Transform parent, Vector3 position, bool global_details, bool final_details)
    {
        GameObject go = Obj(name, parent, position);
        BoxCollider2D trigger = go.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(2f, 2f);
        trigger.isTrigger = true;
        go.AddComponent<FocusController>();
        PuertaGlobal puerta = go.AddComponent<PuertaGlobal>();
        puerta._puerta = Obj("Puerta", go.transform).transform;
        puerta.sprite_puerta = puerta._puerta.gameObject.AddComponent<SpriteRenderer>();
        puerta.detalles = new[] { Drawn("Marco", go.transform), Drawn("Centro", go.transform), Drawn("Sombra", go.transform) };
        Drawn("BackPuerta", go.transform);
        if (global_details)
        {
            Transform global = Obj("DetallesPuertaGlobal", go.transform).transform;
            Drawn("Base", global);
            Transform rayos = Obj("Rayos", global).transform;
            for (int i = 0; i < 6; i++)
                Drawn("Rayo" + i, rayos).gameObject.AddComponent<LineRenderer>();
            Drawn("Glow", Drawn("Centro", global));
        }
        if (final_details)
        {
            Transform final = Obj("DetallesPuertaFinal", go.transform).transform;
            Drawn("Cuadrado", final);
            Transform indicadores = Obj("Indicadores", final).transform;
            indicadores.localRotation = Quaternion.Euler(0f, 0f, 45f);
            for (int i = 0; i < 4; i++)
            {
                // indicator (background) / arrow base / arrow / diamond, grown when that world is done
                Transform flecha = Drawn("Flecha", Obj("BaseFlecha", Drawn("Indicador" + i, indicadores)).transform);
                Drawn("Rombo", flecha).localScale = Vector3.zero;
            }
        }
        return puerta;
    }

    public static PuertaTrigger DoorTrigger(PuertaGlobal door, Vector3 position)
    {
        GameObject go = Obj("PuertaTrigger", door.transform);
        go.transform.position = position;
        BoxCollider2D trigger = go.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        Transform dinamico = Obj("Dinamico", go.transform).transform;
        Drawn("Front", dinamico);
        Drawn("Back", dinamico);
        Obj("Trail", dinamico).AddComponent<TrailRenderer>();
        PuertaTrigger puerta_trigger = go.AddComponent<PuertaTrigger>();
        puerta_trigger.onda = Resources.Load("Prefabs/Onda", typeof(GameObject)) as GameObject;
        return puerta_trigger;
    }

    public static LineRenderer DoorLine(PuertaGlobal door, params Vector3[] points)
    {
        GameObject go = Obj("LineaCompleta", door.transform);
        LineRenderer line = go.AddComponent<LineRenderer>();
        Transform puntos = Obj("Puntos", go.transform).transform;
        Transform punto = null;
        for (int i = 0; i < points.Length; i++)
        {
            punto = Drawn("Punto" + i, puntos);
            punto.position = points[i];
        }
        Drawn("Rombo", punto);
        go.SetActive(false);
        door.contenedor_indicadores = line;
        return line;
    }

    static Transform Drawn(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<SpriteRenderer>();
        return go.transform;
    }
}
