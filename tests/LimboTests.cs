// Tests of scene 1 after a world is finished: the start door to the limbo, the progress sequence, later visits, the final door.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests load scene 1 with a chosen progress and follow the timed sequence. The door helpers
/// read the scene's fixed child paths, so renaming those children breaks the tests.
/// </summary>
public class LimboTests : HostTest
{
    static Vector3 Pos => Personaje.instance.transform.position;
    static Transform Door(string name) => GameObject.Find(name).transform;
    /// <summary>
    /// A door counts as open when its BackPuerta child is active.
    /// </summary>
    static bool Open(string door) => Door(door).Find("BackPuerta").gameObject.activeSelf;
    static LineRenderer Line(string door) => Door(door).Find("Zona/Linea0").GetComponent<LineRenderer>();
    /// <summary>
    /// The rhombus shown on PuertaFinal's indicator i.
    /// </summary>
    static Transform Rombo(int i) => Door("PuertaFinal").Find("DetallesPuertaFinal/Indicadores/Indicador" + i + "/BaseFlecha/Flecha/Rombo");

    // The limbo entered with these worlds finished (and collectibles taken).
    void Limbo(int[] estado, int[] coleccionables = null)
    {
        // The first load makes ValoresGlobales.instance exist. The state written here is read by
        // the second load, and Output then holds only that load's lines.
        Play("1", "wait 0.1");
        ValoresGlobales.instance.global_estado = estado;
        // With null, the collectibles are left as the earlier load had them.
        if (coleccionables != null) ValoresGlobales.instance.coleccionables_estado = coleccionables;
        Output.Clear();
        Play("1", "wait 0.1");
    }

    // ---- a finished world shows its progress in the limbo and opens the next world's door ----

    [Fact]
    public void ActionAtTheOpenStartDoorFinishesTheWorldAndTheLimboOpensPuerta1()
    {
        // The first world's round trip: its trigger, Puerta0, the level's nodes and collectible, back to the world.
        Play("2", "wait 1.8", "hold Right 1.85", "wait 4", "hold Right 0.5", "wait 3.5", "hold Right 0.15", "wait 0.3", "press Space",
            "wait 6", "hold Right 0.6", "wait 0.5", "hold Right 0.6", "wait 2", "hold Right 0.6", "wait 10", "hold Left 2", "wait 0.3",
            "press Space", "wait 33", "hold Left 2", "hold Left 0.5", "wait 0.3");
        // The long script ends in front of the open start door, at x -6.75.
        Assert.True(Open("PuertaInicial"));
        Assert.Equal(-6.75f, Pos.x);
        Output.Clear();
        Do("press Space");
        // The finished world is recorded at the press, before any scene change.
        Assert.Equal(new[] { 1, 0, 0, 0 }, ValoresGlobales.instance.global_estado);
        // At 3.6 s the background is darkening and scene 1 has not loaded yet. It has by 4.1 s.
        Do("wait 3.6");
        Assert.True(Camera.main.backgroundColor.r < 0.5f);
        Assert.DoesNotContain("scene loaded: 1 1 - Limbo", Output);
        Do("wait 0.5");
        Assert.Contains("scene loaded: 1 1 - Limbo", Output);
        GameSavedData save = Saved();
        Assert.Equal(1, save.last_saved_level);
        Assert.Null(save.puertas_estado);
        Assert.Equal(new[] { 1, 0, 0, 0 }, save.global_estado);
        // The limbo places the player at x 5 after one finished world. The tests below place it at
        // 10 after two and at 20 after four.
        Assert.Equal(new Vector2(5f, 0f), (Vector2)Pos);

        // The 15 s sequence ends with the blink, Puerta1 open, the first indicator at full size,
        // the collectible at 0.25 and both of the door's lines drawn with 3 points.
        Do("wait 15");
        Assert.Contains("sound: blink", Output);
        Assert.True(Open("Puerta1"));
        Assert.Equal(1f, Rombo(0).localScale.x);
        Assert.Equal(0.25f, Door("PuertaFinal").Find("Coleccionables1/Coleccionable0").localScale.x);
        Assert.Equal(3, Line("Puerta1").positionCount);
        // the line without a halo is drawn whole too, and the zone counts no line still drawing
        Assert.Equal(3, Door("Puerta1").Find("Zona/Linea1").GetComponent<LineRenderer>().positionCount);
        Assert.Equal(0, Door("Puerta1").GetComponent<LimboDoorZone>().cantidad_de_lineas_mostrando);
        Assert.Equal(5f, Camera.main.transform.position.x, 2);
        Assert.True(Personaje.instance.puede_moverse);
        // Through Puerta1 the game asks for scene 9, which the host reports as not built.
        Do("hold Right 0.4", "press Space", "wait 4.5");
        Assert.Contains("scene not in the build list: 9", Output);
    }

