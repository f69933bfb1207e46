using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets a Text component's string from LocalizedText, using this GameObject's name as the field
/// name to look up.
/// </summary>
public class LocalizeThis : MonoBehaviour
{
    Text texto;

    void Start()
    {
        // Requires a Text component on the same GameObject.
        texto = GetComponent<Text>();
        Actualizar();
    }

    /// <summary>
    /// Public so a language change can re-apply text without reloading the scene.
    /// </summary>
    public void Actualizar()
    {
        // The GameObject name must exactly match a public string[] field on LocalizedText;
        // otherwise GetField returns null and this throws.
        string[] info = (string[])LocalizedText.instance.GetType().GetField(gameObject.name).GetValue(LocalizedText.instance);
        texto.text = info[ValoresGlobales.instance.idioma_actual];

        //Autoscale, si tiene un padre de tipo línea, le paso el tamaño del texto en caracteres
        if((transform.parent != null) && (transform.parent.GetComponent<AutoScaleButtonLine>() != null))
        {
            string[] palabras = texto.text.Split(' ');
            // Counts characters excluding spaces: "NEW GAME" has length 8 and one space, giving 7.
            int total = texto.text.Length - (palabras.Length - 1);
            transform.parent.GetComponent<AutoScaleButtonLine>().ActualizarLinea(total);
        }
    }
}
