// Tests of scenes 1 and 2: a new game through the limbo's first door into the first world; moving, stopping and jumping.
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test plays scene 0, 1 or 2 through the host's commands. Positions are checked exactly, so
/// the movement is expected to end on whole or half units.
/// </summary>
public class FirstWorldTests : HostTest
{
    static Vector3 Pos => P.transform.position;

    // ---- a new game to the first world ----

    [Fact]
    public void NewGameOpensPuerta0AndActionThereLoadsTheFirstWorld()
    {
        // 6.7 s lets the menu's options become clickable. Nueva1 starts a new game in the first
        // slot, and 4 s covers the load of scene 1.
        Play("0", "wait 6.7", "click StartButton", "wait 0.3", "click Nueva1", "wait 4");
        Assert.Contains("scene loaded: 1 1 - Limbo", Output);
        Assert.True(P.puede_moverse);
        Assert.Equal(1, Saved().last_saved_level);
        // A new game saves level 1 and has not yet written any door state.
        Assert.Null(Saved().puertas_estado);

        // A 0.4 s hold to the right reaches x 5, where Space is taken. 1.2 s later, the dissolve
        // is expected to be partway, between 0.1 and 0.9.
        Do("hold Right 0.4", "press Space", "wait 1.2");
        Assert.Equal(new Vector2(5f, 0f), (Vector2)Pos);
        Assert.InRange(Get<TransitionController>("Main Camera").dissolve_value, 0.1f, 0.9f);
        Do("wait 3.3");
        Assert.Contains("sound: puerta_enter", Output);
        Assert.Contains("scene loaded: 2 1 - Overworld", Output);
        // Movement stays locked on arrival until the start door has opened and closed.
        Assert.False(P.puede_moverse);
        Do("wait 1.8");
        // the player comes out of the start door, which opens and closes again
        Assert.Equal(new[] { "sound: puerta_open_exit", "sound: puerta_close" },
            Output.SkipWhile(l => l != "scene loaded: 2 1 - Overworld").Where(l => l.StartsWith("sound: puerta_")));
        Assert.True(P.puede_moverse);
        Assert.Equal(new Vector3(-6f, 0f, -2f), Pos);
        GameSavedData save = Saved();
        Assert.Equal(2, save.last_saved_level);
        Assert.Equal(-1, save.id_puerta);
        // On arrival the id_puerta is -1, and a single door entry of 0 is saved.
        Assert.Equal(new[] { 0 }, save.puertas_estado);
    }

    // ---- moving and jumping ----

    [Fact]
    public void HoldingLeftStopsHalfAUnitBeforeTheWallAndTheCameraFollows()
    {
        // From x -6, a 0.6 s hold to the left stops at -9.5. The line's first point sits at the
        // wall, x -10, half a unit further on.
        Play("2", "wait 1.8", "hold Left 0.6");
        Assert.Equal(new Vector3(-9.5f, 0f, -2f), Pos);
        Assert.True(Camera.main.transform.position.x < -8f);
        LineRenderer line = P.transform.GetChild(0).GetComponent<LineRenderer>();
        Assert.Equal(-10f, line.GetPosition(0).x);
        // Waiting longer does not move the position past -9.5.
        Do("wait 0.5");
        Assert.Equal(-9.5f, Pos.x);
    }

    [Fact]
    public void UpBesideAOneUnitWallJumpsTwoUnitsAcrossIt()
    {
        // 0.72 s to the right puts x between 2.5 and 3.5. The upper indicator showing there is
        // expected beside a jumpable wall.
        Play("2", "wait 1.8", "hold Right 0.72", "wait 0.1");
        float x = Pos.x;
        Assert.InRange(x, 2.5f, 3.5f);
        Assert.True(Get<SpriteRenderer>("indicador_superior").color.a > 0f);
        // During the jump, movement is locked and the Right hold is ignored, so x stays where it
        // was.
        Do("hold Up 0.1", "hold Right 0.2");
        Assert.False(P.puede_moverse);
        Assert.Equal(x, Pos.x);
        Do("wait 0.2");
        // The jump lands two units higher, at y 2, within 0.3 s of the Up press.
        Assert.Equal(new Vector2(x, 2f), (Vector2)Pos);
        Assert.True(P.puede_moverse);
        Assert.Contains(Output, l => l.StartsWith("sound: salto_"));
    }

    // ---- the rules ----

    [Fact]
    public void NoJumpWithoutAOneUnitWallWithFreeSpacePastIt()
    {
        // Up and Down at the start, then a 0.3 s hold to the right, put x between -4 and -2. No
        // jump is offered there.
        Play("2", "wait 1.8", "hold Up 0.1", "hold Down 0.1", "hold Right 0.3", "wait 0.1");
        Assert.InRange(Pos.x, -4f, -2f);
        Do("hold Up 0.1", "wait 0.4");
        Assert.Equal(0f, Pos.y);
        Assert.DoesNotContain(Output, l => l.StartsWith("sound: salto_"));
    }

    [Fact]
    public void AStopPointCatchesThePlayerOnItsCentre()
    {
        // After jumping to y 2, a 0.5 s hold to the left ends exactly on x 2.5, the stop point's
        // centre.
        Play("2", "wait 1.8", "hold Right 0.72", "wait 0.1", "hold Up 0.1", "wait 0.4", "hold Left 0.5");
        Assert.Equal(new Vector2(2.5f, 2f), (Vector2)Pos);
    }

    [Fact]
    public void TwoMovementLocksNeedTwoReleases()
    {
        Play("2", "wait 1.8");
        // The locks are counted. After two locks and one release, a 0.2 s hold still leaves x at
        // -6, and only the second release lets it move past -7.
        P.NoPuedeMoverse();
        P.NoPuedeMoverse();
        P.PuedeMoverse();
        Do("hold Left 0.2");
        Assert.Equal(-6f, Pos.x);
        P.PuedeMoverse();
        Do("hold Left 0.2");
        Assert.True(Pos.x < -7f);
    }

    [Fact]
    public void ActionIsRefusedWithTheErrorOnlyOutsideATrigger()
    {
        // The first Space lands outside a trigger and plays one error. The second lands inside one
        // and adds no second error, so Single holds.
        Play("2", "wait 1.8", "hold Right 0.3", "wait 0.3", "press Space", "wait 0.5");
        Assert.Single(Output, "sound: error");
        Do("hold Left 0.3", "wait 0.3", "press Space", "wait 0.5");
        Assert.True(P.inside_trigger);
        Assert.Single(Output, "sound: error");
    }

    [Fact]
    public void AVerticalPlayerStartsWithTheCameraTurnedAndMovesAlongTheTurnedAxes()
    {
        Play("2", "wait 1.8");
        // Set between two loads, as Final does in FinalTests, so the reload reads the vertical
        // type.
        ValoresGlobales.instance.last_tipo_movimiento = Personaje.tipo_movimiento.vertical;
        Play("2", "wait 1.8");
        Assert.Equal(90f, Camera.main.transform.eulerAngles.z, 2);
        // With the camera turned by 90°, Right moves along y: x stays at -6 and y reaches about 5.
        Do("hold Right 0.4", "wait 0.1");
        Assert.Equal(-6f, Pos.x, 2);
        Assert.InRange(Pos.y, 4.5f, 5.5f);
        // the one-unit wall beside x 0: Up jumps two units towards -x
        P.transform.position = new Vector3(0f, Pos.y, Pos.z);
        Do("hold Up 0.1", "wait 0.4");
        Assert.Equal(-2f, Pos.x, 2);
    }
}
