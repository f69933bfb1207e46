/*
 * Holds a set of MoveOnCompletedZone elements. SetThis calls SetElement on each. OpenThis walks
 * the camera to each element in turn and moves it, then plays a completed-zone clip and hands the
 * camera back to following.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CondicionEspecialZona : MonoBehaviour
{
    public MoveOnCompletedZone[] elementos;

    /// <summary>
    /// True for the whole run of OpenThisCoroutine and cleared only at its end.
    /// </summary>
    public bool opening_this;
    public void SetThis()
    {
        foreach (MoveOnCompletedZone a in elementos)
        {
            a.SetElement();
        }
    }

    public void OpenThis()
    {
        StartCoroutine("OpenThisCoroutine");
    }

    IEnumerator OpenThisCoroutine()
    {
        opening_this = true;
        foreach (MoveOnCompletedZone elemento in elementos)
        {
            Vector3 new_position = elemento.transform.position;

            float factor = 10f;
            // Camera travel time grows with distance: an element 20 units from the camera gives 20
            // / 10 = 2 seconds, and the element waits that long before it moves.
            float tiempo_espera = Vector2.Distance(Controlador.instance.main_camera.transform.position, new_position) / factor;
            CameraController.instance.ChangePosition(new_position, tiempo_espera, false);
            yield return new WaitForSeconds(tiempo_espera);
            tiempo_espera = 0.5f;
            elemento.Move(tiempo_espera);
            yield return new WaitForSeconds(tiempo_espera);
        }
        yield return new WaitForSeconds(0.5f);
        AudioController.instance.PlayRandomCompletedZoneClip();
        yield return new WaitForSeconds(0.5f);
        CameraController.instance.ResumeFollow();
        opening_this = false;
    }
}
