/*
 * Uses the same spinning scheme as MachineOne, but with two sliding arms. element11 and element22
 * each slide between their own initial and final points, and both are driven by one ratio taken
 * from the distance between ref_point and element1. A line links each arm to its partner element.
 */
using UnityEngine;

public class MachineThree : MonoBehaviour
{
    public Transform element1, element11, element2, element22, ref_point;
    public Transform initial_point11, final_point11, initial_point22, final_point22;
    public float rotate_speed = 2.5f;

    private LineRenderer _lineA, _lineB;
    private float lerp_value, distancia_maxima;
    private int sentido;

    // Use this for initialization
    void Start()
    {
        Material line_mat = Resources.Load("Materials/BlackSprite", typeof(Material)) as Material;
        float scalador = transform.parent.localScale.x;
        // Each LineRenderer sits on a sliding end, because a GameObject can hold only one
        // LineRenderer.
        _lineA = element11.gameObject.AddComponent<LineRenderer>();
        _lineA.startWidth = 0.25f * scalador;
        _lineA.endWidth = 0.25f * scalador;
        _lineA.material = line_mat;

        _lineB = element22.gameObject.AddComponent<LineRenderer>();
        _lineB.startWidth = 0.25f * scalador;
        _lineB.endWidth = 0.25f * scalador;
        _lineB.material = line_mat;

        // Distance at start is taken as the maximum of the ref_point to element1 distance that
        // drives the slide below.
        distancia_maxima = Vector2.Distance(ref_point.position, element1.position);

        // With the default of 2.5 this gives 2.5 to 3.125, multiplied by 100 below to get degrees
        // per second.
        rotate_speed = Random.Range(2.5f, 2.5f + (rotate_speed * 0.25f));

        transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0.0f, 360));

        // Gives -1 or 1 with equal chance, because the integer Random.Range excludes its upper
        // bound of 2.
        sentido = Random.Range(0, 2) == 0 ? -1 : 1;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(sentido * Vector3.forward * rotate_speed * 100 * Time.deltaTime);

        _lineA.SetPosition(0, element1.position);
        _lineA.SetPosition(1, element11.position);

        _lineB.SetPosition(0, element2.position);
        _lineB.SetPosition(1, element22.position);

        // Both arms share this ratio. At 1 they sit at their final points and at 0 at their
        // initial points, and Vector3.Lerp clamps values outside 0 to 1.
        lerp_value = Vector2.Distance(ref_point.position, element1.position) / distancia_maxima;
        element11.position = Vector3.Lerp(initial_point11.position, final_point11.position, lerp_value);
        element22.position = Vector3.Lerp(initial_point22.position, final_point22.position, lerp_value);
    }
}
