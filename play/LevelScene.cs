// Host program (stands in for the engine's player): scene 3 `1 - Level` — the level behind the first world's door 0.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Scene 3, on the line y 0 between walls at x -1.5 and 60.5: the door `Puerta0` at the
    /// origin (the player comes out of it and, walking back left, stops in it to leave once it opens), the node pair `Nodos`
    /// (`Nodo1` at x 6, `Nodo2` at x 12) among four coloured blocks (`Bloque0`'s child `Copia`
    /// copies its colour), the collectible `Coleccionable0` (id 0) at x 18. x 25 to 60 is left free.
    /// Besides: the camera's WallpaperController, the node sprites of Controlador, the mirror camera
    /// `Kali` (Kino.Mirror) and two `Background` sprites.</summary>
    static void LevelScene()
    {
        Transform solidos = WorldBasics(global::Initializer.type.level, new Color(0.9f, 0.9f, 0.9f, 1f));
        GameObject.Find("Main Camera").AddComponent<WallpaperController>();
        Sprite[] shapes = new Sprite[3];
        for (int i = 0; i < shapes.Length; i++)
            shapes[i] = Resources.Load("Sprites/Nodos/nodo_" + i, typeof(Sprite)) as Sprite;
        GameObject.Find("Controlador").GetComponent<Controlador>().shapes = shapes;

        Block("ParedIzquierda", solidos, new Vector3(-1.5f, 0f, 0f), new Vector2(1f, 5f));
        Block("ParedDerecha", solidos, new Vector3(60.5f, 0f, 0f), new Vector2(1f, 5f));
        for (int i = 0; i < 4; i++)
            Block("Bloque" + i, solidos, new Vector3(5f + 2.5f * i, i % 2 == 0 ? 3f : -3f, 0f), new Vector2(2f, 1f));
        Drawn("Copia", solidos.Find("Bloque0")).gameObject.AddComponent<CopyColor>();

        Player(Vector3.zero, Personaje.tipo_movimiento.horizontal);
        Door("Puerta0", null, Vector3.zero, false, false);

        MasterTarget nodos = Obj("Nodos", null, new Vector3(9f, 0f, 0f)).AddComponent<MasterTarget>();
        nodos.target1 = Node("Nodo1", nodos.transform, new Vector3(-3f, 0f, 0f));
        nodos.target2 = Node("Nodo2", nodos.transform, new Vector3(3f, 0f, 0f));

        GameObject coleccionable = Obj("Coleccionable0", null, new Vector3(18f, 0f, 0f));
        CircleCollider2D zona = coleccionable.AddComponent<CircleCollider2D>();
        zona.radius = .5f;
        zona.isTrigger = true;
        GameObject shape = Obj("Shape", coleccionable.transform);
        shape.AddComponent<MeshRenderer>();
        shape.AddComponent<ScaleInOut>();
        Obj("Particles", coleccionable.transform).AddComponent<ParticleSystem>();
        coleccionable.AddComponent<Coleccionable>().kali_final_pos = new Vector3(18f, 6f, 0f);

        GameObject kali = Obj("Kali", null, new Vector3(0f, 0f, -20f));
        kali.AddComponent<Camera>().orthographicSize = 18f;
        kali.AddComponent<Kino.Mirror>();
        for (int i = 0; i < 2; i++)
        {
            GameObject fondo = Obj("Fondo" + i, null, new Vector3(10f * i, 0f, 5f));
            fondo.tag = "Background";
            fondo.AddComponent<SpriteRenderer>();
        }
        LevelPieces(solidos.GetComponent<SelectorColoresBase>());
    }

    // A node: its sprite and trigger, `Front` (the shape that shrinks when taken) and `Efecto` (the
    // flash), the circular pulse prefab.
    static GameObject Node(string name, Transform parent, Vector3 position)
    {
        GameObject go = Obj(name, parent, position);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        Obj("Front", go.transform).AddComponent<SpriteRenderer>();
        Obj("Efecto", go.transform).AddComponent<SpriteRenderer>();
        go.AddComponent<Target>().onda = Resources.Load("Prefabs/Detalles/OndaCircular", typeof(GameObject)) as GameObject;
        return go;
    }
}
