/*
 * Moves element1 back and forth between ref_point1 and ref_point2, while element2 trails it at a
 * slower rate. Each frame a LineRenderer, sized by the parent's x scale, is drawn between the two.
 */
using UnityEngine;

public class MachineFour : MonoBehaviour
{
    public Transform element1, element2;
    public Transform ref_point1, ref_point2;
    public Color color_line = Color.grey;
    public float speed_move = 0.5f, speed_follow = 0.15f;

    private LineRenderer _line;
    private bool to_initial;

    // Use this for initialization
    void Start()
    {
        float scalador = transform.parent.localScale.x;
        _line = gameObject.AddComponent<LineRenderer>();
        _line.startWidth = 0.5f * scalador;
        _line.endWidth = 0.5f * scalador;
        _line.material = Resources.Load("Materials/BlackSprite", typeof(Material)) as Material;
        _line.material.color = color_line;
    }

    // Update is called once per frame
    void Update()
    {
        if (to_initial) //Voy a 1
        {
            // A proportional step that slows near the target. The direction flips once element1 is
            // within 0.01 units.
            element1.position += (ref_point1.position - element1.position) * speed_move * Time.deltaTime;
            if (Vector2.Distance(element1.position, ref_point1.position) < 0.01f)
                to_initial = false;
        }
        else //Voy a 2
        {
            element1.position += (ref_point2.position - element1.position) * speed_move * Time.deltaTime;
            if (Vector2.Distance(element1.position, ref_point2.position) < 0.01f)
                to_initial = true;
        }
        _line.SetPosition(0, element1.position);
        _line.SetPosition(1, element2.position);

        // element2 moves after the line is set, so the line shows where element2 was at the end of
        // the previous frame.
        element2.position += (element1.position - element2.position) * speed_follow * Time.deltaTime;
    }
}
