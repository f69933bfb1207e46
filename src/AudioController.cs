using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;

/// <summary>
/// Persistent singleton that holds the game's clips, plays the one-shots and loops, and sets the
/// mixer (saved volume, music and ambience of each scene type) on every scene load.
/// </summary>
public class AudioController : MonoBehaviour
{
    public static AudioController instance;

    //Grupos del mixer, se asignan desde el editor
    public AudioMixerGroup master_mixer;
    public AudioMixerGroup mixer_layers;

    //Clips que usan los demás scripts
    [HideInInspector] public AudioClip movimiento;
    [HideInInspector] public AudioClip error;
    [HideInInspector] public AudioClip[] saltos;
    [HideInInspector] public AudioClip[] personaje_toca_mecanica;
    [HideInInspector] public AudioClip[] interruptor_clips;
    [HideInInspector] public AudioClip[] open_zone;
    [HideInInspector] public AudioClip[] open_last_zone;
    [HideInInspector] public AudioClip[] move_on_approach;
    [HideInInspector] public AudioClip[] completed_overworld_clips;
    [HideInInspector] public AudioClip[] trigger_touch;
    [HideInInspector] public AudioClip personaje_toca_puerta;
    [HideInInspector] public AudioClip open_exit_puerta;
    [HideInInspector] public AudioClip enter_puerta;
    [HideInInspector] public AudioClip close_puerta;
    [HideInInspector] public AudioClip trigger_en_puerta;

    //Clips que solo usa este script
    AudioClip[] completed_zone_clips;
    AudioClip[] linea_clips;
    AudioClip rombo_linea;
    AudioClip completed_loop;
    AudioClip musica_menu;
    AudioClip ambiente_limbo;
    AudioClip ambiente_overworld;
    AudioClip ambiente_nivel;
    AudioClip ambiente_ending;

    AudioSource _source;
    AudioSource _musica;
    AudioSource _ambiente;
    AudioSource _loop_completado;
    AudioSource _linea;

    // En decibeles, como los parámetros del mixer
    float volumen_ambiente;

    void Awake()
    {
        // La copia que viene con una escena nueva se destruye, así la primera sigue sonando entre escenas
        if (instance)
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        movimiento = Cargar("Audio/Personaje/movimiento");
        error = Cargar("Audio/Personaje/error");
        saltos = CargarVarios("Audio/Personaje/Saltos/salto_", 6);
        personaje_toca_mecanica = CargarVarios("Audio/Mecanicas/toca_mecanica_", 3);
        interruptor_clips = CargarVarios("Audio/Mecanicas/Interruptor/interruptor_", 4);
        move_on_approach = CargarVarios("Audio/Mecanicas/MoveOnApproach/move_on_approach_", 4);
        open_zone = CargarVarios("Audio/Zonas/open_zone_", 6);
        open_last_zone = CargarVarios("Audio/Zonas/open_last_zone_", 3);
        completed_zone_clips = CargarVarios("Audio/Zonas/completed_zone_", 3);
        // 0 al empezar, 1 a 6 uno por rayo, 7 al final
        completed_overworld_clips = CargarVarios("Audio/Overworld/Completado/completed_overworld_", 8);
        completed_loop = Cargar("Audio/Overworld/Completado/completed_loop");
        trigger_touch = CargarVarios("Audio/Puerta/Trigger/trigger_touch_", 4);
        trigger_en_puerta = Cargar("Audio/Puerta/Trigger/trigger_en_puerta");
        personaje_toca_puerta = Cargar("Audio/Puerta/personaje_toca_puerta");
        open_exit_puerta = Cargar("Audio/Puerta/puerta_open_exit");
        enter_puerta = Cargar("Audio/Puerta/puerta_enter");
        close_puerta = Cargar("Audio/Puerta/puerta_close");
        linea_clips = CargarVarios("Audio/Puerta/Linea/linea_", 3);
        rombo_linea = Cargar("Audio/Puerta/Linea/linea_rombo");
        musica_menu = Cargar("Audio/Musica/musica_menu");
        ambiente_limbo = Cargar("Audio/Ambiente/ambiente_limbo");
        ambiente_overworld = Cargar("Audio/Ambiente/ambiente_overworld");
        ambiente_nivel = Cargar("Audio/Ambiente/ambiente_nivel");
        ambiente_ending = Cargar("Audio/Ambiente/ambiente_ending");

        _source = NuevaFuente(false);
        _musica = NuevaFuente(true);
        _ambiente = NuevaFuente(true);
        _loop_completado = NuevaFuente(true);
        _linea = NuevaFuente(true);
    }

