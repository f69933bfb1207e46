using UnityEngine;
using DG.Tweening;

/// <summary>
/// Spins its object around z at a constant speed; PararRotacion slows it to a stop.
/// </summary>
public class Rotar : MonoBehaviour
{
    // Grados por segundo
    public float velocidad = 90f;

    void Update()
    {
        transform.Rotate(Vector3.forward * velocidad * Time.deltaTime);
    }

    public void PararRotacion(float duracion)
    {
        DOTween.To(() => velocidad, x => velocidad = x, 0f, duracion);
    }
}
