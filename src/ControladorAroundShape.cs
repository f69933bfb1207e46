/*
 * Singleton that collects the ActionAroundShape on each child in Start. Each Assign call has a 1
 * in 10 chance to hand the collider to the first child whose can_change_shape is set.
 */
using UnityEngine;

public class ControladorAroundShape : MonoBehaviour
{
    public static ControladorAroundShape instance;
    ActionAroundShape[] shapes;
    private void Awake()
    {
        if (instance)
        {
            if (instance!=this)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            instance=this;
        }
    }
    private void Start()
    {
        shapes = new ActionAroundShape[transform.childCount];
        for (int a = 0; a < transform.childCount; a++)
        {
            shapes[a] = transform.GetChild(a).GetComponent<ActionAroundShape>();
        }
    }

    public void Assign(BoxCollider2D collider)
    {
        // Calls made before Start has filled shapes are ignored.
        if (shapes != null)
        {
            // Integer Random.Range excludes its upper bound, so it returns 0 to 9 and only 0
            // passes: 10 percent.
            if (Random.Range(0, 10) == 0)
            {
                for (int a = 0; a < shapes.Length; a++)
                {
                    if (shapes[a].can_change_shape)
                    {
                        shapes[a].ConfigureNewShape(collider);
                        break;
                    }
                }
            }
        }
    }
}