    AudioClip Cargar(string ruta)
    {
        return Resources.Load(ruta, typeof(AudioClip)) as AudioClip;
    }

    AudioClip[] CargarVarios(string ruta, int cantidad)
    {
        AudioClip[] clips = new AudioClip[cantidad];
        for (int i = 0; i < cantidad; i++)
        {
            clips[i] = Cargar(ruta + i);
        }
        return clips;
    }

    AudioSource NuevaFuente(bool loop)
    {
        AudioSource fuente = gameObject.AddComponent<AudioSource>();
        fuente.outputAudioMixerGroup = master_mixer;
        fuente.loop = loop;
        return fuente;
    }

    //Parámetro expuesto del mixer (los grupos comparten el mismo mixer)
    public void SetMixer(string parametro, float valor)
    {
        if (master_mixer)
        {
            master_mixer.audioMixer.SetFloat(parametro, valor);
        }
    }

    /// <summary>
    /// Volume from 0 to 1 (the options slider) to decibels on the master group; 0 gives -80 dB.
    /// </summary>
    public void AplicarVolumen(float volumen)
    {
        float db = volumen > 0.0001f ? Mathf.Log10(volumen) * 20f : -80f;
        SetMixer("param_volume_master", db);
    }

    //Se llama en cada carga de escena, desde ValoresGlobales
    public void CheckMixerState()
    {
        AplicarVolumen(ValoresGlobales.instance.configuracion_actual.nuevo_volumen);

        // Los efectos de la escena anterior no pasan a la nueva
        SetMixer("param_volume_layers", 0f);
        SetMixer("param_highpass", 10f);
        SetMixer("param_cutoff_limbo", 22000f);
        _loop_completado.Stop();
        _linea.Stop();

        Initializer.type tipo = ValoresGlobales.instance.current_scene_type;

        //La música del menú sigue solo en el menú
        if (tipo == Initializer.type.menu)
        {
            _musica.volume = 1f;
            PlayLoop(_musica, musica_menu);
        }
        else
        {
            _musica.Stop();
        }

        AudioClip ambiente = null;
        switch (tipo)
        {
            case Initializer.type.limbo:
                ambiente = ambiente_limbo;
                break;
            case Initializer.type.overworld:
                ambiente = ambiente_overworld;
                break;
            case Initializer.type.level:
                ambiente = ambiente_nivel;
                break;
            case Initializer.type.ending:
                ambiente = ambiente_ending;
                break;
        }

        // El ending empieza en silencio y EndingController lo sube
        SetVolumenAmbiente(tipo == Initializer.type.ending ? -80f : 0f);
        if (ambiente)
        {
            PlayLoop(_ambiente, ambiente);
        }
        else
        {
            _ambiente.Stop();
        }
    }

    void PlayLoop(AudioSource fuente, AudioClip clip)
    {
        fuente.clip = clip;
        fuente.Play();
    }

    void SetVolumenAmbiente(float db)
    {
        volumen_ambiente = db;
        SetMixer("param_volume_ambiente", db);
    }

    public void PlayOneShot(AudioClip clip)
    {
        _source.PlayOneShot(clip);
    }

    public void ModificarVolumenAmbiente(float volumen, float duracion)
    {
        DOTween.To(() => volumen_ambiente, x => SetVolumenAmbiente(x), volumen, duracion);
    }

    //Al salir del menú se apaga la música principal
    public void FadeOutMain(float duracion)
    {
        DOTween.To(() => _musica.volume, x => _musica.volume = x, 0f, duracion).OnComplete(_musica.Stop);
    }

    public void PlayCompletedLoop()
    {
        PlayLoop(_loop_completado, completed_loop);
    }

    public void PlayRandomCompletedZoneClip()
    {
        _source.PlayOneShot(completed_zone_clips[Random.Range(0, completed_zone_clips.Length)]);
    }

    //Suena mientras se dibuja la línea de una puerta completada
    public void PlayRandomLineaClip()
    {
        _linea.clip = linea_clips[Random.Range(0, linea_clips.Length)];
        _linea.Play();
    }

    public void StopLineaClip()
    {
        _linea.Stop();
    }

    public void PlayRomboLineaClip()
    {
        _source.PlayOneShot(rombo_linea);
    }
}
