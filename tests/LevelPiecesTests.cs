// Tests of the level's animated pieces (scene 3), the interface colours per scene and the save icon.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tests sample scenes 1, 2 and 3 at set times and compare positions, colours and alphas. Near
/// takes a 0.01 tolerance for values that are computed each frame.
/// </summary>
public class LevelPiecesTests : HostTest
{
    static Transform T(string name) => Get<Transform>(name);
    static Vector3 Pos(string name) => T(name).position;

    /// <summary>
    /// Two vectors pass when they are less than 0.01 apart. The message shows both vectors when
    /// they are not.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);

    // ---- the pieces, the interface, the save icon ----

    [Fact]
    public void EachPieceOfTheLevelMovesAsItsScriptSays()
    {
        Play("3", "wait 0.5");
        string[] moving = { "MachineOne", "Elemento", "Elemento11", "Bola", "Seguidor", "Exterior", "Luz" };
        // Position plus Euler angles is summed into one vector per object, so either a move or a
        // turn shows as a change.
        Vector3[] before = moving.Select(n => T(n).position + T(n).eulerAngles).ToArray();
        Vector2 ola = Get<MeshRenderer>("Ola").sharedMaterial.GetTextureOffset("_MainTex");
        Assert.Contains(T("Estrellas").Cast<Transform>(), t => !t.gameObject.activeSelf);
        Assert.Equal(-2.1f, Pos("Formas").z);
        Assert.Equal(Vector3.zero, T("Lente").localScale);                        // the camera's size is 14 or more
        // 0.5 s plus 4.8 s puts the check at 5.3 s, past the first crack.
        Do("wait 4.8");                                                           // the first crack came at 5 s

        for (int i = 0; i < moving.Length; i++)
            Assert.True(before[i] != T(moving[i]).position + T(moving[i]).eulerAngles, moving[i] + " did not move");
        Assert.NotEqual(ola, Get<MeshRenderer>("Ola").sharedMaterial.GetTextureOffset("_MainTex"));
        Assert.True(T("OndaBlanca").localScale.x > 1f);                           // a wave at a corner
        LineRenderer linea = Get<LineRenderer>("OndaBlanca");
        // Each of the line's four points is expected to sit on one of OndaBlanca's four children.
        for (int i = 0; i < 4; i++) Near(T("OndaBlanca").GetChild(i).position, linea.GetPosition(i));

        // Objects made from a prefab carry the "(Clone)" suffix, so Find looks the crack up by
        // that name.
        GameObject grieta = GameObject.Find("RandomCrack(Clone)");
        // Unity's own == check is used instead of Assert.NotNull, because a destroyed Unity object
        // compares equal to null only through that operator.
        Assert.True(grieta != null);
        Assert.NotEqual(0f, Camera.main.transform.position.x);                    // the shake (the player stays at x 0)
        Near(new Vector3(0f, 2f, 0f), grieta.transform.Find("Puerta").localPosition);
        Color back = grieta.transform.Find("Back").GetComponent<SpriteRenderer>().color;
        Color parent = T("Brillo").parent.GetComponent<SpriteRenderer>().color;
        // 0.02 s later, the crack's back colour has changed, while Brillo still holds its parent's
        // colour taken at the earlier frame.
        Do("wait 0.02");
        Assert.NotEqual(back, grieta.transform.Find("Back").GetComponent<SpriteRenderer>().color);
        Assert.Equal(parent, Get<SpriteRenderer>("Brillo").color);                // copied in Update, before the block's LateUpdate

        MoveAroundShape rodeo = Get<MoveAroundShape>("Rodeo0");
        Vector3 centre = rodeo.current_shape.transform.position, at = rodeo.transform.position;
        // Rodeo0 stays within half a unit of its current shape on x and y, and one unit in front
        // of it on z.
        Assert.True(Mathf.Abs(at.x - centre.x) <= .5f && Mathf.Abs(at.y - centre.y) <= .5f, "Rodeo0 at " + at + ", its shape at " + centre);
        Assert.Equal(centre.z + 1f, at.z);
    }

