/*
 * Finds the tutorial and menu UI pieces under the "Tutorial" and "Menu" children by their
 * components and names. On every scene load it recolors them: black backgrounds and white
 * rectangles in limbo scenes, white backgrounds and black rectangles in other scenes, and no
 * change in start scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlColoresInterface : MonoBehaviour
{
    Image rectangulo_tuto;
    Image back_tuto;
    
    Text texto_tuto;

    Image rectangulo1_menu;
    Image rectangulo2_menu;
    Image back_menu;

    Text option1_menu;
    Text option2_menu;

    private void Awake()
    {
        Transform tuto = transform.Find("Tutorial");

        // Children are told apart by component. A child with an Image is the background if it is
        // named "Back" and the rectangle otherwise. A child without one is taken as the text. If
        // several children fit the same role, the last one found is kept.
        for (int a = 0; a < tuto.childCount; a++)
        {
            //la idea es que ningun textbox posea imagen en el mismo objeto, de aquella forma el verificador no falla
            if (tuto.GetChild(a).GetComponent<Image>())
            {
                if (tuto.GetChild(a).name == "Back")
                {
                    back_tuto = tuto.GetChild(a).GetComponent<Image>();
                   
                }
                else
                {
                    rectangulo_tuto = tuto.GetChild(a).GetComponent<Image>();
                }
            }
            else
            {
                texto_tuto = tuto.GetChild(a).GetComponent<Text>();
            }
        }

        Transform menu = transform.Find("Menu");

        // In the menu, Image children other than "Back" are ignored. A child without an Image is
        // an option: "Return" becomes option 1 and any other becomes option 2, each with its first
        // child's Image as its rectangle.
        for (int a = 0; a < menu.childCount; a++)
        {
            //la idea es que ningun textbox posea imagen en el mismo objeto, de aquella forma el verificador no falla
            if (menu.GetChild(a).GetComponent<Image>())
            {
                if (menu.GetChild(a).name == "Back")
                {
                    back_menu = menu.GetChild(a).GetComponent<Image>();

                }
            }
            else
            {
                if (menu.GetChild(a).name == "Return")
                {
                    option1_menu = menu.GetChild(a).GetComponent<Text>();
                    rectangulo1_menu = menu.GetChild(a).GetChild(0).GetComponent<Image>();
                    
                }
                else
                {
                    option2_menu = menu.GetChild(a).GetComponent<Text>();
                    rectangulo2_menu = menu.GetChild(a).GetChild(0).GetComponent<Image>();
                }
            }
        }


        // Subscribed here and removed in OnDestroy, so a destroyed object is not called on later
        // scene loads.
        SceneManager.sceneLoaded += CheckColores;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= CheckColores;
    }

    void CheckColores(Scene scene, LoadSceneMode mode)
    {
        if (ValoresGlobales.instance.current_scene_type != Initializer.type.start)
        {
            // Texts and backgrounds are set with alpha 0, so they start fully transparent, while
            // the rectangles get full-alpha colors.
            Color white_color = Color.white;
            white_color.a = 0;

            Color black_color = Color.black;
            black_color.a = 0;
            if (ValoresGlobales.instance.current_scene_type == Initializer.type.limbo)
            {
                back_tuto.color = black_color;
                texto_tuto.color = white_color;
                rectangulo_tuto.color = Color.white;


                back_menu.color = black_color;

                option1_menu.color = white_color;
                rectangulo1_menu.color = Color.white;

                option2_menu.color = white_color;
                rectangulo2_menu.color = Color.white;
            }
            else
            {
                back_tuto.color = white_color;
                texto_tuto.color = black_color;
                rectangulo_tuto.color = Color.black;


                back_menu.color = white_color;

                option1_menu.color = black_color;
                rectangulo1_menu.color = Color.black;

                option2_menu.color = black_color;
                rectangulo2_menu.color = Color.black;
            }
        }
    }
}
