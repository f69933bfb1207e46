// Host program (stands in for the engine's player): scene 2 `1 - Overworld` — the first world.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Scene 2, laid out along x on the line y 0. x -10 to 10 holds: the player at the origin,
    /// the start door `PuertaInicial` at x -6, a wall at x -10.5 closing the lines y 0 and y 2, a
    /// two-unit block above the line at x -4..-2 (no free space past it: no jump), a one-unit wall
    /// above the line at x 2..4 (an edge to jump up to y 2 and back), a stop point at (2.5, 2), a
    /// wall on the line at x 6 (the player stops at x 5), a second edge at x 8..10 (back down past
    /// that wall), and a one-unit wall at (-1, 4..6) for the vertical mode. Past x 10 both lines are free.</summary>
    static void OverworldScene()
    {
        Transform solidos = WorldBasics(global::Initializer.type.overworld, new Color(0.9f, 0.9f, 0.9f, 1f));
        Block("ParedIzquierda", solidos, new Vector3(-10.5f, 1f, 0f), new Vector2(1f, 5f));
        Block("Techo", solidos, new Vector3(-3f, 1.5f, 0f), new Vector2(2f, 2f));
        Block("Borde", solidos, new Vector3(3f, 1f, 0f), new Vector2(2f, 1f));
        Block("Pared", solidos, new Vector3(6f, 0f, 0f), new Vector2(1f, 1f));
        Block("BordeBajada", solidos, new Vector3(9f, 1f, 0f), new Vector2(2f, 1f));
        Block("BordeVertical", solidos, new Vector3(-1f, 5f, 0f), new Vector2(1f, 2f));
        StopPoint("Parada", solidos, new Vector3(2.5f, 2f, 0f));

        Player(Vector3.zero, Personaje.tipo_movimiento.horizontal);

        Door("PuertaInicial", null, new Vector3(-6f, 0f, 0f), true, false);
    }
}
