// Tests of scene 0: the intro and main menu, the save slots, options, credits and quit, played through the host.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tests drive scene 0 through clicks and key presses. Save files are written straight into the
/// host's Data directory, so each test sets up the exact slot or config contents it needs.
/// </summary>
public class MenuTests : HostTest
{
    /// <summary>
    /// Slot index 0, 1 and 2 map to these three files. Nueva2 stores LastSaveSlot 1, and Continuar3
    /// stores 2.
    /// </summary>
    const string Slot1 = "EtherealSavedData.dat", Slot2 = "EtherealSavedData2.dat", Slot3 = "EtherealSavedData3.dat", Config = "EtherealConfig.dat";

    // Scene 0 once its options are clickable (intro, cover fade and options fade-in: 6.6 s).
    void Menu(params string[] commands) { Play("0", "wait 6.7"); Do(commands); }

    void Write(string file, object data)
    {
        // BinaryFormatter writes the objects in the same format the game reads, which lets a test
        // plant any object, even one of a foreign type.
        using (FileStream f = File.Create(Path.Combine(Data, file))) new BinaryFormatter().Serialize(f, data);
    }


    /// <summary>
    /// Version 1 and the given revision go into the save. The first `collected` of the eight
    /// entries are 1: for 5, that gives 1,1,1,1,1,0,0,0.
    /// </summary>
    static GameSavedData Save(int revision, int level, int[] worlds, int[] doors, int collected)
    {
        return new GameSavedData { version = 1, revision = revision, last_saved_level = level, global_estado = worlds, puertas_estado = doors,
            coleccionables_estado = Enumerable.Range(0, 8).Select(i => i < collected ? 1 : 0).ToArray() };
    }

    static string Shown(string name) { return Get<Text>(name).text; }

    static float Alpha(string group) { return Get<CanvasGroup>(group).alpha; }

    // The load was asked for: it happened, or the index is not built yet.
    bool Asked(int scene)
    {
        // The space after the number stops scene 1 from matching a "scene loaded: 10 …" line.
        return Output.Any(l => l.StartsWith("scene loaded: " + scene + " ") || l == "scene not in the build list: " + scene);
    }

    // ---- intro and main menu ----

    [Fact]
    public void IntroEndsOnTheMenuLabelsAtFullAlphaWithTheVersion()
    {
        // After 10 s, "look" prints every text with its alpha, and all menu labels and the version
        // are at alpha 1.
        Play("0", "wait 10", "look");
        foreach (string label in new[] { "start \"START\"", "options \"OPTIONS\"", "credits \"CREDITS\"", "quit \"QUIT\"", "Version \"v 1.3\"" })
            Assert.Contains("text: " + label + " alpha 1", Output);
        foreach (string clip in new[] { "title", "diamond_0", "diamond_wave_0", "diamond_wave_1", "diamond_wave_2" })
            Assert.Contains("sound: " + clip, Output);
    }

    [Fact]
    public void LabelsShowTheEntryOfTheSavedLanguage()
    {
        // Only the config's language index 1 and volume are set. Labels then show COMENZAR and
        // SALIR.
        Write(Config, new GameSavedData { configuracion_guardada = new GameSavedData.configuracion { nuevo_idioma = 1, nuevo_volumen = 1f } });
        Play("0", "wait 0.1");
        Assert.Equal("COMENZAR", Shown("start"));
        Assert.Equal("SALIR", Shown("quit"));
    }

