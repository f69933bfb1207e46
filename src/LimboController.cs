using UnityEngine;
using DG.Tweening;

/// <summary>
/// Background music of the limbo, one clip per stage of progress, and the low-pass cutoff (Hz)
/// that muffles it through the mixer.
/// </summary>
public class LimboController : MonoBehaviour
{
    AudioSource _source;
    AudioClip[] fondos;
    int fondo_actual = -1;

    // Sin filtro por encima de lo audible
    float cutoff = 22000f;

    void Awake()
    {
        fondos = new AudioClip[4];
        for (int i = 0; i < fondos.Length; i++)
        {
            fondos[i] = Resources.Load("Audio/Limbo/limbo_fondo_" + i, typeof(AudioClip)) as AudioClip;
        }

        _source = gameObject.AddComponent<AudioSource>();
        _source.outputAudioMixerGroup = AudioController.instance.master_mixer;
        _source.loop = true;
    }

    void Start()
    {
        // Empieza con el fondo del mundo más avanzado terminado, igual que al salir de una puerta
        int[] estado = ValoresGlobales.instance.global_estado;
        int indice = 0;
        for (int i = 1; i < estado.Length && i < fondos.Length; i++)
        {
            if (estado[i] == 1)
            {
                indice = i;
            }
        }
        PlayBackground(indice);
    }

    public void PlayBackground(int index)
    {
        // El mismo fondo no se reinicia
        if (index == fondo_actual)
        {
            return;
        }
        fondo_actual = index;
        _source.clip = fondos[index];
        _source.Play();
    }

    public void ChangeCutoffValue(float value, float duracion)
    {
        DOTween.To(() => cutoff, x => SetCutoff(x), value, duracion);
    }

    void SetCutoff(float valor)
    {
        cutoff = valor;
        AudioController.instance.SetMixer("param_cutoff_limbo", valor);
    }
}
