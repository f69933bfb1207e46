/*
 * A solid block that, outside tutorial scenes, scatters grass over itself and hands the grass to
 * its ShapeConColor, so the grass shows and hides with the block. Blocks with a MovableOutline, or
 * parented under an Interruptor, get no grass.
 */
using UnityEngine;

[RequireComponent(typeof(ShapeConColor))]
public class SolidoColor : SolidoGeneral {

    public bool selected;
    public bool stop;

    MoveOnCompletedZone _move_on_complete_component;
    BoxCollider2D _collider;
    SpriteRenderer[] pastos;

    ShapeConColor _shape;

    protected override void Awake()
    {
        base.Awake();
        
        if (GetComponent<MoveOnCompletedZone>())
        {
            _move_on_complete_component = GetComponent<MoveOnCompletedZone>();
        }
    }

    protected override void Start()
    {
        base.Start();

        _collider = GetComponent<BoxCollider2D>();
        _shape = GetComponent<ShapeConColor>();

        if (ValoresGlobales.instance.current_scene_type != Initializer.type.Tutorial)
        {
            if (!GetComponent<MovableOutline>())
            {
                if (!transform.parent || (transform.parent && !transform.parent.GetComponent<Interruptor>()))
                {
                    // Grass count scales with area: a 3 by 2 block gives 12, and Range picks 12 to
                    // 16 because the int upper bound is excluded.
                    int random_max_grass_amount = Mathf.RoundToInt(transform.localScale.x * transform.localScale.y * 2);
                    int amount = Random.Range(random_max_grass_amount, random_max_grass_amount + 5);
                    GameObject[] also_hide_this = new GameObject[amount];
                    int colocados = amount;

                    GrassController pasto;
                    for (int i = 0; i < amount; i++)
                    {
                        pasto = Instantiate(Resources.Load("Prefabs/Grass", typeof(GameObject)) as GameObject).GetComponent<GrassController>();
                        // SetUpGrass can refuse a spot; refused grass is destroyed and its slot
                        // stays null, which ShapeConColor skips.
                        if (pasto.SetUpGrass(this))
                        {
                            also_hide_this[i] = pasto.gameObject;
                        } else
                        {
                            Destroy(pasto.gameObject);
                            colocados--;
                        }
                    }

                    // The array is handed over only if at least one grass was placed.
                    if (colocados > 0)
                    {
                        _shape.also_hide_this = also_hide_this;
                    }
                }
            }
        }
        
    }
}
