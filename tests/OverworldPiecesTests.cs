// Tests of scene 2's pieces that react to the player (x 30..40) and of the world's state kept between visits.
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class OverworldPiecesTests : HostTest
{
    /// <summary>
    /// Returns ValoresGlobales.instance, the live in-memory state, whereas Saved() reads the save
    /// file on disk.
    /// </summary>
    static ValoresGlobales V => ValoresGlobales.instance;
    /// <summary>
    /// Looks the object up by name on every call, so after a scene reload it reads the newly loaded
    /// copy; GameObject.Find skips inactive objects, and a missing one throws
    /// NullReferenceException here.
    /// </summary>
    static float Y(string name) => GameObject.Find(name).transform.position.y;
    /// <summary>
    /// The tutorial text's opacity serves as the fade's progress: 1 when fully shown, 0 when
    /// hidden.
    /// </summary>
    static float Alpha => Get<UnityEngine.UI.Text>("TextoTutorial").color.a;

    /// <summary>
    /// Moves the player straight into or out of a trigger without walking, on the ground row y 0,
    /// keeping z so it stays on its depth plane.
    /// </summary>
    static void Teleport(float x)
    {
        P.transform.position = new Vector3(x, 0f, P.transform.position.z);
    }

    // ---- the pieces react ----

    [Fact]
    public void WalkingRightEachPieceReacts()
    {
        // Walking 2.98 s from the start door stops near x 31, inside the approach block's range,
        // where the block has risen from 3 to 5.
        Play("2", "wait 1.8", "hold Right 2.98", "wait 0.3");
        Assert.InRange(P.transform.position.x, 30.5f, 31.5f);
        Assert.Equal(5f, Y("BloqueAcercamiento"));
        Assert.Contains(Output, l => l.StartsWith("sound: move_on_approach_"));
        Assert.NotNull(Object.FindObjectOfType<OndaController>());

        // Another 0.35 s leaves the approach range, so the block is back at 3, and crosses the
        // trigger that moves both translation blocks and shows the tutorial text.
        Do("hold Right 0.35", "wait 1");
        Assert.Equal(3f, Y("BloqueAcercamiento"));
        Assert.Equal(5f, Y("BloqueTrasladoArriba"));
        Assert.Equal(-5f, Y("BloqueTrasladoAbajo"));
        Assert.Contains(Output, l => l.StartsWith("sound: open_last_zone_"));
        // GetFloat writes the mixer's exposed parameter into highpass; a value above 10 shows the
        // zone has raised it.
        Get<AudioController>("AudioController").master_mixer.audioMixer.GetFloat("param_highpass", out float highpass);
        Assert.True(highpass > 10f);
        Assert.True(Alpha >= 1f);

        Do("hold Right 0.2", "wait 0.3", "press Space", "wait 0.8");
        Assert.Contains(Output, l => l.StartsWith("sound: interruptor_"));
        // The flip leaves the heights of SavePos1 and RotPoint0 summing to 8; only the sum is
        // checked, not each height.
        Assert.Equal(8f, Y("SavePos1") + Y("RotPoint0"));
        Do("hold Right 0.3", "wait 0.7");
        Assert.True(Alpha < 1f);
        // The sum is nonzero only if at least one of the two children sits off its parent's
        // origin.
        Assert.NotEqual(Vector3.zero, GameObject.Find("RandomMechanic").transform.GetChild(0).localPosition
            + GameObject.Find("RandomMechanic").transform.GetChild(1).localPosition);
    }

    // ---- the world's state between visits ----

    [Fact]
    public void AMovedBlockIsWhereItWasLeftAfterTheLevelAndBack()
    {
        // flip the switch the RandomMechanic shows, back to Puerta0 (its trigger opens it), into level 3
        Play("2", "wait 1.8", "hold Right 3.55", "wait 0.3", "press Space", "wait 0.8",
            "hold Left 1.3", "wait 3.5", "hold Left 0.2", "wait 0.3", "press Space", "wait 6");
        Assert.Contains("scene loaded: 3 1 - Level", Output);
        // estados[0] is 0, so the first switch is untouched, and estados[1] + estados[2] is 1, so
        // exactly one of the two shown switches was saved on. For example, [0, 0, 1] passes and
        // [0, 1, 1] fails.
        int[] estados = Saved().interruptores_estado;
        Assert.Equal(new[] { 0, 1 }, new[] { estados[0], estados[1] + estados[2] });
        // Switch ids 1 and 2 match the RandomMechanic children 0 and 1 that are looked up after
        // the return.
        int id = estados[1] == 1 ? 1 : 2;
        // the level's two nodes open its door; out through it
        Do("hold Right 0.6", "wait 0.5", "hold Right 0.6", "wait 2", "hold Left 2", "wait 0.3", "press Space", "wait 3.2");
        Assert.Contains("scene loaded: 2 1 - Overworld", Output);
        // The same sum after the round trip through level 3 shows the moved blocks were restored
        // where they were left.
        Assert.Equal(8f, Y("SavePos1") + Y("RotPoint0"));
        Assert.Equal(Y("RotPoint0"), Y("PiezaRotacion0"));
        Interruptor shown = GameObject.Find("RandomMechanic").transform.GetChild(id - 1).GetComponent<Interruptor>();
        Assert.Equal(Interruptor.estado_interruptor.on, shown.estado_actual);
        // The trigger and door 0 both stay at 1 across the visit, compared in one tuple.
        Assert.Equal((1, 1), (V.triggers_estado[0], V.puertas_estado[0]));
    }

    // ---- the rules ----

    [Fact]
    public void MoveOnApproachIgnoresTheOtherModeAndFinishesEachMoveBeforeTheNext()
    {
        Play("2", "wait 1.8");
        // In the vertical form, entering the range must not push the block, so it stays at 3.
        P.tipo_actual = Personaje.tipo_movimiento.vertical;
        Teleport(31f);
        Do("wait 0.4");
        Assert.Equal(3f, Y("BloqueAcercamiento"));

        Teleport(29f);
        Do("wait 0.1");
        P.tipo_actual = Personaje.tipo_movimiento.horizontal;
        Teleport(31f);
        Do("wait 0.03");
        // The player leaves only 0.03 s into the push, yet the block keeps rising past 4.2 before
        // it turns back.
        Teleport(29f);
        // left before the push was done: it goes on out
        Do("wait 0.05");
        Assert.True(Y("BloqueAcercamiento") > 4.2f);
        Do("wait 0.15");
        Assert.True(Y("BloqueAcercamiento") < 4.5f);
        // back in while it returns: no push until it is home, then out again
        Teleport(31f);
        Do("wait 0.2");
        // Re-entering while the block returns does not restart the push: it is still below 4 after
        // 0.2 s, and it rises to 5 only after reaching home.
        Assert.True(Y("BloqueAcercamiento") < 4f);
        Do("wait 0.6");
        Assert.Equal(5f, Y("BloqueAcercamiento"));
        // the form changed inside: leaving still brings it home
        P.tipo_actual = Personaje.tipo_movimiento.vertical;
        // The form changes while the player is inside, yet leaving still returns the block to 3.
        Teleport(29f);
        Do("wait 0.7");
        Assert.Equal(3f, Y("BloqueAcercamiento"));
    }

    [Fact]
    public void MoveObjectOnTriggerMovesItsObjectsOnlyOnce()
    {
        Play("2", "wait 1.8");
        Teleport(33.5f);
        Do("wait 0.5");
        Teleport(32f);
        Do("wait 0.1");
        // Re-entering the trigger must not move the blocks again or add any sound; the two sounds
        // counted are what the single activation plays.
        Teleport(33.5f);
        Do("wait 0.5");
        Assert.Equal(5f, Y("BloqueTrasladoArriba"));
        Assert.Equal(-5f, Y("BloqueTrasladoAbajo"));
        Assert.Equal(2, Output.FindAll(l => l.StartsWith("sound: open_last_zone_")).Count);
    }

    [Fact]
    public void TriggerTextoStopsReactingOnceFullyShown()
    {
        Play("2", "wait 1.8");
        Teleport(35.5f);
        Do("wait 0.3");
        Teleport(34f);
        Do("wait 0.1");
        // Leaving after 0.3 s stops the fade partway, between 0.1 and 0.9.
        Assert.InRange(Alpha, 0.1f, 0.9f);
        Teleport(35.5f);
        Do("wait 1.2");
        Assert.True(Alpha >= 1f);
        Teleport(34f);
        Do("wait 1.2");
        // Once the text has been fully shown, leaving fades it to 0, and re-entering no longer
        // brings it back.
        Assert.True(Alpha <= 0f);
        Teleport(35.5f);
        Do("wait 0.3");
        Assert.True(Alpha <= 0f);
    }

    [Fact]
    public void ContinuingFromTheMenuRestoresTheWorldAndANewGameOnTheSlotClearsIt()
    {
        Play("2", "wait 0.1");
        Transform block = GameObject.Find("SavePos1").transform;
        block.position = new Vector3(38f, 5f, 0f);
        block.localScale = new Vector3(-1f, 1f, 1f);
        GameObject.Find("RotPoint0").transform.position = new Vector3(35f, 4f, 0f);
        GameObject.Find("SavePos2").transform.position = new Vector3(70f, 2f, 0f);
        // Rotating the camera here is what makes the vertical form and the 90° roll checked after
        // loading.
        P.RotarCamara(.1f);
        Do("wait 0.2");
        // The overworld state is gathered into the global values first, then written to disk.
        V.SaveOverworldCurrentState();
        V.Save();

        // Data is fixed for the whole test, so the new boot reads the file just saved; Output
        // keeps earlier lines, so it is cleared.
        Boot(false);
        Output.Clear();
        Play("0", "wait 6.7", "click StartButton", "wait 0.3", "click Continuar1", "wait 3.1");
        Assert.Contains("scene loaded: 2 1 - Overworld", Output);
        block = GameObject.Find("SavePos1").transform;
        Assert.Equal((new Vector3(38f, 5f, 0f), -1f), (block.position, block.localScale.x));
        Assert.Equal(MoveOnNega.MovementDirection.vertical, block.GetComponent<MoveOnNega>().current_movement);
        // PiezaRotacion0 comes back at x 36, one unit right of the x 35 that RotPoint0 was given.
        Assert.Equal(new Vector3(36f, 4f), GameObject.Find("PiezaRotacion0").transform.position);
        Assert.Equal(new Vector3(70f, 2f, 0f), GameObject.Find("SavePos2").transform.position);
        Assert.Equal(Personaje.tipo_movimiento.vertical, P.tipo_actual);
        // Compared to 2 decimal places.
        Assert.Equal(90f, Camera.main.transform.eulerAngles.z, 2);

        Boot(false);
        Output.Clear();
        Play("0", "wait 6.7", "click StartButton", "wait 0.3", "click Nueva1", "wait 0.3", "click YesButton", "wait 3.1");
        // Confirming a new game on slot 1 clears the list of moved objects and saves the
        // horizontal form.
        Assert.Null(Saved().objetos_trasladados);
        Assert.Equal(Personaje.tipo_movimiento.horizontal, Saved().last_tipo_movimiento);
        Do("wait 1", "hold Right 0.4", "press Space", "wait 4.5");
        Assert.Contains("scene loaded: 2 1 - Overworld", Output);
        // After walking through the door, SavePos1 is back at its scene position of (39, 3, 0).
        Assert.Equal(new Vector3(39f, 3f, 0f), GameObject.Find("SavePos1").transform.position);
        // Entering the overworld rewrites the save: the list now exists, but its second entry
        // holds no position.
        Assert.Null(Saved().objetos_trasladados[1].position);
        Assert.Equal(Personaje.tipo_movimiento.horizontal, P.tipo_actual);
    }

    [Fact]
    public void AFractionalPositionIsKeptUnderALocaleWithADecimalComma()
    {
        CultureInfo cultura = CultureInfo.CurrentCulture;
        // es-ES writes decimals with a comma, so 70.5 must still survive the save and load under
        // that culture.
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        try
        {
            Play("2", "wait 0.1");
            GameObject.Find("SavePos2").transform.position = new Vector3(70.5f, 2f, 0f);
            V.SaveOverworldCurrentState();
            V.Save();
            Boot(false);
            Play("0", "wait 6.7", "click StartButton", "wait 0.3", "click Continuar1", "wait 3.1");
            Assert.Equal(new Vector3(70.5f, 2f, 0f), GameObject.Find("SavePos2").transform.position);
        }
        finally
        {
            // Restores the culture so later tests, which run one at a time, parse as before.
            CultureInfo.CurrentCulture = cultura;
        }
    }
}