    // ---- the rules ----

    [Fact]
    public void TheLastWorldFinishedRunsTheSequenceAndEarlierWorldsAreSetAtOnce()
    {
        Limbo(new[] { 1, 1, 0, 0 }, new[] { 1, 0, 0, 0, 0, 0, 0, 0 });
        Assert.Equal(new Vector2(10f, 0f), (Vector2)Pos);
        // Puerta0's line is already drawn 0.1 s after the load, because earlier worlds are set at
        // once.
        Assert.Equal(3, Line("Puerta0").positionCount);
        Do("wait 2");
        Assert.Equal(1f, Rombo(0).localScale.x);
        Assert.Equal(0.25f, Door("PuertaFinal").Find("Coleccionables1/Coleccionable0").localScale.x);
        // Movement stays locked while the second world's sequence runs. It is free again by 13 s.
        Assert.False(Personaje.instance.puede_moverse);
        Do("wait 11");
        Assert.True(Personaje.instance.puede_moverse);
        Assert.True(Open("Puerta2"));
        Assert.False(Open("Puerta3"));
        Assert.Equal(1f, Rombo(1).localScale.x);
        Assert.Equal(3, Line("Puerta0").positionCount);
        Assert.Equal(0, Line("Puerta1").positionCount);
        Assert.Contains("sound: limbo_fondo_1", Output);
        // Only the latest world's background sound plays.
        Assert.DoesNotContain("sound: limbo_fondo_0", Output);
    }

    [Fact]
    public void FourWorldsFinishedOpenPuertaFinalWhichLeadsToTheFinalLevel()
    {
        Limbo(new[] { 1, 1, 1, 1 });
        Assert.Equal(new Vector2(20f, 0f), (Vector2)Pos);
        Do("wait 28.5");
        Assert.True(Personaje.instance.puede_moverse);
        Assert.True(Open("PuertaFinal"));
        // With all four worlds done, these two children are hidden.
        Assert.False(GameObject.Find("Solidos").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(GameObject.Find("RandomShapes").transform.GetChild(1).gameObject.activeSelf);
        Assert.Contains("sound: limbo_fondo_3", Output);
        // 2.2 s to the left reaches PuertaFinal.
        Do("hold Left 2.2", "press Space", "wait 4.5");
        Assert.Contains("scene loaded: 30 Final", Output);
    }

    [Fact]
    public void InTheDemoTheStartDoorLeadsToTheDemosEnd()
    {
        // Boot with true gives the demo run this test names.
        Boot(true);
        Play("2", "wait 1.8");
        // Abrir opens the start door directly, which skips the world's round trip.
        Get<PuertaGlobal>("PuertaInicial").Abrir();
        Do("wait 1", "press Space", "wait 4.1");
        Assert.Contains("scene loaded: 8 Demo End", Output);
        // The first world is recorded as finished before the demo's end scene.
        Assert.Equal(1, ValoresGlobales.instance.global_estado[0]);
    }
}
