using UnityEngine;

/// <summary>
/// Block the player pushes along its axis inside a dark zone, never past the limits its outline
/// measures (the first solids on each side).
/// </summary>
public class MoveOnNega : MonoBehaviour
{
    public enum MovementDirection
    {
        horizontal,
        vertical,
        diagonal
    }

    public MovementDirection current_movement;

    //límites del recorrido en el eje de movimiento, los mide MovableOutline cada frame
    private float limite_min = -float.MaxValue;
    private float limite_max = float.MaxValue;

    private BoxCollider2D _collider;

    //medio tamaño del personaje en su eje de movimiento
    private float medio_personaje = .5f;

    void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();

        // The outline measures the limits of the range; a block that was given none gets one.
        if (!GetComponent<MovableOutline>())
        {
            gameObject.AddComponent<MovableOutline>();
        }
    }

    public void UpdateBoundaries(float min, float max)
    {
        limite_min = min;
        limite_max = max;
    }

    //eje del mundo en el que se mueve el bloque
    private Vector3 Eje()
    {
        if (current_movement == MovementDirection.horizontal)
        {
            return Vector3.right;
        }
        else if (current_movement == MovementDirection.vertical)
        {
            return Vector3.up;
        }
        // A diagonal block goes along whichever axis the player is moving on.
        return Personaje.instance.tipo_actual == Personaje.tipo_movimiento.horizontal ? Vector3.right : Vector3.up;
    }

    private bool EjeHorizontal()
    {
        return Eje() == Vector3.right;
    }

    /// <summary>
    /// Direction the block takes when the player moves with this input: along the block's own
    /// axis, with the sign of the input. The player treats the block as a wall when this is not
    /// its own direction of travel.
    /// </summary>
    public Vector3 NextDummyPos(float input)
    {
        if (input == 0)
        {
            return Vector3.zero;
        }
        return Eje() * (input > 0 ? 1f : -1f);
    }

    //si el bloque cabe en esa posición dentro de sus límites
    public bool CanMove(Vector3 pos)
    {
        float margen = .01f;
        if (EjeHorizontal())
        {
            float medio = MedioTamanio().x;
            return pos.x - medio >= limite_min - margen && pos.x + medio <= limite_max + margen;
        }
        else
        {
            float medio = MedioTamanio().y;
            return pos.y - medio >= limite_min - margen && pos.y + medio <= limite_max + margen;
        }
    }

    private Vector2 MedioTamanio()
    {
        Vector2 tamanio = new Vector2(transform.localScale.x, transform.localScale.y);
        if (_collider)
        {
            tamanio = new Vector2(_collider.size.x * transform.localScale.x, _collider.size.y * transform.localScale.y);
        }
        return new Vector2(tamanio.x * .5f, tamanio.y * .5f);
    }

    void FixedUpdate()
    {
        Personaje personaje = Personaje.instance;
        if (!personaje || !personaje.nega_editor_on || !personaje.puede_moverse || personaje.input_horizontal == 0)
        {
            return;
        }

        // Only a push along the player's own direction of travel moves the block.
        Vector3 direccion = NextDummyPos(personaje.input_horizontal);
        Vector3 avance = personaje.transform.right * (personaje.input_horizontal > 0 ? 1f : -1f);
        if (direccion != avance)
        {
            return;
        }

        bool horizontal = EjeHorizontal();
        Vector2 medio = MedioTamanio();
        Vector3 diferencia = transform.position - personaje.transform.position;
        float distancia_eje = horizontal ? diferencia.x * direccion.x : diferencia.y * direccion.y;
        float distancia_cruzada = Mathf.Abs(horizontal ? diferencia.y : diferencia.x);
        float medio_eje = horizontal ? medio.x : medio.y;
        float medio_cruzado = horizontal ? medio.y : medio.x;

        // The block has to be ahead of the player and on its line.
        if (distancia_eje <= 0 || distancia_cruzada >= medio_cruzado)
        {
            return;
        }

        //cuanto se metió el personaje en el bloque
        float solapamiento = (medio_personaje + medio_eje) - distancia_eje;
        if (solapamiento <= 0)
        {
            return;
        }

        Vector3 nueva_posicion = transform.position + direccion * solapamiento;
        if (!CanMove(nueva_posicion))
        {
            // It stops at the limit it reaches.
            if (horizontal)
            {
                nueva_posicion.x = direccion.x > 0 ? limite_max - medio_eje : limite_min + medio_eje;
            }
            else
            {
                nueva_posicion.y = direccion.y > 0 ? limite_max - medio_eje : limite_min + medio_eje;
            }
            float paso = horizontal ? (nueva_posicion.x - transform.position.x) * direccion.x : (nueva_posicion.y - transform.position.y) * direccion.y;
            if (paso <= 0)
            {
                return;
            }
        }
        transform.position = nueva_posicion;
    }
}
