/*
 * Walks this object around the corners of a chosen BoxCollider2D with DOTween moves.
 * ConfigureNewShape computes the corners and starts the MoveAround coroutine, which steps through
 * the corners in a random direction and follows the shape if it moves. At either end it can stop
 * at random, after which UseSame restarts the walk on the same shape two seconds later.
 * can_change_shape is false while a walk is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MoveAroundShape : ActionAroundShape
{
    public BoxCollider2D current_shape;
    private Vector3[] points;
    /// <summary>
    /// Fixed at four, the corners of a box.
    /// </summary>
    private int cantidad_puntos = 4;

    private bool move_around;
    private Vector3 position_on_configuration;

    private void Start()
    {
        can_change_shape = true;
    }

    public override void ConfigureNewShape(BoxCollider2D shape)
    {
        // Cancels a pending restart from an earlier walk so it can't start a second walk on the
        // new shape.
        CancelInvoke("UseSame");

        can_change_shape = false;

        current_shape = shape;

        // The corners are stored relative to this position, and MoveAround adds the shape's later
        // movement to them.
        position_on_configuration = current_shape.transform.position;

        points = new Vector3[cantidad_puntos];
        // The shape's corners, in order round its box.
        Vector3 half_x = current_shape.transform.right * current_shape.size.x * current_shape.transform.lossyScale.x / 2;
        Vector3 half_y = current_shape.transform.up * current_shape.size.y * current_shape.transform.lossyScale.y / 2;
        for (int i = 0; i < cantidad_puntos; i++)
            points[i] = position_on_configuration + (i < 2 ? -half_x : half_x) + (i == 1 || i == 2 ? half_y : -half_y);

        ExecuteMovingAround();
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// The walk ends only after the current move's wait, when the loop condition is checked again.
    /// </summary>
    public void StopMovingAround()
    {
        move_around = false;
    }

    private void ExecuteMovingAround()
    {
        move_around = true;
        StartCoroutine("MoveAround");
    }

    IEnumerator MoveAround()
    {
        int index = 0;
        // Chooses the walk direction at random; an ascending walk starts at corner 0, a descending
        // one at the last corner.
        bool creciente = Random.Range(0, 2) == 0 ? true : false;

        if (creciente)
        {
            index = 0;
        }
        else
        {
            index = points.Length - 1;
        }

        transform.position = points[index];

        while (move_around)
        {
            Vector3 current_offset = current_shape.transform.position - position_on_configuration;

            float duracion = Random.Range(1.5f, 3.0f);
            Vector3 nueva_pos = points[index] + current_offset;
            // The z is the shape's z plus one, and it is applied at once below so only x and y are
            // tweened.
            nueva_pos.z = current_shape.transform.position.z + 1;

            transform.position = new Vector3(transform.position.x, transform.position.y, nueva_pos.z);

            transform.DOMove(nueva_pos, duracion);
            yield return new WaitForSeconds(duracion);

            // Random.Range(0, 50) gives 0 to 49, so 11 of 50 values, or 22%, reverse the
            // direction.
            if (Random.Range(0, 50) <= 10)
                creciente = !creciente;

            if (creciente)
                index++;
            else
                index--;

            // Stepping past an end flips the direction and steps back onto the same corner.
            // Example: index 3 goes up to 4, then back to 3, so the next move holds at that corner
            // for one duration.
            if(index == points.Length || index == -1)
            {
                if(creciente)
                {
                    creciente = false;
                    index--;
                }
                else
                {
                    creciente = true;
                    index++;
                }

                // At each end there is a half chance the walk stops.
                if(Random.Range(0, 2) == 0)
                    StopMovingAround();
            }
        }

        can_change_shape = true;
        // can_change_shape is set first, so the restart below can run unless something claims a
        // new shape first.
        Invoke("UseSame", 2f);
    }

    /// <summary>
    /// Restarts the walk only if no new shape has been configured since and the old shape still
    /// exists.
    /// </summary>
    private void UseSame()
    {
        if (can_change_shape && current_shape)
        {
            can_change_shape = false;
            ExecuteMovingAround();

        }
    }
}
