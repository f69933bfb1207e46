/*
 * Drives a two-state switch that the character presses from either side to flip it between off and
 * on and move linked MoveWithTrigger objects. Touching the trigger moves estado_general to
 * activado_intermedio, and Update then calls InitObject to reach activado. In that state the
 * Action button, given free space, starts the ExecuteAction coroutine; SpecificAction pushes the
 * character across, flips the state through ChangeState and, when the inside tween ends,
 * BackToNormal checks the moved objects. If they do not fit, RevertirCambio runs the action again
 * with revirtiendo set. In the overworld the state is written to
 * ValoresGlobales.interruptores_estado and restored by CheckInitialState after the save is
 * checked.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class Interruptor : MecanicaGeneral
{
    #region VARIABLES
    /// <summary>
    /// The on state is drawn by mirroring _inside on the x axis, and off by its original scale.
    /// </summary>
    public enum estado_interruptor
    {
        off,
        on
    };
    public enum start_position
    {
        none,
        right,
        left
    };
    /// <summary>
    /// Local progress through the mechanic: desactivado outside the trigger, activado_intermedio
    /// after entering, and activado once InitObject has run, which is the only state that accepts
    /// the Action button.
    /// </summary>
    private MecanicaGeneral.Estados estado_general;
    private estado_interruptor estado_inicial;
    public estado_interruptor estado_actual;
    public bool use_other_traslation = false;
    public start_position set_pos = start_position.none; //posición relativo al objeto con la que el personaje se inicia al iniciar la mecánica
    public int id_interruptor;
    public bool off_is_activation = false;
    /// <summary>
    /// Set by CheckInitialState before it calls Show, so a restore from the save does not move the
    /// character to set_pos.
    /// </summary>
    bool initial = false;
    private bool in_overworld; //Para saber si estamos en el overworld y poder guardar estado del mecanismo
    /// <summary>
    /// The side circles rest at 0.01 and grow to 0.1 on the side the character stands on.
    /// </summary>
    private float initial_scale = 0.01f;
    private float final_scale = 0.1f;
    AudioClip[] clips;
    AudioClip[] clips_interruptor;
    /// <summary>
    /// Index of the last switch clip played, or -1 before the first one.
    /// </summary>
    int index_anterior = -1;
    private bool revirtiendo = false; //Devuelve los cambios si hay bloqueo al final de la mecánica
    /// <summary>
    /// Objects that are highlighted while the character is in range and told to move whenever the
    /// switch flips.
    /// </summary>
    public MoveWithTrigger[] objetos_referencia;
    private Vector3 enter_position;
    /// <summary>
    /// The unmirrored scale of _inside, kept so ToggleStateDiscrete and ChangeStateDiscrete can set
    /// either orientation exactly.
    /// </summary>
    private Vector3 initial_size;
    private Vector3 size_contorno;
    ParticleSystem _particles;
    Transform _right; //Derecha del contorno
    Transform _left; //Izquierda del contorno
    #endregion

    #region INICIALIZACIÓN
    /// <summary>
    /// Subscribes to the two static events; OnDestroy removes both handlers so a destroyed switch
    /// is not called again.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        initial_size = _inside.localScale;
        _right = transform.Find("inside").Find("right_circle"); //Derecha del contorno
        _left = transform.Find("inside").Find("left_circle"); //Izquierda del contorno
        Personaje.OnRotate += RotateTrigger;
        ValoresGlobales.OnAfterCheckSave += CheckInitialState;
    }

    protected override void Start() {
        estado_general = MecanicaGeneral.Estados.desactivado;
        // The right outline is the default until InitObject picks a side; its x scale is the size
        // the outline returns to.
        _outline = transform.Find("outline_right");
        initial_scale_outline = _outline.localScale.x;
        base.Start();
        // Taken after base.Start, this is the state ReestablecerPosicion returns to.
        estado_inicial = estado_actual;
        _particles = transform.Find("Particulas").GetComponent<ParticleSystem>();
        //Comprobaciones para saber en qué escena nos encontramos, desde la overworld se guarda el estado
        if(ValoresGlobales.instance && ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
        {
            in_overworld = true;
        } else
        {
            // Each pass moves the current first child up to _inside's parent, so after childCount
            // passes all children have left _inside and are no longer scaled or hidden with it.
            int child_count = _inside.childCount;
            for (int i = child_count; i > 0; i--)
            {
                _inside.GetChild(0).SetParent(_inside.parent);
            }
        }
        // InitObject picks from clips with Random.Range(0, 3), so this array needs at least three
        // entries.
        clips = AudioController.instance.personaje_toca_mecanica;
        clips_interruptor = AudioController.instance.interruptor_clips;
    }
    #endregion

    #region COMPROBACIÓN DE MOVIMIENTO
    /// <summary>
    /// Looks for layer 8 colliders (mask 1 &lt;&lt; 8) in a 0.75 by 0.75 box around each side
    /// circle. Any hit blocks the action, and the left hit takes priority for the BlockedGlow
    /// feedback.
    /// </summary>
    protected override bool FreeSpaceForAction()
    {
        Collider2D col_left = Physics2D.OverlapBox(_left.position, new Vector2(.75f, .75f), 0f, 1 << 8);
        Collider2D col_right = Physics2D.OverlapBox(_right.position, new Vector2(.75f, .75f), 0f, 1 << 8);
        if (col_left || col_right)
        {
            if (col_left)
            {
                if (col_left.GetComponent<ShapeConColor>())
                    col_left.GetComponent<ShapeConColor>().BlockedGlow();
            } else if (col_right.GetComponent<ShapeConColor>())
                col_right.GetComponent<ShapeConColor>().BlockedGlow();
            return false;
        }
        return true;
    }
    #endregion

    #region INICIO DE ESTADO
    /// <summary>
    /// Runs after the save check: it shows the switch without moving the character and, when the
    /// saved entry is 1, forces it on and snaps the linked objects.
    /// </summary>
    private void CheckInitialState()
    {
        initial = true;
        Show();
        // id_interruptor must be a valid index into interruptores_estado.
        if (ValoresGlobales.instance.interruptores_estado[id_interruptor] == 1)
        {
            ChangeStateDiscrete();
        }
    }
    #endregion

    #region GESTIÓN DE COLISIONES
    /// <summary>
    /// The on_trigger guard keeps a second Player contact from restarting the sequence while the
    /// first is still inside.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" && !on_trigger)
        {
            enter_position = col.transform.position;
            Personaje.instance.inside_trigger = true;
            on_trigger = true;
            estado_general = MecanicaGeneral.Estados.activado_intermedio;            
        }
    }

    /// <summary>
    /// Leaving undoes everything InitObject set up: circles shrink back over 0.25 s and the linked
    /// objects lose their highlight.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Player" && on_trigger)
        {
            estado_general = MecanicaGeneral.Estados.desactivado;
            Personaje.instance.inside_trigger = false;
            on_trigger = false;
            SetInitialConfiguration();
            _left.DOKill();
            _left.DOScale(initial_scale, .25f);
            _right.DOKill();
            _right.DOScale(initial_scale, .25f);
            foreach (MoveWithTrigger estante in objetos_referencia)
            {
                estante.Highlight(false);
            }
        }
    }
    #endregion

    #region SALIR SIN TERMINAR LA MECÁNICA
    /// <summary>
    /// Same reset as leaving the trigger, except the circles are set to their resting scale at once
    /// instead of tweened.
    /// </summary>
    public override void SetOriginalState()
    {
        Personaje.instance.inside_trigger = false;
        on_trigger = false;
        SetInitialConfiguration();
        _left.DOKill();
        _left.localScale = new Vector3(1f, 1f, 1f) * initial_scale;
        _right.DOKill();
        _right.localScale = new Vector3(1f, 1f, 1f) * initial_scale;
        foreach (MoveWithTrigger estante in objetos_referencia)
        {
            estante.Highlight(false);
        }
    }
    #endregion

    #region INTERACCIÓN CON EL ESCENARIO FUERA DE LA MECÁNICA
    /// <summary>
    /// Restores the active look with black outlines and, unless this is a restore from the save,
    /// slides the character to the side chosen by set_pos.
    /// </summary>
    public override void Show()
    {
        showing = true;
        _inside.gameObject.SetActive(true);
        int child_count = _inside.childCount;
        // Moves every child of _inside up to its parent, as in Start.
        for (int i = child_count; i > 0; i--)
        {
            _inside.GetChild(0).SetParent(_inside.parent);
        }
        transform.Find("outline_left").GetComponent<SpriteRenderer>().color = Color.black;
        transform.Find("outline_center").GetComponent<SpriteRenderer>().color = Color.black;
        transform.Find("outline_right").GetComponent<SpriteRenderer>().color = Color.black;
        if (!initial)
        {
            if(set_pos != start_position.none)
            {
                // With the switch at (3, 0), unrotated, and set_pos right, the target is (4, 0),
                // keeping the character's own z.
                Vector3 new_pos = transform.position + transform.right * (set_pos ==  start_position.right ? 1f : -1f);
                new_pos.z = Personaje.instance.transform.position.z;
                Personaje.instance.transform.DOMove(new_pos, .5f);
                enter_position = new_pos;
            }            
        }

    }

    /// <summary>
    /// Greys the outlines and deactivates _inside; children already moved out of _inside stay
    /// visible.
    /// </summary>
    public override void Hide()
    {
        showing = false;
        _inside.gameObject.SetActive(false);
        transform.Find("outline_left").GetComponent<SpriteRenderer>().color = Color.gray;
        transform.Find("outline_center").GetComponent<SpriteRenderer>().color = Color.gray;
        transform.Find("outline_right").GetComponent<SpriteRenderer>().color = Color.gray;
    }
    #endregion

    #region ACCIONES DEL PERSONAJE
    void OnDestroy()
    {
        Personaje.OnRotate -= RotateTrigger;
        ValoresGlobales.OnAfterCheckSave -= CheckInitialState;
    }

    /// <summary>
    /// tipo 0 turns the switch to 90 degrees about z over one second; any other value turns it back
    /// to 0.
    /// </summary>
    private void RotateTrigger(int tipo)
    {
        if (tipo == 0)
        {
            transform.DORotate(Vector3.forward * 90, 1f).SetEase(Ease.InOutExpo);
        }
        else
        {
            transform.DORotate(Vector3.forward * 0, 1f).SetEase(Ease.InOutExpo);
        }
    }
    #endregion

    #region REESTABLECER POSICIÓN INICIAL DEL OBJETO (EN SITUACIONES ESPECÍFICAS)
    /// <summary>
    /// Only toggles when the state differs from the one captured in Start, so a switch already in
    /// its initial state is left alone.
    /// </summary>
    public override void ReestablecerPosicion()
    {
        base.ReestablecerPosicion();
        if (estado_actual != estado_inicial)
        {
            ToggleStateDiscrete();
        }
    }

    #endregion
    #region ESTADO DE MECÁNICA
    /// <summary>
    /// Picks the side facing the character along its current movement axis, grows that circle and
    /// makes that side's outline the current _outline, then highlights the linked objects and
    /// enters activado. after_action skips the touch sound and particles when called from
    /// BackToNormal.
    /// </summary>
    public void InitObject(bool after_action = false)
    {
        _left.DOKill();
        _right.DOKill();
        _inside.DOScale(initial_scale_inside, .25f).SetEase(Ease.InOutElastic);
        _outline.DOScale(initial_scale_outline, .25f).SetEase(Ease.InOutElastic);
        Vector3 pos_personaje = Personaje.instance.transform.position;
        Vector3 outline_pos = pos_personaje;
        // Horizontal movement compares x; any other movement type compares y. A character at x 6
        // beside a switch at x 5 selects the right side.
        if (Personaje.instance.tipo_actual == Personaje.tipo_movimiento.horizontal)
        {
            if (pos_personaje.x > transform.position.x)
            {
                _outline = transform.Find("outline_right");
                if (!after_action)
                {
                    _source.PlayOneShot(clips[Random.Range(0, 3)]);
                    _particles.transform.position = _right.transform.position;
                    _particles.Play();
                }
                
                _right.DOScale(final_scale, .25f);
            }
            else
            {
                _outline = transform.Find("outline_left");
                if (!after_action)
                {
                    _source.PlayOneShot(clips[Random.Range(0, 3)]);
                    _particles.transform.position = _left.transform.position;
                    _particles.Play();
                }
                _left.DOScale(final_scale, .25f);
            }
        }
        else
        {
            if (pos_personaje.y > transform.position.y)
            {
                _outline = transform.Find("outline_right");
                if (!after_action)
                {
                    _source.PlayOneShot(clips[Random.Range(0, 3)]);
                    _particles.transform.position = _right.transform.position;
                    _particles.Play();
                }
                
                _right.DOScale(final_scale, .25f);
                
            }
            else
            {
                _outline = transform.Find("outline_left");
                if (!after_action)
                {
                    _source.PlayOneShot(clips[Random.Range(0, 3)]);
                    _particles.transform.position = _left.transform.position;
                    _particles.Play();
                }
                
                _left.DOScale(final_scale, .25f);
                
            }
        }
        // Highlighting every linked object shows the player what the switch will move.
        for (int i = 0; i < objetos_referencia.Length; i++)
        {
            objetos_referencia[i].Highlight(true);
        }
        estado_general = MecanicaGeneral.Estados.activado;
    }
    #endregion

    #region acciones de activación de la mecánica
    /// <summary>
    /// Flips estado_actual, saving 1 for on and 0 for off when in the overworld, and asks each
    /// linked object to recompute its movement.
    /// </summary>
    private void ChangeState() //Acción que se realiza cuando se está dentro de la mecánica
    {
        _source.PlayOneShot(GetRandomClipInterruptor());
        if (estado_actual == estado_interruptor.off)
        {
            estado_actual = estado_interruptor.on;
            if (in_overworld)
            {
                ValoresGlobales.instance.interruptores_estado[id_interruptor] = 1;
            }
            
        }
        else
        {
            estado_actual = estado_interruptor.off;
            if (in_overworld)
            {
                ValoresGlobales.instance.interruptores_estado[id_interruptor] = 0;
            }
        }
        // Both circles return to rest because the character ends up on the other side, where
        // InitObject picks again.
        _left.DOKill();
        _left.DOScale(initial_scale, .25f);
        _right.DOKill();
        _right.DOScale(initial_scale, .25f);
        foreach(MoveWithTrigger estante in objetos_referencia)
        {
            estante.UpdateTraslation();
        }
    }

    /// <summary>
    /// Flips the state and its mirrored look instantly, without sound or moving linked objects.
    /// </summary>
    private void ToggleStateDiscrete()
    {
        if (estado_actual == estado_interruptor.off)
        {
            estado_actual = estado_interruptor.on;
            _inside.localScale = new Vector3(-initial_size.x, initial_size.y, initial_size.z);
        }
        else
        {
            estado_actual = estado_interruptor.off;
            _inside.localScale = new Vector3(initial_size.x, initial_size.y, initial_size.z);
        }
    }

    /// <summary>
    /// Always sets on rather than toggling, since it is only used to apply a saved 1 from a freshly
    /// started switch.
    /// </summary>
    private void ChangeStateDiscrete()
    {
        estado_actual = estado_interruptor.on;
        _inside.localScale = new Vector3(-initial_size.x, initial_size.y, initial_size.z);
        foreach (MoveWithTrigger estante in objetos_referencia)
        {
            estante.UpdateTraslationDiscrete();
        }
    }
    #endregion

    #region INPUTS
    /// <summary>
    /// Runs only while the character is inside the trigger. The first branch finishes entry once
    /// the character may move; the second starts the action.
    /// </summary>
    void Update()
    {
        if (on_trigger)
        {
            if (estado_general == MecanicaGeneral.Estados.activado_intermedio)
            {
                if (Personaje.instance.puede_moverse)
                {
                    InitObject();
                }
            } else
            {
                // Every condition must hold: not paused, the character free to move and act, no
                // action already running, the Action button pressed this frame, and free space
                // around both circles.
                if (estado_general == MecanicaGeneral.Estados.activado && !Controlador.instance.on_pause &&
                Personaje.instance.puede_moverse && Personaje.instance.puede_accionar && !executing && Input.GetButtonDown("Action") &&
                FreeSpaceForAction())
                {
                    Personaje.instance.NoPuedeMoverse();
                    executing = true;
                    MecanicaGeneral.duration_data duraciones;
                    duraciones.duracion_accion = .25f;
                    duraciones.duracion_inicio = .25f;
                    duraciones.duracion_final = .25f;
                    // Start, action and end phases each last 0.25 s, matching the tweens used in
                    // SpecificAction and InitObject.
                    StartCoroutine("ExecuteAction", duraciones);
                }
            }                      
        }
    }
    #endregion
    #region ACCIÓN A EJECUTAR EN LA MECÁNICA
    /// <summary>
    /// Moves the character 0.75 past the switch centre on the side it is not on. With the switch at
    /// x 5 and the character at x 6, the target is x 4.25.
    /// </summary>
    public override void SpecificAction()
    {
        Vector3 position_1 = Personaje.instance.transform.position;
        Vector3 position_2 = position_1; //Posición a la que debe desplazarse el personaje
        if (Personaje.instance.tipo_actual == Personaje.tipo_movimiento.horizontal)
        {
            if (position_1.x > transform.position.x)
            {
                position_2.x = transform.position.x - .75f;
            }
            else
            {
                position_2.x = transform.position.x + .75f;
            }
        } else
        {
            if (position_1.y > transform.position.y)
            {
                position_2.y = transform.position.y - .75f;
            }
            else
            {
                position_2.y = transform.position.y + .75f;
            }
        }
        Personaje.instance.ForceMoveToPosition(position_2, .25f);
        _outline.DOScale(.1f, .25f).SetEase(Ease.InOutElastic);
        // BackToNormal is chained to the end of this tween so the fit check runs only after the
        // animation finishes.
        _inside.DOScale(initial_scale_inside, .25f).SetEase(Ease.InOutElastic).OnComplete(BackToNormal);
        ChangeState();
    }
    #endregion
    #region ACCIONES A REALIZAR DESPÚES DE LA MECÁNICA
    /// <summary>
    /// On success it clears the flags, sets up the new side and gives control back; otherwise it
    /// starts the revert.
    /// </summary>
    private void BackToNormal()
    {
        if (EncajanLosObjetosTrasladados())
        {
            revirtiendo = false;
            executing = false;
            InitObject(true);
            Personaje.instance.PuedeMoverse();
        }
        else
        {
            RevertirCambio();
        }
    }
    #endregion
    #region Comprobación
    /// <summary>
    /// For each linked object, tests a box at its next target position, sized to 90% of its scale
    /// and rotated like it, against layers 8 and 10.
    /// </summary>
    private bool EncajanLosObjetosTrasladados()
    {
        // During a revert the result is accepted without testing, so reverting cannot loop.
        if (revirtiendo)
            return true;
        foreach (MoveWithTrigger estante in objetos_referencia)
        {

            // A 2 by 1 object tests a 1.8 by 0.9 box, so objects only touching its edges are not
            // counted.
            Collider2D[] cols_detected = Physics2D.OverlapBoxAll(estante.next_objective_position, estante.transform.localScale * .9f, estante.transform.eulerAngles.z, 1 << 8 | 1 << 10);
            bool personaje_error = false;
            foreach (Collider2D col in cols_detected)
            {
                if (col.transform != estante.transform)
                {
                    if (col.gameObject.layer == 8)
                    {
                        if (col.GetComponent<ShapeConColor>())
                            col.GetComponent<ShapeConColor>().BlockedGlow();
                    } else if (col.GetComponent<Personaje>())
                    {
                        col.GetComponent<Personaje>().PersonajeError();
                        personaje_error = true;
                    }
                }
            }

            // More than one hit, or any hit on the character, rejects the move.
            if (cols_detected.Length > 1 || personaje_error)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Keeps executing set and reruns the action with revirtiendo on, so the following BackToNormal
    /// accepts the result.
    /// </summary>
    private void RevertirCambio() //Restablece la posición de los estantes a modo que puedan ser usados por su cuenta
    {
        revirtiendo = true;
        executing = true;
        MecanicaGeneral.duration_data duraciones;
        duraciones.duracion_accion = .25f;
        duraciones.duracion_inicio = .25f;
        duraciones.duracion_final = .25f;
        StartCoroutine("ExecuteAction", duraciones);
    }
    #endregion
    #region SONIDO
    /// <summary>
    /// Chooses a random switch clip, rerolling until it differs from the previous one. With four
    /// clips and 2 last played, only 0, 1 or 3 can follow.
    /// </summary>
    AudioClip GetRandomClipInterruptor()
    {
        if (index_anterior == -1)
        {
            index_anterior = Random.Range(0, clips_interruptor.Length);
            return clips_interruptor[index_anterior];
        }
        else
        {
            int random_number = Random.Range(0, clips_interruptor.Length);
            while (random_number == index_anterior)
            {
                random_number = Random.Range(0, clips_interruptor.Length);
            }
            index_anterior = random_number;
            return clips_interruptor[index_anterior];
        }
    }
    #endregion

}
