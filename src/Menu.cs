/*
 * Runs the main menu scene: a full-screen overlay fades out, the menu labels fade in one by one,
 * and the buttons then move the player between the menu, save slots, confirmation dialog, options
 * and credits panels. Each panel switch fades one CanvasGroup out, and the tween's onComplete
 * calls the method that fades the next group in and selects its default button. current_state
 * records which dialog is open, so the shared positive and negative buttons know what to do.
 * Starting a game fades the overlay back in, fades the music out and loads the saved scene or the
 * next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Menu : MonoBehaviour
{
    // AUDIO "normal" \\
    AudioSource _source;
    /// <summary>
    /// submit_play plays only in CargarProximoNivel, when a game starts or continues; submit_option
    /// is the click for the other actions. Both play at volume 0.25.
    /// </summary>
    AudioClip submit_play, submit_option;



    // Der: en medio, yendose; izq: en medio, volviendo \\
    public Transform otra_camara;

    // On new game, on quit...
    enum state { on_menu, on_new_game, on_quit, on_options, on_credits }
    /// <summary>
    /// Starts as on_menu, the enum's first value. It changes when the new-game, quit, options or
    /// credits panel opens. It is not reset when the menu comes back, so it keeps the last panel's
    /// value until another panel opens.
    /// </summary>
    state current_state;

    Image fondo_opaco;
    /// <summary>
    /// Source of the overlay's alpha: Update copies it onto fondo_opaco every frame, so tweens
    /// animate this float rather than the Image. Any alpha written straight into fondo_opaco.color
    /// lasts one frame at most.
    /// </summary>
    float alpha;      


    [Space]
    [Space]

    public RectTransform creditos_scroll;
    public CanvasGroup grupo_menu;
    public CanvasGroup grupo_opciones;
    public CanvasGroup grupo_creditos;
    public CanvasGroup grupo_confirmar;
    public GameObject musica;
    public GameObject nueva_partida_boton;
    /// <summary>
    /// Set by OcultarMenu, so MostrarMenu can return the selection to the button that opened the
    /// panel.
    /// </summary>
    public GameObject ultimo_button;
    public GameObject default_confirmacion_button, default_creditos_button, default_opciones_button;
    public Text comenzar_option;

    public Text confirmacion_text;

    bool primera_partida;

    // No apretes nada mientras estas entrando todos los botones \\
    bool user_input_on;

    // Para que no pueda spamear los botones como un perro \\
    bool debe_soltar_arriba;
    bool debe_soltar_abajo;

    int max_option_index;
    int current_option_index;

    float amplitude;

    public GameObject event_system_local;

    public CanvasGroup grupo_slots;

    public Button cancelar_slots;
    public GameObject[] botones_slot1, botones_slot2, botones_slot3;
    public MenuSlotsController menu_slots;

    /// <summary>
    /// Seconds that every panel fade, in or out, takes.
    /// </summary>
    float duracion_fade = 0.25f;

    private void Awake()
    {
        // Destruye el objeto Interface que viene con la escena main_menu \\
        if (GameObject.Find("Interface"))
            Destroy(GameObject.Find("Interface"));

        event_system_local.SetActive(true);

        // Looked up by name, so the scene must hold an object called fondo_opaco with an Image
        // when this Awake runs.
        fondo_opaco = GameObject.Find("fondo_opaco").GetComponent<Image>();
        fondo_opaco.color = new Color(fondo_opaco.color.r, fondo_opaco.color.g, fondo_opaco.color.b, alpha);
        // With alpha at 1, the next Update makes the overlay fully opaque, which hides the scene
        // until Start fades it out.
        alpha = 1;

        _source = gameObject.AddComponent<AudioSource>();
        // AudioController.instance is read here, so it has to exist by the time this Awake runs.
        _source.outputAudioMixerGroup = AudioController.instance.master_mixer;

        submit_play = Resources.Load("Audio/Menu/Buttons/Click/start", typeof(AudioClip)) as AudioClip;
        submit_option = Resources.Load("Audio/Menu/Buttons/Click/normal", typeof(AudioClip)) as AudioClip;
    }


    // Update is called once per frame
    void Update()
    {
        fondo_opaco.color = new Color(fondo_opaco.color.r, fondo_opaco.color.g, fondo_opaco.color.b, alpha);
    }

    IEnumerator Start()
    {
        Camera.main.transform.rotation = Quaternion.identity;
        Camera.main.backgroundColor = new Color(0.9f, 0.9f, 0.9f, 1f);

        yield return new WaitForSeconds(1f);

        DOTween.Kill(alpha);
        // The 2.5-second fade runs while the following five-second wait counts. The labels
        // therefore begin six seconds after Start, about 2.5 seconds after the overlay is clear.
        DOTween.To(() => alpha, x => alpha = x, 0f, 2.5f);

        yield return new WaitForSeconds(5f);

        // Each child of Menu is treated as a button whose first child holds its Text. Labels start
        // 0.15 s apart, so with five children the last one starts 0.6 s after the first.
        for(int i = 0; i < GameObject.Find("Menu").transform.childCount; i++)
        {
            GameObject.Find("Menu").transform.GetChild(i).GetChild(0).GetComponent<Text>().DOFade(1f, 1f);
            yield return new WaitForSeconds(0.15f);
        }

        // Buttons are made interactable only here, after every label has started its fade.
        for (int a = 0; a < GameObject.Find("Menu").transform.childCount; a++)
        {          
            GameObject.Find("Menu").transform.GetChild(a).GetComponent<Button>().interactable = true;
        }

        // Des-selecciona el boton del new game \\      
        FindObjectOfType<EventSystem>().SetSelectedGameObject(null);
    }

    /// <summary>
    /// Opens the confirmation for a new game over a slot that already holds data, fading the slots
    /// out and the dialog in. OcultarConfirmacion later decides where control returns.
    /// </summary>
    public void MostrarNewGame()
    {

        EventSystem.current.SetSelectedGameObject(null);

        current_state = state.on_new_game;
        // Localized strings are indexed by ValoresGlobales' current language value.
        confirmacion_text.text = LocalizedText.instance.confirm_new_game[ValoresGlobales.instance.idioma_actual];

        grupo_slots.interactable = false;
        grupo_slots.DOFade(0f, duracion_fade);

        grupo_confirmar.interactable = true;
        grupo_confirmar.DOFade(1f, duracion_fade);


        // ExecuteEvents skips disabled behaviours, so while ButtonSound is off it gets no event
        // from this code-driven selection. Turning it back on lets later selections by the player
        // reach it. The same pattern repeats wherever a default button is selected.
        default_confirmacion_button.GetComponent<ButtonSound>().enabled = false;
        EventSystem.current.SetSelectedGameObject(default_confirmacion_button);
        default_confirmacion_button.GetComponent<ButtonSound>().enabled = true;
    }


    public void MostrarQuit()
    {
        current_state = state.on_quit;
        confirmacion_text.text = LocalizedText.instance.confirm_quit[ValoresGlobales.instance.idioma_actual];

        grupo_confirmar.interactable = true;
        grupo_confirmar.DOFade(1f, duracion_fade);

        default_confirmacion_button.GetComponent<ButtonSound>().enabled = false;
        EventSystem.current.SetSelectedGameObject(default_confirmacion_button);
        default_confirmacion_button.GetComponent<ButtonSound>().enabled = true;
    }

    /// <summary>
    /// A negative answer fades the dialog and then returns to the slots (new game) or to the menu
    /// (quit). A positive one only fades it, because BotonPositivo does the follow-up. In any other
    /// state only interactable is switched off.
    /// </summary>
    public void OcultarConfirmacion(bool positive_response)
    {
        grupo_confirmar.interactable = false;

        switch (current_state)
        {
            case state.on_new_game:
                if (!positive_response)
                {
                    grupo_confirmar.DOFade(0f, duracion_fade)
                    .onComplete = MostrarSlots;


                }
                else
                {
                    grupo_confirmar.DOFade(0f, duracion_fade);
                }

                break;


            case state.on_quit:
                if (!positive_response)
                {
                    grupo_confirmar.DOFade(0f, duracion_fade).onComplete = MostrarMenu;


                }
                else
                {
                    grupo_confirmar.DOFade(0f, duracion_fade);


                }


                break;
        }
    }

    /// <summary>
    /// In on_new_game it starts from scratch through CargarProximoNivel(true); in on_quit it exits;
    /// in on_options it saves the settings. In on_credits and on_menu it does nothing.
    /// </summary>
    public void BotonPositivo()
    {
        switch (current_state)
        {
            case state.on_new_game:
                OcultarConfirmacion(true);
                CargarProximoNivel(true);
                break;
            case state.on_quit:
                // Application.Quit does nothing in the Editor, so there the dialog stays on
                // screen.
                Application.Quit();
                break;
            case state.on_options:
                _source.PlayOneShot(submit_option, 0.25f);
                AplicarOpciones();
                break;

        }
    }

    public void BotonNegativo()
    {
        // The click plays in every state, including on_menu, where no branch runs.
        _source.PlayOneShot(submit_option, 0.25f);
        switch (current_state)
        {
            case state.on_new_game:
                OcultarConfirmacion(false);
                break;
            case state.on_quit:
                OcultarConfirmacion(false);
                break;
            case state.on_options:
                OcultarOpciones();
                break;
            case state.on_credits:
                OcultarCreditos();
                break;

        }
    }

    public void MostrarMenu()
    {
        grupo_menu.interactable = true;
        grupo_menu.DOFade(1f, duracion_fade);

        ultimo_button.GetComponent<ButtonSound>().enabled = false;
        EventSystem.current.SetSelectedGameObject(ultimo_button);
        ultimo_button.GetComponent<ButtonSound>().enabled = true;
    }

    // Oculta el menu y llama a mostrar las opciones
    public void OcultarMenu(int destino)
    {
        // Stored before the group is disabled, so MostrarMenu can select it again.
        ultimo_button = EventSystem.current.currentSelectedGameObject;

        grupo_menu.interactable = false;

        // 0 and 1 open the slots, 2 options, 3 credits and 4 the quit dialog. Any other value
        // leaves the menu non-interactable and shows nothing else.
        switch (destino)
        {
            // Case 0 has no body, so it falls through to case 1.
            case 0:

            case 1:
                // AUDIO "submit"
                _source.PlayOneShot(submit_option, 0.25f);
                grupo_menu.DOFade(0f, duracion_fade).onComplete = MostrarSlots;
                break;

            case 2:
                // AUDIO "submit"
                _source.PlayOneShot(submit_option, 0.25f);

                grupo_menu.DOFade(0f, duracion_fade).onComplete = MostrarOpciones;
                break;

            case 3:
                // AUDIO "submit"
                _source.PlayOneShot(submit_option, 0.25f);

                grupo_menu.DOFade(0f, duracion_fade).onComplete = MostrarCreditos;

                break;

            case 4:
                // AUDIO "submit"
                _source.PlayOneShot(submit_option, 0.25f);

                grupo_menu.DOFade(0f, duracion_fade).onComplete = MostrarQuit;
                break;
        }
    }

    public void MostrarCreditos()
    {
        RestartCreditos();
        current_state = state.on_credits;
        grupo_creditos.interactable = true;
        grupo_creditos.DOFade(1f, duracion_fade);

        default_creditos_button.GetComponent<ButtonSound>().enabled = false;
        EventSystem.current.SetSelectedGameObject(default_creditos_button);
        default_creditos_button.GetComponent<ButtonSound>().enabled = true;
    }

    /// <summary>
    /// Puts the credits at y -2300 and scrolls them to 2300 over 30 seconds, a linear 4600/30 ≈ 153
    /// units per second. onComplete calls this method again, so the roll repeats until
    /// OcultarCreditos kills the tween.
    /// </summary>
    void RestartCreditos()
    {
        // Killing the old tween first stops two scrolls from stacking when the credits open again.
        creditos_scroll.DOKill();
        creditos_scroll.localPosition = new Vector2(0f, -2300f);

        creditos_scroll.DOLocalMoveY(2300f, 30f).SetEase(Ease.Linear).onComplete = RestartCreditos;
    }

    public void OcultarCreditos()
    {
        // Stops the looping scroll and rewinds it, so the next opening starts from the bottom.
        creditos_scroll.DOKill();
        creditos_scroll.localPosition = new Vector2(0f, -2300f);

        grupo_creditos.interactable = false;
        grupo_creditos.DOFade(0f, duracion_fade).onComplete = MostrarMenu;
    }

    public void AplicarOpciones()
    {
        // Only this path saves the settings; OcultarOpciones goes back to the menu without saving.
        ValoresGlobales.instance.GuardarConfiguracionActual();

        grupo_opciones.interactable = false;
        grupo_opciones.DOFade(0f, duracion_fade).onComplete = MostrarMenu;
    }

    public void MostrarOpciones()
    {
        current_state = state.on_options;
        grupo_opciones.interactable = true;
        grupo_opciones.DOFade(1f, duracion_fade);
        default_opciones_button.GetComponent<ButtonSound>().enabled = false;
        EventSystem.current.SetSelectedGameObject(default_opciones_button);
        default_opciones_button.GetComponent<ButtonSound>().enabled = true;
    }

    public void OcultarOpciones()
    {
        grupo_opciones.interactable = false;
        grupo_opciones.DOFade(0f, duracion_fade).onComplete = MostrarMenu;
    }

    /// <summary>
    /// With desde_principio true it asks ValoresGlobales to delete data for a fresh game; with
    /// false it loads the saved game. ChangeStateCoroutine then picks the transition from
    /// last_saved_level.
    /// </summary>
    public void CargarProximoNivel(bool desde_principio)
    {
        // AUDIO "main"
        _source.PlayOneShot(submit_play, 0.25f);

        grupo_slots.interactable = false;
        grupo_slots.DOFade(0f, duracion_fade);


        //Si quiere empezar de nuevo 
        if (desde_principio)
        {
            // metodo DeleteData usado para reset de save manual
            ValoresGlobales.instance.DeleteData(true);
        }
        //Si quiere continuar 
        else
        {
            ValoresGlobales.instance.Load();
        }

        // This five-second rise lasts longer than the three seconds before the scene loads, so the
        // load cuts it off.
        otra_camara.DOMoveY(25, 5f);

        // Started by name, so renaming the coroutine means changing this string too.
        StartCoroutine("ChangeStateCoroutine");
    }


    /// <summary>
    /// Saved level 1 gives limbo, fading to white if global_estado[0] is 1 and to black otherwise.
    /// Any higher level gives the overworld with a white fade. No save (0 or less) gives limbo with
    /// black. For example, last_saved_level 3 picks the overworld and white.
    /// </summary>
    IEnumerator ChangeStateCoroutine()
    {
        float duracion_camara_move = 3f;


        if (ValoresGlobales.instance.last_saved_level > 0)
        {
            if (ValoresGlobales.instance.last_saved_level == 1)
            {
                ValoresGlobales.instance.current_scene_type = Initializer.type.limbo;

                //check is the player just came from the first limb
                if (ValoresGlobales.instance.global_estado.Length > 0 && ValoresGlobales.instance.global_estado[0] == 1)
                {

                    // Only the RGB of this colour survives, because Update replaces the alpha with
                    // alpha each frame. The tween then raises alpha from its current value to 1
                    // over three seconds.
                    fondo_opaco.color = new Color(1f, 1f, 1f, 0f);
                    DOTween.Kill(alpha);
                    DOTween.To(() => alpha, x => alpha = x, 1f, duracion_camara_move);
                    //this is the flash effect for the overworld
                }
                else
                {
                    fondo_opaco.color = new Color(0f, 0f, 0f, 0f);
                    DOTween.Kill(alpha);
                    DOTween.To(() => alpha, x => alpha = x, 1f, duracion_camara_move);
                }
            }
            else
            {
                ValoresGlobales.instance.current_scene_type = Initializer.type.overworld;

                fondo_opaco.color = new Color(1f, 1f, 1f, 0f);
                DOTween.Kill(alpha);
                DOTween.To(() => alpha, x => alpha = x, 1f, duracion_camara_move);

            }

        }
        else
        {
            ValoresGlobales.instance.current_scene_type = Initializer.type.limbo;
            fondo_opaco.color = new Color(0f, 0f, 0f, 0f);
            DOTween.Kill(alpha);
            DOTween.To(() => alpha, x => alpha = x, 1f, duracion_camara_move);
        }

        //when you continue, it fades the main menu music out
        AudioController.instance.FadeOutMain(duracion_camara_move);

        // The music fade, the overlay fade and this wait all use duracion_camara_move, so the
        // scene loads as both fades finish.
        yield return new WaitForSeconds(duracion_camara_move);

        LoadNextLevel();
    }

    private void LoadNextLevel()
    {
        event_system_local.SetActive(false);

        if (ValoresGlobales.instance)
        {
            ValoresGlobales.instance.coming_from_menu = true;

            if (ValoresGlobales.instance.last_saved_level > 0)
            {
                // last_saved_level is used directly as a build index. With no save, the scene
                // after the current one in build order loads, for example index 1 when the menu is
                // index 0.
                SceneManager.LoadScene(ValoresGlobales.instance.last_saved_level);
            }
            else
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }
        }
        else
        {
            Debug.LogError("No hay un ValoresGlobales en la escena");
        }
    }

    /// <summary>
    /// Clears the selection before the slots fade out, so no slot button stays selected while
    /// MostrarMenu is pending.
    /// </summary>
    public void OcultarSlotsLuegoMostrarMenu()
    {
        _source.PlayOneShot(submit_option, 0.25f);

        EventSystem.current.SetSelectedGameObject(null);

        grupo_slots.DOFade(0f, duracion_fade).onComplete = MostrarMenu;

        grupo_slots.interactable = false;
    }

    /// <summary>
    /// Reads the last used slot from PlayerPrefs "LastSaveSlot", which is 0 when never set. It
    /// selects that slot's first button if it is active in the hierarchy, and the second one
    /// otherwise. Values other than 0 to 2 select nothing.
    /// </summary>
    void MostrarSlots()
    {
        menu_slots.ActualizarIdioma();
        grupo_slots.DOFade(1f, duracion_fade);
        grupo_slots.interactable = true;

        int last_selected = PlayerPrefs.GetInt("LastSaveSlot");
        if(last_selected == 0) 
        {
            if(botones_slot1[0].activeInHierarchy)
            {
                botones_slot1[0].GetComponent<ButtonSound>().enabled = false;
                EventSystem.current.SetSelectedGameObject(botones_slot1[0]);
                botones_slot1[0].GetComponent<ButtonSound>().enabled = true;
            }
            else
            {
                botones_slot1[1].GetComponent<ButtonSound>().enabled = false;
                EventSystem.current.SetSelectedGameObject(botones_slot1[1]);
                botones_slot1[1].GetComponent<ButtonSound>().enabled = true;
            }
        }
        else if(last_selected == 1)
        {
            if (botones_slot2[0].activeInHierarchy)
            {
                botones_slot2[0].GetComponent<ButtonSound>().enabled = false;
                EventSystem.current.SetSelectedGameObject(botones_slot2[0]);
                botones_slot2[0].GetComponent<ButtonSound>().enabled = true;
            }
            else
            {
                botones_slot2[1].GetComponent<ButtonSound>().enabled = false;
                EventSystem.current.SetSelectedGameObject(botones_slot2[1]);
                botones_slot2[1].GetComponent<ButtonSound>().enabled = true;
            }
        }
        else if (last_selected == 2)
        {
            if (botones_slot3[0].activeInHierarchy)
            {
                botones_slot3[0].GetComponent<ButtonSound>().enabled = false;
                EventSystem.current.SetSelectedGameObject(botones_slot3[0]);
                botones_slot3[0].GetComponent<ButtonSound>().enabled = true;
            }
            else
            {
                botones_slot3[1].GetComponent<ButtonSound>().enabled = false;
                EventSystem.current.SetSelectedGameObject(botones_slot3[1]);
                botones_slot3[1].GetComponent<ButtonSound>().enabled = true;
            }
        }
    }

}
