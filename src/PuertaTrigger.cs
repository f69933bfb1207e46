/*
 * Drives a floating orb that, in overworld scenes, leads the player along a jittered path to its
 * parent door and then opens that door. Start builds the waypoint array, unless the door's entry
 * in ValoresGlobales.instance.triggers_estado is already 1, in which case it hides itself. In
 * other scene types posiciones stays null, so Update does nothing and the shake cooldown never
 * resets. While the player overlaps the trigger, Update speeds the orb toward the current waypoint
 * and advances the index when it is close. When not overlapped, the orb drifts slower and never
 * advances. Reaching the last waypoint sets usado, which freezes Update, and starts the
 * AbrirPuerta coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PuertaTrigger : EtherealObject {

    private ControlZona _control;

    private SpriteRenderer back_child;
    private SpriteRenderer front_child;
    private Transform objeto_dinamico;
    private TrailRenderer trail_child;

    /// <summary>
    /// Cooldown in seconds after a touch before the touch feedback (scale pulse, sound, wave) can
    /// play again; Update counts it down.
    /// </summary>
    private float time_between_shakes = 2f;

    private float amplitud = 0.5f;
    private float frecuencia = 2f;
    /// <summary>
    /// Random phase in 0.1 to 5 seconds, so several orbs in one scene do not bob in sync.
    /// </summary>
    private float _offset;

    private float aceleracion = 2f;
    private float velocidad_maxima = 8f;
    private float velocidad_minima = 2f;
    private float velocidad_de_recuperacion = 1.5f;

    private Vector3[] posiciones;
    private PuertaGlobal puerta;
    public GameObject onda;
    private AudioSource _source;

    private AudioClip[] trigger_clips;
    private AudioClip personaje_enter_clip;

    private bool can_shake;
    private float current_time_to_shake;

    /// <summary>
    /// Random signs of ±1 for the vertical and horizontal bob terms; they pick the turning
    /// direction and starting phase of the circular bob.
    /// </summary>
    private int signo_a, signo_b;

    private bool usado;

    private bool on_trigger;
    private int indice_actual;

    private float current_velocidad;
    private Vector3 current_direction;

    protected override void Start()
    {
        can_shake = true;
        signo_a = Random.Range(0, 2) == 0 ? -1 : 1;
        signo_b = Random.Range(0, 2) == 0 ? 1 : -1;

        _offset = Random.Range(.1f, 5f);

        puerta = transform.parent.GetComponent<PuertaGlobal>();
        _source = gameObject.AddComponent<AudioSource>();
        _source.outputAudioMixerGroup = AudioController.instance.master_mixer;
        _control = transform.parent.GetComponent<ControlZona>();

        // Requires this child order: child 0 holds the moving visuals, and under it child 0 is the
        // front sprite, child 1 the back sprite and child 2 the trail.
        objeto_dinamico = transform.GetChild(0);

        front_child = objeto_dinamico.GetChild(0).GetComponent<SpriteRenderer>(); //delante porque la rotación tiene un efecto porque es un collider
        back_child = objeto_dinamico.GetChild(1).GetComponent<SpriteRenderer>();
        trail_child = objeto_dinamico.GetChild(2).GetComponent<TrailRenderer>();

        if (ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
        {
            //primero, miro si ya abrí esa puerta, y si fue así, me destruyo.
            //no es lo más elegante que hay
            if (ValoresGlobales.instance.triggers_estado[puerta.id_puerta] == 1)
            {
                gameObject.SetActive(false);
            }
            else
            {
                //en este punto calculo la posición en cada etapa
                Vector2 distancia = puerta.transform.position - transform.position;

                // Roughly one segment per 8 units, plus one; e.g. a door 20 units away gives 1 +
                // ceil(2.5) = 4 waypoints.
                int divisiones = 1 + Mathf.CeilToInt(distancia.magnitude * 0.125f);
                posiciones = new Vector3[divisiones];

                // Even step per waypoint; with 4 waypoints over (20, 0), paso_x is 5.
                float paso_x = (distancia.x / divisiones);
                float paso_y = (distancia.y / divisiones);

                for (int i = 0; i < divisiones - 1; i++)
                {
                    // Waypoint i sits between half and all of i steps from the start, so the path
                    // wanders but stays short of the door; i = 0 is always the start position
                    // itself.
                    float xpos = i * Random.Range(paso_x * 0.5f, paso_x);
                    float ypos = i * Random.Range(paso_y * 0.5f, paso_y);

                    posiciones[i] = transform.position + new Vector3(xpos, ypos);
                    posiciones[i].z = transform.position.z;
                }

                // The last waypoint is exactly the door's position, kept at this object's z so
                // movement stays in its plane.
                posiciones[divisiones - 1] = new Vector3(puerta.transform.position.x, puerta.transform.position.y, transform.position.z);
            }
        }

        trigger_clips = AudioController.instance.trigger_touch;
        personaje_enter_clip = AudioController.instance.trigger_en_puerta;

        base.Start();
    }

    #region controles

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            // Marked even when already used, but Update ignores it once usado is set.
            on_trigger = true;

            //por si acaso
            if (!usado)
                if (can_shake)
                {
                    // Closes the gate until Update has counted time_between_shakes (2 s) again.
                    can_shake = false;

                    front_child.transform.localScale = Vector3.one * 0.75f;
                    // Kills any running scale tween first, so the snap to 0.75 and the ease down
                    // to 0.25 over 1 s restart cleanly on each touch.
                    front_child.transform.DOKill();
                    front_child.transform.DOScale(0.25f, 1).SetEase(Ease.OutQuart);

                    trail_child.DOKill();
                    // Widens the trail to 0.65 over 1 s; AbrirPuerta later shrinks it to 0.
                    DOTween.To(() => trail_child.widthMultiplier, x => trail_child.widthMultiplier = x, 0.65f, 1);

                    _source.PlayOneShot(trigger_clips[Random.Range(0, trigger_clips.Length)]);

                    if (onda)
                    {
                        // The wave spawns one unit further along +z than the visuals and is
                        // rotated 45 degrees.
                        GameObject a = Instantiate(onda, objeto_dinamico.position + Vector3.forward,
                            Quaternion.Euler(0, 0, 45f));
                        a.GetComponent<OndaController>().EjecutarOnda(objeto_dinamico.position + Vector3.forward, Vector3.one * 0.5f, Vector3.one * 4.5f, 1, Color.white);
                    }
                }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if(col.tag == "Player")
        {
            on_trigger = false;
        }
    }

    #endregion

    private void Update()
    {

        //controladores del sprite SIEMPRE
        //y también los siguientes controles de movimiento
        if (!usado)
        {
            if (posiciones != null && posiciones.Length > 0)
            {
                if (!can_shake)
                {
                    // Cooldown only runs while the path exists; in non-overworld scenes can_shake
                    // stays false after the first touch.
                    current_time_to_shake += Time.deltaTime;

                    if(current_time_to_shake >= time_between_shakes)
                    {
                        current_time_to_shake = 0;
                        can_shake = true;
                    }
                }

                // The sine and cosine terms trace a circle of radius amplitud (0.5) around the
                // root at frecuencia 2 rad/s, about one turn every 3.14 s. Only the visual child
                // moves; the root follows the path.
                objeto_dinamico.position = 
                    //offset y escalado
                    transform.position
                    //sólo sube y baja
                    + signo_a * transform.up * (Mathf.Sin(frecuencia * (Time.time + _offset))) * amplitud
                    //sólo va a los lados
                    + signo_b * transform.right * (Mathf.Cos(frecuencia * (Time.time + _offset))) * amplitud;

                if (on_trigger)
                {
                    // Speed eases toward velocidad_maxima (8) at a rate of aceleracion per second
                    // while touched.
                    current_velocidad = Mathf.Lerp(current_velocidad, velocidad_maxima, Time.deltaTime * aceleracion);

                    // Offset from the root to the current waypoint. Lerping the direction toward
                    // it at 1.5 per second makes the orb turn in a curve instead of snapping.
                    Vector3 posicion_buscada = posiciones[indice_actual] - transform.position;
                    current_direction = Vector3.Lerp(current_direction, posicion_buscada, Time.deltaTime * velocidad_de_recuperacion);

                    //si aún hay que moverse
                    if (posicion_buscada.magnitude > .5f)
                    {
                        // Guards the normalisation below against division by zero on the first
                        // frames, when current_direction starts at zero.
                        if (current_direction.magnitude != 0f)
                        {
                            // Dividing by the magnitude gives a unit direction, so the step
                            // depends only on speed and frame time.
                            transform.position += (current_direction / current_direction.magnitude)
                                * current_velocidad * (Time.deltaTime);   //*delta para constancia
                        }
                    }
                    //se va al siguiente, y si ya terminó, abre la puerta
                    else
                    {
                        // Waypoints only advance while touched, so the player has to keep up with
                        // the orb to finish the path.
                        indice_actual++;

                        // Index equal to the length means the door waypoint was reached; usado
                        // stops all further Update work, so the index is never used out of range.
                        if (indice_actual == posiciones.Length)
                        {
                            usado = true;
                            //luego de chocar, la puerta es  hijo directo de puerta_control
                            transform.parent = puerta._puerta;
                            //pasada de nivel
                            StartCoroutine("AbrirPuerta");
                        }
                    }
                }
                //cuando no está tocando, se mueve más lento. Lo acelero para que el personaje lo persiga menos eficazmente
                else
                {
                    Vector3 posicion_buscada = posiciones[indice_actual] - transform.position;
                    current_direction = Vector3.Lerp(current_direction, posicion_buscada, Time.deltaTime * velocidad_de_recuperacion);
                    if (posicion_buscada.magnitude > .5f)
                    {
                        // Away from a waypoint, speed eases down toward velocidad_minima (2).
                        current_velocidad = Mathf.Lerp(current_velocidad, velocidad_minima, Time.deltaTime * aceleracion);

                        if (current_direction.magnitude != 0f)
                        {
                            transform.position += (current_direction / current_direction.magnitude)
                                * current_velocidad * (Time.deltaTime);   //*delta para constancia
                        }
                    }
                    else
                    {
                        //dampeo 10%
                        current_velocidad = current_velocidad - (current_velocidad * .1f) * Time.deltaTime;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the opening sequence on a fixed timeline: 0.5 s of docking and player push, 0.5 s of
    /// visuals growing with the camera zoomed to 16, then the wave, sound and puerta.Abrir, and 1 s
    /// of shrinking with the zoom at 18. After that the trail is hidden and control and camera go
    /// back to the player. Writing triggers_estado first is what makes Start hide this trigger the
    /// next time the scene loads.
    /// </summary>
    private IEnumerator AbrirPuerta()
    {
        //set de variable
        if (ValoresGlobales.instance)
        {
            ValoresGlobales.instance.triggers_estado[puerta.id_puerta] = 1;
        }

        //Achico todo antes de hacer el "lockin" al personaje
        objeto_dinamico.DOLocalMove(Vector3.zero, 0.5f);
        // After reparenting in Update, local zero is the centre of puerta._puerta; the 0.1 pull
        // along -z keeps the orb in front of it.
        transform.DOLocalMove(Vector3.zero - (Vector3.forward * 0.1f), 0.5f);

        //Desactivo el trail
        trail_child.DOKill();
        DOTween.To(() => trail_child.time, x => trail_child.time = x, 0f, 0.25f);
        DOTween.To(() => trail_child.widthMultiplier, x => trail_child.widthMultiplier = x, 0f, 0.25f);


        //1 --- Trabo movimientos, bloqueo al personaje

        Personaje.instance.NoPuedeMoverse();
        //muevo la cámara, movimiento rápido.  No se lo adelanto.
        CameraController.instance.ChangeTarget(puerta.transform, false);
        //hago el "lockin"
        Vector3 posicion_personaje = Personaje.instance.transform.position;
        // Read before the docking tweens move it, so alignment is tested against where the orb
        // stopped, while the push targets below are measured from the door.
        Vector3 posicion_puerta = transform.position;


        //ahora sólo puedo "modificar" (forzar) las posiciones de una coordenada
        float distancia_maxima = 2.5f;
        // Horizontal play pushes along x when the player is roughly level with the door; vertical
        // play pushes along y when roughly aligned in x.
        if (Personaje.instance.tipo_actual == Personaje.tipo_movimiento.horizontal)
        {
            // The push only applies if the player is within 1 unit of the orb across the movement
            // axis and closer than 2.5 along it.
            if (Mathf.Abs(posicion_personaje.y - posicion_puerta.y) < 1f)
            {
                float calc_dif = Mathf.Abs(posicion_personaje.x - posicion_puerta.x);

                if(calc_dif < distancia_maxima)
                {
                    // Closer players move more slowly: a gap of 0 takes 1 s, 1.25 takes 0.75 s,
                    // and nearly 2.5 takes 0.5 s.
                    float time_to_move = 1.0f - .5f * (calc_dif / distancia_maxima);

                    // Pushes the player out to exactly 2.5 units from the door, on the side they
                    // are already on; the InQuint ease starts slowly and ends fast.
                    if (Personaje.instance.transform.position.x <= puerta.transform.position.x)
                    {
                        Personaje.instance.transform.DOMoveX(puerta.transform.position.x - distancia_maxima, time_to_move).SetEase(Ease.InQuint);
                    }
                    else
                    {
                        Personaje.instance.transform.DOMoveX(puerta.transform.position.x + distancia_maxima, time_to_move).SetEase(Ease.InQuint);
                    }
                }
            }
        }
        else
        {
            // Same rule as the horizontal case, with the axes swapped.
            if(Mathf.Abs(posicion_personaje.x - posicion_puerta.x) < 1f)
            {
                float calc_dif = Mathf.Abs(posicion_personaje.y - posicion_puerta.y);

                if (calc_dif < distancia_maxima)
                {
                    float time_to_move = 1.0f - .5f * (calc_dif / distancia_maxima);

                    if (Personaje.instance.transform.position.y <= puerta.transform.position.y)
                    {
                        Personaje.instance.transform.DOMoveY(puerta.transform.position.y - distancia_maxima, time_to_move).SetEase(Ease.InQuint);
                    }
                    else
                    {
                        Personaje.instance.transform.DOMoveY(puerta.transform.position.y + distancia_maxima, time_to_move).SetEase(Ease.InQuint);
                    }
                }
            }
        }


        yield return new WaitForSeconds(0.5f);

        // Hides the back sprite while the front sprite and the whole visual pop to full size with
        // an overshoot.
        back_child.transform.DOScale(0, 0.25f);
        front_child.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        objeto_dinamico.transform.DOScale(3, 0.5f).SetEase(Ease.OutBack);

        //muevo la cámara al final hasta mostrar el overworld
        Controlador.instance.main_camera.DOOrthoSize(16f, 0.5f);

        yield return new WaitForSeconds(0.5f);

        if(onda)
        {
            _source.PlayOneShot(personaje_enter_clip);

            GameObject a = Instantiate(onda, objeto_dinamico.position + (Vector3.forward * -1),
                Quaternion.Euler(0, 0, 45f));
            // This wave starts at the enlarged scale and grows to four times it, one unit toward
            // -z.
            a.GetComponent<OndaController>().EjecutarOnda(objeto_dinamico.position + (Vector3.forward * -1), objeto_dinamico.localScale, objeto_dinamico.localScale * 4, 2, Color.white);
        }

        puerta.Abrir();

        objeto_dinamico.transform.DOScale(0, 1f);

        Controlador.instance.main_camera.DOOrthoSize(18f, 1f);

        yield return new WaitForSeconds(1f);

        // Hidden only after the 1 s shrink, so the trail's own fade has finished by then.
        trail_child.gameObject.SetActive(false);

        Personaje.instance.PuedeMoverse();
        CameraController.instance.ChangeTarget(Personaje.instance.transform, false);
    }
}
