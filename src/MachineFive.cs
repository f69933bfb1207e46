/*
 * Moves the exterior marker around a closed loop of points. While it travels, the interior spins
 * and the heart grows. At each point the heart shrinks, then an expanding, fading wave fires and
 * the marker heads to the next point. Start draws the loop with a LineRenderer, Update drives the
 * motion, and ExecuteWave restarts the DOTween wave tweens.
 */
using UnityEngine;
using DG.Tweening;

public class MachineFive : MonoBehaviour
{
    public Transform interior, exterior, corazon, onda;
    public Transform[] points_exterior;
    public Color color;

    private int current_index;
    private float rotation_speed = 25, factor_movement = 2;
    private float init_distance;
    private Vector3 escala_objetivo;
    public TrailRenderer _trail;

    private void Start()
    {
        escala_objetivo = new Vector3(0.5f, 0.5f, 0.5f);
        // Measured once, to point 0. The later escala is the current distance over this one, so it
        // starts near 1 and falls toward 0, and it can exceed 1 on a longer segment.
        init_distance = Vector2.Distance(exterior.position, points_exterior[current_index].position);
        //*******************EXTERIOR*********************
        LineRenderer exterior_line = gameObject.AddComponent<LineRenderer>();
        // One extra position repeats point 0 so the drawn loop is closed.
        exterior_line.positionCount = points_exterior.Length + 1;

        for (int i = 0; i < points_exterior.Length; i++)
        {
            exterior_line.SetPosition(i, points_exterior[i].position + Vector3.forward);
        }
        exterior_line.SetPosition(points_exterior.Length, points_exterior[0].position + Vector3.forward);

        exterior_line.startWidth = 0.0125f * transform.localScale.x;
        exterior_line.endWidth = 0.0125f * transform.localScale.x;
        exterior_line.material = Resources.Load("Materials/BlackSprite", typeof(Material)) as Material;

        // Starts at a random spot between its position and point 0, so separate instances begin at
        // different phases.
        exterior.position = Vector3.Lerp(exterior.position, points_exterior[current_index].position, Random.Range(0.0f, 1.0f));
    }
    private void Update()
    {
        if (Vector2.Distance(exterior.position, points_exterior[current_index].position) > 0.05f)
        {
            // Each frame covers factor_movement × deltaTime of the remaining gap, for example 2 ×
            // 0.016 ≈ 3% at 60 fps. The marker slows as it nears the point, and the 0.05 threshold
            // ends the approach.
            exterior.position += (points_exterior[current_index].position - exterior.position) * Time.deltaTime * factor_movement;

            float escala = Vector2.Distance(exterior.position, points_exterior[current_index].position) / init_distance;
            interior.localRotation =
                Quaternion.Euler(0, 0, interior.localRotation.eulerAngles.z + rotation_speed * escala);

            corazon.localScale += (escala_objetivo - corazon.localScale) * Time.deltaTime * factor_movement;

        }
        else
        {
            // At the point, the heart shrinks ten times faster. The wave fires only once the
            // heart's x scale is 0.05 or less, and the index then wraps to 0 after the last point.
            corazon.localScale += (Vector3.zero - corazon.localScale) * Time.deltaTime * factor_movement * 10;

            if (corazon.localScale.x <= 0.05f)
            {
                ExecuteWave();
                current_index++;

                if (current_index == points_exterior.Length)
                    current_index = 0;
            }
        }
    }

    private void ExecuteWave()
    {
        //**************ONDA BLANCA**********************

        Rectangulo rec = onda.GetComponent<Rectangulo>();

        // Killing first lets a new wave restart from 0.1 scale even if the previous tween is still
        // running.
        onda.DOKill();
        onda.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        float duracion0 = 1.0f;
        onda.DOScale(15f, duracion0).SetEase(Ease.OutCubic);


        DOTween.Kill(rec);
        rec.fade_value = 1.0f;
        float duracion1 = duracion0 + (0.25f * duracion0);
        // SetTarget(rec) ties the fade to rec, so DOTween.Kill(rec) above can stop it. The fade
        // lasts 1.25 s, against 1 s for the scale.
        DOTween.To(() => rec.fade_value, x => rec.fade_value = x, 0,  duracion1).SetTarget(rec);
    }

    private void OnDrawGizmos()
    {
        for (int i = 0; i < points_exterior.Length-1; i++)
        {
            Gizmos.color = color;
            Gizmos.DrawLine(points_exterior[i].position, points_exterior[i+1].position);
        }

        Gizmos.color = color;
        Gizmos.DrawLine(points_exterior[0].position, points_exterior[points_exterior.Length - 1].position);
    }
}
