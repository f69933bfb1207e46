// Host program (stands in for the engine's player): the player builder the world scenes share.
//
//   GameObject Scenes.Player(Vector3 position, Personaje.tipo_movimiento mode)
//     The player (tag Player, layer 10, Personaje with solido_mask = layer 8 and tipo_actual = mode)
//     at position, with its five children and its sensors prefab. Build it after WorldBasics.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The player: children 0 line, 1 and 2 particles, 3 approach sensor, 4 glow; its own
    /// trigger collider (the one doors, switches and zones see); the sensors prefab.</summary>
    public static GameObject Player(Vector3 position, Personaje.tipo_movimiento mode)
    {
        GameObject go = Obj("Personaje", null, position);
        go.tag = "Player";
        go.layer = 10;
        CircleCollider2D body = go.AddComponent<CircleCollider2D>();
        body.radius = .25f;
        body.isTrigger = true;
        Obj("Linea", go.transform).AddComponent<LineRenderer>();
        GameObject particulas = Obj("Particulas", go.transform);
        particulas.AddComponent<ParticleSystem>();
        particulas.AddComponent<ParticleSystemRenderer>();
        Obj("ParticulasAccion", go.transform).AddComponent<ParticleSystem>();
        CircleCollider2D sensor = Obj("SensorMove", go.transform).AddComponent<CircleCollider2D>();
        sensor.radius = .5f;
        sensor.isTrigger = true;
        Obj("Glow", go.transform).AddComponent<SpriteRenderer>();

        Personaje personaje = go.AddComponent<Personaje>();
        personaje.solido_mask = 1 << 8;
        personaje.tipo_actual = mode;
        personaje.prefab_parent_sensores = Host.Prefab(Sensors);
        return go;
    }

    // The six sensors, in the order Personaje reads them: up, down, space up, space down, dark-zone
    // up, dark-zone down; each a half-unit box (its scale) one or two units across the line.
    static GameObject Sensors()
    {
        GameObject go = new GameObject("SensoresPersonaje");
        go.AddComponent<FollowObjectWithRotation>();
        string[] names = { "sensor_arriba", "sensor_abajo", "hay_espacio_arriba", "hay_espacio_abajo", "nega_check_arriba", "nega_check_abajo" };
        float[] heights = { 1f, -1f, 2f, -2f, 1f, -1f };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject sensor = Obj(names[i], go.transform, new Vector3(0f, heights[i], 0f));
            sensor.transform.localScale = new Vector3(.5f, .5f, 1f);
            sensor.AddComponent<SensorSolido>();
        }
        return go;
    }
}
