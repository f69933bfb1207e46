/*
 * A solid body with a private helper that tweens its scale to half size over 0.5 s.
 */
using UnityEngine;
using DG.Tweening;

public class PuntoDeControl : SolidoGeneral
{
    private void ScaleBack()
    {
        transform.DOScale(new Vector3(.5f, .5f, .5f), .5f);
    }
}
