using UnityEngine;
using DG.Tweening;

/// <summary>
/// Jitters its object around its starting local position: frecuencia jumps per second, each up to
/// distancia away.
/// </summary>
public class GlitchyMovement : MonoBehaviour
{
    public float frecuencia_maxima = 10f;
    public float distancia_maxima = 0.15f;

    float frecuencia;
    float distancia;
    float tiempo;
    bool activo;
    Vector3 posicion_inicial;

    void Awake()
    {
        posicion_inicial = transform.localPosition;
    }

    void Update()
    {
        if (!activo || frecuencia <= 0)
        {
            return;
        }

        tiempo += Time.deltaTime;
        if (tiempo >= 1f / frecuencia)
        {
            tiempo = 0;
            transform.localPosition = posicion_inicial + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * distancia;
        }
    }

    /// <summary>
    /// al_maximo starts at the inspector's frecuencia_maxima and distancia_maxima; otherwise it
    /// starts still and ModificarFrecuencia/ModificarDistancia raise it.
    /// </summary>
    public void ActivarEfecto(bool al_maximo)
    {
        activo = true;
        tiempo = 0;
        frecuencia = al_maximo ? frecuencia_maxima : 0;
        distancia = al_maximo ? distancia_maxima : 0;
    }

    public void ModificarFrecuencia(float valor, float duracion)
    {
        DOTween.To(() => frecuencia, x => frecuencia = x, valor, duracion);
    }

    public void ModificarDistancia(float valor, float duracion)
    {
        DOTween.To(() => distancia, x => distancia = x, valor, duracion);
    }

    public void TerminarEfecto()
    {
        activo = false;
        transform.localPosition = posicion_inicial;
    }
}
