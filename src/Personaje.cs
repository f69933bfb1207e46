/*
 * Moves the input-driven character of a Unity 2D scene. Update reads the input axes into fields
 * and refreshes the guide line, rotation and dark-zone flag; FixedUpdate turns those fields into
 * horizontal sliding with cast-based stops, and into two-unit jumps or one-unit block pushes along
 * the local up axis. A counter of blocking reasons gates all movement: every NoPuedeMoverse needs
 * a matching PuedeMoverse, and tween callbacks or coroutines return the lock when a jump, node
 * grab or approach ends. Switching between horizontal and vertical mode turns the main camera 90
 * degrees, and tipo_actual changes only when that tween completes. Sensors spawned in Awake and a
 * CollisionController decide which moves are allowed, while a DOTween speed ramp drives a separate
 * upward super jump.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class Personaje : MonoBehaviour
{
    /// <summary>
    /// Prefab instantiated once in Awake. Its root needs a FollowObjectWithRotation, and its
    /// children 0 to 5 must be SensorSolido objects in the order the six sensor fields below are
    /// read.
    /// </summary>
    public GameObject prefab_parent_sensores;
    /// <summary>
    /// Touch sensors queried through EstaTocando. sensor_arriba and sensor_abajo allow edge jumps
    /// and locate pushable solids, the hay_espacio pair vetoes a jump while touching, and the
    /// nega_check pair switches pushes back to plain jump tests in nega mode.
    /// </summary>
    private SensorSolido sensor_arriba;
    private SensorSolido sensor_abajo;
    private SensorSolido hay_espacio_arriba;
    private SensorSolido hay_espacio_abajo;
    private SensorSolido nega_check_arriba;
    private SensorSolido nega_check_abajo;
    /// <summary>
    /// Looping movement sound created once by StartMovementLoop; FixedUpdate sets its volume from
    /// the current speed and NoPuedeMoverse silences it.
    /// </summary>
    private AudioSource _loopSource;
    /// <summary>
    /// One-shot source for the jump and error clips, routed to the master mixer in Awake.
    /// </summary>
    private AudioSource _source;
    private float volumen_instance;
    public bool change_colors;
    private Vector2 startPos;
    public Vector3 size_inicial;
    private Transform direccion;
    /// <summary>
    /// Layers the guide-line raycasts in UpdateLines and GetSomethingOnWay stop at.
    /// </summary>
    public LayerMask solido_mask;
    /// <summary>
    /// Signed slide speed along transform.right; positive values move right in horizontal mode and
    /// toward world up in vertical mode, where transform.right is world +y.
    /// </summary>
    private float velocidad;
    /// <summary>
    /// Top slide speed in units per second; the input axis scales it, so an axis of 0.5 targets
    /// 6.25.
    /// </summary>
    private float velocidad_max = 12.5f;
    private float velocidad_puede_moverse = 12.5f;
    /// <summary>
    /// Amount removed per physics step while the speed is above its target; see the ramp in
    /// FixedUpdate.
    /// </summary>
    private float aceleracion = 2.5f;
    /// <summary>
    /// Multipliers on each step's slide distance. The density factor also scales the loop volume,
    /// and ControlMovimientoFinal resets it to 1 on frames with super_jump_available set but no
    /// super jump running.
    /// </summary>
    public float factor_magnitud_velocidad_densidad = 1f;
    public float factor_magnitud_velocidad_zona_negativa = 1f;
    public float friccion = 15f;
    public bool nega_editor_on;
    /// <summary>
    /// Seconds a jump or push tween lasts; the jump streak grows in half this time and shrinks in
    /// the other half.
    /// </summary>
    private float duracion_salto = .4f;
    private Vector3 movimiento_vertical_final = Vector3.zero;
    /// <summary>
    /// Length of the offset the trail particles ease toward while exactly one vertical button is
    /// held.
    /// </summary>
    private float multiplicador = 2.5f;
    /// <summary>
    /// Count of active reasons that block movement. It starts at 1, so after Start movement stays
    /// off until some caller runs PuedeMoverse once; NoPuedeMoverse adds one, PuedeMoverse removes
    /// one, and only zero re-enables movement.
    /// </summary>
    public int amount_razones_bloqueo = 1;
    /// <summary>
    /// Index of the last jump clip played, -1 before the first one; SonidoJump uses it to avoid
    /// repeating a clip.
    /// </summary>
    private int last_index_played = -1;
    private float distancia = 12f;
    public bool inside_trigger;
    /// <summary>
    /// Current axis mode. It flips only in TransicionCamara when a camera rotation tween finishes,
    /// and RotarInicial may restore it from ValoresGlobales.
    /// </summary>
    public tipo_movimiento tipo_actual;
    private Tween tween;
    /// <summary>
    /// Advanced on every push in GoUp or GoDown: from 0 it becomes 1, then it alternates between -1
    /// and 1 and does not return to 0.
    /// </summary>
    private int sentido;
    /// <summary>
    /// Pushable solid CheckDown finds one unit along transform.up, or null; cleared at the start of
    /// every CheckDown and used by GoDown and the blocked-glow path.
    /// </summary>
    private GameObject something_up;
    /// <summary>
    /// Pushable solid CheckUp finds one unit against transform.up, or null; cleared at the start of
    /// every CheckUp and used by GoUp and the blocked-glow path.
    /// </summary>
    private GameObject something_down;
    [HideInInspector]
    public bool puede_moverse;
    [HideInInspector]
    public bool en_transporter = false;
    public bool check_grow;
    private bool aumentando = false;
    private bool go_up = false;
    private bool go_down = false; LineRenderer _line;
    private bool saltando;
    /// <summary>
    /// Single live instance set in Awake; any later Personaje destroys its own GameObject there.
    /// </summary>
    public static Personaje instance;
    private int amount_ethereal_objects;
    private ParticleSystem _particulas;
    private ParticleSystem _particulas_back;
    private ParticleSystem _particulas_inicio;
    private ParticleSystem _particulas_accion;
    /// <summary>
    /// Circle collider on child 3; HideParticulas sets its radius to 0 and ShowParticulas restores
    /// 0.5.
    /// </summary>
    private CircleCollider2D sensor_move;
    /// <summary>
    /// When false, FixedUpdate skips all up and down handling and hides both indicators, while
    /// horizontal sliding keeps running.
    /// </summary>
    public bool puede_accionar = true;
    public delegate void JumpAction();
    /// <summary>
    /// Raised at the end of GoUp and GoDown, for pushes and plain jumps alike, unless they return
    /// early on a must_release flag or a failed CanFit.
    /// </summary>
    public static event JumpAction OnJump;
    public delegate void RotateAction(int i);
    /// <summary>
    /// Raised at the start of a camera turn with 0 toward vertical and 1 toward horizontal;
    /// RotarInicial also raises 0 when the scene starts in vertical mode.
    /// </summary>
    public static event RotateAction OnRotate;
    public enum tipo_movimiento
    {
        horizontal,
        vertical
    }
    /// <summary>
    /// Plain data bundle of a target position, a duration and a particle flag.
    /// </summary>
    public struct ActivationConfig
    {
        public Vector3 position;
        public float duration;
        public bool show_particles;
    }
    /// <summary>
    /// Keeps the first instance and destroys later copies, and only the first one wires its
    /// components. Children are read by index, so the hierarchy must keep the trail particles at 1,
    /// the action particles at 2 and the move collider at 3, with the line renderer at 0 for Start.
    /// AudioController.instance must already exist, as its mixer group is read immediately.
    /// </summary>
    void Awake()
    {
        if (instance)
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            instance = this;
            change_colors = true;
            _source = gameObject.AddComponent<AudioSource>();
            _source.outputAudioMixerGroup = AudioController.instance.master_mixer;
            _particulas = transform.GetChild(1).GetComponent<ParticleSystem>();
            _particulas_accion = transform.GetChild(2).GetComponent<ParticleSystem>();
            sensor_move = transform.GetChild(3).GetComponent<CircleCollider2D>();
            GameObject parent_sensores_instance = Instantiate(prefab_parent_sensores);
            parent_sensores_instance.GetComponent<FollowObjectWithRotation>().target = transform;
            sensor_arriba = parent_sensores_instance.transform.GetChild(0).GetComponent<SensorSolido>();
            sensor_abajo = parent_sensores_instance.transform.GetChild(1).GetComponent<SensorSolido>();
            hay_espacio_arriba = parent_sensores_instance.transform.GetChild(2).GetComponent<SensorSolido>();
            hay_espacio_abajo = parent_sensores_instance.transform.GetChild(3).GetComponent<SensorSolido>();
            nega_check_arriba = parent_sensores_instance.transform.GetChild(4).GetComponent<SensorSolido>();
            nega_check_abajo = parent_sensores_instance.transform.GetChild(5).GetComponent<SensorSolido>();
            // The jump streak starts at zero scale, so it stays invisible until GoUp or GoDown
            // stretches it.
            detalle_salto = (Instantiate(Resources.Load("Prefabs/Personaje/DetalleSalto", typeof(GameObject)), transform.position, Quaternion.identity) as GameObject).transform;
            detalle_salto.transform.localScale = Vector3.zero;
            // CheckUp and CheckDown hand this controller the candidate solid with its target cell,
            // and GoUp and GoDown ask its CanFit before pushing.
            collision_controller = (Instantiate(Resources.Load("Prefabs/CollisionController", typeof(GameObject))) as GameObject).GetComponent<CollisionController>();
        }
    }
    /// <summary>
    /// Creates the looping source only when none exists yet; it starts playing silently and
    /// FixedUpdate raises the volume in proportion to speed.
    /// </summary>
    private void StartMovementLoop()
    {
        if (!_loopSource)
        {
            _loopSource = gameObject.AddComponent<AudioSource>();
            _loopSource.outputAudioMixerGroup = AudioController.instance.master_mixer;
            _loopSource.volume = 0f;
            _loopSource.loop = true;
            _loopSource.clip = AudioController.instance.movimiento;
            _loopSource.Play();
        }
    }
    /// <summary>
    /// Stops the trail and shrinks the move collider to radius 0; ShowParticulas reverses both.
    /// </summary>
    public void HideParticulas()
    {
        sensor_move.radius = 0f;
        _particulas.Stop();
    }
    /// <summary>
    /// Recolours the jump streak to the background colour at full alpha, restores the collider
    /// radius and picks the particle material colour before playing. The colour is set on
    /// sharedMaterial, so every renderer using that material changes with it.
    /// </summary>
    public void ShowParticulas()
    {
        Color color_detalle = Controlador.instance.current_background_color;
        color_detalle.a = 1f;
        detalle_salto.GetComponent<SpriteRenderer>().color = color_detalle;
        sensor_move.radius = .5f;
        // Limbo scenes swap in a material loaded from Resources and force it to white.
        if (ValoresGlobales.instance.current_scene_type == Initializer.type.limbo)
        {

            _particulas.GetComponent<ParticleSystemRenderer>().sharedMaterial = Resources.Load("Materials/ParticleOther", typeof(Material)) as Material;
            _particulas.GetComponent<ParticleSystemRenderer>().sharedMaterial.color = Color.white;
        }
        else
        {
            // Outside limbo only a pure black material is replaced; any other colour, such as one
            // tweened by ChangeColors, is kept.
            if (_particulas.GetComponent<ParticleSystemRenderer>().sharedMaterial.color == Color.black)
            {
                _particulas.GetComponent<ParticleSystemRenderer>().sharedMaterial.color = new Color(.2f, .5f, .62f);
            }
        }
        _particulas.Play();
    }
    public void EjecutarAccion()
    {
        _particulas_accion.Play();
    }
    /// <summary>
    /// Runs after Awake, so the line renderer, ValoresGlobales and the AudioController clips are
    /// read here; it leaves movement disabled with the lock counter still at 1.
    /// </summary>
    void Start()
    {
        if (ValoresGlobales.instance.current_scene_type == Initializer.type.limbo)
        {
            // Limbo scenes set friction to zero.
            friccion = 0f;
        }
        RotarInicial();
        _line = transform.GetChild(0).GetComponent<LineRenderer>();
        // Reading material gives this renderer its own material copy, so the fades in UpdateLines
        // affect only this line.
        _line.material.color = ValoresGlobales.instance.current_scene_type == Initializer.type.limbo ? Color.gray : Color.white;
        UpdateLines();
        puede_moverse = false;
        size_inicial = transform.localScale;
        // Z is pinned at -2 here, and later moves in this class carry the current z forward, so
        // the piece keeps that depth.
        transform.position = new Vector3(transform.position.x, transform.position.y, -2f);
        Controlador.instance.respawn_pos = transform.position;
        error_clip = AudioController.instance.error;
        salto_clips = AudioController.instance.saltos;
        StartMovementLoop();
    }
    /// <summary>
    /// Restores the saved mode only in an overworld scene whose situacion is comenzado. In vertical
    /// mode it snaps the camera to 90 degrees with no tween, so tipo_actual is already correct and
    /// TransicionCamara is not involved.
    /// </summary>
    public void RotarInicial()
    {
        if (ValoresGlobales.instance && ValoresGlobales.instance.current_scene_type == Initializer.type.overworld && ValoresGlobales.instance.current_situacion == ValoresGlobales.situacion.comenzado)
        {
            tipo_actual = ValoresGlobales.instance.last_tipo_movimiento;
        }
        if (tipo_actual == tipo_movimiento.vertical)
        {
            if (OnRotate != null)
            {
                OnRotate(0);
            }
            Controlador.instance.main_camera.transform.rotation = Quaternion.Euler(0, 0, 90);          
        }
    }
    /// <summary>
    /// Starts a camera turn toward the other mode and returns that new mode, e.g. from horizontal
    /// it tweens to 90 degrees and returns vertical. tipo_actual itself changes only when the tween
    /// completes; in overworld scenes the new mode is stored in ValoresGlobales at once for
    /// RotarInicial.
    /// </summary>
    public tipo_movimiento RotarCamara(float duracion = 1f)
    {
        if (tipo_actual == tipo_movimiento.horizontal)
        {
            if (OnRotate != null)
            {
                OnRotate(0);
            }
            Controlador.instance.main_camera.transform.DORotate(Vector3.forward * 90f, duracion).SetEase(Ease.InOutExpo).OnComplete(TransicionCamara);

            if (ValoresGlobales.instance && ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
            {
                ValoresGlobales.instance.last_tipo_movimiento = tipo_movimiento.vertical;
            }
            return tipo_movimiento.vertical;
        }
        else
        {
            if (OnRotate != null)
            {
                OnRotate(1);
            }
            Controlador.instance.main_camera.transform.DORotate(Vector3.forward * 0f, duracion).SetEase(Ease.InOutExpo).OnComplete(TransicionCamara);
            if (ValoresGlobales.instance && ValoresGlobales.instance.current_scene_type == Initializer.type.overworld)
            {
                ValoresGlobales.instance.last_tipo_movimiento = tipo_movimiento.horizontal;
            }
            return tipo_movimiento.horizontal;
        }
    }
    /// <summary>
    /// Toggles instead of setting a value, so each completed rotation tween flips the mode once.
    /// </summary>
    private void TransicionCamara()
    {
        if (tipo_actual == tipo_movimiento.horizontal)
        {
            tipo_actual = tipo_movimiento.vertical;
        }
        else
        {
            tipo_actual = tipo_movimiento.horizontal;
        }
    }
    /// <summary>
    /// Adds one movement lock for the duration of a jump or push.
    /// </summary>
    private void ComienzoSalto()
    {
        NoPuedeMoverse();
    }
    /// <summary>
    /// Returns the jump lock 0.05 s after the tween ends, through Invoke by method name.
    /// </summary>
    private void FinalizacionSalto()
    {
        Invoke("PuedeMoverse", .05f);
    }
    /// <summary>
    /// Moves along transform.up. With a pushable solid below (something_down from CheckUp) and
    /// nega_editor_on, the solid and the piece move one unit together; with no solid, the piece
    /// jumps two units behind a streak. In vertical mode transform.up is world -x, so these paths
    /// use DOMoveX with negative offsets. Each move locks through ComienzoSalto and unlocks from
    /// the tween's FinalizacionSalto callback.
    /// </summary>
    public void GoUp()
    {
        // Completing the running tweens fires their OnComplete callbacks, so an interrupted jump
        // still returns its lock and the new move starts from the finished position.
        transform.DOKill(true);
        if (something_down)
        {
            // After a refused push, this direction stays ignored until FixedUpdate sees the up
            // button released and clears the flag.
            if (must_release_up)
            {
                return;
            }
            if (nega_editor_on)
            {
                ComienzoSalto();
                // The lock is taken before CanFit, so on failure FinalizacionSalto returns it to
                // keep the counter balanced; no sound or OnJump follows.
                if (!collision_controller.CanFit())
                {
                    must_release_up = true;
                    FinalizacionSalto();
                    return;
                }
                if (sentido == 0)
                {
                    sentido = 1;
                }
                else if (sentido == 1)
                {
                    sentido = -1;
                }
                else if (sentido == -1)
                {
                    sentido = 1;
                }
                // Only one EtherealObject is held at a time: the previous one is released before
                // the new one is marked taken.
                if (something_refe)
                {
                    something_refe.taken = false;
                }
                something_refe = something_down.GetComponent<EtherealObject>();
                something_refe.taken = true;
                if (tipo_actual == tipo_movimiento.horizontal)
                {
                    if (something_refe.GetComponent<MovableOutline>())
                    {
                        // The outline offset shifts by the same one-unit step as the solid's
                        // translation and the piece's own move.
                        something_refe.GetComponent<MovableOutline>().current_offset += Vector3.up * 1f;
                    }
                    something_refe.UpdateTraslation(Vector3.up * 1f, duracion_salto);
                    transform.DOMoveY(transform.position.y + 1f, duracion_salto, false).SetEase(Ease.OutExpo).OnComplete(FinalizacionSalto);
                }
                else
                {
                    if (something_refe.GetComponent<MovableOutline>())
                    {
                        something_refe.GetComponent<MovableOutline>().current_offset += Vector3.right * -1f;
                    }
                    something_refe.UpdateTraslation(Vector3.right * -1f, duracion_salto);
                    transform.DOMoveX(transform.position.x - 1f, duracion_salto, false).SetEase(Ease.OutExpo).OnComplete(FinalizacionSalto);
                }
            }
        }
        else
        {
            ComienzoSalto();
            if (tipo_actual == tipo_movimiento.horizontal)
            {
                // The streak sits one unit above and 0.1 further on z, grows on x from 0 to 1 in
                // 0.2 s, then HideDetalleSaltoX shrinks it back while the piece covers two units.
                detalle_salto.position = new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z + .1f);
                detalle_salto.localScale = new Vector3(0, 1.1f, 1f);
                detalle_salto.DOScaleX(1f, duracion_salto / 2f).OnComplete(HideDetalleSaltoX);
                transform.DOMoveY(transform.position.y + 2f, duracion_salto, false).SetEase(Ease.OutExpo).OnComplete(FinalizacionSalto);
            }
            else
            {
                // Vertical mode places the streak one unit toward world -x and grows it on y
                // instead.
                detalle_salto.transform.position = new Vector3(transform.position.x - 1f, transform.position.y, transform.position.z + .1f);
                detalle_salto.localScale = new Vector3(1.1f, 0, 1f);
                detalle_salto.DOScaleY(1f, duracion_salto / 2f).OnComplete(HideDetalleSaltoY);
                transform.DOMoveX(transform.position.x - 2f, duracion_salto, false).SetEase(Ease.OutExpo).OnComplete(FinalizacionSalto);
            }
        }
        // The sound and OnJump follow both the push and the plain jump.
        SonidoJump();
        if (OnJump != null)
        {
            OnJump();
        }
    }
    /// <summary>
    /// Mirror of GoUp along -transform.up, using something_up and must_release_down: horizontal
    /// mode moves -1 or -2 on y, vertical mode +1 or +2 on x.
    /// </summary>
    public void GoDown()
    {
        transform.DOKill(true);
        if (something_up)
        {
            if (must_release_down)
            {
                return;
            }
            if (nega_editor_on)
            {
                ComienzoSalto();
                if (!collision_controller.CanFit())
                {
                    must_release_down = true;
                    FinalizacionSalto();
                    return;
                }

                if (sentido == 0)
                {
                    sentido = 1;
                }
                else if (sentido == 1)
                {
                    sentido = -1;
                }
                else if (sentido == -1)
                {
                    sentido = 1;
                }
                // Releases the previously held EtherealObject before taking the one above.
                if (something_refe)
                {
                    something_refe.taken = false;
                }
                something_refe = something_up.GetComponent<EtherealObject>();
                something_refe.taken = true;
                if (tipo_actual == tipo_movimiento.horizontal)
                {
                    if (something_refe.GetComponent<MovableOutline>())
                    {
                        something_refe.GetComponent<MovableOutline>().current_offset += Vector3.up * -1f;
                    }
                    something_refe.UpdateTraslation(Vector3.up * -1f, duracion_salto);
                    transform.DOMoveY(transform.position.y - 1f, duracion_salto, false).SetEase(Ease.OutExpo).OnComplete(FinalizacionSalto);
                }
                else
                {
                    if (something_refe.GetComponent<MovableOutline>())
                    {
                        something_refe.GetComponent<MovableOutline>().current_offset += Vector3.right * 1f;
                    }
                    something_refe.UpdateTraslation(Vector3.right * 1f, duracion_salto);
                    transform.DOMoveX(transform.position.x + 1f, duracion_salto, false).SetEase(Ease.OutExpo).OnComplete(FinalizacionSalto);
                }
            }
        }
        else
        {
            ComienzoSalto();
            if (tipo_actual == tipo_movimiento.horizontal)
            {
                detalle_salto.transform.position = new Vector3(transform.position.x, transform.position.y - 1f, transform.position.z + .1f);
                detalle_salto.localScale = new Vector3(0, 1f, 1f);
                detalle_salto.DOScaleX(1f, duracion_salto / 2f).OnComplete(HideDetalleSaltoX);
                transform.DOMoveY(transform.position.y - 2f, duracion_salto, false).SetEase(Ease.OutExpo).OnComplete(FinalizacionSalto);
            }
            else
            {
                detalle_salto.transform.position = new Vector3(transform.position.x + 1f, transform.position.y, transform.position.z + .1f);
                detalle_salto.localScale = new Vector3(1f, 0, 1f);
                detalle_salto.DOScaleY(1f, duracion_salto / 2f).OnComplete(HideDetalleSaltoY);
                transform.DOMoveX(transform.position.x + 2f, duracion_salto, false).SetEase(Ease.OutExpo).OnComplete(FinalizacionSalto);
            }
        }
        SonidoJump();
        if (OnJump != null)
        {
            OnJump();
        }
    }
    /// <summary>
    /// Jump streak instance created in Awake from a Resources prefab.
    /// </summary>
    private Transform detalle_salto;
    /// <summary>
    /// Second half of the streak animation: shrinks x back to 0 in half the jump time.
    /// </summary>
    void HideDetalleSaltoX()
    {
        detalle_salto.DOScaleX(0f, duracion_salto / 2f);
    }
    /// <summary>
    /// Second half of the vertical streak animation: shrinks y back to 0 in half the jump time.
    /// </summary>
    void HideDetalleSaltoY()
    {
        detalle_salto.DOScaleY(0f, duracion_salto / 2f);
    }
    /// <summary>
    /// Only re-enables this object's Collider2D.
    /// </summary>
    public void AnimacionBack()
    {
        GetComponent<Collider2D>().enabled = true;
    }
    /// <summary>
    /// Called from Start and every Update. While movement is allowed and no super jump hides it,
    /// the line spans from the nearest solido_mask hit on the left to the one on the right along
    /// transform.right, each end capped at 50 units and placed at z 0.5.
    /// </summary>
    void UpdateLines()
    {
        if (puede_moverse && !dont_show_line)
        {
            // Fades in only from exactly zero alpha, so a fade already under way is not restarted
            // every frame.
            if (_line.material.color.a == 0f)
            {
                _line.material.DOKill(false);
                _line.material.DOFade(1f, .15f);
            }
            Vector3 point = Vector3.zero;
            // Left end: the hit point if a solid lies within 50 units, else the point 50 units
            // out.
            RaycastHit2D hita = Physics2D.Raycast(transform.position, transform.right * -1f, 50f, solido_mask);
            if (hita)
            {
                point = hita.point;
                point.z = .5f;
                _line.SetPosition(0, point);
            }
            else
            {
                point = transform.position + transform.right * -50f;
                point.z = .5f;
                _line.SetPosition(0, point);
            }
            RaycastHit2D hitb = Physics2D.Raycast(transform.position, transform.right, 50f, solido_mask);
            if (hitb)
            {
                point = hitb.point;
                point.z = .5f;
                _line.SetPosition(1, point);
            }
            else
            {
                point = transform.position + transform.right * 50f;
                point.z = .5f;
                _line.SetPosition(1, point);
            }
        }
        else
        {
            // Likewise fades out only from full alpha.
            if (_line.material.color.a == 1f)
            {
                _line.material.DOKill(false);
                _line.material.DOFade(0f, .15f);
            }
        }
    }
    /// <summary>
    /// Top super-jump speed, also the per-second gain AcercarPersonaje uses to close its remaining
    /// gap.
    /// </summary>
    private const float velocidad_target_vertical = 10f;
    public float current_distancia;
    public float new_pos_x;
    public float new_pos_y;
    /// <summary>
    /// Current super-jump speed, driven from 0 to 10 by the tween StartMovimientoFinal starts.
    /// </summary>
    public float velocidad_actual_vertical;
    public Vector3 posicion_objetivo;
    private bool acelerar_done = false;
    private bool volver_a_redondear = false;

    /// <summary>
    /// True from StartMovimientoFinal until StopMovimientoFinal; it blocks the error feedback and a
    /// second start.
    /// </summary>
    public bool on_super_jump;

    /// <summary>
    /// Enables the super-jump path: Update then runs ControlMovimientoFinal, and FixedUpdate starts
    /// a super jump on a vertical press that finds no regular move.
    /// </summary>
    public bool super_jump_available;

    /// <summary>
    /// The InQuad ease grows speed with the square of elapsed time, e.g. 2.5 units per second after
    /// 1 s and 10 after 2 s. The camera follows fast and the guide line stays hidden until
    /// StopMovimientoFinal.
    /// </summary>
    public void StartMovimientoFinal(int sentido)
    {
        // The ramp is tied to this component, so a restart kills an earlier ramp still running.
        DOTween.Kill(this, false);
        this.velocidad_actual_vertical = 0;
        DOTween.To(() => velocidad_actual_vertical, x => velocidad_actual_vertical = x, velocidad_target_vertical, 2f).SetEase(Ease.InQuad).SetTarget(this);
        // ControlMovimientoFinal always rises along world +y.
        world_sentido = Vector3.up;
        CameraController.instance.fast_follow = true;
        dont_show_line = true;
        _line.material.DOKill(false);
        _line.material.DOFade(0f, .15f);
        on_super_jump = true;
    }
    /// <summary>
    /// During a super jump, resets speed and restarts it with an argument picked from last_sentido.
    /// </summary>
    void ChangeVerticalDir()
    {
        if (on_super_jump)
        {
            velocidad_actual_vertical = 0f;
            if (last_sentido == 0)
            {
                StartMovimientoFinal(1);
            }
            else
            {
                StartMovimientoFinal(0);
            }
        }
    }
    /// <summary>
    /// Hides the guide line while set; UpdateLines then only fades it out.
    /// </summary>
    bool dont_show_line = false;
    /// <summary>
    /// Ends the super jump and eases the piece to half a unit before the contact point against
    /// world_sentido, e.g. a contact at y 10 gives a target at y 9.5. Movement stays locked until
    /// AcercarPersonaje arrives.
    /// </summary>
    public void StopMovimientoFinal(Vector3 point_choque)
    {
        velocidad_actual_vertical = 0;
        CameraController.instance.fast_follow = false;
        dont_show_line = false;
        on_super_jump = false;
        Vector3 nueva_pos = point_choque - world_sentido * .5f;
        // Started by name, so StopCoroutine with the same string can end it.
        StartCoroutine("AcercarPersonaje", nueva_pos);
    }
    /// <summary>
    /// Closes the fraction 10 × deltaTime of the remaining gap each frame, about a sixth at 60 fps,
    /// and snaps once within 0.01. The lock it takes is returned only on arrival.
    /// </summary>
    IEnumerator AcercarPersonaje(Vector3 nueva_pos)
    {
        nueva_pos.z = transform.position.z;
        NoPuedeMoverse();
        while (Vector3.Distance(transform.position, nueva_pos) > .01f)
        {
            transform.position += (nueva_pos - transform.position) * velocidad_target_vertical * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        transform.position = nueva_pos;
        PuedeMoverse();
    }
    void AcelerarVerticalDone()
    {
        acelerar_done = true;
    }
    /// <summary>
    /// Position at the last physics step with no horizontal input; RedondearPosition compares
    /// against it.
    /// </summary>
    private Vector3 last_position;
    /// <summary>
    /// Written on every moving step with the current direction and length of travel.
    /// </summary>
    private Vector3 direccion_desplazamiento_actual;
    private float magnitud_desplazamiento_actual;
    /// <summary>
    /// Called from Update only while super_jump_available; it moves along world up by speed ×
    /// deltaTime, whatever the mode and without collision checks.
    /// </summary>
    void ControlMovimientoFinal()
    {
        if (on_super_jump)
        {
            transform.position += Vector3.up * velocidad_actual_vertical * Time.deltaTime;
        }
        else
        {
            factor_magnitud_velocidad_densidad = 1f;
        }
    }
    /// <summary>
    /// Sets nega_editor_on when an active non-permanent nega zone reports on_trigger and the
    /// piece's centre lies inside that zone's collider box, shrunk by 0.25 on the movement axis.
    /// Half extents are size times local scale over 2, measured from the collider transform's
    /// position. Example: size 4 by 2 at scale 1 in horizontal mode gives limits 1.75 on x and 1 on
    /// y, so a piece 1.8 units off on x counts as outside.
    /// </summary>
    void CheckIfInsideDarkZone()
    {
        if (Controlador.instance.nega_activado && !Controlador.instance.nega_activado.permanente && Controlador.instance.nega_activado.on_trigger)
        {
            var objective_collider = Controlador.instance.nega_activado.GetObjectiveCollider();
            float distancia_efectiva_x = objective_collider.size.x * objective_collider.transform.localScale.x / 2f;
            float distancia_efectiva_y = objective_collider.size.y * objective_collider.transform.localScale.y / 2f;
            float distancia_toc_x = Mathf.Abs(transform.position.x - objective_collider.transform.position.x);
            float distancia_toc_y = Mathf.Abs(transform.position.y - objective_collider.transform.position.y);
            float margen_x = 0f;
            float margen_y = 0f;
            if (tipo_actual == tipo_movimiento.horizontal)
            {
                margen_x = .25f;
            }
            else
            {
                margen_y = .25f;
            }
            if (distancia_toc_x < distancia_efectiva_x - margen_x && distancia_toc_y < distancia_efectiva_y - margen_y)
            {
                nega_editor_on = true;
            }
            else
            {
                nega_editor_on = false;
            }
        }
        else
        {
            nega_editor_on = false;
        }
    }
    /// <summary>
    /// Plays the error clip and punches the trail inward; EscaleParticlesBack runs on completion
    /// and clears already_doing_failed_action so the next press can fire.
    /// </summary>
    public void PersonajeError()
    {
        if (!on_super_jump)
        {
            _particulas.transform.DOPunchScale(new Vector3(-1f, -1f, 0), .25f, 10).OnComplete(EscaleParticlesBack);
            _source.PlayOneShot(error_clip);
        }
    }
    /// <summary>
    /// Reads input every rendered frame into fields that FixedUpdate consumes; a vertical axis
    /// beyond ±0.5 counts as a press. It also forces the rotation to match tipo_actual and
    /// refreshes the nega flag before physics uses it.
    /// </summary>
    void Update()
    {
        if (super_jump_available)
        {
            ControlMovimientoFinal();
        }
        input_horizontal = Input.GetAxis("Horizontal");
        boton_arriba = Input.GetAxis("Vertical") > .5f;
        boton_abajo = Input.GetAxis("Vertical") < -.5f;
        UpdateLines();
        if (tipo_actual == tipo_movimiento.horizontal)
        {
            // Rotation follows tipo_actual, so during a camera tween the piece keeps its old
            // orientation until TransicionCamara flips the mode.
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 0, 90);
        }
        CheckIfInsideDarkZone();
        if (puede_moverse)
        {
            // The particle offset is cleared each frame here, and FixedUpdate sets it again while
            // exactly one vertical button is held.
            vector_traslacion_particulas = Vector3.zero;
            // PersonajeError shows nothing during a super jump, so the press is not taken then.
            if (Input.GetButtonDown("Action") && !inside_trigger && !Controlador.instance.on_pause && !already_doing_failed_action && !on_super_jump)
            {
                // The flag stays set until the punch tween ends, so repeated presses play one
                // error at a time.
                already_doing_failed_action = true;
                PersonajeError();
            }
        }
    }
    private bool already_doing_failed_action = false;
    /// <summary>
    /// Horizontal axis read in Update; FixedUpdate zeroes it in the step a jump or push fires, so
    /// that step adds no slide.
    /// </summary>
    public float input_horizontal;
    private bool boton_arriba;
    private bool boton_abajo;
    /// <summary>
    /// Acts only while puede_moverse: eases the trail, handles each vertical press once through the
    /// press latches, then slides along transform.right with wall stops. Time.deltaTime returns the
    /// fixed step inside FixedUpdate.
    /// </summary>
    void FixedUpdate()
    {
        if (puede_moverse)
        {
            if (boton_arriba && !boton_abajo)
            {
                vector_traslacion_particulas = transform.up * multiplicador;
            }
            else if (boton_abajo && !boton_arriba)
            {
                vector_traslacion_particulas = -transform.up * multiplicador;
            }
            // Lerp from a to a + v yields a + v × t, so the trail sits a fixed fraction of the
            // offset away: with a 0.02 s step t is 0.05, an offset of 0.125 units along
            // transform.up.
            _particulas.transform.position = Vector3.Lerp(transform.position, transform.position + vector_traslacion_particulas, Time.deltaTime * 2.5f);

            if (puede_accionar)
            {
                // Releasing a button clears both its press latch and its refusal flag, so the next
                // press is taken fresh.
                if (!boton_arriba)
                {
                    must_release_up = false;
                    up_button_pressed = false;
                }
                if (!boton_abajo)
                {
                    must_release_down = false;
                    down_button_pressed = false;
                }
                // CheckUp runs every step even with no button held, because it also updates the
                // top indicator and something_down.
                if (CheckUp())
                {
                    if (!up_button_pressed && boton_arriba)
                    {
                        // Zeroing the axis stops this step's slide, so the piece does not drift as
                        // the jump starts.
                        input_horizontal = 0f;
                        change_colors = true;
                        up_button_pressed = true;
                        GoUp();
                    }
                }
                else if (!up_button_pressed && boton_arriba)
                {
                    //Aqui paso lo de el super salto.
                    if (super_jump_available)
                    {
                        if (!on_super_jump)
                        {
                            StartMovimientoFinal(1);
                        }
                    }
                    else
                    {
                        // CheckUp stores the solid before testing can_move, so a solid that may
                        // not move can still be set here and glows to show the block, once per
                        // press.
                        if (something_down)
                        {
                            something_down.GetComponent<ShapeConColor>().BlockedGlow();
                        }
                        change_colors = true;
                        up_button_pressed = true;
                    }
                }
                // Same press handling for the down direction, through CheckDown, GoDown and
                // something_up.
                if (CheckDown())
                {
                    if (!down_button_pressed && boton_abajo)
                    {
                        input_horizontal = 0f;
                        change_colors = true;
                        down_button_pressed = true;
                        GoDown();
                    }
                }
                else if (!down_button_pressed && boton_abajo)
                {
                    //Aqui paso lo de el super salto.
                    if (super_jump_available)
                    {
                        if (!on_super_jump)
                        {
                            StartMovimientoFinal(0);
                        }
                    }
                    else
                    {
                        if (something_up)
                        {
                            something_up.GetComponent<ShapeConColor>().BlockedGlow();
                        }
                        change_colors = true;
                        down_button_pressed = true;
                    }
                }
            }
            else
            {
                // Both indicators are hidden on every step while actions are off.
                ControlIndicadores.instance.OcultarIndicadorSuperior();
                ControlIndicadores.instance.OcultarIndicadorInferior();
            }
            // Slide handling: approach the target speed, stop at walls found by casts on layer
            // mask 1 << 8, then move and test the step's path against layer mask 1 << 16.
            if (input_horizontal != 0f)
            {
                change_colors = true;
                // Local target speed, e.g. -12.5 for an axis of -1; it shadows the field of the
                // same name.
                float velocidad_puede_moverse = this.velocidad_max * input_horizontal;
                float alto_box_meter = .6f;
                float diferencia_alto = alto_box_meter / 2f;
                float dist_restriction_size = .9f;
                float expand_collider = .5f;
                bool primera_vez_sin_correcion = true;

                // Above the target, speed drops by aceleracion per step; otherwise it snaps
                // straight to the target. Reversing from 12.5 with an axis of -1 takes 10 steps,
                // 10, 7.5 and so on to -10, then -12.5, while speeding up from below, including
                // from 0, is immediate.
                velocidad = velocidad > velocidad_puede_moverse ? velocidad - aceleracion : velocidad_puede_moverse;
                // This step's travel distance, used to place the nega OverlapBox one step ahead.
                float curret_velocidad_frame = velocidad * factor_magnitud_velocidad_densidad * factor_magnitud_velocidad_zona_negativa * Time.deltaTime;
                if (input_horizontal > 0f)
                {
                    // A thin 0.25 by 0.6 box swept 0.5 units ahead decides whether the closer ray
                    // checks are needed.
                    if (Physics2D.BoxCast(transform.position, new Vector2(.25f, alto_box_meter), 0f, transform.right, expand_collider, 1 << 8))
                    {
                        // Vector3.zero marks that no blocking hit has been chosen yet; each nearer
                        // hit point replaces the current one.
                        Vector3 position_dist_alpha = Vector3.zero;
                        //miramos en tres partes a ver si chocamos.
                        for (int j = 0; j < 3; j++)
                        {
                            // Rays start at +0.3, 0 and -0.3 along transform.up and reach 1 unit
                            // ahead, so the top, middle and bottom of the piece are each checked.
                            RaycastHit2D hit = Physics2D.Raycast(transform.position + ((transform.up * diferencia_alto) - j * transform.up * diferencia_alto), transform.right, 1f, 1 << 8);
                            if (hit)
                            {
                                if (hit.collider.GetComponent<MoveOnNega>())
                                {
                                    // In nega mode a MoveOnNega solid blocks when the offset
                                    // NextDummyPos returns differs from transform.right, or when
                                    // it matches but CanMove refuses the spot a quarter unit along
                                    // it; otherwise the hit is skipped and the piece keeps going.
                                    // Blocking hits of this kind also turn off the position snap.
                                    if (nega_editor_on)
                                    {
                                        MoveOnNega move_ver_nega = hit.collider.GetComponent<MoveOnNega>();
                                        Vector3 next_dummy_pos = move_ver_nega.NextDummyPos(input_horizontal);
                                        if (next_dummy_pos != transform.right)
                                        {
                                            if (position_dist_alpha == Vector3.zero)
                                            {
                                                primera_vez_sin_correcion = false;
                                                position_dist_alpha = hit.point;
                                            }
                                            else
                                            {
                                                if ((Vector3.Distance(position_dist_alpha, transform.position)) > (Vector3.Distance(hit.point, transform.position)))
                                                {
                                                    primera_vez_sin_correcion = false;
                                                    position_dist_alpha = hit.point;
                                                }
                                            }
                                        }
                                        else if (!move_ver_nega.CanMove(move_ver_nega.transform.position + (next_dummy_pos * .25f)))
                                        {

                                            if (position_dist_alpha == Vector3.zero)
                                            {
                                                primera_vez_sin_correcion = false;
                                                position_dist_alpha = hit.point;
                                            }
                                            else
                                            {
                                                if ((Vector3.Distance(position_dist_alpha, transform.position)) > (Vector3.Distance(hit.point, transform.position)))
                                                {
                                                    primera_vez_sin_correcion = false;
                                                    position_dist_alpha = hit.point;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Outside nega mode a MoveOnNega solid blocks like any
                                        // other wall and keeps the snap on.
                                        if (position_dist_alpha == Vector3.zero)
                                        {

                                            position_dist_alpha = hit.point;
                                        }
                                        else
                                        {
                                            if ((Vector3.Distance(position_dist_alpha, transform.position)) > (Vector3.Distance(hit.point, transform.position)))
                                            {

                                                position_dist_alpha = hit.point;
                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    if (position_dist_alpha == Vector3.zero)
                                    {
                                        position_dist_alpha = hit.point;
                                    }
                                    else
                                    {
                                        if ((Vector3.Distance(position_dist_alpha, transform.position)) > (Vector3.Distance(hit.point, transform.position)))
                                        {
                                            position_dist_alpha = hit.point;
                                        }
                                    }
                                }
                            }
                        }
                        // Any chosen hit stops the piece. The snap to half a unit before the hit
                        // runs only when no nega MoveOnNega hit was recorded, e.g. a wall hit at x
                        // 3.5 in horizontal mode puts the piece at x 3; vertical mode applies the
                        // offset on y, since transform.right is world up there.
                        if (position_dist_alpha != Vector3.zero)
                        {
                            velocidad = 0f;
                            if (primera_vez_sin_correcion)
                            {
                                if (tipo_actual == tipo_movimiento.horizontal)
                                {
                                    transform.position = new Vector3(position_dist_alpha.x - expand_collider, transform.position.y, transform.position.z);
                                }
                                else
                                {
                                    transform.position = new Vector3(transform.position.x, position_dist_alpha.y - expand_collider, transform.position.z);
                                }
                            }
                        }
                    }
                    else if (nega_editor_on)
                    {
                        Collider2D col = Physics2D.OverlapBox(transform.position + (transform.right * curret_velocidad_frame), new Vector2(dist_restriction_size, dist_restriction_size), 0f, 1 << 8);
                        if (col && col.GetComponent<MoveOnNega>())
                        {
                            MoveOnNega move_ver_nega = col.GetComponent<MoveOnNega>();
                            Vector3 next_dummy_pos = move_ver_nega.transform.position + move_ver_nega.NextDummyPos(input_horizontal);
                            if (Vector3.Distance(transform.position, move_ver_nega.transform.position) > Vector3.Distance(transform.position, next_dummy_pos))
                            {
                                velocidad = 0f;
                            }
                        }
                    }
                }
                // Mirror of the rightward case along -transform.right; the snap puts the piece
                // half a unit past the hit, e.g. a hit at x 2.5 gives x 3.
                if (input_horizontal < 0f)
                {
                    if (Physics2D.BoxCast(transform.position, new Vector2(.25f, alto_box_meter), 0f, -transform.right, expand_collider, 1 << 8))
                    {
                        Vector3 position_dist_alpha = Vector3.zero;
                        //miramos en tres partes a ver si chocamos.
                        for (int j = 0; j < 3; j++)
                        {
                            RaycastHit2D hit = Physics2D.Raycast(transform.position + ((transform.up * diferencia_alto) - j * transform.up * diferencia_alto), -transform.right, 1f, 1 << 8);
                            if (hit)
                            {
                                if (hit.collider.GetComponent<MoveOnNega>())
                                {

                                    if (nega_editor_on)
                                    {
                                        MoveOnNega move_ver_nega = hit.collider.GetComponent<MoveOnNega>();
                                        Vector3 next_dummy_pos = move_ver_nega.NextDummyPos(input_horizontal);
                                        // Here the blocking test compares the NextDummyPos offset
                                        // with -transform.right.
                                        if (next_dummy_pos != -transform.right)
                                        {
                                            if (position_dist_alpha == Vector3.zero)
                                            {
                                                primera_vez_sin_correcion = false;
                                                position_dist_alpha = hit.point;
                                            }
                                            else
                                            {
                                                if ((Vector3.Distance(position_dist_alpha, transform.position)) > (Vector3.Distance(hit.point, transform.position)))
                                                {
                                                    primera_vez_sin_correcion = false;

                                                    position_dist_alpha = hit.point;
                                                }
                                            }
                                        }
                                        else if (!move_ver_nega.CanMove(move_ver_nega.transform.position + (next_dummy_pos * .25f)))
                                        {
                                            if (position_dist_alpha == Vector3.zero)
                                            {
                                                primera_vez_sin_correcion = false;
                                                position_dist_alpha = hit.point;
                                            }
                                            else
                                            {
                                                if ((Vector3.Distance(position_dist_alpha, transform.position)) > (Vector3.Distance(hit.point, transform.position)))
                                                {
                                                    primera_vez_sin_correcion = false;

                                                    position_dist_alpha = hit.point;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (position_dist_alpha == Vector3.zero)
                                        {
                                            position_dist_alpha = hit.point;
                                        }
                                        else
                                        {
                                            if ((Vector3.Distance(position_dist_alpha, transform.position)) > (Vector3.Distance(hit.point, transform.position)))
                                            {
                                                position_dist_alpha = hit.point;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (position_dist_alpha == Vector3.zero)
                                    {
                                        position_dist_alpha = hit.point;
                                    }
                                    else
                                    {
                                        if ((Vector3.Distance(position_dist_alpha, transform.position)) > (Vector3.Distance(hit.point, transform.position)))
                                        {
                                            position_dist_alpha = hit.point;
                                        }
                                    }
                                }
                            }
                        }
                        if (position_dist_alpha != Vector3.zero)
                        {
                            velocidad = 0f;
                            if (primera_vez_sin_correcion)
                            {
                                if (tipo_actual == tipo_movimiento.horizontal)
                                {
                                    transform.position = new Vector3(position_dist_alpha.x + expand_collider, transform.position.y, transform.position.z);
                                }
                                else
                                {
                                    transform.position = new Vector3(transform.position.x, position_dist_alpha.y + expand_collider, transform.position.z);
                                }
                            }
                        }
                    }
                    else if (nega_editor_on)
                    {
                        Collider2D col = Physics2D.OverlapBox(transform.position - (transform.right * curret_velocidad_frame), new Vector2(dist_restriction_size, dist_restriction_size), 0f, 1 << 8);
                        if (col && col.GetComponent<MoveOnNega>())
                        {
                            MoveOnNega move_ver_nega = col.GetComponent<MoveOnNega>();
                            Vector3 next_dummy_pos = move_ver_nega.transform.position + move_ver_nega.NextDummyPos(input_horizontal);
                            if (Vector3.Distance(transform.position, move_ver_nega.transform.position) > Vector3.Distance(transform.position, next_dummy_pos))
                            {
                                velocidad = 0f;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no horizontal input the slide stops at once and the position is recorded
                // for RedondearPosition.
                velocidad = 0f;
                last_position = transform.position;
            }
            // Applies the step along transform.right; a layer mask 1 << 16 collider crossed by
            // this step pulls the piece onto that collider's transform position, keeping z, and
            // stops it.
            if (velocidad != 0f)
            {
                Vector3 distance_to_add = transform.right * ((velocidad * factor_magnitud_velocidad_densidad) * factor_magnitud_velocidad_zona_negativa) * Time.deltaTime;
                Vector3 current_pos = transform.position + distance_to_add;
                magnitud_desplazamiento_actual = distance_to_add.magnitude;
                // The sign of the speed picks the cast direction, so leftward travel casts along
                // -transform.right.
                direccion_desplazamiento_actual = transform.right * Mathf.Sign(velocidad);
                RaycastHit2D hit = Physics2D.Raycast(transform.position, direccion_desplazamiento_actual, Vector3.Distance(transform.position, current_pos), 1 << 16);
                if (hit)
                {
                    current_pos = hit.collider.transform.position;
                    current_pos.z = transform.position.z;
                    transform.position = current_pos;
                    velocidad = 0f;
                }
                else
                {
                    current_pos.z = transform.position.z;
                    transform.position = current_pos;
                }
            }
            // Volume follows speed and Lerp clamps t to 0..1, so a speed of 6.25 with a density
            // factor of 1 gives 0.5, and a factor above 1 reaches full volume before top speed.
            volumen_instance = Mathf.Lerp(0f, 1f, (Mathf.Abs(velocidad / velocidad_max) * factor_magnitud_velocidad_densidad));
            _loopSource.volume = volumen_instance;
        }
    }
    /// <summary>
    /// Cleared after each frame's updates unless inside_trigger is set, so no_redondear holds
    /// within one frame at a time.
    /// </summary>
    void LateUpdate()
    {
        if (!inside_trigger)
        {
            no_redondear = false;
        }
    }
    public Vector2 tamanio;
    public bool no_redondear = false;
    /// <summary>
    /// Snaps the axis of travel to the nearest half unit when it moved since last_position.
    /// Mathf.Round sends halves to the even number, so x 3.26 becomes 3.5 but 3.25 becomes 3.0.
    /// </summary>
    void RedondearPosition()
    {
        if (!no_redondear && !inside_trigger)
        {
            if (tipo_actual == tipo_movimiento.horizontal)
            {
                if (transform.position.x != last_position.x)
                {
                    float redondeado_x = transform.position.x;
                    redondeado_x = Mathf.Round((redondeado_x * 2)) * .5f;
                    Vector3 posicion_redondeada = new Vector3(redondeado_x, transform.position.y, transform.position.z);
                    transform.position = posicion_redondeada;
                }
            }
            else if (transform.position.y != last_position.y)
            {
                float redondeado_y = transform.position.y;
                redondeado_y = Mathf.Round((redondeado_y * 2)) * .5f;
                Vector3 posicion_redondeada = new Vector3(transform.position.x, redondeado_y, transform.position.z);
                transform.position = posicion_redondeada;
            }
        }
    }
    /// <summary>
    /// Completion of the error punch: re-arms the error press and tweens the trail back to unit
    /// scale.
    /// </summary>
    void EscaleParticlesBack()
    {
        already_doing_failed_action = false;
        _particulas.transform.DOScale(1f, .5f);
    }

    /// <summary>
    /// Adds one unit to Controlador.global_offset: sentido 0 uses the GoDown direction (world -y in
    /// horizontal mode, +x in vertical), any other value the GoUp direction.
    /// </summary>
    void UpdateGlobalOffset(int sentido)
    {
        var controlador = Controlador.instance;
        if (sentido == 0)
        {
            if (tipo_actual == tipo_movimiento.horizontal)
            {
                controlador.global_offset += Vector3.up * -1f;
            }
            else
            {
                controlador.global_offset += Vector3.right * 1f;
            }
        }
        else
        {
            if (tipo_actual == tipo_movimiento.horizontal)
            {
                controlador.global_offset += Vector3.up * 1f;
            }
            else
            {
                controlador.global_offset += Vector3.right * -1f;
            }
        }
    }
    /// <summary>
    /// Tweens the shared particle material colour over 1 s, so every user of that material changes
    /// with it.
    /// </summary>
    public void ChangeColors(Color new_color)
    {
        _particulas.GetComponent<ParticleSystemRenderer>().sharedMaterial.DOColor(new_color, 1f);
    }

    /// <summary>
    /// Locks movement, plays the action burst and tweens onto the node at the current z. The lock
    /// is returned after a timed 0.25 s wait, not from the tween, so it comes back on time even if
    /// the tween is killed.
    /// </summary>
    IEnumerator TakeNode(Transform node)
    {
        float duration = .25f;
        NoPuedeMoverse();
        _particulas_accion.Play();
        Vector3 nueva = node.position;
        nueva.z = transform.position.z;
        transform.DOMove(nueva, duration, false);
        yield return new WaitForSeconds(duration); PuedeMoverse();
    }
    private AudioClip error_clip;
    private AudioClip[] salto_clips;
    Material material_personaje;
    /// <summary>
    /// Random.Range with ints excludes its upper bound, so indices 0 to 5 are drawn and salto_clips
    /// needs at least six clips. After the first call it rerolls until the index differs from the
    /// last one, so no clip plays twice in a row.
    /// </summary>
    public void SonidoJump()
    {
        if (last_index_played == -1)
        {
            last_index_played = Random.Range(0, 6);
        }
        else
        {
            int randomai = Random.Range(0, 6);
            while (last_index_played == randomai)
            {
                randomai = Random.Range(0, 6);
            }
            last_index_played = randomai;
        }
        _source.PlayOneShot(salto_clips[last_index_played]);
    }
    /// <summary>
    /// Tweens y scale back to size_inicial only when it has shrunk below it; a larger scale is left
    /// alone.
    /// </summary>
    void MatarTween()
    {
        if (transform.localScale.y < size_inicial.y)
        {
            transform.DOScaleY(size_inicial.y, .25f);
        }
    }
    void CambiarSentido()
    {
        aumentando = !aumentando;
    }
    /// <summary>
    /// Eases the full scale back to size_inicial over 0.3 s.
    /// </summary>
    void Normalizar()
    {
        transform.DOScale(size_inicial, .3f).SetEase(Ease.InOutExpo);
    }
    /// <summary>
    /// Removes one lock. At zero it enables movement and clears both press latches, so a vertical
    /// button still held acts again on the next physics step unless its must_release flag is set.
    /// Below zero it only logs a warning; the counter is not corrected.
    /// </summary>
    public void PuedeMoverse()
    {
        amount_razones_bloqueo--;
        if (amount_razones_bloqueo == 0)
        {
            puede_moverse = true;
            down_button_pressed = false;
            up_button_pressed = false;
        }
        else if (amount_razones_bloqueo < 0)
        {
            Debug.LogWarning("ERROR COD 001: Cantidad de bloqueos menor que cero.");
        }
    }
    /// <summary>
    /// Tweens the position without taking a lock, so input keeps working during the move.
    /// </summary>
    public void ForceMoveToPosition(Vector3 new_position, float duration)
    {
        new_position.z = transform.position.z;
        transform.DOMove(new_position, duration, false);
    }
    /// <summary>
    /// Each call needs one matching PuedeMoverse; it also zeroes speed and the loop volume at once.
    /// </summary>
    public void NoPuedeMoverse()
    {
        amount_razones_bloqueo++;

        velocidad = 0f;
        _loopSource.volume = 0f;
        puede_moverse = false;
    }
    /// <summary>
    /// Latches that make a held button act once; FixedUpdate clears them on release and
    /// PuedeMoverse clears them on unlock.
    /// </summary>
    bool down_button_pressed;
    bool up_button_pressed;

    /// <summary>
    /// Decides whether an up press can act, updating the top indicator as it goes. In nega mode
    /// with nothing touching above, a solid exactly one unit below (a 0.1 box on layer mask 1
    /// &lt;&lt; 8) becomes something_down; if its SolidoGeneral allows moving, it is highlighted,
    /// handed to the collision controller with a target one unit up, and a push is allowed. With
    /// something above, or outside nega mode, the plain edge-jump test decides.
    /// </summary>
    bool CheckUp()
    {
        something_down = null;
        if (nega_editor_on)
        {
            if (!sensor_arriba.EstaTocando() && !nega_check_arriba.EstaTocando())
            {
                if (sensor_abajo.EstaTocando())
                {
                    Collider2D _col = Physics2D.OverlapBox(transform.position - transform.up, new Vector2(.1f, .1f), 0f, 1 << 8);
                    if (!_col)
                    {
                        ControlIndicadores.instance.OcultarIndicadorSuperior();
                        return false;
                    }
                    GameObject _col_go = _col.gameObject;
                    something_down = _col_go;
                    if (_col_go.GetComponent<SolidoGeneral>().can_move)
                    {
                        ControlIndicadores.instance.MostrarIndicadorSuperior(false);
                        Controlador.instance.HighlightThis(something_down.gameObject);
                        collision_controller.UpdateShape(something_down, something_down.transform.position + transform.up);
                        return true;
                    }
                    else
                    {
                        ControlIndicadores.instance.OcultarIndicadorSuperior();
                        return false;
                    }
                }
                else
                {
                    // Nothing touching above or below: the indicator is hidden and the method
                    // falls through to false.
                    ControlIndicadores.instance.OcultarIndicadorSuperior();
                }
            }
            else
            {
                return PuedoSaltarHaciaArriba();
            }
        }
        else
        {
            return PuedoSaltarHaciaArriba();
        }
        return false;
    }
    /// <summary>
    /// Mirror of CheckUp for down presses: looks one unit along transform.up for something_up and
    /// targets one unit down.
    /// </summary>
    bool CheckDown()
    {
        something_up = null;
        if (nega_editor_on)
        {
            if (!sensor_abajo.EstaTocando() && !nega_check_abajo.EstaTocando())
            {
                if (sensor_arriba.EstaTocando())
                {
                    Collider2D _col = Physics2D.OverlapBox(transform.position + transform.up, new Vector2(.1f, .1f), 0f, 1 << 8);
                    if (!_col)
                    {
                        ControlIndicadores.instance.OcultarIndicadorInferior();
                        return false;
                    }
                    GameObject _col_go = _col.gameObject;
                    something_up = _col_go;
                    if (_col_go.GetComponent<SolidoGeneral>().can_move)
                    {
                        ControlIndicadores.instance.MostrarIndicadorInferior(false);
                        Controlador.instance.HighlightThis(something_up.gameObject);
                        collision_controller.UpdateShape(something_up, something_up.transform.position - transform.up);
                        return true;
                    }
                    else
                    {
                        ControlIndicadores.instance.OcultarIndicadorInferior();
                        return false;
                    }
                }
                else
                {
                    ControlIndicadores.instance.OcultarIndicadorInferior();
                }
            }
            else
            {
                return PuedoSaltarHaciaAbajo();
            }
        }
        else
        {
            return PuedoSaltarHaciaAbajo();
        }
        return false;

    }
    /// <summary>
    /// A jump up is allowed only when hay_espacio_arriba is not touching but sensor_arriba is; that
    /// case shows the top indicator, every other case hides it.
    /// </summary>
    bool PuedoSaltarHaciaArriba()
    {
        bool es_borde = false;
        if (!hay_espacio_arriba.EstaTocando())
        {
            if (sensor_arriba.EstaTocando())
            {
                ControlIndicadores.instance.MostrarIndicadorSuperior(true);
                es_borde = true;
            }
            else
            {
                ControlIndicadores.instance.OcultarIndicadorSuperior();
            }
        }
        else
        {
            ControlIndicadores.instance.OcultarIndicadorSuperior();
        }
        return es_borde;
    }
    /// <summary>
    /// Same test toward the bottom, using hay_espacio_abajo and sensor_abajo.
    /// </summary>
    bool PuedoSaltarHaciaAbajo()
    {
        bool es_borde = false;
        if (!hay_espacio_abajo.EstaTocando())
        {
            if (sensor_abajo.EstaTocando())
            {
                ControlIndicadores.instance.MostrarIndicadorInferior(true);
                es_borde = true;
            }
            else
            {
                ControlIndicadores.instance.OcultarIndicadorInferior();
            }
        }
        else
        {
            ControlIndicadores.instance.OcultarIndicadorInferior();
        }
        return es_borde;
    }
    private CollisionController collision_controller;
    /// <summary>
    /// Returns the first solido_mask hit point within length along direction, or Vector3.zero when
    /// nothing is hit.
    /// </summary>
    Vector3 GetSomethingOnWay(Vector3 direction, float length)
    {
        RaycastHit2D hita = Physics2D.Raycast(transform.position, direction, length, solido_mask);
        if (hita)
        {
            return hita.point;
        }
        else
        {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// EtherealObject marked taken by the last push; the next push releases it.
    /// </summary>
    private EtherealObject something_refe;

    /// <summary>
    /// Set when CanFit refuses a push; GoUp and GoDown then ignore that direction until FixedUpdate
    /// sees its button released.
    /// </summary>
    bool must_release_down;
    bool must_release_up;

    public void PuedeAccionar()
    {
        puede_accionar = true;
    }

    public void NoPuedeAccionar()
    {
        puede_accionar = false;
    }

    /// <summary>
    /// Read by ChangeVerticalDir to pick the StartMovimientoFinal argument.
    /// </summary>
    private int last_sentido;

    /// <summary>
    /// Axis of the super jump, set to world up in StartMovimientoFinal; StopMovimientoFinal backs
    /// off half a unit against it.
    /// </summary>
    private Vector3 world_sentido;

    /// <summary>
    /// Trail particle offset, cleared in Update and set in FixedUpdate from the held vertical
    /// button.
    /// </summary>
    Vector3 vector_traslacion_particulas;

}
