using UnityEngine;

/// <summary>
/// A rotation point (RotPoint + i) with the pieces that keep their offset to it; after the point
/// is moved, SetOffsets puts them back at that offset.
/// </summary>
public class ObjetosQueRotan : MonoBehaviour
{
    public Transform[] piezas;

    Vector3[] offsets;

    void Awake()
    {
        // The offsets are the ones the pieces have in the scene.
        offsets = new Vector3[piezas.Length];
        for (int i = 0; i < piezas.Length; i++)
        {
            if (piezas[i])
            {
                offsets[i] = piezas[i].position - transform.position;
            }
        }
    }

    public void SetOffsets()
    {
        for (int i = 0; i < piezas.Length; i++)
        {
            if (piezas[i])
            {
                Vector3 posicion = transform.position + offsets[i];
                //cada pieza conserva su profundidad
                posicion.z = piezas[i].position.z;
                piezas[i].position = posicion;
            }
        }
    }
}
