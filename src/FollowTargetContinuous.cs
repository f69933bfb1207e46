using UnityEngine;

/// <summary>
/// Follows its target smoothly, keeping the offset it had when it started following.
/// </summary>
public class FollowTargetContinuous : MonoBehaviour
{
    public Transform target;

    //qué tan rápido alcanza al objetivo
    private float velocidad = 5f;

    Transform objetivo_actual;
    Vector3 offset;

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        // A new target takes the current distance to it as the offset to keep.
        if (target != objetivo_actual)
        {
            objetivo_actual = target;
            offset = transform.position - target.position;
        }
        transform.position = Vector3.Lerp(transform.position, target.position + offset, Time.deltaTime * velocidad);
    }
}
