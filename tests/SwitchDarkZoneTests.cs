// Tests of scene 2's switch (flipping moves its blocks, undone when one is blocked) and dark zone (pushing blocks).
using System.Linq;
using UnityEngine;
using Xunit;

public class SwitchDarkZoneTests : HostTest
{
    /// <summary>
    /// Looks the object up on every call, so it follows scene reloads.
    /// </summary>
    static Vector3 Pos(string name) => GameObject.Find(name).transform.position;
    /// <summary>
    /// Resolved on each access, so after Play("2") reloads the scene it reads the new scene's
    /// switch.
    /// </summary>
    static Interruptor Switch => Get<Interruptor>("Interruptor");

    // To the end wall (x 79.5), back under the cyan block (x 62.5), and up over it into the dark zone,
    // beside SavePos2.
    static readonly string[] IntoTheZone = { "wait 1.8", "hold Right 9", "hold Left 1.4", "hold Up 0.1", "wait 0.5" };
    // From the start door into the switch's left side (x 43.75).
    static readonly string[] IntoTheSwitch = { "wait 1.8", "hold Right 3.98", "wait 0.3" };

    // ---- the switch ----

    [Fact]
    public void ActionInTheSwitchCarriesThePlayerAcrossAndFlipsItsBlocksBackAndForth()
    {
        Play("2", IntoTheSwitch);
        // Standing in the switch grows left_circle to 0.1; once the player walks out it is back at
        // 0.01.
        Assert.Equal(.1f, Switch.transform.Find("left_circle").localScale.x, 3);
        Assert.Contains(Output, l => l.StartsWith("sound: toca_mecanica_"));
        Do("press Space", "wait 1");
        // Action carries the player 2 units, from 43.75 to 45.75, and hands control back.
        Assert.Equal(new Vector2(45.75f, 0f), (Vector2)P.transform.position);
        Assert.True(P.puede_moverse);
        Assert.Equal(Interruptor.estado_interruptor.on, Switch.estado_actual);
        Assert.Equal(1, ValoresGlobales.instance.interruptores_estado[0]);
        Assert.Contains(Output, l => l.StartsWith("sound: interruptor_"));
        // Flipping on swaps the shelves' heights: Estante0 goes from 2 to 4 and Estante1 from 4 to
        // 2.
        Assert.Equal(new Vector3(45f, 4f, 0f), Pos("Estante0"));
        Assert.Equal(new Vector3(79.5f, 2f, 0f), Pos("Estante1"));

        // A second press flips back: the player ends at 44.25, the state is off and both shelves
        // return.
        Do("press Space", "wait 1");
        Assert.Equal(44.25f, P.transform.position.x);
        Assert.Equal(Interruptor.estado_interruptor.off, Switch.estado_actual);
        Assert.Equal(new Vector3(45f, 2f, 0f), Pos("Estante0"));
        Assert.Equal(new Vector3(79.5f, 4f, 0f), Pos("Estante1"));
        Do("hold Left 0.3", "wait 0.3");
        Assert.Equal(.01f, Switch.transform.Find("left_circle").localScale.x, 3);
    }

    // ---- the dark zone ----

    [Fact]
    public void InTheDarkZoneThePlayerSlidesTheNegaBlockAheadAndPushesTheCyanBlockAcross()
    {
        Play("2", IntoTheZone);
        Assert.True(P.nega_editor_on);
        Do("hold Right 0.5", "wait 0.1");
        // In the dark zone, SavePos2 slides one unit ahead of the player on row y 2.
        Assert.Equal(new Vector3(P.transform.position.x + 1f, 2f, 0f), Pos("SavePos2"));
        Assert.True(P.transform.position.x > 66f);
        Do("hold Left 1", "hold Up 0.1", "wait 0.5");
        // Pushing up raises the cyan block from y 1 to 2, keeping its x 62 and z −7.
        Assert.Equal(new Vector3(62f, 2f, -7f), Pos("BloqueCian"));
        Assert.Equal(new Vector2(60.5f, 3f), (Vector2)P.transform.position);
    }

    // ---- the rules ----

