// Tests of the final level (30) and the ending (31), played through the host.
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// Every test drives scene 30 or 31 through command strings and then checks the scene objects, the
/// saved files and the lines collected in Output. Sounds are compared as ordered lists, so their
/// order is part of what is expected.
/// </summary>
public class FinalTests : HostTest
{
    // In scene 30: the four sends (1 s tweens) and the four jumps (2 s tweens), one push each.
    void SendAndJump()
    {
        // The short first wait lets the scene start before the first push. The rule test below
        // shows that an Up already held when the zone is reached is not taken.
        Do("wait 0.1");
        // Each push is a 0.1 s hold followed by a wait just past its tween: 1.1 s for the four
        // sends (i 0 to 3) and 2.1 s for the four jumps (i 4 to 7). A push made while the previous
        // tween still runs would not be counted as the next step.
        for (int i = 0; i < 8; i++) Do("hold Up 0.1", i < 4 ? "wait 1.1" : "wait 2.1");
    }

    // Scene 30 reached from a game with the four worlds done and the collectible pairs 1,1 | 1,0 | 0,1 | 0,0.
    void Final(params string[] commands)
    {
        // The first load makes ValoresGlobales.instance exist, so the world and collectible state
        // can be written before the second load reads it.
        Play("Final");
        ValoresGlobales.instance.global_estado = new[] { 1, 1, 1, 1 };
        // Read as pairs per world: indices 0 and 1 are the first rhombus, 2 and 3 the second, and
        // so on. That gives 1,1 | 1,0 | 0,1 | 0,0.
        ValoresGlobales.instance.coleccionables_estado = new[] { 1, 1, 1, 0, 0, 1, 0, 0 };
        Play("Final");
        // Clearing here leaves only the second load's lines, so the sound list checked later
        // starts at "zoomout".
        Output.Clear();
        Do(commands);
    }

    static string[] Sounds(System.Collections.Generic.List<string> output)
    {
        // Keeps only the "sound: " lines, in order, minus the music, ambience and step sounds.
        // Callers cut the first 7 characters, which is the length of "sound: ", to compare bare
        // clip names.
        return output.Where(l => l.StartsWith("sound: ") && !l.StartsWith("sound: musica") && !l.StartsWith("sound: ambiente") && l != "sound: movimiento").ToArray();
    }

    [Fact]
    public void FinalLevelSendsTheRhombusesJumpsThemAndRunsTheEndingIntoScene31()
    {
        Final("wait 3.1");
        AudioController.instance.mixer_layers.audioMixer.GetFloat("param_volume_layers", out float capas);
        Assert.Equal(-2.5f, capas, 1);
        Assert.Equal(new Vector3(-60f, 121.5f, -10f), Camera.main.transform.position);
        Assert.Null(GameObject.Find("Darkness"));
        for (int i = 0; i < 4; i++) Do("hold Up 0.1", "wait 1.1");
        Assert.Equal(24f, Camera.main.orthographicSize);
        Assert.Equal(Vector3.zero, GameObject.Find("Circle").transform.localScale);
        Assert.Equal("4-Destello", Personaje.instance.transform.GetChild(4).name);
        // The bloom is read after the sends, so the check after the jumps measures only what the
        // jumps add: exactly 2.
        float bloom = Camera.main.GetComponent<BloomOptimized>().intensity;
        for (int i = 0; i < 4; i++) Do("hold Up 0.1", "wait 2.1");
        Assert.Equal(121f, Personaje.instance.transform.position.y, 1);
        Assert.Equal(bloom + 2f, Camera.main.GetComponent<BloomOptimized>().intensity, 2);
        Assert.Equal(18f, Camera.main.orthographicSize, 2);
        // Expected: one zoomout, the four sends counting 3 down to 0, then pre_jump and the four
        // jumps counting 0 up to 3.
        Assert.Equal(new[] { "zoomout", "3", "2", "1", "0", "pre_jump", "0", "1", "2", "3" }, Sounds(Output).Select(l => l.Substring(7)));
        // The ninth push starts the ending. 175 s covers the rise past y 1000 and the credits
        // scrolling to 2600.
        Do("hold Up 0.1", "wait 175");
        Assert.Contains("sound: credits", Output);
        Assert.True(Personaje.instance.transform.position.y > 1000f);
        Assert.Equal(2600f, GameObject.Find("CreditosScroll").transform.localPosition.y, 1);
        // the game is finished: the end count starts at one and the slot's save is the reset one
        Assert.Equal(1, PlayerPrefs.GetInt("0_end_count"));
        GameSavedData save = Saved();
        Assert.Equal(-1, save.last_saved_level);
        Assert.Equal(new int[4], save.global_estado);
        Assert.Equal(new int[8], save.coleccionables_estado);
        // 50 s more turns fondo_opaco fully white. Scene 31 is loaded only 3 s after that.
        Do("wait 50");
        Assert.Equal(Color.white, Get<Image>("fondo_opaco").color);
        Do("wait 3");
        Assert.Contains("scene loaded: 31 Ending", Output);
    }

