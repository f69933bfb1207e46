/*
 * A collectible node: while the player is inside its trigger and Personaje.puede_moverse is true,
 * Update calls TakeNode, which tints the player, starts the player's TakeNode coroutine, shrinks
 * the front sprite and plays an effect. IluminarBloques then asks SelectorColoresBase to change
 * colour, punches the camera zoom and tints nearby shapes that use random colours. activado
 * disables the collider so a taken node cannot fire again, and Desactivar clears it unless the
 * node is completed. Activar and Highlight pulse the front sprite and spawn OndaIndicador waves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Target : MonoBehaviour
{
    public bool activado;

    GameObject efecto;

    GameObject onda_indicador;
    public GameObject onda;

    bool on_trigger;

    Vector3 escala_inicial;

    public SpriteRenderer _renderer;
    BoxCollider2D _collider;

    public bool highlight_on_start = true;

    void Awake() {
        _renderer = transform.Find("Front").GetComponent<SpriteRenderer>();
        // Moves the front sprite one unit toward negative z.
        _renderer.transform.position -= Vector3.forward;
        // Start scale of the front sprite, which Desactivar restores.
        escala_inicial = _renderer.transform.localScale;
        _collider = GetComponent<BoxCollider2D>();
    }

    IEnumerator Start()
    {
        if (onda)
        {
            onda_indicador = Instantiate(onda, transform.position, Quaternion.identity);
        }
        

        efecto = transform.Find("Efecto").gameObject;

        if (highlight_on_start)
        {
            // A random delay of 0.5 to 1.5 s staggers the first highlight between nodes.
            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
            StartCoroutine("Highlight");
        }
    }

    void Update()
    {
        if (activado)
        {
            _collider.enabled = false;
            on_trigger = false;
        } else
        {
            _collider.enabled = true;
            // on_trigger stays set while the player stands inside, so the take waits until the
            // player can move.
            if (on_trigger && Personaje.instance.puede_moverse)
            {
                TakeNode();
            }
        }
    }

    IEnumerator Highlight()
    {
        // Grows by 0.125 over 0.25 s, sends one wave, then shrinks back over 0.5 s; DOScale with a
        // float scales all axes by the same value.
        float escala_inicial = _renderer.transform.localScale.x;
        float incremento = 0.125f;
        float duracion = 0.25f;

        _renderer.transform.DOScale(escala_inicial + incremento, duracion).SetEase(Ease.OutCirc);

        yield return new WaitForSeconds(duracion);

        if (onda)
            Instantiate(onda, transform.position, Quaternion.identity).GetComponent<OndaIndicador>().EjecutarUnaVez(true);

        _renderer.transform.DOScale(escala_inicial, duracion * 2);
    }

    public void Activar()
    {
        if (onda_indicador)
        {
            StartCoroutine("ActivarCoroutine");
        }
    }

    IEnumerator ActivarCoroutine()
    {
        OndaIndicador onda = onda_indicador.GetComponent<OndaIndicador>();
        float escala_inicial = _renderer.transform.localScale.x;
        float incremento = 0.5f;
        float duracion = 1f;

        // Repeats until Desactivar stops it: a 1 s grow, a wave, then a 1 s shrink that runs
        // during the 15 s pause.
        while (true)
        {
            _renderer.transform.DOScale(escala_inicial + incremento, duracion).SetEase(Ease.InBack);
            yield return new WaitForSeconds(duracion);
            onda.EjecutarUnaVez(false);
            _renderer.transform.DOScale(escala_inicial, duracion);
            yield return new WaitForSeconds(15f);
        }
    }

    public void Desactivar(bool is_completed = false)
    {
        StopCoroutine("ActivarCoroutine");

        // A completed node shrinks to nothing and stays activado; otherwise it returns to its
        // start scale and can be taken again.
        if (is_completed)
        {
            _renderer.transform.DOKill();
            _renderer.transform.DOScale(Vector3.zero, 1f).SetEase(Ease.InOutElastic);
        } else
        {
            activado = false;

            _renderer.transform.DOKill();
            _renderer.transform.DOScale(escala_inicial, 1f).SetEase(Ease.InOutElastic);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Only the first Player entry sets the flags, and an exit clears them only while they are
        // set.
        if (col.tag == "Player" && !on_trigger)
        {
            on_trigger = true;
            Personaje.instance.inside_trigger = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Player" && on_trigger)
        {
            on_trigger = false;
            Personaje.instance.inside_trigger = false;
        }
    }

    void TakeNode()
    {
        Color new_color = _renderer.color;
        new_color.a = 1;

        Personaje.instance.ChangeColors(new_color);
        
        // The player's running TakeNode coroutine is stopped first, so only one runs, with this
        // node's transform as its argument.
        Personaje.instance.StopCoroutine("TakeNode");
        Personaje.instance.StartCoroutine("TakeNode", transform);
        // Next frame, Update sees activado and disables the collider, so the take does not repeat.
        activado = true;

        _renderer.transform.DOScale(Vector2.zero, 1f).SetEase(Ease.InOutElastic);
        ActivarEfecto();

        StartCoroutine("IluminarBloques");
    }

    IEnumerator IluminarBloques()
    {
        SelectorColoresBase.instance.ChangeColor();

        Controlador.instance.main_camera.DOKill();
        // Zooms in by 2 over 0.25 s, then back out over 0.5 s.
        Controlador.instance.main_camera.DOOrthoSize(Controlador.instance.ortho_size_global - 2, .25f);

        yield return new WaitForSeconds(.25f);

        Controlador.instance.main_camera.DOOrthoSize(Controlador.instance.ortho_size_global, .5f);

        float tiempo = 1f;
        Color color_ref = _renderer.color;
        Color lum_color = new Color(0.3f, 0.59f, 0.11f, 1);
        // The node colour and two darker shades, made by subtracting part of the luminance
        // weights; at 0.5, green drops by 0.295.
        Color[] colores = new Color[3] { color_ref, color_ref - (lum_color * .25f), color_ref - (lum_color * .5f) };
        
        // Only shapes within 10 units that still use random colours are tinted, each with a random
        // shade held for 1.5 s (0.5 plus tiempo).
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 10);

        foreach (Collider2D col in cols)
        {
            if (col.gameObject.GetComponent<ShapeConColor>() && col.gameObject.GetComponent<ShapeConColor>().color_random)
            {
                col.gameObject.GetComponent<ShapeConColor>().CambiarColorPorAgarrarTarget(colores[Random.Range(0, colores.Length)], tiempo);
            }
        }
    }

    void ActivarEfecto()
    {
        if (efecto)
        {
            efecto.transform.DOScale(new Vector3(2.5f, 2.5f, 2.5f), 1f);
            // The effect grows to 2.5 and fades out over 1 s, then Terminar resets it to zero
            // scale and gives it this object's renderer colour.
            efecto.GetComponent<Renderer>().material.DOFade(0, 1f).OnComplete(Terminar);
        }
    }

    void Terminar()
    {
        if (efecto)
        {
            efecto.transform.localScale = Vector3.zero;
            efecto.GetComponent<Renderer>().material.color = GetComponent<Renderer>().material.color;
        }
    }
}
