/*
 * Slides this sprite along a diagonal as the camera's TransitionController dissolve value changes,
 * and copies its colour from the sprite that is the first child of its grandparent. Start picks
 * the upper-right or lower-left diagonal from the sign of the local y. At dissolve 0 the position
 * is (±2.1, ±2.1); at 1 it is (±1.65, ±1.65); at 0.5 it is (±1.875, ±1.875).
 */
using UnityEngine;

public class MoveLerpTransition : MonoBehaviour
{
    private SpriteRenderer _renderer;
    private SpriteRenderer other_renderer;
    private TransitionController transition_controller;
    private bool positive;

    void Start()
    {
        other_renderer = transform.parent.parent.GetChild(0).GetComponent<SpriteRenderer>();
        _renderer = GetComponent<SpriteRenderer>();
        transition_controller = Controlador.instance.main_camera.GetComponent<TransitionController>();
        if (transform.localPosition.y > 0)
        {
            positive = true;
        }
        else
        {
            positive = false;
        }
    }

    void Update()
    {
        _renderer.color = other_renderer.color;
        if (positive)
        {
            Vector3 start = new Vector3(1.65f, 1.65f, 0.9f);
            Vector3 end = new Vector3(2.1f, 2.1f, 0.9f);
            transform.localPosition = Vector3.Lerp(end, start, transition_controller.dissolve_value);
        }
        else
        {
            Vector3 start = new Vector3(-1.65f, -1.65f, 0.9f);
            Vector3 end = new Vector3(-2.1f, -2.1f, 0.9f);
            transform.localPosition = Vector3.Lerp(end, start, transition_controller.dissolve_value);
        }
    }
}
