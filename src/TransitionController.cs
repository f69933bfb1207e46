using UnityEngine;
using DG.Tweening;

/// <summary>
/// Sits on the main camera and holds the dissolve value of the door transition: 0 to 1 when the
/// player goes in, 1 to 2 when it comes out.
/// </summary>
public class TransitionController : MonoBehaviour
{
    public static TransitionController instance;

    public float dissolve_value;
    public float duracion = 1f;

    void Awake()
    {
        if (instance && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    public void ChangeValueContinuous(float from, float to, Ease ease)
    {
        dissolve_value = from;
        DOTween.To(() => dissolve_value, x => dissolve_value = x, to, duracion).SetEase(ease);
    }
}
