/*
 * Pushes target out by desplazamiento while the player, in the form given by referencia, stands in
 * this trigger, and pulls it back after the player leaves. posicion_actual runs from inicial
 * through transicion to final and back through transicion to inicial, so each move starts only
 * from a settled state. The outward move sends the sound and wave 0.1 s later; the return move
 * resets the state when it completes.
 */
using UnityEngine;
using DG.Tweening;

public class MoveOnApproach : MonoBehaviour
{
    private enum posicion
    {
        inicial,
        transicion,
        final
    }

    private AudioSource _source;
    public Transform target;
    public Vector3 desplazamiento;
    private Vector3 initial_position;
    private posicion posicion_actual;
    private bool on_trigger;
    public GameObject onda;
    public Personaje.tipo_movimiento referencia;
    private AudioClip[] clips;

    void Start()
    {
        clips = AudioController.instance.move_on_approach;
        _source = gameObject.AddComponent<AudioSource>();
        _source.outputAudioMixerGroup = AudioController.instance.master_mixer;

        // Volume is half the larger scale axis of target. Example: scale (1.5, 1) gives volume
        // 0.75.
        float scale = target.localScale.x > target.localScale.y ? target.localScale.x : target.localScale.y;
        _source.volume = (scale / 2.0f);
        GetComponent<SpriteRenderer>().enabled = false;

        // Reparents this trigger under a container found by name, and creates the container if
        // none exists.
        if (GameObject.Find("ContenedorTriggers"))
            transform.parent = GameObject.Find("ContenedorTriggers").transform;
        else
        {
            GameObject contenedor = new GameObject("ContenedorTriggers");
            transform.parent = contenedor.transform;
        }

        // Both moves use this absolute start position, so target is expected to stay put apart
        // from these tweens.
        initial_position = target.position;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Entry counts only if the player's current form matches referencia.
        if (collision.tag == "Player" && referencia == Personaje.instance.tipo_actual)
        {
            on_trigger = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving counts in either form, so a form changed inside the trigger still brings the
        // target home.
        if (collision.tag == "Player")
        {
            on_trigger = false;
        }
    }

    private void Update()
    {
        if (on_trigger)
        {
            if(posicion_actual == posicion.inicial)
            {
                posicion_actual = posicion.transicion;
                target.DOKill();
                target.DOMove(initial_position + desplazamiento, 0.25f).SetEase(Ease.OutBounce);
                Invoke("ExecuteSound", 0.1f);
            }

            // While the player is inside, the early return keeps the return move from starting.
            return;
        }

        // Leaving within 0.1 s of entry finds the state still at transicion, so the return waits
        // until ExecuteSound marks it final.
        if (posicion_actual == posicion.final)
        {
            posicion_actual = posicion.transicion;
            target.DOKill();
            target.DOMove(initial_position, 0.5f).OnComplete(DejaDeMoverse);
        }
    }

    private void DejaDeMoverse()
    {
        posicion_actual = posicion.inicial;
    }

    /// <summary>
    /// Marks the outward move final. The sound and the wave, which grows from the target's scale to
    /// six times that scale, play only when onda is set.
    /// </summary>
    private void ExecuteSound()
    {
        posicion_actual = posicion.final;

        if (onda)
        {
            _source.PlayOneShot(clips[Random.Range(0, clips.Length)]);
            GameObject nueva_onda = Instantiate(onda, target.position - Vector3.forward, target.rotation);
            nueva_onda.GetComponent<OndaController>().EjecutarOnda(target.position - Vector3.forward, target.localScale, target.localScale * 6, 1, Color.white);
        }
    }
}
