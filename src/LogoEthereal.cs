/*
 * Plays an animated logo intro from one coroutine that fires timed sounds and DOTween animations
 * on the assigned UI pieces and cameras. It starts after a 2.5-second wait when play_on_awake is
 * set, or whenever MostrarLogo is called. The clips are loaded from Resources in Awake and played
 * through an AudioSource added at runtime, routed to the master mixer group of
 * AudioController.instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LogoEthereal : MonoBehaviour
{
    private AudioSource _source;

    //Sonidos a ejecutar
    private AudioClip diamond_appears, wave0, wave1, wave2, title_appears;


    public Transform otra_camara;
    public RectTransform linea;
    public RectTransform rombo;
    public RectTransform onda_sup;
    public RectTransform onda_cen;
    public RectTransform onda_inf;
    public Image back;
    public Text title;
    public bool play_on_awake = true;

    private void Awake()
    {
        _source = gameObject.AddComponent<AudioSource>();
        // AudioController.instance must already be set when this Awake runs, or this line throws a
        // NullReferenceException.
        _source.outputAudioMixerGroup = AudioController.instance.master_mixer;
        ////Exteriores
        diamond_appears = Resources.Load("Audio/Menu/diamond_0", typeof(AudioClip)) as AudioClip;
        wave0 = Resources.Load("Audio/Menu/diamond_wave_0", typeof(AudioClip)) as AudioClip;
        wave1 = Resources.Load("Audio/Menu/diamond_wave_1", typeof(AudioClip)) as AudioClip;
        wave2 = Resources.Load("Audio/Menu/diamond_wave_2", typeof(AudioClip)) as AudioClip;
        title_appears = Resources.Load("Audio/Menu/title", typeof(AudioClip)) as AudioClip;
    }

    public void MostrarLogo()
    {
        // The coroutine is started by name, so renaming LogoCoroutine breaks this call with no
        // compile error.
        StartCoroutine("LogoCoroutine");
    }

    private IEnumerator LogoCoroutine()
    {
        float volume_sfx = 0.25f;
        _source.PlayOneShot(title_appears, volume_sfx);

        title.DOFade(1.0f, 4.0f);
        linea.DOSizeDelta((Vector3.right * 128 + Vector3.up * 2), 3.0f);
        
        float fondo_final = 0.9215686f;
        Camera.main.DOColor(new Color(fondo_final, fondo_final, fondo_final), 3.0f);

        // Timings are cumulative from the call: title at 0 s, diamond at 1.5 s, waves at 1.75, 2.3
        // and 2.95 s, and the shift to black at 3.45 s.
        yield return new WaitForSeconds(1.5f);

        _source.PlayOneShot(diamond_appears, volume_sfx);
        rombo.DOLocalMoveY(0, 1.5f).SetEase(Ease.OutBack, 2.5f);
        otra_camara.DOMove(new Vector3(-10, 10, -10), 5.0f);

        yield return new WaitForSeconds(0.25f);
        _source.PlayOneShot(wave0, volume_sfx);
        onda_inf.DOSizeDelta((Vector3.right * 128 + Vector3.up * 128), 1.0f).SetEase(Ease.OutQuint);

        yield return new WaitForSeconds(0.55f);
        _source.PlayOneShot(wave1, volume_sfx);
        onda_sup.DOSizeDelta((Vector3.right * 128 + Vector3.up * 128), 1.0f).SetEase(Ease.OutQuint);

        yield return new WaitForSeconds(0.65f);
        _source.PlayOneShot(wave2, volume_sfx);
        onda_cen.DOSizeDelta((Vector3.right * 128 + Vector3.up * 128), 1.0f).SetEase(Ease.OutQuint); 

        yield return new WaitForSeconds(0.5f);
        back.DOFade(1.0f, 3.0f);
        onda_cen.GetComponent<Image>().DOColor(Color.black, 1.5f);
        onda_sup.GetComponent<Image>().DOColor(Color.black, 1.5f);
        onda_inf.GetComponent<Image>().DOColor(Color.black, 1.5f);
        rombo.GetComponent<Image>().DOColor(Color.black, 1.5f);
    }
    /// <summary>
    /// Returning IEnumerator lets Unity run Start as a coroutine, so the delay needs no timer in
    /// Update.
    /// </summary>
    private IEnumerator Start()
    {
        if (play_on_awake)
        {
            yield return new WaitForSeconds(2.5f);
            MostrarLogo();
        }
    }
}
