// Host program (stands in for the engine's player): scene 1 `1 - Limbo` — the hub with the world doors and the final door.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Scene 1: the line from x -10 to 26 between two walls; the player at the origin, the
    /// world doors `Puerta0`..`Puerta3` to its right (door n leads to world n), each with its zone's
    /// two lines (`LimboDoorZone`; the second has no halo), `PuertaFinal` to its left with its four
    /// indicators, its four collectible rings and its glow (`GlowFinal`); the limbo's music
    /// (`LimboController`), its flashes (`Destellos`) and the pieces the four worlds finished hide
    /// (`Solidos`, `RandomShapes`).</summary>
    static void LimboScene()
    {
        Transform solidos = WorldBasics(global::Initializer.type.limbo, Color.black);
        Block("ParedIzquierda", solidos, new Vector3(-10.5f, 0f, 0f), new Vector2(1f, 5f));
        Block("ParedDerecha", solidos, new Vector3(26.5f, 0f, 0f), new Vector2(1f, 5f));

        Player(Vector3.zero, Personaje.tipo_movimiento.horizontal);

        GameObject halo = Host.Prefab(() => { GameObject go = Obj("Halo"); go.AddComponent<SpriteRenderer>(); return go; });
        for (int i = 0; i < 4; i++)
        {
            PuertaGlobal puerta = Door("Puerta" + i, null, new Vector3(5f + 5f * i, 0f, 0f), true, false);
            Transform zona = Obj("Zona", puerta.transform).transform;
            ZoneLine("Linea0", zona, halo, 1f);
            ZoneLine("Linea1", zona, null, -1f);
            puerta.gameObject.AddComponent<LimboDoorZone>();
        }

        PuertaGlobal final = Door("PuertaFinal", null, new Vector3(-6f, 0f, 0f), false, true);
        final.coleccionables1 = Rings("Coleccionables1", final.transform);
        final.coleccionables2 = Rings("Coleccionables2", final.transform);
        final.coleccionables3 = Rings("Coleccionables3", final.transform);
        final.coleccionables4 = Rings("Coleccionables4", final.transform);
        Drawn("Centro", Drawn("Glow", Obj("GlowFinal", null, final.transform.position).transform));

        Obj("LimboController").AddComponent<LimboController>();
        GameObject destellos = Obj("Destellos", null, new Vector3(-6f, 0f, 0f));
        for (int i = 0; i < 6; i++)
            Drawn("Destello" + i, destellos.transform).localPosition = Quaternion.Euler(0f, 0f, 60f * i) * new Vector3(6f, 0f, 0f);
        destellos.AddComponent<DestelloConLineas>();
        Obj("Sello", Obj("Solidos").transform);
        GameObject formas = Obj("RandomShapes");
        Obj("Formas0", formas.transform);
        Obj("Formas1", formas.transform);
    }

    // A line of a door's zone: from the door up (side 1) or down (-1) and then left, through the
    // points of its child `Puntos`; its halo, if it has one, runs along it while it is drawn.
    static void ZoneLine(string name, Transform zona, GameObject halo, float side)
    {
        GameObject go = Obj(name, zona);
        go.AddComponent<LineRenderer>().positionCount = 0;
        Transform puntos = Obj("Puntos", go.transform).transform;
        Vector3[] points = { new Vector3(0f, 1.5f * side, 0f), new Vector3(0f, 4f * side, 0f), new Vector3(-2.5f, 4f * side, 0f) };
        for (int i = 0; i < points.Length; i++)
            Drawn("Punto" + i, puntos).localPosition = points[i];
        go.AddComponent<DrawLineController>().point_halo = halo;
    }

    // A ring of the final door: the two collectibles of one world, hidden (scale 0) until taken.
    static ColeccionablesLimbo Rings(string name, Transform door)
    {
        GameObject go = Obj(name, door);
        for (int i = 0; i < 2; i++)
        {
            GameObject ring = Obj("Coleccionable" + i, go.transform, new Vector3(i == 0 ? -1f : 1f, 0f, 0f));
            ring.transform.localScale = Vector3.zero;
            ring.AddComponent<SpriteRenderer>();
            ring.AddComponent<TrailRenderer>();
        }
        return go.AddComponent<ColeccionablesLimbo>();
    }
}
