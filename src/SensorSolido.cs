using UnityEngine;

/// <summary>
/// One of the player's sensors: tells whether its box touches a solid (layer 8).
/// </summary>
public class SensorSolido : MonoBehaviour
{
    BoxCollider2D _box;

    void Awake()
    {
        _box = GetComponent<BoxCollider2D>();
    }

    public bool EstaTocando()
    {
        // The box is the collider's size times the local scale, or the scale alone without a
        // collider; it turns with the sensor.
        Vector2 tamanio = new Vector2(transform.localScale.x, transform.localScale.y);
        if (_box)
        {
            tamanio = new Vector2(_box.size.x * transform.localScale.x, _box.size.y * transform.localScale.y);
        }
        return Physics2D.OverlapBox(transform.position, tamanio, transform.eulerAngles.z, 1 << 8);
    }
}
