using UnityEngine;

/// <summary>
/// Base of the objects ControladorAroundShape hands a block's collider to, so they act around its
/// shape while they are free.
/// </summary>
public abstract class ActionAroundShape : MonoBehaviour
{
    //si está libre para tomar una forma nueva
    [HideInInspector]
    public bool can_change_shape;

    public abstract void ConfigureNewShape(BoxCollider2D shape);
}
