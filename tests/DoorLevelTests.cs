// Tests of scenes 2 and 3: Puerta0 opened by its trigger, its level (nodes, collectible) and the way back to the completed world.
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class DoorLevelTests : HostTest
{
    /// <summary>
    /// Read afresh on every use, so each assertion sees P's position at that moment of the run.
    /// </summary>
    static Vector3 Pos => P.transform.position;
    /// <summary>
    /// Evaluated on every access rather than cached, so it follows whatever
    /// ValoresGlobales.instance is when read.
    /// </summary>
    static ValoresGlobales V => ValoresGlobales.instance;

    // Scene 2: touch the trigger, leave it drifting to the door, walk into it there (the door opens).
    static readonly string[] OpenDoor = { "wait 1.8", "hold Right 1.85", "wait 4", "hold Right 0.5", "wait 3.5" };
    // Scene 2, the door open: step into it, Action (scene 3 loads 3 s later).
    static readonly string[] ToDoor = { "hold Right 0.15", "wait 0.3", "press Space" };
    // Scene 3 from its door: the two nodes, then the collectible and its cutscene, then back into the door.
    static readonly string[] Nodes = { "hold Right 0.6", "wait 0.5", "hold Right 0.6", "wait 2" };
    /// <summary>
    /// Meant to follow Nodes: 0.6 s right reaches the collectible, and the 10 s wait covers its
    /// cutscene, which in the cutscene test still holds control at 3 s and gives it back by 10 s.
    /// </summary>
    static readonly string[] Collectible = { "hold Right 0.6", "wait 10" };
    /// <summary>
    /// Walks left 2 s back into the level's door and presses Space; the callers then wait 3.1 s for
    /// the next scene to load.
    /// </summary>
    static readonly string[] Leave = { "hold Left 2", "wait 0.3", "press Space" };

    /// <summary>
    /// A door counts as open when its child BackPuerta is active itself; activeSelf ignores whether
    /// its parents are active.
    /// </summary>
    static bool Open(string door) => GameObject.Find(door).transform.Find("BackPuerta").gameObject.activeSelf;

    // ---- from the trigger to the completed world ----

    [Fact]
    public void TheTriggerTouchedTravelsToPuerta0AndOpensIt()
    {
        // These are the first three steps of OpenDoor: after 7.65 s the trigger is still drifting,
        // between x 23 and 24, and not yet counted in triggers_estado.
        Play("2", "wait 1.8", "hold Right 1.85", "wait 4");
        Assert.InRange(GameObject.Find("PuertaTrigger").transform.position.x, 23f, 24f);
        Assert.Equal(0, V.triggers_estado[0]);
        // Walking into it, the fourth step of OpenDoor, sets triggers_estado[0] to 1 at once,
        // stops P's movement and turns the camera to Puerta0.
        Do("hold Right 0.5", "wait 0.3");
        Assert.Equal(1, V.triggers_estado[0]);
        Assert.False(P.puede_moverse);
        Assert.Equal("Puerta0", CameraController.instance.target.name);
        // 1.5 s later P has been placed at x 21.5 and the door is open, but control only comes
        // back one second after that.
        Do("wait 1.5");
        Assert.Equal(21.5f, Pos.x);
        Assert.Contains("sound: trigger_en_puerta", Output);
        Assert.True(Open("Puerta0"));
        Do("wait 1");
        Assert.True(P.puede_moverse);
    }

    [Fact]
    public void ActionAtTheOpenDoorSavesTheWorldAndThePlayerComesOutOfTheLevelsDoor()
    {
        Play("2", OpenDoor);
        Do(ToDoor);
        Do("wait 3.1");
        Assert.Contains("scene loaded: 3 1 - Level", Output);
        GameSavedData save = Saved();
        Assert.Equal(0, save.id_puerta);
        Assert.Equal(Personaje.tipo_movimiento.horizontal, save.last_tipo_movimiento);
        // objetos_trasladados keeps each position as a comma-joined string, here x 12, y 4, z 0.
        Assert.Equal("12,4,0", save.objetos_trasladados[0].position);
        Assert.Equal(new[] { 1 }, save.triggers_estado);
        Assert.InRange(Get<TransitionController>("Main Camera").dissolve_value, 1.1f, 1.9f);
        // P starts scene 3 at the origin and is held until the door closes behind it 2.5 s later.
        Assert.Equal(Vector2.zero, (Vector2)Pos);
        Assert.False(P.puede_moverse);
        Do("wait 2.5");
        Assert.Contains("sound: puerta_close", Output);
        Assert.False(Open("Puerta0"));
        Assert.True(P.puede_moverse);
    }

    [Fact]
    public void TakingBothNodesOfThePairOpensTheLevelsDoor()
    {
        Play("3", "wait 3");
        Color before = Get<SpriteRenderer>("Bloque0").color;
        // 0.6 s to the right reaches Nodo1: it is activated at once and the camera zooms in below
        // 17.5, while the block colours change within the next 0.9 s.
        Do("hold Right 0.6", "wait 0.1");
        Assert.True(Get<Target>("Nodo1").activado);
        Assert.True(Camera.main.orthographicSize < 17.5f);
        Do("wait 0.9");
        Assert.NotEqual(before, Get<SpriteRenderer>("Bloque0").color);
        Assert.Equal(Get<SpriteRenderer>("Bloque0").color, Get<SpriteRenderer>("Copia").color);
        // With one node taken, the pair's other node shows its Front child scaled past 1.2, and
        // the door stays closed.
        Assert.True(GameObject.Find("Nodo2").transform.Find("Front").localScale.x > 1.2f);
        Assert.False(Open("Puerta0"));
        // The second node completes the pair: completed_loop plays, the grayscale goes to 1 and
        // Puerta0 opens.
        Do("hold Right 0.6", "wait 1.5");
        Assert.Contains("sound: completed_loop", Output);
        Assert.Equal(1f, SelectorColoresBase.instance.grayscale_value);
        Assert.True(Open("Puerta0"));
        // the blocks' colours drawn once the grayscale is on are grey too
        Do("wait 3");
        // Equal r, g and b to two decimals means the colour is grey.
        Color gris = Get<SpriteRenderer>("Bloque0").color;
        Assert.Equal(gris.r, gris.g, 2);
        Assert.Equal(gris.g, gris.b, 2);
    }

    [Fact]
    public void TheCollectiblesCutsceneShowsTheWallpaperThenGivesControlBackOnce()
    {
        Play("3", "wait 3");
        Do(Nodes);
        // After Nodes, 0.6 s more reaches the collectible; 3 s later its cutscene still holds P.
        Do("hold Right 0.6", "wait 3");
        Assert.False(P.puede_moverse);
        // Only layers 12 and 5 are drawn: 4096 + 32 = 4128, and Fondo0 has been put on layer 12
        // for it.
        Assert.Equal((1 << 12) | (1 << 5), Camera.main.cullingMask);
        Assert.Equal(12, GameObject.Find("Fondo0").layer);
        Assert.True(Camera.main.orthographicSize > 18f);
        Do("wait 7");
        Assert.True(P.puede_moverse);
        // A mask of -1 has every bit set, so all layers draw again, and Fondo0 is back on layer 0.
        Assert.Equal(-1, Camera.main.cullingMask);
        Assert.Equal(0, GameObject.Find("Fondo0").layer);
        // Stepping off the collectible and back on must not take it twice: the taken sound appears
        // exactly once and control stays.
        Do("hold Left 0.2", "wait 0.3", "hold Right 0.3", "wait 1");
        Assert.Single(Output, "sound: taken");
        Assert.True(P.puede_moverse);
    }

    [Fact]
    public void BackInTheWorldTheDoorIsDoneItsZoneOpensAndTheWorldIsComplete()
    {
        Play("2", OpenDoor);
        // SavePos0 is moved to (13, 4, 0) before entering, and the world reloaded later must put
        // it back there.
        GameObject.Find("SavePos0").transform.position = new Vector3(13f, 4f, 0f);
        Do(ToDoor);
        // 6 s covers the 3 s scene load plus the door closing behind P about 2.5 s later.
        Do("wait 6");
        Do(Nodes);
        Do(Collectible);
        Do(Leave);
        Do("wait 3.1");
        Assert.Contains("scene loaded: 2 1 - Overworld", Output);
        GameSavedData save = Saved();
        // Leaving through the door after the collectible marks door 0 done and saves the
        // collectible.
        Assert.Equal(new[] { 1 }, save.puertas_estado);
        Assert.Equal(1, save.coleccionables_estado[0]);
        Assert.Equal(ValoresGlobales.situacion.comenzado, V.current_situacion);
        Assert.Equal(new Vector3(13f, 4f, 0f), GameObject.Find("SavePos0").transform.position);
        Assert.Null(GameObject.Find("PuertaTrigger"));
        Do("wait 5");
        // 5 s after the reload P stands at x 24; the door's indicator line then grows from 3 to 5
        // points over 9 s, after which zone 0 is marked and P is held.
        Assert.Equal(new Vector2(24f, 0f), (Vector2)Pos);
        LineRenderer line = Get<PuertaGlobal>("Puerta0").contenedor_indicadores;
        Assert.Equal(3, line.positionCount);
        Do("wait 9");
        Assert.Equal(5, line.positionCount);
        Assert.Equal(1, V.zonas_estado[0]);
        Assert.False(P.puede_moverse);
        // the rays: the camera stays at the start door while the player is held
        Do("wait 11");
        Assert.Contains("sound: completed_overworld_3", Output);
        Assert.DoesNotContain("sound: completed_overworld_7", Output);
        // The camera sits near x -6, where a later visit places P at the start, instead of at 24
        // where it ends up.
        Assert.InRange(Camera.main.transform.position.x, -6.5f, -5.5f);
        Do("wait 5");
        // The zone block rises to y 5 from 3, its height while the zone is closed, as the
        // closed-zone test shows.
        Assert.Equal(5f, GameObject.Find("BloqueZona").transform.position.y, 2);
        Assert.Contains("sound: completed_overworld_7", Output);
        Assert.True(Open("PuertaInicial"));
        Assert.True(P.puede_moverse);
        Do("wait 1");
        // Precision 0 rounds to whole numbers, so any x that rounds to 24 passes.
        Assert.Equal(24f, Camera.main.transform.position.x, 0);
        GameObject indicador = Get<PuertaGlobal>("Puerta0").indicador_ow_coleccionable;
        // Comparing a tuple checks in one assertion that the indicator is inactive and shrunk to
        // zero.
        Assert.Equal((false, Vector3.zero), (indicador.activeSelf, indicador.transform.localScale));
    }

    // ---- the rules ----

    [Fact]
    public void AUsedTriggerIsGoneOnTheNextVisitAndItsDoorOpensAtOnce()
    {
        Play("2", OpenDoor);
        // Playing scene 2 again keeps the state of the first run, where the trigger was used.
        Play("2", "wait 1.8");
        Assert.Null(GameObject.Find("PuertaTrigger"));
        Assert.Equal(1, V.triggers_estado[0]);
        Assert.True(Open("Puerta0"));
        // With the door opened at once, P stays at the start, x -6, and is free to move.
        Assert.Equal(new Vector2(-6f, 0f), (Vector2)Pos);
        Assert.True(P.puede_moverse);
    }

    [Fact]
    public void TakingANodeOfAnotherPairResetsTheHalfTakenPair()
    {
        Play("3");
        // A copy of the Nodos pair at x 12, named Otros, gives a second pair to take a node from.
        Object.Instantiate(GameObject.Find("Nodos"), new Vector3(12f, 0f, 0f), Quaternion.identity).name = "Otros";
        Do("wait 3", "hold Right 0.6", "wait 1");
        Target first = Get<MasterTarget>("Nodos").target1.GetComponent<Target>();
        Assert.True(first.activado);
        // 0.3 s more reaches the copy's first node, which clears the first pair's half-taken node
        // and keeps the door shut.
        Do("hold Right 0.3", "wait 1");
        Assert.True(Get<MasterTarget>("Otros").target1.GetComponent<Target>().activado);
        Assert.False(first.activado);
        Assert.False(Open("Puerta0"));
    }

    [Fact]
    public void ANodeWithoutItsPulsePrefabStillEndsItsHighlight()
    {
        Play("3");
        Target nodo = Get<Target>("Nodo1");
        // With onda null, 2.5 s later the highlight's scale must still be back to 1.
        nodo.onda = null;
        Do("wait 2.5");
        Assert.Equal(1f, nodo._renderer.transform.localScale.x);
    }

    [Fact]
    public void ACollectibleTakenIsSavedOnlyWhenTheLevelIsLeftThroughItsDoor()
    {
        Play("3", "wait 3");
        Do(Nodes);
        // Leaving before the collectible is taken saves 0 for it.
        Do(Leave);
        Do("wait 3.1");
        Assert.Equal(0, V.coleccionables_estado[0]);
        Play("3", "wait 3");
        Do(Nodes);
        Do(Collectible);
        Assert.True(Get<Coleccionable>("Coleccionable0").already_taken);
        // Taken in the level but still 0 in the values until the level is left through its door.
        Assert.Equal(0, V.coleccionables_estado[0]);
        Do(Leave);
        Do("wait 3.1");
        Assert.Equal(1, V.coleccionables_estado[0]);
    }

    [Fact]
    public void TheZoneStaysClosedWhileItsDoorIsNotDone()
    {
        // Quit inside the level, then continue: Puerta0 comes out kept open, not done.
        Play("2", OpenDoor);
        Do(ToDoor);
        // 4 s after Space scene 3 has loaded but is unfinished, and Play restarts scene 2 from
        // that state.
        Do("wait 4");
        Play("2", "wait 4");
        Assert.Equal(new Vector2(24f, 0f), (Vector2)Pos);
        Assert.True(P.puede_moverse);
        Assert.True(Open("Puerta0"));
        // Kept open but not done: zone 0 stays 0, the block stays at y 3 and no completion sound
        // plays.
        Assert.Equal(0, V.zonas_estado[0]);
        Assert.Equal(3f, GameObject.Find("BloqueZona").transform.position.y);
        Assert.DoesNotContain("sound: completed_overworld_0", Output);
    }

    [Fact]
    public void TheWorldCompleteSequenceWaitsForEveryDoorOfTheWorld()
    {
        // The short first run only brings up the values so their fields can be set before scene 2
        // is played again.
        Play("2", "wait 0.1");
        V.id_puerta = 0;
        V.triggers_estado[0] = 1;
        // The world has two doors and only the first is done, so its zone still rises but the
        // start door stays closed and the completion sound does not play.
        V.puertas_estado = new[] { 1, 0 };
        Play("2", "wait 24");
        Assert.Equal(1, V.zonas_estado[0]);
        Assert.Equal(5f, GameObject.Find("BloqueZona").transform.position.y, 2);
        Assert.True(P.puede_moverse);
        Assert.DoesNotContain("sound: completed_overworld_0", Output);
        Assert.False(Open("PuertaInicial"));
    }
}