    [Fact]
    public void TheInterfaceIsLightInTheLimboDarkInTheWorldsAndTheMainMenuRemovesIt()
    {
        // Scene 1 uses white ink on black, scenes 2 and 3 use black on white, and scene 0 has no
        // interface at all.
        Play("1", "wait 0.1");
        Colours(Color.white, Color.black);
        Play("2", "wait 0.1");
        Colours(Color.black, Color.white);
        Play("3", "wait 0.1");
        Colours(Color.black, Color.white);
        Play("0", "wait 0.1");
        Assert.Null(GameObject.Find("Interface"));
    }

    // Rectangles opaque in the ink colour; texts in the ink colour and backs in the other one, both transparent.
    static void Colours(Color ink, Color back)
    {
        Transform ui = GameObject.Find("Interface").transform;
        // Copies of both colours with alpha 0, for the texts and the backs, which are expected to
        // be fully transparent.
        Color clear_ink = new Color(ink.r, ink.g, ink.b, 0f), clear_back = new Color(back.r, back.g, back.b, 0f);
        foreach (string rectangle in new[] { "Tutorial/Rectangulo", "Menu/Return/Rectangulo", "Menu/Salir/Rectangulo" })
            Assert.Equal(ink, ui.Find(rectangle).GetComponent<Image>().color);
        foreach (string text in new[] { "Tutorial/Texto", "Menu/Return", "Menu/Salir" })
            Assert.Equal(clear_ink, ui.Find(text).GetComponent<Text>().color);
        Assert.Equal(clear_back, ui.Find("Tutorial/Back").GetComponent<Image>().color);
        Assert.Equal(clear_back, ui.Find("Menu/Back").GetComponent<Image>().color);
    }

    [Fact]
    public void ASavePulsesTheIconThreeTimesAndLeavesItTransparent()
    {
        // Scene 2 has already written the first slot 0.5 s after it starts.
        Play("2", "wait 0.5");
        Assert.Contains("saved: EtherealSavedData.dat", Output);
        // Seven samples, 0.5 s apart, cover 3 s. Samples 0, 2 and 4 are near full alpha and 1, 3,
        // 5 and 6 near zero, which makes three pulses ending transparent.
        float[] alphas = new float[7];
        for (int i = 0; i < alphas.Length; i++)
        {
            alphas[i] = Get<Image>("SaveIndicador").color.a;
            Do("wait 0.5");
        }
        Assert.All(new[] { alphas[0], alphas[2], alphas[4] }, a => Assert.InRange(a, .8f, 1f));
        Assert.All(new[] { alphas[1], alphas[3], alphas[5], alphas[6] }, a => Assert.InRange(a, 0f, .2f));
        Assert.Equal(new Color(1f, 1f, 1f, 0f), Get<Image>("SaveIndicador").color);
    }

    // ---- the rules ----

    [Fact]
    public void AMachinesRatioFollowsItsReferenceDistance()
    {
        // Two samples, 0.3 s apart, so the checks hold while the machines move.
        Play("3", "wait 0.2");
        for (int i = 0; i < 2; i++)
        {
            // Both reference distances start at 6 (the ratio 1): the tip and the reference point face each other across the centre.
            Near(Vector3.Lerp(Pos("Punto3"), Pos("Punto2"), Vector2.Distance(Pos("Referencia"), Pos("Brazo")) / 6f), Pos("Elemento"));
            // One ratio, from Referencia3 to Elemento1, drives both Elemento11 and Elemento22.
            float ratio = Vector2.Distance(Pos("Referencia3"), Pos("Elemento1")) / 6f;
            Near(Vector3.Lerp(Pos("Inicial11"), Pos("Final11"), ratio), Pos("Elemento11"));
            Near(Vector3.Lerp(Pos("Inicial22"), Pos("Final22"), ratio), Pos("Elemento22"));
            Do("wait 0.3");
        }
    }

    [Fact]
    public void ACrackIsRemovedOnceThePlayerIsMoreThan50AboveIt()
    {
        Play("3", "wait 0.1");
        GameObject prefab = Resources.Load("Prefabs/RandomCrack", typeof(GameObject)) as GameObject;
        // The two cracks are one unit apart in height, on either side of the 50-unit limit. Only
        // the one at -50.5 is expected to be gone after 0.05 s.
        GameObject near = Object.Instantiate(prefab, new Vector3(40f, -49.5f, 0f), Quaternion.identity);
        GameObject far = Object.Instantiate(prefab, new Vector3(40f, -50.5f, 0f), Quaternion.identity);
        Do("wait 0.05");
        Assert.True(near != null);
        Assert.True(far == null);
    }
}
