using UnityEngine;
using DG.Tweening;

/// <summary>
/// Music layers of the scene on the layers mixer group, hidden one at a time, and a high-pass
/// filter that rises a step each time a zone opens.
/// </summary>
public class ControlLuz : MonoBehaviour
{
    public int cantidad_capas = 4;
    public float duracion_fade = 1f;
    // Hz que sube el high-pass en cada zona abierta
    public float paso_highpass = 200f;

    AudioSource[] capas;
    int capas_ocultas;
    float frecuencia_highpass = 10f;

    void Start()
    {
        capas = new AudioSource[cantidad_capas];
        for (int i = 0; i < capas.Length; i++)
        {
            capas[i] = gameObject.AddComponent<AudioSource>();
            capas[i].outputAudioMixerGroup = AudioController.instance.mixer_layers;
            capas[i].loop = true;
            capas[i].clip = Resources.Load("Audio/Musica/Capas/musica_capa_" + i, typeof(AudioClip)) as AudioClip;
            capas[i].Play();
        }
    }

    //Apaga la capa más alta que siga sonando
    public void HideLayers()
    {
        if (capas_ocultas >= capas.Length)
        {
            return;
        }
        AudioSource capa = capas[capas.Length - 1 - capas_ocultas];
        capas_ocultas++;
        DOTween.To(() => capa.volume, x => capa.volume = x, 0f, duracion_fade).OnComplete(capa.Stop);
    }

    public void IncrementarHighPass()
    {
        DOTween.To(() => frecuencia_highpass, x => SetHighPass(x), frecuencia_highpass + paso_highpass, duracion_fade);
    }

    void SetHighPass(float valor)
    {
        frecuencia_highpass = valor;
        AudioController.instance.SetMixer("param_highpass", valor);
    }
}
