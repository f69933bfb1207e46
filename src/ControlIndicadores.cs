/*
 * Keeps three indicator sprites on the player every frame, placed above it, below it and at its
 * center, and turns the upper and lower ones to match vertical or horizontal movement. A Show call
 * fades an indicator in, tinted with the current background color when it is for jumping and
 * magenta otherwise. If the indicator is already showing and the purpose changes, the color is
 * tweened instead. Hide calls fade it out. The upper one hides itself 0.25 s after its last Show
 * call, so it stays up only while it keeps being shown.
 */
using UnityEngine;
using DG.Tweening;

//Se anade este script para controlar la aparicion de los indicadores
public class ControlIndicadores : MonoBehaviour
{
    SpriteRenderer indicador_superior;
    SpriteRenderer indicador_inferior;
    SpriteRenderer indicador_action;

    public static ControlIndicadores instance;

    //Usados para saber si puede ocultar el indicador
    bool superior_en_uso;
    bool inferior_en_uso;
    bool action_en_uso;

    bool superior_para_saltar;
    bool inferior_para_saltar;

    private void Awake()
    {
        // The first instance is kept; any later copy destroys its own GameObject.
        if (instance)
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            instance =this;
        }
    }

    public void MostrarIndicadorSuperior(bool es_para_saltar)
    {
        // Each call restarts the timer, so the upper indicator fades 0.25 s after callers stop
        // asking. The lower indicator has no such timer and stays until OcultarIndicadorInferior
        // is called.
        CancelInvoke("OcultarIndicadorSuperior");
        Invoke("OcultarIndicadorSuperior", 0.25f);
        if (!superior_en_uso)
        {
            superior_para_saltar = es_para_saltar;
            superior_en_uso = true;
            Color color_inicial;

            if (es_para_saltar)
            {
                color_inicial = Controlador.instance.current_background_color;
            }
            else
            {
                color_inicial = Color.magenta;
            }

            // Starting from the target color with alpha 0 lets DOFade animate only opacity. DOKill
            // first stops a fade-out still running from an earlier hide, so it cannot undo the new
            // fade-in.
            color_inicial.a = 0;
            indicador_superior.DOKill();
            indicador_superior.color = color_inicial;
            indicador_superior.DOFade(1, 0.25f);
        }
        else if (superior_para_saltar != es_para_saltar)
        {
            // Reached only while the indicator is visible and the purpose has flipped, so it is
            // recolored without restarting the fade.
            superior_para_saltar = es_para_saltar;
            if (es_para_saltar)
            {
                indicador_superior.DOColor(Controlador.instance.current_background_color,0.25f);
            }
            else
            {
                indicador_superior.DOColor(Color.magenta, 0.25f);
            }
            
        }

        
    }



    public void OcultarIndicadorSuperior()
    {
        superior_en_uso = false;
        indicador_superior.DOFade(0, 0.25f);
    }

    public void MostrarIndicadorInferior(bool es_para_saltar)
    {
        if (!inferior_en_uso)
        {
            inferior_para_saltar = es_para_saltar;
            inferior_en_uso = true;
            Color color_inicial;

            if (es_para_saltar)
            {
                color_inicial=Controlador.instance.current_background_color;
            }
            else
            {
                color_inicial = Color.magenta;
            }
            
            color_inicial.a = 0;
            indicador_inferior.DOKill();
            indicador_inferior.color = color_inicial;
            indicador_inferior.DOFade(1, 0.25f);
        }
        else if (inferior_para_saltar != es_para_saltar)
        {
            inferior_para_saltar = es_para_saltar;
            if (es_para_saltar)
            {
                indicador_inferior.DOColor(Controlador.instance.current_background_color, 0.25f);
            }
            else
            {
                indicador_inferior.DOColor(Color.magenta, 0.25f);
            }

        }
    }

    public void OcultarIndicadorInferior()
    {
        inferior_en_uso = false;
        indicador_inferior.DOFade(0, 0.25f);
    }
    // Start is called before the first frame update
    void Start()
    {
        // The renderers are assigned here in Start, so Show and Hide need Start to have run first.
        indicador_superior = transform.Find("indicador_superior").GetComponent<SpriteRenderer>();
        indicador_inferior = transform.Find("indicador_inferior").GetComponent<SpriteRenderer>();
        indicador_action = transform.Find("indicador_action").GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Personaje.instance)
        {
            indicador_action.transform.position = Personaje.instance.transform.position;
            
            // Offsets use the player's own up vector, so the indicators stay 0.9 units above and
            // below it whatever its rotation.
            indicador_inferior.transform.position = Personaje.instance.transform.position-Personaje.instance.transform.up*0.9f;
            
            indicador_superior.transform.position = Personaje.instance.transform.position + Personaje.instance.transform.up * 0.9f;

            if (Personaje.instance.tipo_actual == Personaje.tipo_movimiento.vertical)
            {
                // Vertical mode uses 0 and 180 degrees; any other mode uses 90 and 270, turning
                // both a quarter turn.
                indicador_superior.transform.localRotation = Quaternion.Euler(0,0,0);
                indicador_inferior.transform.localRotation = Quaternion.Euler(0, 0, 180);
            }
            else
            {
                indicador_superior.transform.localRotation = Quaternion.Euler(0, 0, 90);
                indicador_inferior.transform.localRotation = Quaternion.Euler(0, 0, 270);
            }
        }

        
    }
}
