using UnityEngine;
using DG.Tweening;

/// <summary>
/// Block a switch moves by traslation, forth and back: positive says which way the next move goes.
/// </summary>
public class MoveWithTrigger : MonoBehaviour
{
    public Vector3 traslation;
    public bool positive = true;

    //a donde llega el bloque con el movimiento en curso
    [HideInInspector]
    public Vector3 next_objective_position;

    private float duracion_traslacion = .25f;

    MovableOutline outline;

    void Awake()
    {
        next_objective_position = transform.position;

        // The outline draws the travel of the block and shows the highlight.
        outline = GetComponent<MovableOutline>();
        if (!outline)
        {
            outline = gameObject.AddComponent<MovableOutline>();
        }
    }

    //se resalta mientras la mecánica que lo mueve está activa
    public void Highlight(bool on)
    {
        if (outline)
        {
            outline.Highlight(on ? Color.white : Color.black);
        }
    }

    //el bloque se desplaza y el siguiente movimiento será en sentido contrario
    public void UpdateTraslation()
    {
        // A move still running is finished first, so the next one starts from its end.
        transform.DOKill(true);
        CalcularObjetivo();
        transform.DOMove(next_objective_position, duracion_traslacion).SetEase(Ease.OutCirc);
    }

    //lo mismo pero de golpe, para restablecer el estado guardado
    public void UpdateTraslationDiscrete()
    {
        transform.DOKill(true);
        CalcularObjetivo();
        transform.position = next_objective_position;
    }

    private void CalcularObjetivo()
    {
        next_objective_position = transform.position + (positive ? traslation : -traslation);
        positive = !positive;
    }
}