    [Fact]
    public void PushingTheNegaBlockToItsBoundStopsBothAndThenAFlipOntoItIsUndone()
    {
        Play("2", IntoTheZone);
        Do("hold Right 1.5", "hold Right 0.3", "wait 0.1");
        // At its bound x 79.5 the nega block stops, and the player stops one unit behind it at
        // 78.5.
        Assert.Equal(new Vector3(79.5f, 2f, 0f), Pos("SavePos2"));
        Assert.Equal(78.5f, P.transform.position.x);

        Do("hold Left 1.5", "hold Down 0.1", "wait 0.5", "hold Left 1.3", "wait 0.2");
        Output.Clear();
        // With SavePos2 at (79.5, 2), the spot Estante1 would move to, the flip runs and is
        // undone: two switch sounds, one error, the state back to 0, both shelves home and the
        // player free at 44.25.
        Do("press Space", "wait 1.5");
        Assert.Equal(2, Output.Count(l => l.StartsWith("sound: interruptor_")));
        Assert.Contains("sound: error", Output);
        Assert.Equal(Interruptor.estado_interruptor.off, Switch.estado_actual);
        Assert.Equal(0, ValoresGlobales.instance.interruptores_estado[0]);
        Assert.Equal(new Vector3(79.5f, 4f, 0f), Pos("Estante1"));
        Assert.Equal(new Vector3(45f, 2f, 0f), Pos("Estante0"));
        Assert.Equal(44.25f, P.transform.position.x);
        Assert.True(P.puede_moverse);
    }

    [Fact]
    public void ASwitchWithASolidAtAnEndRefusesToAct()
    {
        Play("2", IntoTheSwitch);
        // Estante0 is placed on the spot the carry would end at, (45.75, 0).
        GameObject.Find("Estante0").transform.position = new Vector3(45.75f, 0f, 0f);
        Output.Clear();
        Do("press Space", "wait 1");
        Assert.Equal(Interruptor.estado_interruptor.off, Switch.estado_actual);
        // The refusal happens before anything moves: the player stays at 43.75, and only the error
        // sound plays.
        Assert.Equal(43.75f, P.transform.position.x);
        Assert.Equal(new Vector3(79.5f, 4f, 0f), Pos("Estante1"));
        Assert.Single(Output, "sound: error");
        Assert.DoesNotContain(Output, l => l.StartsWith("sound: interruptor_"));
    }

    [Fact]
    public void AFlipOntoASolidWithoutColourIsUndoneToo()
    {
        Play("2", IntoTheSwitch);
        GameObject pared = new GameObject("Pared");
        // A plain layer-8 collider at Estante0's on-position (45, 4) also blocks the flip, even
        // though it has no colour.
        pared.layer = 8;
        pared.transform.position = new Vector3(45f, 4f, 0f);
        pared.AddComponent<BoxCollider2D>();
        Do("press Space", "wait 1.5");
        Assert.Equal(Interruptor.estado_interruptor.off, Switch.estado_actual);
        Assert.Equal(new Vector3(45f, 2f, 0f), Pos("Estante0"));
        Assert.True(P.puede_moverse);
    }

    [Fact]
    public void ASwitchSavedOnIsShownOnWithItsBlocksMovedAtOnce()
    {
        Play("2", IntoTheSwitch);
        Do("press Space", "wait 1");
        // Reloading without any wait checks that the saved on state and the moved shelves are
        // applied as the scene loads.
        Play("2");
        Assert.Equal(Interruptor.estado_interruptor.on, Switch.estado_actual);
        Assert.Equal(new Vector3(-1f, 1f, 1f), Switch.transform.Find("inside").localScale);
        Assert.Equal(new Vector3(45f, 4f, 0f), Pos("Estante0"));
        Assert.Equal(new Vector3(79.5f, 2f, 0f), Pos("Estante1"));
    }

    [Fact]
    public void APushIntoAnOccupiedSpotIsRefusedAndNotRetriedUntilTheKeyIsReleased()
    {
        Play("2", IntoTheZone);
        Output.Clear();
        // Holding Up for 0.4 s gives just one error, and neither block nor player moves.
        Do("hold Up 0.4");
        Assert.Single(Output, "sound: error");
        Assert.Equal(new Vector3(62f, 1f, -7f), Pos("BloqueCian"));
        Assert.Equal(new Vector2(62.5f, 2f), (Vector2)P.transform.position);
        // Only a fresh press after releasing the key tries again, adding the second error.
        Do("wait 0.1", "hold Up 0.1", "wait 0.3");
        Assert.Equal(2, Output.Count(l => l == "sound: error"));
        Assert.Equal(new Vector3(63.5f, 2f, 0f), Pos("SavePos2"));
    }

    [Fact]
    public void OutsideTheDarkZoneTheCyanBlockIsNotPushed()
    {
        // The same route with Down instead of Up stays outside the zone, so the cyan block stays
        // at y 1.
        Play("2", "wait 1.8", "hold Right 9", "hold Left 1.4", "hold Down 0.2", "wait 0.5");
        Assert.False(P.nega_editor_on);
        Assert.Equal(new Vector3(62f, 1f, -7f), Pos("BloqueCian"));
        Assert.Equal(new Vector2(62.5f, 0f), (Vector2)P.transform.position);
    }
}
