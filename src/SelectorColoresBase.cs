using UnityEngine;

/// <summary>
/// Parent of the coloured blocks: hands out the colours of the current palette (one of
/// ValoresGlobales.paleta0..5, picked by door id) and holds the shared scale and grayscale values.
/// </summary>
public class SelectorColoresBase : MonoBehaviour
{
    public static SelectorColoresBase instance;

    // Distancia al centro de la pantalla (en fracción del viewport, por 2.5) hasta la que se ven los bloques
    public float scale_reference = 0.2f;
    // 0 a color, 1 en gris
    public float grayscale_value = 0;

    Color[] paleta_actual;
    //Cada ChangeColor corre los colores de la paleta un lugar
    int desplazamiento;

    void Awake()
    {
        if (instance && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Door ids 0 to 5 pick paleta0 to paleta5; any other id gives paleta0. The blocks take new
    /// colours from it at once.
    /// </summary>
    public void CambiarPaleta(int id)
    {
        switch (id)
        {
            case 1:
                paleta_actual = ValoresGlobales.instance.paleta1;
                break;
            case 2:
                paleta_actual = ValoresGlobales.instance.paleta2;
                break;
            case 3:
                paleta_actual = ValoresGlobales.instance.paleta3;
                break;
            case 4:
                paleta_actual = ValoresGlobales.instance.paleta4;
                break;
            case 5:
                paleta_actual = ValoresGlobales.instance.paleta5;
                break;
            default:
                paleta_actual = ValoresGlobales.instance.paleta0;
                break;
        }
        Recolorear();
    }

    //Al tomar un nodo los bloques cambian de color
    public void ChangeColor()
    {
        desplazamiento++;
        Recolorear();
    }

    void Recolorear()
    {
        foreach (ShapeConColor shape in FindObjectsOfType<ShapeConColor>())
        {
            shape.SeleccionarColor();
        }
    }

    public void ErrorSfx()
    {
        AudioController.instance.PlayOneShot(AudioController.instance.error);
    }

    //Los ids van de 0 a 9, se repite la paleta si tiene menos colores
    public Color GetColorById(int id)
    {
        if (paleta_actual == null)
        {
            paleta_actual = ValoresGlobales.instance.paleta0;
        }
        if (paleta_actual == null || paleta_actual.Length == 0)
        {
            return Color.white;
        }
        return paleta_actual[(id + desplazamiento) % paleta_actual.Length];
    }
}
