// Host program (stands in for the engine's player): scene 1 `1 - Limbo` — the hub with the world doors and the final door.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Scene 1: the line from x -10 to 26 between two walls; the player at the origin, the
    /// world doors `Puerta0`..`Puerta3` to its right (door n leads to world n), `PuertaFinal` to its
    /// left with its four indicators and its four collectible rings.</summary>
    static void LimboScene()
    {
        Transform solidos = WorldBasics(global::Initializer.type.limbo, Color.black);
        Block("ParedIzquierda", solidos, new Vector3(-10.5f, 0f, 0f), new Vector2(1f, 5f));
        Block("ParedDerecha", solidos, new Vector3(26.5f, 0f, 0f), new Vector2(1f, 5f));

        Player(Vector3.zero, Personaje.tipo_movimiento.horizontal);

        for (int i = 0; i < 4; i++)
            Door("Puerta" + i, null, new Vector3(5f + 5f * i, 0f, 0f), true, false).gameObject.AddComponent<LimboDoorZone>();

        PuertaGlobal final = Door("PuertaFinal", null, new Vector3(-6f, 0f, 0f), false, true);
        final.coleccionables1 = Rings("Coleccionables1", final.transform);
        final.coleccionables2 = Rings("Coleccionables2", final.transform);
        final.coleccionables3 = Rings("Coleccionables3", final.transform);
        final.coleccionables4 = Rings("Coleccionables4", final.transform);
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
