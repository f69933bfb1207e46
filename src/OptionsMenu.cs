using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The options screen's volume slider: shows the saved volume and applies every change at once.
/// Menu.AplicarOpciones saves it through ValoresGlobales.GuardarConfiguracionActual.
/// </summary>
public class OptionsMenu : MonoBehaviour
{
    public Slider volumeSlider;

    float volumen_aplicado = -1;

    void Start()
    {
        // ValoresGlobales ya cargó la configuración al cargarse la escena, antes de este Start
        volumeSlider.value = ValoresGlobales.instance.configuracion_actual.nuevo_volumen;
    }

    void Update()
    {
        if (volumeSlider.value != volumen_aplicado)
        {
            volumen_aplicado = volumeSlider.value;
            AudioController.instance.AplicarVolumen(volumen_aplicado);
        }
    }
}
