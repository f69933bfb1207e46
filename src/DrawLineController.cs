/*
 * Animates a LineRenderer through the positions of the children of this object's first child, one
 * vertex per child. The line can be drawn forward, drawn in reverse order, retracted, or shown
 * whole at once. Each coroutine waits a short random delay, then moves one vertex per frame toward
 * its target at a speed that grows every frame, and snaps it exactly into place at the end. An
 * optional halo instance follows the drawing tip. When a LimboDoorZone is assigned, each coroutine
 * increments its counter before animating and decrements it afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class DrawLineController : MonoBehaviour
{
    private LineRenderer _line;

    [HideInInspector]
    public LimboDoorZone _limboZone;

    /// <summary>
    /// Starting speed factor for every segment, set to 2.5 in Start. Each segment resets its speed
    /// to this value before growing it.
    /// </summary>
    private float velocidad_base;

    /// <summary>
    /// Holds a prefab until Start, where it is replaced by an instance parented to this object.
    /// </summary>
    public GameObject point_halo;

    /// <summary>
    /// Full-size scale of the halo instance, kept so the draw animation can grow the halo back to
    /// it from zero.
    /// </summary>
    private Vector3 original_halo_scale;
    private int previous = -1;

    void Start()
    {
        // Inicializar Halo
        if (point_halo)
        {          
            // Reassigns the field, so every later halo call moves or scales the child instance
            // rather than the prefab.
            point_halo = Instantiate(point_halo, transform);
            point_halo.name = "Halo";
            point_halo.transform.position = transform.position;
            
            original_halo_scale = point_halo.transform.localScale;
            // The halo starts invisible; MostrarIndicadorCompleto scales it up to
            // original_halo_scale.
            point_halo.transform.localScale = Vector3.zero;
        }

        velocidad_base = 2.5f;
    }

    // La cantidad de nodos hijos son la cantidad de puntos que recorrerá el warper que controla el line renderer
    IEnumerator MostrarIndicadorCompleto()
    {
        // The increment is paired with DisminuirLineaMostrando at the end of the coroutine.
        if (_limboZone)
        {
            _limboZone.AumentarLineaMostrando();
        }

        _line = GetComponent<LineRenderer>();

        yield return new WaitForSeconds(Random.Range(0.25f, 0.5f));

        // Child i of the first child gives the target position of line vertex i.
        int cantidad_puntos = transform.GetChild(0).childCount;
        Vector3 last_pos = transform.GetChild(0).GetChild(transform.GetChild(0).childCount - 1).position;

        if (point_halo)
            point_halo.transform.DOScale(original_halo_scale, 1f);

        for (int i = 0; i < cantidad_puntos; i++) 
        {
            // The line gains one vertex per segment, so only the segments already reached are
            // rendered.
            _line.positionCount = i + 1;

            Vector3 next_pos = transform.GetChild(0).GetChild(i).position;
            // For the first point, the start equals the target, so the loop is skipped and the
            // vertex is placed directly.
            Vector3 previous_pos = (i == 0) ? next_pos : transform.GetChild(0).GetChild(i - 1).position;

            float velocidad = velocidad_base;
            // Vector2.Distance ignores z, so a gap of 0.1 or less in x and y ends the approach.
            while (Vector2.Distance(next_pos, previous_pos) > 0.1f)
            {
                // Each frame covers a fraction deltaTime times speed of the remaining gap. For
                // example, at 60 fps with speed 2.5, that is about 4%.
                previous_pos = previous_pos + ((next_pos - previous_pos) * Time.deltaTime * velocidad);
                _line.SetPosition(i, previous_pos);

                if (point_halo)
                    point_halo.transform.position = previous_pos;

                yield return new WaitForEndOfFrame();

                // The speed grows by 10% per frame, so the fraction keeps rising. After 20 frames
                // the speed is 2.5 times 1.1 to the 20th, about 16.8.
                velocidad = velocidad * 1.1f;
            }
            
            if (point_halo)
                point_halo.transform.position = next_pos;
            // Snaps the vertex to the exact child position, because the loop stops up to 0.1
            // short.
            _line.SetPosition(i, next_pos);
        }
        
        if (point_halo)
            point_halo.transform.DOScale(Vector3.zero, 1f);

        if (_limboZone)
        {
            _limboZone.DisminuirLineaMostrando();
        }
    }

    /// <summary>
    /// Same as MostrarIndicadorCompleto, but with no halo. It walks the children from last to first
    /// while filling vertices from index 0 upward, so the line is drawn starting from the last
    /// child.
    /// </summary>
    IEnumerator MostrarIndicadorCompletoInvertido()
    {
        if (_limboZone)
        {
            _limboZone.AumentarLineaMostrando();
        }

        _line = GetComponent<LineRenderer>();

        yield return new WaitForSeconds(Random.Range(0.25f, 0.5f));

        int cantidad_puntos = transform.GetChild(0).childCount;
        Vector3 last_pos = transform.GetChild(0).GetChild(0).position;

        int index_position = 0;
        for (int i = cantidad_puntos - 1; i > -1; i--) 
        {
            _line.positionCount = index_position + 1;

            Vector3 next_pos = transform.GetChild(0).GetChild(i).position;
            // The first segment handled is the last child, which starts on its own position.
            Vector3 previous_pos = (i == cantidad_puntos -1) ? next_pos : transform.GetChild(0).GetChild(i + 1).position;

            float velocidad = velocidad_base;
            while (Vector2.Distance(next_pos, previous_pos) > 0.1f)
            {
                previous_pos = previous_pos + ((next_pos - previous_pos) * Time.deltaTime * velocidad);
                _line.SetPosition(index_position, previous_pos);

                yield return new WaitForEndOfFrame();

                velocidad = velocidad * 1.1f;
            }
            
            _line.SetPosition(index_position, next_pos);
            index_position += 1;
        }

        if (_limboZone)
        {
            _limboZone.DisminuirLineaMostrando();
        }
    }

    IEnumerator OcultarIndicadorCompleto()
    {
        if (_limboZone)
        {
            _limboZone.AumentarLineaMostrando();
        }

        _line = GetComponent<LineRenderer>();

        yield return new WaitForSeconds(Random.Range(0.25f, 0.5f));

        // Works from the last vertex down. Each vertex i slides from child i to child i+1, so the
        // line retracts toward its final point. A child must exist for every current vertex.
        for (int i = _line.positionCount - 1; i > -1; i--) 
        {
            Vector3 previous_pos = transform.GetChild(0).GetChild(i).position;
            Vector3 next_pos = (i == _line.positionCount - 1) ? previous_pos : transform.GetChild(0).GetChild(i + 1).position;

            float velocidad = velocidad_base;
            while (Vector2.Distance(next_pos, previous_pos) > 0.1f)
            {
                previous_pos = previous_pos + ((next_pos - previous_pos) * Time.deltaTime * velocidad);
                _line.SetPosition(i, previous_pos);

                yield return new WaitForEndOfFrame();

                velocidad = velocidad * 1.1f;
            }
        }

        // Cleared only after every segment has collapsed.
        _line.positionCount = 0;

        if (_limboZone)
        {
            _limboZone.DisminuirLineaMostrando();
        }
    }

    IEnumerator OcultarIndicadorCompletoInvertido()
    {
        if (_limboZone)
        {
            _limboZone.AumentarLineaMostrando();
        }

        _line = GetComponent<LineRenderer>();
        // Reverses the stored vertex order. For example, with three vertices, vertex 0 moves to
        // slot 2 and vertex 2 moves to slot 0.
        Vector3[] posiciones = new Vector3[_line.positionCount];
        for (int a = 0; a < _line.positionCount; a++) 
        { 
            posiciones[_line.positionCount - 1 - a] = _line.GetPosition(a);
        }
        _line.SetPositions(posiciones);

        yield return new WaitForSeconds(Random.Range(0.50f, 0.75f));

        int amount_points = transform.GetChild(0).childCount;

        for (int i = 0; i < amount_points; i++) 
        {
            Vector3 previous_pos = transform.GetChild(0).GetChild(i).position;
            Vector3 next_pos = (i == amount_points - 1) ? previous_pos : transform.GetChild(0).GetChild(i + 1).position;

            float velocidad = velocidad_base;
            while (Vector2.Distance(next_pos, previous_pos) > 0.1f)
            {
                previous_pos = previous_pos + ((next_pos - previous_pos) * Time.deltaTime * velocidad);
                // Writes to the mirrored index n-1-i, which stays valid because exactly one vertex
                // is removed after each step.
                _line.SetPosition(amount_points - 1 - i, previous_pos);

                yield return new WaitForEndOfFrame();

                velocidad = velocidad * 1.1f;
            }

            // Drops the last vertex after each child, so the line shortens from its end.
            _line.positionCount--;
        }

        _line.positionCount = 0;

        if (_limboZone)
        {
            _limboZone.DisminuirLineaMostrando();
        }
    }

    /// <summary>
    /// Sets the whole line at once without animation. It places every vertex on its child and turns
    /// the first and last child sprites and the line material white.
    /// </summary>
    public void MostrarLineaCompleta()
    {
        _line = GetComponent<LineRenderer>();

        _line.positionCount = transform.GetChild(0).childCount;

        for (int i = 0; i < _line.positionCount; i++) 
        {
            _line.SetPosition(i, transform.GetChild(0).GetChild(i).position);
        }

        transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
        transform.GetChild(0).GetChild(transform.GetChild(0).childCount - 1).GetComponent<SpriteRenderer>().color = Color.white;

        // Reading .material gives this renderer its own material instance, so only this line's
        // color changes.
        _line.material.color = Color.white;
    }
}
