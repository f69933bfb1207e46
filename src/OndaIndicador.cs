using UnityEngine;
using DG.Tweening;

/// <summary>
/// Circular pulse (prefab Prefabs/Detalles/OndaCircular): hidden until EjecutarUnaVez grows and
/// fades it once; it can be kept for the next pulse or removed.
/// </summary>
public class OndaIndicador : MonoBehaviour
{
    public float duracion = 1f;
    public float escala_maxima = 3f;

    SpriteRenderer _renderer;
    Vector3 escala_inicial;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
        escala_inicial = transform.localScale;
        Color color = _renderer.color;
        color.a = 0;
        _renderer.color = color;
    }

    public void EjecutarUnaVez(bool destruir)
    {
        transform.DOKill();
        _renderer.DOKill();

        transform.localScale = escala_inicial * 0.25f;
        transform.DOScale(escala_inicial * escala_maxima, duracion).SetEase(Ease.OutCirc);

        Color color = _renderer.color;
        color.a = 1;
        _renderer.color = color;
        _renderer.DOFade(0, duracion);

        if (destruir)
        {
            Invoke("Terminar", duracion);
        }
    }

    void Terminar()
    {
        Destroy(gameObject);
    }
}
