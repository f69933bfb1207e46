using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Full-screen image over the game: fades and tints it, flashes it white, and sets the bloom of
/// the main camera.
/// </summary>
public class FondoOpaco : MonoBehaviour
{
    public static FondoOpaco instance;

    Image _image;

    void Awake()
    {
        if (instance && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        _image = GetComponent<Image>();
    }

    public void ChangeAlpha(float alpha, float duracion, TweenCallback callback)
    {
        _image.DOKill();
        Tween fade = _image.DOFade(alpha, duracion);
        if (callback != null)
        {
            fade.OnComplete(callback);
        }
    }

    public void ChangeBloomValue(float value, float duracion)
    {
        BloomOptimized bloom = Camera.main.GetComponent<BloomOptimized>();
        if (bloom)
        {
            DOTween.To(() => bloom.intensity, x => bloom.intensity = x, value, duracion);
        }
    }

    //Cambia el color sin tocar la transparencia actual
    public void SetColor(Color c)
    {
        c.a = _image.color.a;
        _image.color = c;
    }

    /// <summary>
    /// White flash: full white at a quarter of duracion, clear again at the end.
    /// </summary>
    public void ShineEffect(float duracion)
    {
        _image.DOKill();
        Color blanco = Color.white;
        blanco.a = _image.color.a;
        _image.color = blanco;
        _image.DOFade(1, duracion * 0.25f).OnComplete(() => _image.DOFade(0, duracion * 0.75f));
    }
}
