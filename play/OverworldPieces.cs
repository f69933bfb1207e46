// Host program (stands in for the engine's player): scene 2's pieces that react to the player (x 30..40) and the pieces whose state the world keeps.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>x 30..40 of scene 2; every trigger sits on the line y 0 (passable), every block above
    /// or below it. `MoveOnApproach` at x 31 pushes `BloqueAcercamiento` (31, 3) two units up while the
    /// horizontal player stands in it; `MoveObjectOnTrigger` at x 33.5 moves `BloqueTrasladoArriba`
    /// (33.5, 3) up and `BloqueTrasladoAbajo` (33.5, -3) down by two, once, with a long shake;
    /// `TriggerTexto` at x 35.5 fades `TextoTutorial` in; `RandomMechanic` at x 38.5 (two units
    /// wide) cycles two switches: `InterruptorBloque` (id 1) moves the saved block `SavePos1` (39, 3;
    /// also a horizontal MoveOnNega, for a dark zone) two units up, `InterruptorRotacion` (id 2) the
    /// rotation point `RotPoint0` (36, 3) and its piece `PiezaRotacion0` (37, 3). `ControlLuz` gives
    /// the music layers and the high-pass.</summary>
    static void OverworldPieces(Transform solidos)
    {
        Obj("ControlLuz").AddComponent<ControlLuz>();
        GameObject onda = Resources.Load("Prefabs/Onda", typeof(GameObject)) as GameObject;

        MoveOnApproach approach = PieceTrigger("MoveOnApproach", new Vector3(31f, 0f, 0f), new Vector2(1f, 1f)).AddComponent<MoveOnApproach>();
        approach.target = Block("BloqueAcercamiento", solidos, new Vector3(31f, 3f, 0f), new Vector2(1f, 1f)).transform;
        approach.desplazamiento = new Vector3(0f, 2f, 0f);
        approach.referencia = Personaje.tipo_movimiento.horizontal;
        approach.onda = onda;

        MoveObjectOnTrigger once = PieceTrigger("MoveObjectOnTrigger", new Vector3(33.5f, 0f, 0f), new Vector2(1f, 1f)).AddComponent<MoveObjectOnTrigger>();
        once.desplazamiento = new Vector3(0f, 2f, 0f);
        once.traslado_pos = Block("BloqueTrasladoArriba", solidos, new Vector3(33.5f, 3f, 0f), new Vector2(1f, 1f)).transform;
        once.traslado_neg = Block("BloqueTrasladoAbajo", solidos, new Vector3(33.5f, -3f, 0f), new Vector2(1f, 1f)).transform;
        once.duracion_shake = 1f;

        Transform canvas = Ui("CanvasTutorial", null, Vector2.zero, new Vector2(1920f, 1080f)).transform;
        PieceTrigger("TriggerTexto", new Vector3(35.5f, 0f, 0f), new Vector2(1f, 1f)).AddComponent<TriggerTexto>().texto =
            Txt("TextoTutorial", canvas, "Space", new Color(0f, 0f, 0f, 0f));

        GameObject rotacion = Block("RotPoint0", solidos, new Vector3(36f, 3f, 0f), new Vector2(1f, 1f));
        GameObject pieza = Block("PiezaRotacion0", solidos, new Vector3(37f, 3f, 0f), new Vector2(1f, 1f));
        rotacion.AddComponent<ObjetosQueRotan>().piezas = new[] { pieza.transform };
        GameObject guardado = Block("SavePos1", solidos, new Vector3(39f, 3f, 0f), new Vector2(1f, 1f));
        guardado.GetComponent<SolidoColor>().save_last_position = true;
        guardado.AddComponent<MoveOnNega>();

        RandomMechanic random = PieceTrigger("RandomMechanic", new Vector3(38.5f, 0f, 0f), new Vector2(2f, 1f)).AddComponent<RandomMechanic>();
        random.delay_entre = .5f;
        random.mecanicas_asociadas = new MecanicaGeneral[]
        {
            PieceSwitch("InterruptorBloque", random.transform, 1, Moved(guardado)),
            PieceSwitch("InterruptorRotacion", random.transform, 2, Moved(rotacion), Moved(pieza)),
        };
    }

    // An invisible trigger box (its marker sprite is hidden by the script).
    static GameObject PieceTrigger(string name, Vector3 position, Vector2 size)
    {
        GameObject go = Obj(name, null, position);
        go.AddComponent<SpriteRenderer>();
        BoxCollider2D trigger = go.AddComponent<BoxCollider2D>();
        trigger.size = size;
        trigger.isTrigger = true;
        return go;
    }

    // A block a switch moves two units up and back.
    static MoveWithTrigger Moved(GameObject block)
    {
        MoveWithTrigger mover = block.AddComponent<MoveWithTrigger>();
        mover.traslation = new Vector3(0f, 2f, 0f);
        return mover;
    }

    // A switch at its parent's centre: a 1x1 trigger, `inside` with its end circles (0.75 to each
    // side, where the free-space check looks; shrunk as Interruptor leaves them), the three
    // outlines and its particles.
    static Interruptor PieceSwitch(string name, Transform parent, int id, params MoveWithTrigger[] moved)
    {
        GameObject go = Obj(name, parent);
        BoxCollider2D trigger = go.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        Transform inside = Drawn("inside", go.transform);
        foreach (float x in new[] { .75f, -.75f })
        {
            Transform circle = Drawn(x > 0 ? "right_circle" : "left_circle", inside);
            circle.localPosition = new Vector3(x, 0f, 0f);
            circle.localScale = Vector3.one * .01f;
        }
        Drawn("outline_right", go.transform);
        Drawn("outline_left", go.transform);
        Drawn("outline_center", go.transform);
        Obj("Particulas", go.transform).AddComponent<ParticleSystem>();
        Interruptor interruptor = go.AddComponent<Interruptor>();
        interruptor.id_interruptor = id;
        interruptor.objetos_referencia = moved;
        return interruptor;
    }
}
