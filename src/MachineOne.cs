/*
 * Spins the whole object at a random speed and in a random direction. element1 slides between
 * ref_point3 and ref_point2 according to how far element2 is from ref_point1 compared with the
 * distance at start. A line is drawn from element1 to element2.
 */
using UnityEngine;

public class MachineOne : MonoBehaviour
{
    public Transform element1, element2;
    public Transform ref_point1, ref_point2, ref_point3;
    public float rotate_speed = 2.5f;

    private LineRenderer _line;
    private float lerp_value, distancia_maxima;
    private int sentido;

    // Use this for initialization
    void Start()
    {
        float scalador = transform.parent.localScale.x;
        _line = gameObject.AddComponent<LineRenderer>();
        _line.startWidth = 0.25f * scalador;
        _line.endWidth = 0.25f * scalador;
        _line.material = Resources.Load("Materials/BlackSprite", typeof(Material)) as Material;

        distancia_maxima = Vector2.Distance(ref_point1.position, element2.position);
        // With the default of 2.5 this picks a speed from 2.5 to 3.125, which gives 250 to 312.5
        // degrees per second below.
        rotate_speed = Random.Range(2.5f, 2.5f + (rotate_speed * 0.25f));

        transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0.0f, 360));

        sentido = Random.Range(0, 2) == 0 ? -1 : 1;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(sentido * Vector3.forward * rotate_speed * 100 * Time.deltaTime);

        _line.SetPosition(0, element1.position);
        _line.SetPosition(1, element2.position);

        // A ratio of 1, the starting distance, puts element1 at ref_point2, and 0 puts it at
        // ref_point3. Vector3.Lerp clamps larger ratios.
        lerp_value = Vector2.Distance(ref_point1.position, element2.position) / distancia_maxima;
        element1.position = Vector3.Lerp(ref_point3.position, ref_point2.position, lerp_value);
    }
}
