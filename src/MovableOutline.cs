/*
 * Draws a black outline around a movable block and a second line that shows where the block can
 * travel, then keeps both lines in step with the block. Awake chooses the block type from the
 * mover components on the same object and builds the path line once; UpdateMovementLine rebuilds
 * that line from MoveWithTrigger's translation. On every frame, Update does one of two things. For
 * a MoveOnNega block it raycasts to the neighbouring blocks, hands the free range back to
 * MoveOnNega and redraws the range line. For any other block it redraws only after the transform
 * changes, shifting the stored endpoints by current_offset. Highlight, HighlightDiscrete and the
 * fade on rotation recolour the lines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MovableOutline : MonoBehaviour
{
    /// <summary>
    /// _line1 is the outline on this object, with corners in local space; _line2 sits on a child
    /// and shows the path or range.
    /// </summary>
    private LineRenderer _line1;
    private LineRenderer _line2;
    /// <summary>
    /// _line3 is created only for on_trigger_y_negativo blocks, so every use of it checks for null
    /// first.
    /// </summary>
    private LineRenderer _line3;


    /// <summary>
    /// ancho and alto are the BoxCollider2D size multiplied by localScale, as set by
    /// UpdateBoundaries; the raycasts in Update and the on_complete path read them.
    /// </summary>
    public float ancho, alto, tamanio_x, tamanio_y;
    private float ancho_linea_trigger;

    /// <summary>
    /// posiciones holds the four outline corners in local space; posiciones2 and posiciones3 hold
    /// the two world endpoints of _line2 and _line3.
    /// </summary>
    private Vector3[] posiciones;
    private Vector3[] posiciones2;
    private Vector3[] posiciones3;

    public tipo_bloque_movimiento current_tipo_bloque;
    private Vector3 desplazamiento;

    private MoveOnCompletedZone move_on_completed_zone;
    private MoveWithTrigger move_on_trigger;
    private MoveOnNega move_on_nega;

    /// <summary>
    /// Records the axis that UpdateMovementLine found, so Update knows which coordinate of the
    /// trigger line to pin to the block.
    /// </summary>
    private MoveOnNega.MovementDirection movimiento_trigger;

    /// <summary>
    /// Added to the stored endpoints in Update; Awake zeroes it, and nothing else in this class
    /// changes it.
    /// </summary>
    public Vector3 current_offset;

    /// <summary>
    /// Snapshot of the transform for VerificarCambio; it starts at zero, so the first check nearly
    /// always reports a change.
    /// </summary>
    private Vector3 prev_position;
    private Vector3 prev_euler;
    private Vector3 prev_scale;

    public enum tipo_bloque_movimiento
    {
        on_trigger,
        on_complete,
        on_negativo,
        on_trigger_y_negativo
    }
    private void Awake()
    {
        // Only the MovableOutline that GetComponent returns first keeps running; any duplicate
        // removes itself before it adds a renderer or subscribes to events.
        if (GetComponent<MovableOutline>() != this)
        {
            Destroy(this);
            return;
        }

        current_offset = Vector3.zero;

        // Needs a BoxCollider2D on the object, because UpdateBoundaries reads its size.
        UpdateBoundaries();
        // A unit square at z -1; with useWorldSpace off, the corners scale and rotate with the
        // block's transform.
        posiciones = new Vector3[4];
        posiciones[0] = new Vector3(0.5f, 0.5f, -1f);
        posiciones[1] = new Vector3(-0.5f, 0.5f, -1f);
        posiciones[2] = new Vector3(-0.5f, -0.5f, -1f);
        posiciones[3] = new Vector3(0.5f, -0.5f, -1f);

        _line1 = gameObject.AddComponent<LineRenderer>();
        _line1.loop = true;
        _line1.useWorldSpace = false;
        _line1.widthMultiplier = 0.1f;
        _line1.material = Resources.Load("Materials/BlackSprite", typeof(Material)) as Material;


        _line1.positionCount = 4;
        for(int i = 0; i < _line1.positionCount; i++)
        {
            _line1.SetPosition(i, posiciones[i]);
        }

        // The path line lives on a child placed at the block's position, and its endpoints are
        // later written as world positions.
        GameObject linea_desplazamiento = new GameObject();
        linea_desplazamiento.transform.position = this.transform.position;
        linea_desplazamiento.transform.parent = this.transform;

        _line2 = linea_desplazamiento.AddComponent<LineRenderer>();
        _line2.widthMultiplier = 0.1f;
        _line2.material = _line1.material;

        posiciones2 = new Vector3[2];

        // OnDestroy removes this handler, so the static event never reaches a destroyed outline.
        Personaje.OnRotate += UpdateLineOnRotation;

        move_on_nega = GetComponent<MoveOnNega>();
        move_on_trigger = GetComponent<MoveWithTrigger>();
        move_on_completed_zone = GetComponent<MoveOnCompletedZone>();

        // MoveOnNega takes precedence. With MoveWithTrigger as well, _line2 shows the MoveOnNega
        // range and a third line shows the trigger path. MoveOnCompletedZone is considered only
        // when MoveOnNega is absent.
        if (move_on_nega)
        {
            if (move_on_trigger)
            {
                current_tipo_bloque = tipo_bloque_movimiento.on_trigger_y_negativo;
                GameObject desplazamiento_nega = new GameObject();
                desplazamiento_nega.transform.position = this.transform.position;
                desplazamiento_nega.transform.parent = this.transform;

                _line3 = desplazamiento_nega.AddComponent<LineRenderer>();
                _line3.widthMultiplier = 0.1f;
                _line3.material = _line1.material;

                posiciones3 = new Vector3[2];

                // Because move_on_nega is set, this call writes into _line3 and posiciones3.
                UpdateMovementLine();
            }
            else
            {
                current_tipo_bloque = tipo_bloque_movimiento.on_negativo;
            }
        }
        else if (move_on_completed_zone)
        {
            current_tipo_bloque = tipo_bloque_movimiento.on_complete;
            desplazamiento = move_on_completed_zone.desplazamiento;

            // Normalised x reaches magnitude 1 only for a purely horizontal shift. Example:
            // position (0,0), desplazamiento (3,0), ancho 2 gives endpoints (-1,0,0.1) and
            // (4,0,0.1), which run from the block's near edge to where its far edge will land.
            if (Mathf.Abs(desplazamiento.normalized.x) == 1)
            {
                posiciones2[0] = transform.position + Vector3.forward * 0.1f - desplazamiento.normalized * (ancho / 2.0f);
                posiciones2[1] = transform.position + Vector3.forward * 0.1f + desplazamiento.normalized * (ancho / 2.0f) + desplazamiento;
            }
            else
            {
                posiciones2[0] = transform.position + Vector3.forward * 0.1f - desplazamiento.normalized * (alto / 2.0f);
                posiciones2[1] = transform.position + Vector3.forward * 0.1f + desplazamiento.normalized * (alto / 2.0f) + desplazamiento;
            }

            _line2.SetPositions(posiciones2);

        }
        else if (move_on_trigger)
        {
            current_tipo_bloque = tipo_bloque_movimiento.on_trigger;
            UpdateMovementLine();  
        }
    }

    public void UpdateBoundaries()
    {
        BoxCollider2D this_collider = GetComponent<BoxCollider2D>();
        ancho = this_collider.size.x * transform.localScale.x;
        alto = this_collider.size.y * transform.localScale.y;
    }

    /// <summary>
    /// Rebuilds the trigger path line from MoveWithTrigger, so move_on_trigger must be present. It
    /// also stores the path's axis for Update.
    /// </summary>
    public void UpdateMovementLine()
    {
        // When MoveOnNega exists, _line2 belongs to its range, so the trigger path goes to _line3.
        LineRenderer _current_line = move_on_nega ? _line3 : _line2;
        Vector3[] _current_posiciones = move_on_nega ? posiciones3 : posiciones2;

        desplazamiento = move_on_trigger.traslation;

        // The line points the way the block will move, so a negative trigger flips the
        // translation.
        if (!move_on_trigger.positive)
            desplazamiento *= -1;

        if (Mathf.Abs(desplazamiento.normalized.x) == 1)
        {
            // Half the localScale is used here, not ancho. Example: scale x 2 and translation
            // (-4,0) from the origin give endpoints (1,0,0.1) and (-5,0,0.1). A diagonal
            // translation falls into the vertical branch.
            ancho_linea_trigger = transform.localScale.x;
            movimiento_trigger = MoveOnNega.MovementDirection.horizontal;
            _current_posiciones[0] = transform.position + Vector3.forward * 0.1f - desplazamiento.normalized * (ancho_linea_trigger / 2.0f);
            _current_posiciones[1] = transform.position + Vector3.forward * 0.1f + desplazamiento.normalized * (ancho_linea_trigger / 2.0f) + desplazamiento;
        }
        else
        {
            ancho_linea_trigger = transform.localScale.y;
            movimiento_trigger = MoveOnNega.MovementDirection.vertical;
            _current_posiciones[0] = transform.position + Vector3.forward * 0.1f - desplazamiento.normalized * (ancho_linea_trigger / 2.0f);
            _current_posiciones[1] = transform.position + Vector3.forward * 0.1f + desplazamiento.normalized * (ancho_linea_trigger / 2.0f) + desplazamiento;
        }

        _current_line.SetPositions(_current_posiciones);
    }

    /// <summary>
    /// Unsubscribes from the static rotation event that Awake joined.
    /// </summary>
    private void OnDestroy()
    {
        Personaje.OnRotate -= UpdateLineOnRotation;
    }

    private void UpdateLineOnRotation(int tipo)
    {
        // Starts the fade by name, so each rotation runs its own coroutine.
        StartCoroutine("ChangeLineCoroutine", tipo);
    }

    private IEnumerator ChangeLineCoroutine(int tipo)
    {
        // Only the path line fades; the outline and _line3 stay visible.
        var _line = _line2;

        if (_line)
        {
            // DOKill stops any running colour tween on the material so the fade and Highlight
            // don't fight.
            _line.material.DOKill();
            _line.material.DOFade(0, 0.25f);

            // The line fades out over 0.25 s, stays hidden until the one-second wait ends, then
            // fades back in over 0.25 s.
            yield return new WaitForSeconds(1);
            _line.material.DOKill();
            _line.material.DOFade(1, 0.25f);
        }
    }

    /// <summary>
    /// Sets the colours at once, where Highlight tweens them over 0.25 s.
    /// </summary>
    public void HighlightDiscrete(Color color)
    {
        _line1.material.color = color;
        _line2.material.color = color;

        if (_line3)
            _line3.material.color = color;

    }

    public void Highlight(Color color)
    {
        _line1.material.DOKill();
        _line1.material.DOColor(color, 0.25f);
        _line2.material.DOKill();
        _line2.material.DOColor(color, 0.25f);

        if (_line3)
        {
            _line3.material.DOKill();
            _line3.material.DOColor(color, 0.25f);
        }
    }

    private void Update()
    {
        // The || short-circuits. MoveOnNega blocks re-measure on every frame and never call
        // VerificarCambio, while other blocks redraw only after their transform changes.
        if (move_on_nega || VerificarCambio())
        {
            if (current_tipo_bloque == tipo_bloque_movimiento.on_negativo || current_tipo_bloque == tipo_bloque_movimiento.on_trigger_y_negativo)
            {
                if (move_on_nega.current_movement == MoveOnNega.MovementDirection.horizontal)
                {
                    // Each ray starts 0.001 past the block's own edge so it misses the block
                    // itself, reaches 50 units and uses the fixed layer mask 256. Any hit is read
                    // as a BoxCollider2D.
                    RaycastHit2D right = Physics2D.Raycast(transform.position + transform.right * ((ancho / 2) + 0.001f), transform.right, 50, 256);
                    RaycastHit2D left = Physics2D.Raycast(transform.position - transform.right * ((ancho / 2) + 0.001f), -transform.right, 50, 256);

                    float izquierdo;
                    float derecho;

                    if (right)
                    {
                        BoxCollider2D colisionador = (BoxCollider2D)right.collider;
                        // The neighbour's near edge is its centre minus half its scaled width.
                        // Example: centre x 5, scale 2, size 1 gives 4.
                        derecho = colisionador.transform.position.x - colisionador.transform.localScale.x * colisionador.size.x / 2;
                    }
                    else
                        derecho = move_on_nega.transform.position.x + 50;

                    if (left)
                    {
                        BoxCollider2D colisionador = (BoxCollider2D)left.collider;
                        izquierdo = colisionador.transform.position.x + colisionador.transform.localScale.x * colisionador.size.x / 2;
                    }
                    else
                        izquierdo = move_on_nega.transform.position.x - 50;

                    // Hands the free range, low bound first, to MoveOnNega.
                    move_on_nega.UpdateBoundaries(izquierdo, derecho);

                    posiciones2[0] = new Vector3(izquierdo, transform.position.y);
                    posiciones2[1] = new Vector3(derecho, transform.position.y);
                }
                else
                {
                    // Same as the horizontal case on the up axis: abajito is the bottom edge of
                    // the block above and arribita the top edge of the block below.
                    RaycastHit2D up = Physics2D.Raycast(transform.position + transform.up * ((alto / 2) + 0.001f), transform.up, 50, 256);
                    RaycastHit2D down = Physics2D.Raycast(transform.position - transform.up * ((alto / 2) + 0.001f), -transform.up, 50, 256);

                    float arribita;
                    float abajito;

                    if (up)
                    {
                        BoxCollider2D colisionador = (BoxCollider2D)up.collider;
                        abajito = colisionador.transform.position.y - colisionador.transform.localScale.y * colisionador.size.y / 2;
                    }
                    else
                        abajito = move_on_nega.transform.position.y + 50;

                    if (down)
                    {
                        BoxCollider2D colisionador = (BoxCollider2D)down.collider;
                        arribita = colisionador.transform.position.y + colisionador.transform.localScale.y * colisionador.size.y / 2;
                    }
                    else
                        arribita = move_on_nega.transform.position.y - 50;

                    move_on_nega.UpdateBoundaries(arribita, abajito);

                    posiciones2[0] = new Vector3(transform.position.x, arribita);
                    posiciones2[1] = new Vector3(transform.position.x, abajito);
                }

                _line2.SetPosition(0, posiciones2[0] + Vector3.forward * (transform.position.z + 0.1f));
                _line2.SetPosition(1, posiciones2[1] + Vector3.forward * (transform.position.z + 0.1f));

                if (_line3)
                {
                    // The trigger path moves with current_offset, but its cross-axis coordinate
                    // follows the block, so the line stays on the block's centre.
                    Vector3 target = posiciones3[0] + current_offset;
                    Vector3 target2 = posiciones3[1] + current_offset;

                    if (movimiento_trigger == MoveOnNega.MovementDirection.vertical)
                    {
                        target.x = transform.position.x;
                        target2.x = transform.position.x;
                    }
                    else
                    {
                        target.y = transform.position.y;
                        target2.y = transform.position.y;
                    }

                    _line3.SetPosition(0, target);
                    _line3.SetPosition(1, target2);
                }
            }
            else
            {
                // on_complete endpoints only shift by current_offset; on_trigger endpoints also
                // pin the cross-axis coordinate to the block.
                Vector3 target = posiciones2[0] + current_offset;
                Vector3 target2 = posiciones2[1] + current_offset;

                if (current_tipo_bloque == tipo_bloque_movimiento.on_trigger)
                {
                    if (movimiento_trigger == MoveOnNega.MovementDirection.vertical)
                    {
                        target.x = transform.position.x;
                        target2.x = transform.position.x;
                    }
                    else
                    {
                        target.y = transform.position.y;
                        target2.y = transform.position.y;
                    }
                }

                _line2.SetPosition(0, target);
                _line2.SetPosition(1, target2);
            }
        }

    }

    /// <summary>
    /// Reports whether scale, position or rotation changed since the last call and stores the new
    /// values, so each change is reported once.
    /// </summary>
    private bool VerificarCambio()
    {
        if(transform.localScale != prev_scale || transform.position != prev_position || transform.eulerAngles != prev_euler)
        {
            prev_scale = transform.localScale;
            prev_euler = transform.eulerAngles;
            prev_position = transform.position;

            return true;
        }
        
        return false;
    }
}
