using UnityEngine;

/// <summary>
/// On a door: while enabled, the camera turns to the door when the player comes near and back to
/// the player when it walks away.
/// </summary>
public class FocusController : MonoBehaviour
{
    //la puerta lo habilita cuando queda abierta
    public bool habilitado;

    //distancia a la que la puerta atrae la cámara
    private float distancia_foco = 3f;

    bool enfocando;

    void Update()
    {
        if (!Personaje.instance || !CameraController.instance)
        {
            return;
        }
        bool cerca = Vector2.Distance(Personaje.instance.transform.position, transform.position) < distancia_foco;
        bool enfocar = habilitado && cerca;
        // The camera is only told when the state changes, so other scripts can move it freely in
        // between.
        if (enfocar && !enfocando)
        {
            enfocando = true;
            CameraController.instance.ChangeTarget(transform, false);
        }
        else if (!enfocar && enfocando)
        {
            enfocando = false;
            CameraController.instance.ChangeTarget(Personaje.instance.transform, false);
        }
    }
}
