using UnityEngine;
using DG.Tweening;

/// <summary>
/// Sits on the main camera: follows its target (the player while it can move) plus offset, faster
/// with fast_follow, can pause, tween to a point, change target and shake.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController instance;

    public Transform target;
    public Vector3 offset;
    public bool fast_follow;

    public float velocidad = 4f;
    public float velocidad_rapida = 15f;
    public float intensidad_shake = 0.3f;

    bool siguiendo = true;
    //Tras un ChangeTarget sin suavizado se va rápido hasta llegar al nuevo target
    bool acercamiento_rapido;

    float tiempo_shake;
    float duracion_shake;
    Vector3 desplazamiento_shake;
    Vector3 posicion_con_shake;

    void Awake()
    {
        if (instance && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    void Start()
    {
        if (!target && Personaje.instance)
        {
            target = Personaje.instance.transform;
        }

        // La escena empieza ya centrada en el target
        Centrar();
    }

    /// <summary>Puts the camera on its target at once (the Initializer calls it once the player is at
    /// the arrival door).</summary>
    public void Centrar()
    {
        if (target)
        {
            transform.position = Destino();
        }
    }

    Vector3 Destino()
    {
        Vector3 destino = target.position + offset;
        destino.z = transform.position.z;
        return destino;
    }

    void LateUpdate()
    {
        // Se quita el shake del frame anterior, salvo que otro (un tween) ya haya movido la cámara
        if (desplazamiento_shake != Vector3.zero && transform.position == posicion_con_shake)
        {
            transform.position -= desplazamiento_shake;
        }
        desplazamiento_shake = Vector3.zero;

        // Al personaje se lo sigue mientras puede moverse: quien lo detiene mueve la cámara y la
        // devuelve al terminar (salvo fast_follow, el salto final, que sigue al personaje detenido)
        bool personaje_detenido = Personaje.instance && target == Personaje.instance.transform
            && !Personaje.instance.puede_moverse && !fast_follow;
        if (siguiendo && target && !personaje_detenido)
        {
            float vel = (fast_follow || acercamiento_rapido) ? velocidad_rapida : velocidad;
            transform.position = Vector3.Lerp(transform.position, Destino(), vel * Time.deltaTime);

            if (acercamiento_rapido && Vector2.Distance(transform.position, Destino()) < 0.1f)
            {
                acercamiento_rapido = false;
            }
        }

        if (tiempo_shake > 0)
        {
            tiempo_shake -= Time.deltaTime;
            // Se va calmando hasta terminar
            float fuerza = intensidad_shake * (tiempo_shake / duracion_shake);
            desplazamiento_shake = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * fuerza;
            transform.position += desplazamiento_shake;
            posicion_con_shake = transform.position;
        }
    }

    /// <summary>
    /// Stops following and tweens to posicion (keeping the camera's depth); with
    /// seguir_al_terminar it follows again once there.
    /// </summary>
    public void ChangePosition(Vector3 posicion, float duracion, bool seguir_al_terminar)
    {
        siguiendo = false;
        posicion.z = transform.position.z;
        Tween movimiento = transform.DOMove(posicion, duracion).SetEase(Ease.InOutQuad);
        if (seguir_al_terminar)
        {
            movimiento.OnComplete(ResumeFollow);
        }
    }

    public void ChangeTarget(Transform nuevo_target, bool suave = true)
    {
        target = nuevo_target;
        acercamiento_rapido = !suave;
    }

    public void PauseFollow()
    {
        siguiendo = false;
    }

    public void ResumeFollow()
    {
        siguiendo = true;
    }

    public void Shake(float duracion)
    {
        // Un shake más corto no acorta el que ya está en curso
        if (duracion > tiempo_shake)
        {
            tiempo_shake = duracion;
            duracion_shake = duracion;
        }
    }
}
