using UnityEngine;

/// <summary>
/// Copies its target's position and rotation, so the player's sensors move and turn with it.
/// </summary>
public class FollowObjectWithRotation : MonoBehaviour
{
    public Transform target;

    // Followed in every physics step too, because the player moves and reads its sensors there.
    void FixedUpdate()
    {
        Seguir();
    }

    void LateUpdate()
    {
        Seguir();
    }

    private void Seguir()
    {
        if (target)
        {
            transform.position = target.position;
            transform.rotation = target.rotation;
        }
    }
}
