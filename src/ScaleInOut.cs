using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pulses the scale of its object up and back, one pulse per period, until stopped.
/// </summary>
public class ScaleInOut : MonoBehaviour
{
    // Cuánto crece sobre la escala inicial en lo alto del pulso
    public float amplitud = 0.2f;

    Vector3 escala_inicial;
    float periodo;
    float tiempo;
    bool activo;

    void Awake()
    {
        escala_inicial = transform.localScale;
    }

    void Update()
    {
        if (activo)
        {
            tiempo += Time.deltaTime;
            // De 0 a 1 y de vuelta a 0 en cada periodo
            float pulso = (1f - Mathf.Cos(tiempo / periodo * 2f * Mathf.PI)) * 0.5f;
            transform.localScale = escala_inicial * (1f + amplitud * pulso);
        }
    }

    public void StartEffect(float duracion)
    {
        periodo = duracion;
        tiempo = 0;
        activo = true;
    }

    //suave: vuelve a la escala inicial con un tween en lugar de hacerlo de golpe
    public void StopEffect(bool suave)
    {
        activo = false;
        if (suave)
        {
            transform.DOScale(escala_inicial, 0.5f);
        }
        else
        {
            transform.localScale = escala_inicial;
        }
    }
}
