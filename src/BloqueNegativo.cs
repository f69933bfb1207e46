using UnityEngine;

/// <summary>
/// Dark zone: while the player is inside it, it is the zone Controlador.nega_activado points to,
/// where the player can push the movable blocks.
/// </summary>
public class BloqueNegativo : MonoBehaviour
{
    //una zona permanente se queda como la activa aunque el personaje salga
    public bool permanente;

    [HideInInspector]
    public bool on_trigger;

    BoxCollider2D _collider;

    void Awake()
    {
        _collider = GetComponent<BoxCollider2D>();
    }

    //el área de la zona, que el personaje compara con su posición
    public BoxCollider2D GetObjectiveCollider()
    {
        return _collider;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            on_trigger = true;
            Controlador.instance.nega_activado = this;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            on_trigger = false;
            // Only this zone is cleared, so leaving one zone while already inside another keeps
            // the other one active.
            if (!permanente && Controlador.instance && Controlador.instance.nega_activado == this)
            {
                Controlador.instance.nega_activado = null;
            }
        }
    }
}
