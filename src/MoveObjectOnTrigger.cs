/*
 * Moves the two linked transforms apart when the player enters the trigger, then plays feedback
 * when each move finishes. Only the first entry counts, because the trigger disables its own
 * collider. Every instance shares the static last_value_used, so clips chosen across triggers move
 * a step or two away from the last one played.
 */
using UnityEngine;
using DG.Tweening;

public class MoveObjectOnTrigger : MonoBehaviour
{
    public Vector3 desplazamiento;
    public Transform traslado_pos, traslado_neg;
    private AudioSource _source;
    private AudioClip[] clips;
    public float duracion_shake;
    private float volumen_usado = 0.5f;
    public static int last_value_used = -1;

    private void Start()
    {
        // A shake longer than 0.5 s uses the open_last_zone clips, and the same threshold adds the
        // camera punch.
        if (duracion_shake > 0.5f)
            clips = AudioController.instance.open_last_zone;
        else
            clips = AudioController.instance.open_zone;

        GetComponent<SpriteRenderer>().enabled = false;
        _source = gameObject.AddComponent<AudioSource>();
        _source.outputAudioMixerGroup = AudioController.instance.master_mixer;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            GetComponent<BoxCollider2D>().enabled = false;
            if (traslado_pos)
            {
                // traslado_pos moves by +desplazamiento and traslado_neg by -desplazamiento, each
                // over 0.25 s, and each calls EjecutarSonido on completion, so setting both plays
                // two sounds.
                traslado_pos.DOMove(traslado_pos.position + desplazamiento, 0.25f).SetEase(Ease.OutBounce).OnComplete(EjecutarSonido);
            }

            if (traslado_neg)
            {
                traslado_neg.DOMove(traslado_neg.position - desplazamiento, 0.25f).SetEase(Ease.OutBounce).OnComplete(EjecutarSonido);
            }
        }
    }

    private void EjecutarSonido()
    {
        if (duracion_shake > 0)
        {
            FindObjectOfType<ControlLuz>().IncrementarHighPass();

            if (duracion_shake > 0.5f)
                Controlador.instance.main_camera.transform.DOPunchRotation(Vector3.forward, duracion_shake, 10);
        }

        if(last_value_used == -1)
        {
            // The first sound played by any instance picks a clip at random.
            last_value_used = Random.Range(0, clips.Length);
            _source.PlayOneShot(clips[last_value_used]);
        }
        else
        {
            if (Random.Range(0, 2) == 0)
                last_value_used += Random.Range(1, 3);
            else
                last_value_used -= Random.Range(1, 3);

            // Past either end the index wraps to the opposite end. Example: with 4 clips, 3 + 2
            // gives 5, which becomes 0.
            if (last_value_used >= clips.Length)
                last_value_used = 0;
            else if (last_value_used < 0)
                last_value_used = clips.Length - 1;

            _source.PlayOneShot(clips[last_value_used]);
        }
    }
}
