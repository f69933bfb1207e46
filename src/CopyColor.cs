using UnityEngine;
using System.Collections;

/// <summary>
/// Takes the colour of the block above it in the hierarchy, which sends it on every frame once
/// this object is in its copy_color_objects list.
/// </summary>
public class CopyColor : MonoBehaviour
{
    SpriteRenderer _renderer;
    ShapeConColor bloque;

    IEnumerator Start()
    {
        _renderer = GetComponent<SpriteRenderer>();

        //el bloque es el primer ShapeConColor hacia arriba
        Transform padre = transform.parent;
        while (padre && !padre.GetComponent<ShapeConColor>())
        {
            padre = padre.parent;
        }
        if (!padre)
        {
            yield break;
        }
        bloque = padre.GetComponent<ShapeConColor>();

        // The block creates its list in its own Start, which may run after this one.
        while (bloque && bloque.copy_color_objects == null)
        {
            yield return null;
        }
        if (bloque && !bloque.copy_color_objects.Contains(this))
        {
            bloque.copy_color_objects.Add(this);
        }
    }

    void OnDestroy()
    {
        if (bloque && bloque.copy_color_objects != null)
        {
            bloque.copy_color_objects.Remove(this);
        }
    }

    public void SetColor(Color c)
    {
        if (_renderer)
        {
            _renderer.color = c;
        }
        else if (GetComponent<Renderer>())
        {
            GetComponent<Renderer>().material.color = c;
        }
    }
}
