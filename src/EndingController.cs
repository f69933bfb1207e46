/*
 * Plays the closing cinematic and then returns to the first scene. Awake removes any object named
 * "Interface", loads four clips, and starts the camera almost fully zoomed in on a random part of
 * "Parte1". Start then runs Final, which sequences DOTween animations on the parts, the camera and
 * the bloom effect. Final then fades a logo in and out and loads scene 0. Final relies on
 * parte_salida having been chosen in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;

public class EndingController : MonoBehaviour
{
    private AudioSource _source;
    private AudioClip crece_rombo, inicio_rombitos, personaje_entra_limbo, rombo_gira;

    private BloomOptimized bloom;

    public GameObject onda;

    /// <summary>
    /// The diamond root. Its child "Parte1" holds the central diamond at index 0 and the
    /// surrounding parts after it.
    /// </summary>
    public Transform rombo;
    /// <summary>
    /// The part the camera opens on. It is animated first in Final and skipped in the later loop
    /// over the other parts.
    /// </summary>
    private Transform parte_salida;

    public CanvasGroup grupo_logo;

    void Awake()
    {
        if (GameObject.Find("Interface"))
        {
            Destroy(GameObject.Find("Interface"));
        }

        _source = gameObject.AddComponent<AudioSource>();
        // AudioController.instance must already exist when this Awake runs.
        _source.outputAudioMixerGroup = AudioController.instance.master_mixer;
        crece_rombo = Resources.Load("Audio/Cinematicas/Limbo Inicio/crece_rombo", typeof(AudioClip)) as AudioClip;
        inicio_rombitos = Resources.Load("Audio/Cinematicas/Limbo Inicio/inicio_rombitos", typeof(AudioClip)) as AudioClip;
        personaje_entra_limbo = Resources.Load("Audio/Cinematicas/Limbo Inicio/personaje_entra_limbo", typeof(AudioClip)) as AudioClip;
        rombo_gira = Resources.Load("Audio/Cinematicas/Limbo Inicio/rombo_gira", typeof(AudioClip)) as AudioClip;

        Camera _camera = Camera.main;
        bloom = _camera.GetComponent<BloomOptimized>();

        Transform partes = rombo.Find("Parte1");

        // The integer Random.Range excludes its upper bound, so index 0 is never chosen. For
        // example, with five children the result is 1 to 4.
        parte_salida = partes.GetChild(UnityEngine.Random.Range(1, partes.childCount));
        Vector3 posicion_inicio_camara = parte_salida.position;

        // A z of -15 keeps the camera in front of the sprites, and an orthographic size of 0.005
        // frames only a tiny area around the chosen part.
        _camera.transform.position = new Vector3(posicion_inicio_camara.x, posicion_inicio_camara.y, -15f);

        _camera.orthographicSize = 0.005f;

        // The chosen part starts at 10% scale, and Final grows it to 0.75.
        parte_salida.localScale = new Vector3(1f, 1f, 1f) * 0.1f;

        _camera.backgroundColor = Color.black;

        bloom.intensity = 1f;
    }

    private void Start()
    {
        StartCoroutine("Final");
    }

    IEnumerator Final()
    {
        AudioController.instance.ModificarVolumenAmbiente(0f, 5f);

        Camera _camera = Camera.main;
        bloom = _camera.GetComponent<BloomOptimized>();

        Transform partes = rombo.Find("Parte1");
        Transform rombo_central = partes.GetChild(0);

        yield return new WaitForSeconds(3f);

        _source.PlayOneShot(inicio_rombitos);
        parte_salida.DOScale(0.75f, 0.5f);
        // Rotates by either -45 or 45 degrees on z, over 1 to 2 seconds.
        parte_salida.transform.DORotate(new Vector3(0f, 0f, UnityEngine.Random.Range(0, 2) == 0 ? -45f : 45f), UnityEngine.Random.Range(1f, 2f), RotateMode.Fast);
        _camera.DOOrthoSize(20f, 15f).SetEase(Ease.OutQuart);

        yield return new WaitForSeconds(0.05f);

        // Starts at 1 to skip the central diamond, and staggers the other parts by 0.05 seconds
        // each.
        for (int i = 1; i < partes.childCount; i++)
        {
            if (parte_salida != partes.GetChild(i))
            {
                partes.GetChild(i).DOScale(0.75f, 0.5f);
                partes.GetChild(i).transform.DORotate(new Vector3(0f, 0f, UnityEngine.Random.Range(0, 2) == 0 ? -45f : 45f), UnityEngine.Random.Range(1f, 2f), RotateMode.Fast);
                yield return new WaitForSeconds(0.05f);
            }
        }

        yield return new WaitForSeconds(1f);

        _camera.transform.DOMove(new Vector3(-71f, -60f, -15f), 3f).SetEase(Ease.InOutQuart);
        DOTween.To(() => bloom.intensity , x => bloom.intensity = x, 2f, 2f);
        rombo_central.DOScale(0.75f, 2f);

        yield return new WaitForSeconds(2f);

        rombo_central.GetChild(0).DOScale(0f, 8f).SetEase(Ease.InQuart);

        _source.PlayOneShot(crece_rombo);

        yield return new WaitForSeconds(0.25f);

        float duracion_escala_rombo_central = 3f;

        // When the 3-second scale ends, the OnComplete callback plays the spinning sound.
        rombo_central.DOScale(8f, duracion_escala_rombo_central).SetEase(Ease.InExpo).OnComplete(EjecutarEfectoRomboGira);

        yield return new WaitForSeconds(1f);

        // One of the 3 seconds has already passed, so the glitch changes get the remaining 2 and
        // end together with the scale tween.
        duracion_escala_rombo_central--;

        for (int i = 1; i < partes.childCount; i++)
        {
            for (int j = 0; j < partes.GetChild(i).childCount; j++)
            {
                partes.GetChild(i).GetChild(j).GetComponent<GlitchyMovement>().ActivarEfecto(false);
                partes.GetChild(i).GetChild(j).GetComponent<GlitchyMovement>().ModificarFrecuencia(10f, duracion_escala_rombo_central);
                partes.GetChild(i).GetChild(j).GetComponent<GlitchyMovement>().ModificarDistancia(0.15f, duracion_escala_rombo_central);
            }
        }

        yield return new WaitForSeconds(duracion_escala_rombo_central);

        // Moved under the root so that deactivating Parte1 next does not hide it.
        rombo_central.parent = rombo;

        partes.gameObject.SetActive(false);

        // The central diamond has left Parte1, so the parts now start at index 0.
        for (int i = 0; i < partes.childCount; i++)
        {
            for (int j = 0; j < partes.GetChild(i).childCount; j++)
            {
                partes.GetChild(i).GetChild(j).GetComponent<GlitchyMovement>().TerminarEfecto();
            }
        }

        for (int i = 0; i < 3; i++)
        {
            GameObject la_onda = Instantiate(onda, rombo_central.position, rombo_central.rotation);
            // Three waves. Wave 0 grows to 2 times the scale over 1 second, wave 1 to 2.5 times
            // over 1.5 seconds, and wave 2 to 3 times over 2 seconds.
            la_onda.GetComponent<OndaController>().EjecutarOnda(rombo_central.position, rombo_central.localScale, rombo_central.localScale * (2f + 0.5f * i), 1f + 0.5f * i, Color.white);
        }

        DOTween.Kill(bloom);
        // Tags this fade with bloom as its target, so DOTween.Kill(bloom) can stop it.
        DOTween.To(() => bloom.intensity , x => bloom.intensity = x, 0f, 2f).SetTarget(bloom);

        yield return new WaitForSeconds(2f);

        _camera.DOOrthoSize(1f, 7f).SetEase(Ease.InExpo);

        float duracion = 4f;

        // -405 degrees is one full turn plus 45 degrees. The diamond's color and the camera
        // background use the same duration and ease.
        rombo_central.DORotate(new Vector3(0f, 0f, -405f), duracion, RotateMode.Fast).SetEase(Ease.InOutQuart);
        rombo_central.GetComponent<SpriteRenderer>().DOColor(Color.black, duracion).SetEase(Ease.InOutQuart);

        _camera.DOColor(Color.white, duracion).SetEase(Ease.InOutQuart);

        // Waits for the 4-second turn plus 2.5 seconds more before the logo appears.
        yield return new WaitForSeconds(duracion + 2.5f);

        grupo_logo.DOFade(1f, 3f);

        yield return new WaitForSeconds(5f);

        grupo_logo.DOFade(0f, 1.5f);

        rombo_central.GetComponent<SpriteRenderer>().DOColor(Color.white, 3f);

        yield return new WaitForSeconds(3f);

        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    void EjecutarEfectoRomboGira()
    {
        _source.PlayOneShot(rombo_gira);
    }
}
