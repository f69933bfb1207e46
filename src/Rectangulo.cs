/*
 * Draws a line through the positions of its children in child order, also in the editor, closing
 * back to the first child unless no_unir_final is set. In play mode it tints the line with _color,
 * whose alpha is forced to fade_value; ChangeColor tweens that colour over time.
 */
using UnityEngine;
using DG.Tweening;

[ExecuteInEditMode]
public class Rectangulo : MonoBehaviour
{
    public Color _color;
    public float fade_value = 1f;
    private LineRenderer _line;

    public Material material;

    public bool no_unir_final;

    private void OnEnable()
    {
        if (!gameObject.GetComponent<LineRenderer>())
        {
            _line = gameObject.AddComponent<LineRenderer>();
            _line.startWidth = 0.1f;
            _line.endWidth = 0.1f;

            if (no_unir_final)
            {
                // Open line: one point per child. Otherwise one extra point repeats child 0, e.g.
                // 4 children give 5 points. The count is only set here, on enable.
                _line.positionCount = transform.childCount;
            }
            else
            {
                _line.positionCount = transform.childCount + 1;
            }

            _line.material = material;
        }
        else
        {
            // Reuses an existing LineRenderer and keeps its width and material, refreshing only
            // the point count.
            _line = gameObject.GetComponent<LineRenderer>();
            if (no_unir_final)
            {
                _line.positionCount = transform.childCount;
            }
            else
            {
                _line.positionCount = transform.childCount + 1;
            }
        }
    }

    public void SetColor(Color new_color)
    {
        _color = new_color;
    }

    public void ChangeColor(Color new_color, float duracion = 1f)
    {
        // The colour tween is tied to this component, so a new change kills the one still running.
        DOTween.Kill(this);
        // Tagging the tween with this lets the Kill above find it.
        DOTween.To(() => _color, x => _color = x, new_color, duracion).SetTarget(this);
    }

    private void Update()
    {
        // Colour is applied only in play mode; in the editor only the points are updated.
        if (Application.isPlaying)
        {
            // Alpha always comes from fade_value, so tweening _color cannot change the
            // transparency.
            _color.a = fade_value;
            _line.material.color = _color;
        }
        if (_line)
        {
            if (no_unir_final)
            {
                for (int i = 0; i < _line.positionCount; i++)
                {
                    _line.SetPosition(i, transform.GetChild(i).position);
                }
            }
            else
            {
                for (int i = 0; i < _line.positionCount - 1; i++)
                {
                    _line.SetPosition(i, transform.GetChild(i).position);
                }

                // The last point repeats child 0, closing the shape.
                _line.SetPosition(_line.positionCount - 1, transform.GetChild(0).position);
            }
        }
    }
}
