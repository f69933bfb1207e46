/*
 * Gives each child flash a two-point world-space line that starts at zero width, adding a white
 * one when the child has none. EjecutarEfecto stretches every line from its flash to a given point
 * and tweens its width up while fading the flash's sprite in. OcultarEfecto tweens width and alpha
 * back to zero over the same duracion.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The limbo's small flashes (the children of "Destellos"): each lights up and casts a line to a
/// point, and they hide again.
/// </summary>
public class DestelloConLineas : MonoBehaviour
{
    public float ancho_linea = 0.1f;
    public float duracion = 0.5f;

    /// <summary>
    /// lineas[i] belongs to child i; both effect methods pair them by index, so the children must
    /// stay as Awake found them.
    /// </summary>
    LineRenderer[] lineas;

    void Awake()
    {
        lineas = new LineRenderer[transform.childCount];
        for (int i = 0; i < lineas.Length; i++)
        {
            GameObject destello = transform.GetChild(i).gameObject;
            lineas[i] = destello.GetComponent<LineRenderer>();
            if (!lineas[i])
            {
                lineas[i] = destello.AddComponent<LineRenderer>();
                lineas[i].material = Resources.Load("Materials/BlackSprite", typeof(Material)) as Material;
                lineas[i].material.color = Color.white;
            }
            lineas[i].useWorldSpace = true;
            lineas[i].positionCount = 2;
            // Zero width keeps every line invisible until EjecutarEfecto.
            lineas[i].widthMultiplier = 0;
        }
    }

    public void EjecutarEfecto(Vector3 posicion)
    {
        for (int i = 0; i < lineas.Length; i++)
        {
            Transform destello = transform.GetChild(i);
            LineRenderer linea = lineas[i];
            // Ends are set once in world space, so a line does not follow its flash if the flash
            // moves afterwards.
            linea.SetPosition(0, destello.position);
            linea.SetPosition(1, posicion);
            // The tween starts from the current width, so a call during OcultarEfecto grows the
            // line from where it is.
            DOTween.To(() => linea.widthMultiplier, x => linea.widthMultiplier = x, ancho_linea, duracion);

            SpriteRenderer _renderer = destello.GetComponent<SpriteRenderer>();
            if (_renderer)
            {
                _renderer.DOFade(1, duracion);
            }
        }
    }

    public void OcultarEfecto()
    {
        for (int i = 0; i < lineas.Length; i++)
        {
            LineRenderer linea = lineas[i];
            DOTween.To(() => linea.widthMultiplier, x => linea.widthMultiplier = x, 0f, duracion);

            SpriteRenderer _renderer = transform.GetChild(i).GetComponent<SpriteRenderer>();
            if (_renderer)
            {
                _renderer.DOFade(0, duracion);
            }
        }
    }
}
