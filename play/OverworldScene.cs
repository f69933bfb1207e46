// Host program (stands in for the engine's player): scene 2 `1 - Overworld` — the first world.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Scene 2, laid out along x on the line y 0. x -10 to 10 holds: the player at the origin,
    /// the start door `PuertaInicial` at x -6 (a first visit brings the player out of it), a wall at
    /// x -10.5 closing the lines y 0 and y 2, a two-unit block above the line at x -4..-2 (no free
    /// space past it: no jump), a one-unit wall above the line at x 2..4 (an edge to jump up to y 2
    /// and back), a stop point at (2.5, 2), a second edge at x 8..10, and a one-unit wall at
    /// (-1, 4..6) for the vertical mode. The line y 0
    /// is free from the origin to the right. x 10 to 30 holds the zone `Zona0` (ControlZona and its
    /// CondicionEspecialZona) with the door `Puerta0` at x 24 (door 0: level 3), its trigger at x 16,
    /// its collectible indicator `IndicadorColeccionable` and its completed line along y -1.5 back
    /// to the start door; the zone's block `BloqueZona` at (28, 3), two units up once the zone
    /// opens; the saved block `SavePos0` at (12, 4).</summary>
    static void OverworldScene()
    {
        Transform solidos = WorldBasics(global::Initializer.type.overworld, new Color(0.9f, 0.9f, 0.9f, 1f));
        Block("ParedIzquierda", solidos, new Vector3(-10.5f, 1f, 0f), new Vector2(1f, 5f));
        Block("Techo", solidos, new Vector3(-3f, 1.5f, 0f), new Vector2(2f, 2f));
        Block("Borde", solidos, new Vector3(3f, 1f, 0f), new Vector2(2f, 1f));
        Block("BordeBajada", solidos, new Vector3(9f, 1f, 0f), new Vector2(2f, 1f));
        Block("BordeVertical", solidos, new Vector3(-1f, 5f, 0f), new Vector2(1f, 2f));
        StopPoint("Parada", solidos, new Vector3(2.5f, 2f, 0f));

        Player(Vector3.zero, Personaje.tipo_movimiento.horizontal);

        Door("PuertaInicial", null, new Vector3(-6f, 0f, 0f), true, false);

        GameObject zona = Obj("Zona0");
        ControlZona control = zona.AddComponent<ControlZona>();
        control.condicion = zona.AddComponent<CondicionEspecialZona>();
        PuertaGlobal puerta = Door("Puerta0", zona.transform, new Vector3(24f, 0f, 0f), false, false);
        DoorTrigger(puerta, new Vector3(16f, 0f, 0f));
        // The door's indicator of collectible 0: it turns beside the figure (`Figura`, under the door,
        // whose first child is the door sprite) with a swaying light and a halo.
        GameObject indicador = Obj("IndicadorColeccionable", Obj("Figura", puerta.transform).transform, new Vector3(2.1f, 2.1f, 0.9f));
        indicador.AddComponent<SpriteRenderer>();
        indicador.AddComponent<MoveLerpTransition>();
        indicador.AddComponent<Rotar>();
        GameObject luz = Obj("Luz", indicador.transform);
        luz.AddComponent<SpriteRenderer>();
        luz.AddComponent<TrailRenderer>();
        SubirBajar subir = luz.AddComponent<SubirBajar>();
        subir.direccion = new Vector3(0f, 1f, 0f);
        subir.frecuencia_y = 2f;
        subir.amplitud_y = .25f;
        subir.activado = true;
        Drawn("Halo", indicador.transform);
        puerta.indicador_ow_coleccionable = indicador;
        DoorLine(puerta, new Vector3(24f, -1.5f, 0f), new Vector3(16f, -1.5f, 0f), new Vector3(8f, -1.5f, 0f),
            new Vector3(0f, -1.5f, 0f), new Vector3(-6f, -1.5f, 0f));
        MoveOnCompletedZone mover = Block("BloqueZona", solidos, new Vector3(28f, 3f, 0f), new Vector2(2f, 1f)).AddComponent<MoveOnCompletedZone>();
        mover.desplazamiento = new Vector3(0f, 2f, 0f);
        control.condicion.elementos = new[] { mover };
        Block("SavePos0", solidos, new Vector3(12f, 4f, 0f), new Vector2(1f, 1f)).GetComponent<SolidoColor>().save_last_position = true;
        OverworldPieces(solidos);
        OverworldMechanics(solidos);
    }
}
