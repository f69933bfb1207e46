using UnityEngine;
using DG.Tweening;

/// <summary>
/// One wave (prefab Prefabs/Onda): grows from one scale to another while it fades out, then
/// removes itself.
/// </summary>
public class OndaController : MonoBehaviour
{
    public void EjecutarOnda(Vector3 posicion, Vector3 escala_inicial, Vector3 escala_final, float duracion, Color color)
    {
        transform.position = posicion;
        transform.localScale = escala_inicial;
        transform.DOScale(escala_final, duracion).SetEase(Ease.OutQuart);

        SpriteRenderer _renderer = GetComponent<SpriteRenderer>();
        if (_renderer)
        {
            color.a = 1;
            _renderer.color = color;
            _renderer.DOFade(0, duracion);
        }

        Invoke("Terminar", duracion);
    }

    void Terminar()
    {
        Destroy(gameObject);
    }
}
