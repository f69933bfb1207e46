/*
 * Base for solid blocks: it colours the child named "renderer" grey, or cyan for a movable
 * PuntoDeControl block, and on a blocked move flashes it black before tweening back with DOTween.
 * When a MoveOnNega is present, Update sets can_move each frame from the player's movement type.
 * InsideDarkZone tests along one axis whether this block overlaps the active nega object by more
 * than half a unit.
 */
using UnityEngine;
using DG.Tweening;

public class SolidoGeneral : EtherealObject {

    public bool save_last_position;
    public bool can_move;

    protected SpriteRenderer _renderer;
    float ancho;
    float alto;
    public bool efecto_on = false;
    MoveOnNega _moveOnNega;

    /// <summary>
    /// Light grey shown on blocks that cannot be moved.
    /// </summary>
    protected Color can_not_move_color = new Color(0.65f, 0.65f, 0.65f, 1);

    protected virtual void Awake()
    {
        // _renderer stays null without a "renderer" child; Start and BackToInitialColor check for
        // that.
        if (transform.Find("renderer"))
        {
            _renderer = transform.Find("renderer").GetComponent<SpriteRenderer>();
        }
    }
    protected override void Start()
    {
        if (_renderer)
        {
            _renderer.color = can_not_move_color;
        }

        if (GetComponent<PuntoDeControl>())
        {
            if (_renderer)
            {
                _renderer.color = Color.cyan;
            }
            can_move = true;
            transform.position = new Vector3(transform.position.x, transform.position.y, -7f);
        }

        if (GetComponent<MoveOnNega>())
        {
            _moveOnNega = GetComponent<MoveOnNega>();
        }

        // The base Start runs last, after the colour and can_move are set.
        base.Start();
    }

    void Update()
    {
        if (_moveOnNega)
        {
            // Diagonal MoveOnNega blocks can move only while the player moves horizontally; all
            // other MoveOnNega blocks can move only while the player moves vertically.
            if (_moveOnNega.current_movement == MoveOnNega.MovementDirection.diagonal)
            {
                if (Personaje.instance.tipo_actual == Personaje.tipo_movimiento.horizontal)
                {
                    can_move = true;
                } else
                {
                    can_move = false;
                }
            } else
            {
                if (Personaje.instance.tipo_actual == Personaje.tipo_movimiento.vertical)
                {
                    can_move = true;
                } else
                {
                    can_move = false;
                }
            }
        }
    }

    void BackToInitialColor()
    {
        efecto_on = false;
        if (_renderer)
        {
            // A movable block (PuntoDeControl) goes back to the cyan that Start gave it.
            _renderer.DOColor(GetComponent<PuntoDeControl>() ? Color.cyan : can_not_move_color, 0.5f);
        }
    }

    public void BlockedGlow()
    {
        efecto_on = true;
        SelectorColoresBase.instance.ErrorSfx();
        // Running tweens are killed first, so repeated blocked moves restart the blink instead of
        // stacking. The blink ends at the block's initial colour.
        _renderer.DOKill();
        _renderer.DOColor(Color.black, .5f).OnComplete(BackToInitialColor);
    }

    public bool InsideDarkZone(bool is_horizontal)
    {
        //Trae solo el collider del AARB
        Vector3 aarb = GetComponent<BoxCollider2D>().size;
        // Half extents come from collider size times scale: a size 1 box scaled by 4 gives ancho
        // 2.
        ancho = (aarb.x * transform.localScale.x) / 2;
        alto = (aarb.y * transform.localScale.y) / 2;

        Transform nega = Controlador.instance.nega_activado.transform;

        if (is_horizontal)
        {
            // Centres aligned exactly on the axis count as inside straight away.
            if (transform.position.x == nega.transform.position.x)
            {
                return true;
            }
            else
            {
                if (transform.position.x > nega.transform.position.x)
                {
                    // Block to the right: its left edge is compared with nega's right edge, pared
                    // being nega's half width. Block x 5 with ancho 1 gives edge 4; nega x 3 with
                    // pared 2.5 gives 5.5, an overlap of 1.5 that is over 0.5, so true; nega x 2
                    // gives 4.5, an overlap of only 0.5, so false.
                    float pared = nega.GetComponent<BoxCollider2D>().size.x * nega.localScale.x / 2;
                    if ((transform.position.x - ancho) < (nega.transform.position.x + pared))
                    {
                        if (Mathf.Abs((transform.position.x - ancho) - (nega.transform.position.x + pared)) > 0.5f)
                        {
                            return true;
                        } else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Mirror case for a block to the left: its right edge is compared with nega's
                    // left edge.
                    float pared = nega.GetComponent<BoxCollider2D>().size.x * nega.localScale.x / 2;
                    if ((transform.position.x + ancho) > (nega.transform.position.x - pared))
                    {
                        if (Mathf.Abs((transform.position.x + ancho) - (nega.transform.position.x - pared)) > 0.5f)
                        {
                            return true;
                        } else
                        {
                            return false;
                        }
                    }
                }
            }
        } else
        {
            // The same tests on y, using alto and nega's half height.
            if (transform.position.y == nega.transform.position.y)
            {
                return true;
            }
            else
            {
                if (transform.position.y > nega.transform.position.y)
                {
                    float pared = nega.GetComponent<BoxCollider2D>().size.y * nega.localScale.y / 2;
                    if ((transform.position.y - alto) < (nega.transform.position.y + pared))
                    {
                        if (Mathf.Abs((transform.position.y - alto) - (nega.transform.position.y + pared)) > 0.5f)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    float pared = nega.GetComponent<BoxCollider2D>().size.y * nega.localScale.y / 2;
                    if ((transform.position.y + alto) > (nega.transform.position.y - pared))
                    {
                        if (Mathf.Abs((transform.position.y + alto) - (nega.transform.position.y - pared)) > 0.5f)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
        }

        // Reached when the facing edges do not cross on the tested axis.
        return false;
    }
}
