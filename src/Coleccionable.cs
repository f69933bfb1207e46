using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Collectible that pulls the player in, plays a shine cutscene and sends the Kino.Mirror object to
/// kali_final_pos. A collectible already taken stays hidden and never triggers.
/// </summary>
public class Coleccionable : MonoBehaviour
{
    //Se asignan desde el editor
	public int id;
    public Vector3 kali_final_pos;

    //Se usan para reproducir los sonidos
    GameObject sound_object;
    AudioSource _source;

    AudioClip loop;
    AudioClip taken;

    //Es publica para que la asigne el overworld
    public bool already_taken;

    /// <summary>
    /// Se activa cuando ya to activado con el player discreta o toda esa wea, esto es para q no se ejecute mas de una vez
    /// </summary>
    bool on_activation;
    
    //Los hijos, que se usan para que parpadee y se mueva como warmbra
    Transform shape;
    ParticleSystem particles;

    void Awake()
    {
    	sound_object=new GameObject("SoundObject");
        sound_object.transform.parent=transform;
        // The sound object is placed at the camera's z, so the 3D loop fades only with x/y
        // distance from the listener.
        sound_object.transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
    
        taken = Resources.Load("Audio/Coleccionable/taken",typeof(AudioClip)) as AudioClip;
        loop = Resources.Load("Audio/Coleccionable/loop",typeof(AudioClip)) as AudioClip;

        _source=sound_object.AddComponent<AudioSource>();
        _source.outputAudioMixerGroup = AudioController.instance.master_mixer;
        _source.loop=true;
        _source.clip=loop;
        // Fully 3D while idle, so the loop is heard only near the collectible. Activation switches
        // it to 2D for the pickup clip.
        _source.spatialBlend=1;
    }
    private void Start() {
        shape = transform.Find("Shape");
        particles = transform.Find("Particles").GetComponent<ParticleSystem>();

        if (already_taken)
        {
            shape.GetComponent<MeshRenderer>().enabled=false;
            // Setting on_activation here keeps OnTriggerEnter2D from replaying the cutscene for a
            // collectible taken earlier.
            on_activation=true;
        }
        else
        {
            particles.Play();
            shape.GetComponent<ScaleInOut>().StartEffect(2f);
            
            _source.Play();
        }

        // A zero vector means none was set in the editor, so Kali stays at the collectible's own
        // position.
        if (kali_final_pos == Vector3.zero)
        {
            kali_final_pos = transform.position;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
    	// on_activation is set before the coroutine starts, so a second trigger contact in the
    	// same or a later frame cannot start it twice.
    	if (!on_activation && col.tag=="Player")
    	{
            already_taken=true;
            on_activation = true;
            StartCoroutine("Activation");
            
            
    	}
    }

    IEnumerator Activation()
    {
        Camera camera_kali = Kino.Mirror.instance.GetComponent<Camera>();
        Camera _camera = Controlador.instance.main_camera;

        Vector3 nueva_pos = transform.position;
        // Keeps the player's own depth so only x/y move toward the collectible.
        nueva_pos.z = Personaje.instance.transform.position.z;

        Personaje.instance.transform.DOMove(nueva_pos,1f).SetEase(Ease.OutQuint);
        Personaje.instance.NoPuedeMoverse();
        yield return new WaitForSeconds(0.5f);

        _source.Stop();
        _source.spatialBlend = 0;
        _source.PlayOneShot(taken);

        //Me aseguro que Warmby tiene su escala inicial
        float escala_inicial = Personaje.instance.transform.localScale.x;

        particles.Stop();
        shape.GetComponent<ScaleInOut>().StopEffect(false);


        float initial_orthosize =Controlador.instance.ortho_size_global;

        //Se comienza a hacer pulsaciones y cada una es un poco mas intensa
        float bloom_value = 0;
        // Three pulses of 1/6 each raise bloom to 0.5 in total, one pulse every 0.5 s.
        float bloom_step = 1f/6f;
        for (int i = 0; i<3;i++)
        {
            bloom_value+=bloom_step;
            FondoOpaco.instance.ChangeBloomValue(bloom_value,0.5f);
            shape.DOScale(new Vector3(shape.transform.localScale.x+5f,shape.transform.localScale.y+5f,1),0.5f).SetEase(Ease.InOutElastic);
            yield return new WaitForSeconds(0.5f);
        }

        float duracion_shine=3f;
        float new_size = 2.5f;
        // Kills running camera tweens so follow or zoom tweens do not fight the cutscene zoom.
        _camera.DOKill();
        _camera.DOOrthoSize(initial_orthosize+new_size,duracion_shine*0.25f).SetEase(Ease.InOutCubic);
        // The player is scaled to zero here, and escala_inicial is used later to restore it.
        Personaje.instance.transform.DOScale(0,duracion_shine*0.25f).SetEase(Ease.InQuint);
        shape.DOScale(0,duracion_shine*0.25f).SetEase(Ease.InQuint);
        FondoOpaco.instance.ShineEffect(duracion_shine);
        yield return new WaitForSeconds(duracion_shine*0.25f);

        //Se mueve Kali a la nueva posicion
        Transform kali = Kino.Mirror.instance.transform;
        kali.DOKill();
        // Kali jumps to the collectible at its own depth, then drifts over 5 s to kali_final_pos,
        // whose z is forced to match.
        kali.position=new Vector3(transform.position.x,transform.position.y,kali.position.z);
        kali_final_pos.z=kali.position.z;
        kali.DOMove(kali_final_pos,5f);
        _camera.DOOrthoSize(initial_orthosize+5.0f,5f);
        WallpaperController wall_controller = FindObjectOfType<WallpaperController>();
        wall_controller.ShowBack();
        yield return new WaitForSeconds(0.1f);

        //Hago esto para que no se noten los cambios del wallpaper
        _camera.backgroundColor = Color.black;

        // Waits out the 5 s Kali move and zoom before the camera returns.
        yield return new WaitForSeconds(5f);
        //Se retorna a la posicion
        _camera.DOKill();
        _camera.DOOrthoSize(initial_orthosize,duracion_shine*0.5f).SetEase(Ease.InOutCubic);
        Personaje.instance.transform.localScale = new Vector3(1,1,1)*escala_inicial;
        FondoOpaco.instance.ShineEffect(duracion_shine);
        yield return new WaitForSeconds(duracion_shine*0.25f);

        wall_controller.HideBack();
        _camera.backgroundColor = new Color(0.9f,0.9f,0.9f);

        
        // Movement is given back only after the wallpaper is hidden, so the player cannot act
        // mid-cutscene.
        Personaje.instance.PuedeMoverse();

        

    }
}
