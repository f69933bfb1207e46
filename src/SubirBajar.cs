/*
 * Bobs an object on a sine path in local space once Activar ramps its amplitudes up from zero over
 * three seconds; Parar ramps them back down. Each ramp is a DOTween tween targeted at this
 * component. ActivarCoroutinaFinal starts an endless effect that fades the sprite out and flashes
 * a halo child, then keeps switching the sprite and trail colour among red, green and blue, never
 * picking the same colour twice in a row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SubirBajar : MonoBehaviour
{
    private SpriteRenderer _renderer;
    private SpriteRenderer halo_renderer;

    private Material trail_material;

    public Vector3 direccion;

    public float frecuencia_x;
    public float frecuencia_y;
    public float amplitud_x;
    public float amplitud_y;

    private float _offset;
    public bool activado;

    private float saved_frec_x;
    private float saved_frec_y;
    private float saved_amp_x;
    private float saved_amp_y;

    TrailRenderer trail;

    public void Activar()
    {
        // Random phase, added to Time.time, so separate objects reach their peaks at different
        // times.
        _offset = Random.Range(0f, 360f);

        // The current amplitudes are saved as the ramp targets before being zeroed; a second
        // Activar during a ramp saves the partly ramped values.
        saved_amp_x = amplitud_x;
        saved_amp_y = amplitud_y;

        amplitud_x = 0;
        amplitud_y = 0;

        // The ramps are tied to this component, so Parar or a new Activar ends them first.
        DOTween.Kill(this);
        DOTween.To(() => amplitud_x, x => amplitud_x = x, saved_amp_x, 3f).SetTarget(this);
        DOTween.To(() => amplitud_y, x => amplitud_y = x, saved_amp_y, 3f).SetTarget(this);

        activado = true;
    }

    public void ActivarCoroutinaFinal()
    {
        StartCoroutine("FinalCoroutine");
    }

    //Use this for initialization
    void Start()
    {
        if (transform.childCount > 0)
        {
            // The first child is taken as the halo, which FinalCoroutine fades.
            halo_renderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }

        // Renderer.material gives this renderer its own material instance, so colour changes touch
        // only this trail.
        trail_material = GetComponent<TrailRenderer>().material;

        trail = GetComponent<TrailRenderer>();
        _renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (activado)
        {

            Vector3 nueva_posicion = transform.localPosition;

            // Only axes whose direccion component is exactly 1 move; the other coordinate keeps
            // its local value.
            if (direccion.x == 1)
            {
                // Swings between -amplitud_x and +amplitud_x around the local origin, not around
                // the start position.
                nueva_posicion.x = Mathf.Sin(frecuencia_x * (Time.time + _offset)) * amplitud_x;
            }
            
            if (direccion.y == 1)
            {
                nueva_posicion.y = Mathf.Sin(frecuencia_y * (Time.time + _offset)) * amplitud_y;
            }

            transform.localPosition = nueva_posicion;
        }
    }

    IEnumerator FinalCoroutine()
    {
        halo_renderer.DOFade(1, .25f);
        _renderer.DOFade(0, .125f);

        // Trail time drops to 0 while the sprite fades out, then goes back up to 0.25 s.
        trail.DOTime(0, 0.125f);

        yield return new WaitForSeconds(0.25f);

        halo_renderer.DOFade(0, .25f);

        trail.DOTime(0.25f, 0.25f);

        float delay = 0.005f;

        int random = Random.Range(0, 3);

        Color color_elegido = random == 0 ? Color.red : random == 1 ? Color.green : Color.blue;

        _renderer.color = color_elegido;
        trail_material.color = color_elegido;

        yield return new WaitForSeconds(delay);

        // Runs until coroutines on this object stop; each pass picks one of the two other colours
        // at even odds.
        while (true)
        {
            if (color_elegido == Color.red)
            {
                random = Random.Range(0, 2);

                if (random == 1)
                {
                    color_elegido = Color.blue;
                }
                else
                {
                    color_elegido = Color.green;
                }
            }
            else if (color_elegido == Color.green)
            {
                random = Random.Range(0, 2);

                if (random == 1)
                {
                    color_elegido = Color.red;
                }
                else
                {
                    color_elegido = Color.blue;
                }
            }
            else
            {
                random = Random.Range(0, 2);

                if (random == 1)
                {
                    color_elegido = Color.green;
                }
                else
                {
                    color_elegido = Color.red;
                }
            }

            _renderer.color = color_elegido;
            trail_material.color = color_elegido;

            // A 5 ms wait resumes on a later frame, so the colour changes at most about once per
            // frame.
            yield return new WaitForSeconds(delay);
        }
    }

    public void Parar(float delay)
    {
        // Killing first keeps a running Activar ramp from pulling against the fall to zero; delay
        // is the ramp length.
        DOTween.Kill(this);
        DOTween.To(() => amplitud_x, x => amplitud_x = x, 0, delay).SetTarget(this);
        DOTween.To(() => amplitud_y, x => amplitud_y = x, 0, delay).SetTarget(this);
    }
}
