using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Plays the selection sound when the selection moves onto this menu button. Menu disables it
/// while it selects a button by code, so that selection stays silent.
/// </summary>
public class ButtonSound : MonoBehaviour
{
    AudioClip seleccion;
    bool seleccionado;

    void Awake()
    {
        seleccion = Resources.Load("Audio/Menu/Buttons/Select/seleccion", typeof(AudioClip)) as AudioClip;
    }

    void OnEnable()
    {
        // Lo que se seleccionó mientras estaba deshabilitado no suena
        seleccionado = EstaSeleccionado();
    }

    void Update()
    {
        bool ahora = EstaSeleccionado();
        if (ahora && !seleccionado)
        {
            AudioController.instance.PlayOneShot(seleccion);
        }
        seleccionado = ahora;
    }

    bool EstaSeleccionado()
    {
        return EventSystem.current && EventSystem.current.currentSelectedGameObject == gameObject;
    }
}