    [Fact]
    public void ReloadKeepsOnePersistentCopyAndSetsTheSceneType()
    {
        // The persistent objects are captured after a first load, and their scene type is changed.
        // The reload keeps exactly one copy of each and sets the type back to menu.
        Play("0");
        ValoresGlobales valores = ValoresGlobales.instance;
        AudioController audio = AudioController.instance;
        valores.current_scene_type = Initializer.type.limbo;
        Play("0", "wait 0.1");
        Assert.Same(valores, Assert.Single(UnityEngine.Object.FindObjectsOfType<ValoresGlobales>()));
        Assert.Same(audio, Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioController>()));
        Assert.Equal(Initializer.type.menu, valores.current_scene_type);
    }

    // ---- the menu's screens ----

    [Fact]
    public void StartShowsEachSlotFromTheSaveTheGameWrote()
    {
        // Writing with current_save_slot 1 goes to the second slot's file. Three ones in the
        // collectibles show as 3/8.
        Play("0");
        ValoresGlobales valores = ValoresGlobales.instance;
        valores.current_save_slot = 1;
        valores.global_estado = new[] { 1, 1, 0, 0 };
        valores.puertas_estado = new[] { 1, 1, 1, 0, 0, 0 };
        valores.coleccionables_estado = new[] { 1, 1, 1, 0, 0, 0, 0, 0 };
        valores.Save();
        Menu("click StartButton", "wait 0.3");
        Assert.Equal(new[] { "SLOT 2", "57%", "3/8" }, new[] { Shown("Slot2"), Shown("Porcentaje2"), Shown("Secretos2") });
        Assert.NotNull(GameObject.Find("Continuar2"));
        Assert.Equal(new[] { "SLOT 1", "0%", "0/8" }, new[] { Shown("Slot1"), Shown("Porcentaje1"), Shown("Secretos1") });
        // The empty first slot shows 0% and offers no Continue button.
        Assert.Null(GameObject.Find("Continuar1"));
        Do("click CancelarSlots", "wait 0.6");
        // Cancel fades the slots out and the main menu back in within 0.6 s.
        Assert.Equal(new[] { 0f, 1f }, new[] { Alpha("Slots"), Alpha("Menu") });
    }

    [Fact]
    public void NewGameOnAnEmptySlotWritesItThenLoadsScene1()
    {
        // The save is written before the load. At 2.9 s scene 1 has not been asked for yet, and by
        // 3.1 s it has.
        Menu("click StartButton", "wait 0.3", "click Nueva2", "wait 2.9");
        Assert.Contains("sound: start", Output);
        Assert.Contains("saved: " + Slot2, Output);
        Assert.Equal(3, Saved(Slot2).revision);
        Assert.Equal(1, PlayerPrefs.GetInt("LastSaveSlot"));
        Assert.False(Asked(1));
        Do("wait 0.2");
        Assert.True(Asked(1));
    }

    [Fact]
    public void NewGameOnAUsedSlotAsksFirst()
    {
        // Revision 3 is the one the game writes, so this slot counts as used and triggers the
        // question.
        Write(Slot1, Save(3, 1, new[] { 1, 0, 0, 0 }, null, 1));
        Menu("click StartButton", "wait 0.3", "click Nueva1", "wait 0.3");
        Assert.Equal("Do you want to delete previous saved data and start a new game?", Shown("ConfirmacionTexto"));
        // No keeps the file as it was. Yes later writes all four worlds back to 0.
        Do("click NoButton", "wait 0.6");
        Assert.Equal(new[] { 0f, 1f }, new[] { Alpha("Confirmar"), Alpha("Slots") });
        Assert.Equal(1, Saved(Slot1).global_estado[0]);
        Do("click Nueva1", "wait 0.3", "click YesButton", "wait 3.1");
        Assert.Equal(new int[4], Saved(Slot1).global_estado);
        Assert.True(Asked(1));
    }

    [Fact]
    public void ContinueLoadsTheSlotAndGoesToItsSavedLevel()
    {
        // A level 2 save with six closed doors and two collectibles. Continue asks for scene 2 and
        // never scene 1.
        Write(Slot3, Save(3, 2, new[] { 1, 0, 0, 0 }, new int[6], 2));
        Menu("click StartButton", "wait 0.3", "click Continuar3", "wait 3.1");
        Assert.Equal(2, PlayerPrefs.GetInt("LastSaveSlot"));
        Assert.Equal(new[] { 1, 0, 0, 0 }, ValoresGlobales.instance.global_estado);
        Assert.True(Asked(2));
        Assert.False(Asked(1));
    }

    [Fact]
    public void OptionsBackKeepsTheFileApplyWritesWhatTheNextMenuLoadReads()
    {
        // Six Left presses on the focused slider leave the value at 0.4.
        Menu("click OptionsButton", "wait 0.3", "click volumeSlider");
        for (int i = 0; i < 6; i++) Do("press Left");
        Assert.Equal(0.4f, Get<OptionsMenu>("Opciones").volumeSlider.value, 5);
        // The language is changed only in memory. Back writes nothing, and Apply writes the config
        // exactly once.
        ValoresGlobales.instance.idioma_actual = 1;
        Func<int> writes = () => Output.Count(l => l == "saved: " + Config);
        int before = writes();
        Do("click BackOpciones", "wait 0.6");
        Assert.Equal(before, writes());
        Do("click OptionsButton", "wait 0.3", "click ApplyButton", "wait 0.6");
        Assert.Equal(before + 1, writes());
        Assert.Equal(1f, Alpha("Menu"));

        // A fresh boot reads the language and volume back from the file written by Apply.
        Boot(false);
        Play("0", "wait 0.1");
        Assert.Equal(1, ValoresGlobales.instance.idioma_actual);
        Assert.Equal(0.4f, Get<OptionsMenu>("Opciones").volumeSlider.value, 5);
        Assert.Equal("COMENZAR", Shown("start"));
    }

    [Fact]
    public void CreditsScrollUpOver30SecondsThenStartAgain()
    {
        // Halfway, at 15.25 s, the scroll is near 0. At 30.5 s it is between -2300 and -2200.
        Menu("click CreditsButton", "wait 15.25");
        Transform scroll = Get<Transform>("CreditosScroll");
        Assert.InRange(scroll.localPosition.y, -10f, 10f);
        Do("wait 15.25");
        Assert.InRange(scroll.localPosition.y, -2300f, -2200f);
        Do("click BackCreditos", "wait 0.6");
        Assert.Equal(1f, Alpha("Menu"));
    }

    [Fact]
    public void QuitAsksThenEndsTheRun()
    {
        Menu("click QuitButton", "wait 0.3");
        Assert.Equal("Do you want to quit?", Shown("ConfirmacionTexto"));
        Do("click NoButton", "wait 0.6");
        Assert.Equal(1f, Alpha("Menu"));
        // No leaves the run going. Yes sets QuitRequested and prints Application.Quit.
        Assert.False(Host.QuitRequested);
        Do("click QuitButton", "wait 0.3", "click YesButton");
        Assert.True(Host.QuitRequested);
        Assert.Contains("Application.Quit", Output);
    }

    // ---- the rules the screens rest on ----

    [Fact]
    public void SlotPercentCountsWorldsAndASixthPerDoorWithNullDoorsAndAnotherVersionAtZero()
    {
        // Revision 2 counts as 0% with no Continue button, even with everything done. Revision 3
        // with one world and five collectibles shows 23% and 5/8.
        Write(Slot1, Save(2, 1, new[] { 1, 1, 1, 1 }, null, 8));
        Write(Slot3, Save(3, 1, new[] { 1, 0, 0, 0 }, null, 5));
        Menu("click StartButton", "wait 0.3");
        Assert.Equal(new[] { "0%", "0/8" }, new[] { Shown("Porcentaje1"), Shown("Secretos1") });
        Assert.Null(GameObject.Find("Continuar1"));
        Assert.Equal(new[] { "23%", "5/8" }, new[] { Shown("Porcentaje3"), Shown("Secretos3") });
    }

    [Fact]
    public void LoadWipesASaveOfAnotherVersion()
    {
        // Loading a revision-2 save rewrites the file as revision 3, with level -1 and every world
        // at 0.
        Write(Slot1, Save(2, 5, new[] { 1, 1, 1, 1 }, null, 8));
        Play("0", "wait 0.1");
        ValoresGlobales.instance.current_save_slot = 0;
        ValoresGlobales.instance.Load();
        GameSavedData save = Saved(Slot1);
        Assert.Equal((3, -1), (save.revision, save.last_saved_level));
        Assert.Equal(new int[4], save.global_estado);
        Assert.Equal(-1, ValoresGlobales.instance.last_saved_level);
    }

    [Fact]
    public void SaveBinderRefusesATypeThatIsNotTheSaves()
    {
        // The binder rejects the foreign type by name, so the language stays 0.
        Write(Config, new Intruso());
        Play("0", "wait 0.1");
        Assert.Contains(Output, l => l.StartsWith("SerializationException: Tipo no permitido: MenuTests+Intruso"));
        Assert.Equal(0, ValoresGlobales.instance.idioma_actual);
        // a slot holding it, or cut short, shows as empty and the other slots still show
        File.Delete(Path.Combine(Data, Config));
        Write(Slot1, new Intruso());
        Write(Slot3, Save(3, 1, new[] { 1, 0, 0, 0 }, null, 5));
        // Slot 2 gets only the first 100 bytes of a valid save, a file that is cut short.
        File.WriteAllBytes(Path.Combine(Data, Slot2), File.ReadAllBytes(Path.Combine(Data, Slot3)).Take(100).ToArray());
        Menu("click StartButton", "wait 0.3");
        // Slots 1 and 2 fail to read and show 0%, while slot 3 still shows its 23%.
        Assert.Equal(new[] { "0%", "0%", "23%" }, new[] { Shown("Porcentaje1"), Shown("Porcentaje2"), Shown("Porcentaje3") });
    }

    /// <summary>
    /// Its field has the config's nuevo_idioma name, yet the binder still rejects the class for its
    /// type.
    /// </summary>
    [Serializable]
    class Intruso { public int nuevo_idioma = 1; }
}
