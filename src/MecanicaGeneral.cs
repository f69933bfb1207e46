using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Base of a mechanic the player stands in and acts on: finds its inside and outline, runs the
/// action in three timed phases and turns its trigger on and off.
/// </summary>
public class MecanicaGeneral : EtherealObject
{
    public enum Estados
    {
        desactivado,
        activado_intermedio,
        activado
    }

    //duraciones de cada fase de la acción
    public struct duration_data
    {
        public float duracion_inicio;
        public float duracion_accion;
        public float duracion_final;
    }

    protected Transform _inside;
    protected Transform _outline;
    protected AudioSource _source;

    protected bool executing;
    protected bool showing;
    protected bool on_trigger;

    protected float initial_scale_inside;
    protected float initial_scale_outline;

    //el trigger donde entra el personaje
    Collider2D _collider;

    protected virtual void Awake()
    {
        _inside = transform.Find("inside");
        if (_inside)
        {
            initial_scale_inside = _inside.localScale.x;
        }
        _collider = GetComponent<Collider2D>();

        // Each mechanic gets its own AudioSource on the master mixer, like the doors.
        _source = gameObject.AddComponent<AudioSource>();
        if (AudioController.instance)
        {
            _source.outputAudioMixerGroup = AudioController.instance.master_mixer;
        }
    }

    //cada mecánica dice si tiene lugar para ejecutar su acción
    protected virtual bool FreeSpaceForAction()
    {
        return true;
    }

    public virtual void Show()
    {
        showing = true;
        if (_inside)
        {
            _inside.gameObject.SetActive(true);
        }
    }

    public virtual void Hide()
    {
        showing = false;
        if (_inside)
        {
            _inside.gameObject.SetActive(false);
        }
    }

    //se sale de la mecánica sin terminarla
    public virtual void SetOriginalState()
    {
        on_trigger = false;
        SetInitialConfiguration();
    }

    //la acción propia de cada mecánica
    public virtual void SpecificAction()
    {
    }

    //el interior y el contorno vuelven a su escala inicial
    protected void SetInitialConfiguration()
    {
        if (_inside)
        {
            _inside.DOKill();
            _inside.DOScale(initial_scale_inside, .25f);
        }
        if (_outline)
        {
            _outline.DOKill();
            _outline.DOScale(initial_scale_outline, .25f);
        }
    }

    public void ActivarCollider()
    {
        if (_collider)
        {
            _collider.enabled = true;
        }
        Show();
    }

    public void DesactivarCollider()
    {
        if (_collider)
        {
            _collider.enabled = false;
        }
        Hide();
    }

    /// <summary>
    /// Start phase (the inside closes and the player shows the action), SpecificAction, then the
    /// end phase, where the outline used for the action returns to its scale. Giving control back
    /// is left to the mechanic, which knows when its action is over.
    /// </summary>
    protected IEnumerator ExecuteAction(duration_data duraciones)
    {
        // The outline is kept here because the mechanic may pick another one during its action.
        Transform outline_accion = _outline;

        //fase de inicio
        Personaje.instance.EjecutarAccion();
        if (_inside)
        {
            _inside.DOScale(initial_scale_inside * .5f, duraciones.duracion_inicio).SetEase(Ease.InBack);
        }
        yield return new WaitForSeconds(duraciones.duracion_inicio);

        //acción
        SpecificAction();
        yield return new WaitForSeconds(duraciones.duracion_accion);

        //fase final
        if (outline_accion)
        {
            outline_accion.DOScale(initial_scale_outline, duraciones.duracion_final).SetEase(Ease.OutBack);
        }
        yield return new WaitForSeconds(duraciones.duracion_final);
    }
}
