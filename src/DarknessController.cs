using UnityEngine;
using DG.Tweening;

/// <summary>
/// Dark overlay of the final level; DesactivarDarkness fades it out and switches it off.
/// </summary>
public class DarknessController : MonoBehaviour
{
    public float duracion = 3f;

    public void DesactivarDarkness()
    {
        GetComponent<SpriteRenderer>().DOFade(0, duracion).OnComplete(Apagar);
    }

    void Apagar()
    {
        gameObject.SetActive(false);
    }
}
