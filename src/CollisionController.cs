using UnityEngine;

/// <summary>
/// Probe box that is resized and moved to test whether a shape fits at a target spot.
/// </summary>
public class CollisionController : MonoBehaviour
{
    public void UpdateShape(GameObject shape, Vector3 check_pos)
    {
        // Example: a 4x2 shape gives a 3x1.5 probe. On the moving axis the size becomes 0.75, and
        // the position follows the player.
        Vector3 nueva_scale = shape.transform.localScale*0.75f;
        // Only one axis is adjusted. If x differs, y is left alone even if it also differs.
        if (check_pos.x != shape.transform.position.x)
        {
            check_pos.x = Personaje.instance.transform.position.x;
            nueva_scale.x = 0.75f;
        }
        else if (check_pos.y != shape.transform.position.y)
        {
            check_pos.y = Personaje.instance.transform.position.y;
            nueva_scale.y = 0.75f;
        }
        transform.localScale = nueva_scale;
        transform.position = check_pos;
    }

    //Devuelve true si no hay ninguna forma en el espacio
    public bool CanFit()
    {
        // Layer mask 256 is bit 8, so only colliders on layer 8 block the fit, at zero rotation.
        Collider2D[] col = Physics2D.OverlapBoxAll(transform.position, transform.localScale,0, 256);
        if (col.Length > 0)
        {
            //Aqui verifica si sobre el espacio objetivo ademas de lo que ya hay tambien tiene una forma, para entonces
            //ordenarle que brille para que sepa que hay una forma ahi
            for (int a =0;a<col.Length;a++)
            {
                if (col[a].GetComponent<ShapeConColor>())
                {
                    col[a].GetComponent<ShapeConColor>().BlockedGlow();
                }
            }
            return false;
        }
        return true;
    }
}
