/*
 * Shifts this object by desplazamiento once its zone is completed, and shows a MovableOutline
 * unless dont_show_line is set. The added outline's Awake finds this component and draws the path
 * from desplazamiento. Move animates the shift with a sound and a camera shake; SetElement applies
 * it at once. desplazado allows only one shift until ResetValues is called.
 */
using UnityEngine;
using DG.Tweening;

public class MoveOnCompletedZone : MonoBehaviour
{
    private AudioSource _source;
    private AudioClip[] clips;

    public Vector3 desplazamiento;
    private EtherealObject ethereal_object;

    public bool desplazado;
    private bool showing_change;

    public bool dont_show_line;

    MovableOutline outline;
    
    void Awake()
    {
        _source = gameObject.AddComponent<AudioSource>();
        _source.outputAudioMixerGroup = AudioController.instance.master_mixer;

        ethereal_object = gameObject.GetComponent<EtherealObject>();

        // dont_show_line is read here, so it must be set before Awake runs.
        if (!dont_show_line)
            outline = gameObject.AddComponent<MovableOutline>();
    }

    private void Start()
    {
        clips = AudioController.instance.open_zone;
    }

    public void ResetValues()
    {
        desplazado = false;
    }


    public void Move(float tiempo_espera)
    {
        if(!desplazado)
        {
            desplazado = true;
            _source.PlayOneShot(clips[Random.Range(0, clips.Length)], 1f);

            CameraController.instance.Shake(tiempo_espera);
            // The tween runs for as long as the camera shake and starts from the current position.
            transform.DOMove(transform.position + desplazamiento, tiempo_espera).SetEase(Ease.OutBounce);

            if(outline)
                outline.Highlight(Color.white);
        }
    }

    public void SetElement()
    {
        // Applies the shift at once with no sound: a SolidoGeneral moves its transform, and any
        // other object goes through EtherealObject.UpdateTraslation.
        desplazado = true;

        if (outline)
            outline.HighlightDiscrete(Color.white);

        if (GetComponent<SolidoGeneral>())
            GetComponent<SolidoGeneral>().transform.position += desplazamiento;
        else
            ethereal_object.UpdateTraslation(desplazamiento, 0);
    }
}
