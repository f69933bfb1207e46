// Host program (stands in for the engine's player): scene 0 `Main` — intro logo, main menu and its screens, the persistent objects.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Scenes
{
    static readonly Color clear_white = new Color(1f, 1f, 1f, 0f);

    /// <summary>Scene 0: the intro logo plays, the cover fades, then the menu options fade in.</summary>
    static void MainScene()
    {
        Persistent();
        SceneType(global::Initializer.type.menu);
        MainCamera(new Vector3(0f, 0f, -10f), 5f, new Color(0.9f, 0.9f, 0.9f, 1f));

        Transform canvas = Ui("Canvas", null, Vector2.zero, new Vector2(1920f, 1080f)).transform;
        Transform otra_camara = LogoIntro(canvas);

        Menu menu = Obj("MenuController").AddComponent<Menu>();
        menu.otra_camara = otra_camara;
        menu.event_system_local = Obj("EventSystem").AddComponent<EventSystem>().gameObject;
        MainOptions(canvas, menu);
        Slots(canvas, menu);
        Opciones(canvas, menu);
        Creditos(canvas, menu);
        Confirmar(canvas, menu);

        Txt("Version", canvas, "", new Color(0.5f, 0.5f, 0.5f, 1f), new Vector2(880f, -510f)).gameObject.AddComponent<VersionUI>();
        Img("SaveIndicador", canvas, clear_white, new Vector2(900f, 500f), new Vector2(32f, 32f));
        Img("fondo_opaco", canvas, Color.black, Vector2.zero, new Vector2(1920f, 1080f)).gameObject.AddComponent<FondoOpaco>();
        Interface();
    }

    /// <summary>The intro: its own camera (returned: the menu moves it too), the title, the line, the diamond, three waves and the dark back.</summary>
    static Transform LogoIntro(Transform canvas)
    {
        Transform intro = Ui("Intro", canvas).transform;
        intro.gameObject.AddComponent<Intro>();
        LogoEthereal logo = intro.gameObject.AddComponent<LogoEthereal>();
        logo.otra_camara = Obj("Camera Logo", null, new Vector3(0f, 0f, -10f)).AddComponent<Camera>().transform;
        logo.back = Img("back", intro, new Color(0f, 0f, 0f, 0f), Vector2.zero, new Vector2(1920f, 1080f));
        Color ink = new Color(0.2f, 0.2f, 0.2f, 1f);
        logo.onda_inf = Img("onda_inf", intro, ink, new Vector2(0f, -40f)).rectTransform;
        logo.onda_sup = Img("onda_sup", intro, ink, new Vector2(0f, 40f)).rectTransform;
        logo.onda_cen = Img("onda_cen", intro, ink, Vector2.zero).rectTransform;
        logo.linea = Img("linea", intro, ink, Vector2.zero, Vector2.zero).rectTransform;
        logo.rombo = Img("rombo", intro, ink, new Vector2(0f, 60f), new Vector2(16f, 16f)).rectTransform;
        logo.title = Txt("title", intro, "", new Color(ink.r, ink.g, ink.b, 0f), new Vector2(0f, -80f));
        return logo.otra_camara;
    }

    /// <summary>The `Menu` options, in the order Menu.OcultarMenu numbers them; labels start transparent,
    /// buttons start off (Menu.Start fades and enables them).</summary>
    static void MainOptions(Transform canvas, Menu menu)
    {
        CanvasGroup group = Group("Menu", canvas, 1f, true);
        menu.grupo_menu = group;
        string[] labels = { "start", "options", "credits", "quit" };
        string[] names = { "StartButton", "OptionsButton", "CreditsButton", "QuitButton" };
        for (int i = 0; i < labels.Length; i++)
        {
            int destino = i + 1;
            Button button = Btn(names[i], group.transform, labels[i], clear_white, new Vector2(0f, -60f * i), false, () => menu.OcultarMenu(destino));
            if (i == 0)
            {
                menu.nueva_partida_boton = button.gameObject;
                menu.ultimo_button = button.gameObject;
                menu.comenzar_option = button.transform.GetChild(0).GetComponent<Text>();
            }
        }
    }

    /// <summary>The save slots screen (MenuSlotsController fills it from the save files), and back.</summary>
    static void Slots(Transform canvas, Menu menu)
    {
        CanvasGroup group = Group("Slots", canvas, 0f, false);
        menu.grupo_slots = group;
        MenuSlotsController slots = group.gameObject.AddComponent<MenuSlotsController>();
        slots.menu = menu;
        menu.menu_slots = slots;
        menu.botones_slot1 = Slot(group.transform, slots, 1, -400f);
        menu.botones_slot2 = Slot(group.transform, slots, 2, 0f);
        menu.botones_slot3 = Slot(group.transform, slots, 3, 400f);
        menu.cancelar_slots = Btn("CancelarSlots", group.transform, "back", Color.white, new Vector2(0f, -300f), true, menu.OcultarSlotsLuegoMostrarMenu);
    }

    /// <summary>Slot n: its label, percentage and collectibles, then continue (off until a valid save shows it) and new game.</summary>
    static GameObject[] Slot(Transform group, MenuSlotsController slots, int n, float x)
    {
        int index = n - 1;
        Set(slots, "label" + n, Txt("Slot" + n, group, "", Color.white, new Vector2(x, 120f)));
        Set(slots, "porcentaje" + n, Txt("Porcentaje" + n, group, "", Color.white, new Vector2(x, 80f)));
        Set(slots, "secretos" + n, Txt("Secretos" + n, group, "", Color.white, new Vector2(x, 50f)));
        GameObject continuar = Btn("Continuar" + n, group, "resume", Color.white, new Vector2(x, 0f), true, () => slots.Continuar(index)).gameObject;
        GameObject nueva = Btn("Nueva" + n, group, "new_game", Color.white, new Vector2(x, -60f), true, () => slots.NuevaPartida(index)).gameObject;
        continuar.SetActive(false);
        Set(slots, "button_continue_" + n, continuar);
        Set(slots, "button_new_" + n, nueva);
        return new[] { continuar, nueva };
    }

    /// <summary>The options screen: the volume slider (OptionsMenu), apply and back.</summary>
    static void Opciones(Transform canvas, Menu menu)
    {
        CanvasGroup group = Group("Opciones", canvas, 0f, false);
        menu.grupo_opciones = group;
        Slider volume = Ui("volumeSlider", group.transform, new Vector2(0f, 100f), new Vector2(300f, 20f)).AddComponent<Slider>();
        volume.gameObject.AddComponent<ButtonSound>();
        volume.value = 1f;
        group.gameObject.AddComponent<OptionsMenu>().volumeSlider = volume;
        menu.default_opciones_button = volume.gameObject;
        Btn("ApplyButton", group.transform, "apply", Color.white, new Vector2(-100f, -300f), true, menu.BotonPositivo);
        Btn("BackOpciones", group.transform, "back", Color.white, new Vector2(100f, -300f), true, menu.BotonNegativo);
    }

    /// <summary>The credits screen: the scrolling roll and back.</summary>
    static void Creditos(Transform canvas, Menu menu)
    {
        CanvasGroup group = Group("Creditos", canvas, 0f, false);
        menu.grupo_creditos = group;
        menu.creditos_scroll = (RectTransform)Ui("CreditosScroll", group.transform, new Vector2(0f, -2300f)).transform;
        Localized(Txt("credits_1", menu.creditos_scroll, "", Color.white));
        Button back = Btn("BackCreditos", group.transform, "back", Color.white, new Vector2(0f, -480f), true, menu.BotonNegativo);
        menu.default_creditos_button = back.gameObject;
    }

    /// <summary>The confirmation screen (new game over a used slot, quit): its question, yes and no.</summary>
    static void Confirmar(Transform canvas, Menu menu)
    {
        CanvasGroup group = Group("Confirmar", canvas, 0f, false);
        menu.grupo_confirmar = group;
        menu.confirmacion_text = Txt("ConfirmacionTexto", group.transform, "", Color.white, new Vector2(0f, 100f));
        Btn("YesButton", group.transform, "yes", Color.white, new Vector2(-100f, 0f), true, menu.BotonPositivo);
        Button no = Btn("NoButton", group.transform, "no", Color.white, new Vector2(100f, 0f), true, menu.BotonNegativo);
        menu.default_confirmacion_button = no.gameObject;
    }
}
