using UnityEngine;

/// <summary>
/// The underline of a menu button (parent of its text): its width follows the number of
/// characters of the text.
/// </summary>
public class AutoScaleButtonLine : MonoBehaviour
{
    public float ancho_por_caracter = 20f;
    public float margen = 20f;

    public void ActualizarLinea(int caracteres)
    {
        RectTransform linea = GetComponent<RectTransform>();
        linea.sizeDelta = new Vector2(caracteres * ancho_por_caracter + margen, linea.sizeDelta.y);
    }
}