    [Fact]
    public void EndingZoomsOnAPartGlitchesTurnsTheDiamondBlackShowsTheLogoThenLoadsMain()
    {
        // Scene 31 is loaded alone, and the camera starts zoomed in to 0.005.
        Play("Ending", "wait 0.1");
        Assert.Equal(0.005f, Camera.main.orthographicSize);
        Transform central = GameObject.Find("RomboCentral").transform, pieza = GameObject.Find("Pieza0").transform;
        Vector3 inicio = pieza.localPosition;
        Do("wait 9");
        Assert.NotEqual(inicio, pieza.localPosition);
        Assert.True(central.localScale.x > 1f);
        Do("wait 2");
        Assert.False(GameObject.Find("Rombo").transform.Find("Parte1").gameObject.activeSelf);
        Do("wait 10.5");
        Assert.Equal(Color.black, central.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, Camera.main.backgroundColor);
        Assert.Equal(1f, Get<CanvasGroup>("Logo").alpha);
        Do("wait 3");
        Assert.Equal(0f, Get<CanvasGroup>("Logo").alpha);
        Do("wait 1.5");
        // Only three clips are expected in the whole ending, in this order.
        Assert.Equal(new[] { "inicio_rombitos", "crece_rombo", "rombo_gira" }, Sounds(Output).Select(l => l.Substring(7)));
        Assert.Contains("scene loaded: 0 Main", Output);
    }

    // ---- the rules ----

    [Fact]
    public void UpHeldIntoTheZoneOrAfterASendMustBeReleasedFirst()
    {
        // Up held from the start is never taken while the zone is entered, so no "3" is played.
        // After a release, a 2.5 s hold sends only once, even though it outlasts the 1 s tween.
        Play("Final", "hold Up 1");
        Assert.DoesNotContain("sound: 3", Output);
        Do("wait 0.1", "hold Up 2.5");
        Assert.Equal(new[] { "zoomout", "3" }, Sounds(Output).Select(l => l.Substring(7)));
        // A press straight after the hold ends is not taken. One made after a 0.1 s gap is.
        Do("press Up");
        Assert.DoesNotContain("sound: 2", Output);
        Do("wait 0.1", "press Up");
        Assert.Contains("sound: 2", Output);
    }

    [Fact]
    public void CollectiblesReleasedPerRhombusFollowTheSavedPairs()
    {
        // The saved collectibles 1,1 | 1,0 | 0,1 | 0,0: two, one, one and none.
        Final();
        // On each rhombus, child 1 holds the two collectible holders that are checked here.
        Transform rombos = Get<EndLevelController>("EndLevelController").rombos_final;
        Transform[,] holders = new Transform[4, 2];
        for (int i = 0; i < 4; i++) for (int j = 0; j < 2; j++) holders[i, j] = rombos.GetChild(i).GetChild(1).GetChild(j);
        SendAndJump();
        // The ninth push, then 2 s for the holders to be released.
        Do("hold Up 0.1", "wait 2");
        // The count of ones in each saved pair (2, 1, 1, 0) frees that many holders, starting from
        // the first. So the pair 0,1 gives true,false, not false,true.
        bool[,] released = { { true, true }, { true, false }, { true, false }, { false, false } };
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 2; j++)
            {
                // A released holder is unparented, follows the player, and has its child's
                // SubirBajar switched on.
                Assert.Equal(released[i, j], holders[i, j].parent == null);
                Assert.Equal(released[i, j], holders[i, j].GetComponent<FollowTargetContinuous>().target == Personaje.instance.transform);
                Assert.Equal(released[i, j], holders[i, j].GetChild(0).GetComponent<SubirBajar>().activado);
            }
        // 2 + 1 + 1 + 0 = 4 collectibles reach the final particle control.
        Assert.Equal(4, Get<ControlParticulasFinal>("ControlParticulasFinal").coleccionables_final.Count);
    }

    [Fact]
    public void ASecondFinishOnTheResetSaveAddsOneToTheEndCountAndReleasesNoCollectible()
    {
        // The slot already finished once: its save is the reset one, as the scene starts alone.
        PlayerPrefs.SetInt("0_end_count", 1);
        // Without Final(), the state is the reset one: all worlds and collectibles are 0.
        Play("Final");
        SendAndJump();
        Do("hold Up 0.1", "wait 175");
        // The count goes from 1 to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("0_end_count"));
        // The count is empty because every saved pair is 0,0.
        Assert.Empty(Get<ControlParticulasFinal>("ControlParticulasFinal").coleccionables_final);
    }
}
