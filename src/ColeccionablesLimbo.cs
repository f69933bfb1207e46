/*
 * Spins this object around its Z axis after shrinking its children and giving their trails a
 * length, either at once or eased in. Stop eases the spin back to zero and only then pulls every
 * child to the local origin with its trail turned off.
 */
using UnityEngine;
using DG.Tweening;

public class ColeccionablesLimbo : MonoBehaviour
{
    float velocidad_rotacion;
    float velocidad_rotacion_objetivo = 50;
    float time_trail = 0.5f;

    private void Update()
    {
        // velocidad_rotacion starts at 0, so nothing turns until an Activar method raises it; the
        // value is in degrees per second, e.g. 50 * 0.02 s = 1 degree per frame.
        if (velocidad_rotacion>0)
        {
            transform.eulerAngles+=Vector3.forward*velocidad_rotacion*Time.deltaTime;
        }
    }

    public void ActivarDiscreto(int cantidad)
    {
        // Only the first cantidad children are changed; the rest keep their scale and trail.
        for (int a = 0;a<cantidad; a++)
        {
            transform.GetChild(a).localScale = new Vector3(0.25f, 0.25f, 0.25f);
            transform.GetChild(a).GetComponent<TrailRenderer>().time = time_trail;
        }
        velocidad_rotacion=velocidad_rotacion_objetivo;
    }

    public void ActivarContinuo(int cantidad)
    {
        for (int a = 0; a < cantidad; a++)
        {
            transform.GetChild(a).DOScale(0.25f, 0.5f).SetEase(Ease.InQuint);
            transform.GetChild(a).GetComponent<TrailRenderer>().time = time_trail;
        }

        // Eases the speed from its current value up to 50 over one second, where ActivarDiscreto
        // jumps straight to it.
        DOTween.To(()=> velocidad_rotacion,x => velocidad_rotacion = x, velocidad_rotacion_objetivo, 1);
    }

    public void Stop()
    {
        // MoveToCenter runs only once the one-second spin-down has finished.
        DOTween.To(() => velocidad_rotacion, x => velocidad_rotacion = x, 0, 1f).OnComplete(MoveToCenter);
    }

    private void MoveToCenter()
    {
        for (int a = 0; a < transform.childCount; a++)
        {
            transform.GetChild(a).DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.InQuint);
            transform.GetChild(a).GetComponent<TrailRenderer>().enabled=false;
        }
    }
}
