// Tests of the end screen (32), the demo's end (8) and the screenshot key, played through the host.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndScenesTests : HostTest
{
    [Fact]
    public void EndScreenTurnsTheBackgroundFadesTheEndThenLoadsMain()
    {
        // The two F presses switch fullscreen off and then on again, in that order.
        Play("32", "wait 3", "press F", "press F");
        Assert.Equal(Color.black, Camera.main.backgroundColor);
        Assert.Equal(new[] { "fullscreen: false", "fullscreen: true" }, Output.FindAll(l => l.StartsWith("fullscreen")));
        Do("wait 3");
        Assert.Equal(32, ValoresGlobales.instance.current_level);
        // At 6 s the end text has begun to fade, and Main loads within the next second.
        Assert.True(Get<Text>("TheEnd").color.a < 1f);
        Do("wait 1");
        Assert.Contains("scene loaded: 0 Main", Output);
    }

    [Fact]
    public void DemoEndFadesTheCoverAndTextsThenLoadsTheMenu()
    {
        // Boot(true) comes before Play; the scene then runs with is_demo set.
        Boot(true);
        Play("8", "wait 2.5");
        Assert.True(ValoresGlobales.instance.is_demo);
        Assert.Equal(new Color(1f, 1f, 1f, 0f), Get<Image>("fondo_opaco").color);
        Assert.Equal(1f, Get<Text>("Gracias").color.a);
        // At 5.4 s the texts are gone and the cover is more than half opaque, but the menu only
        // loads in the next 0.2 s.
        Do("wait 2.9");
        Assert.DoesNotContain("scene loaded: 0 Main", Output);
        Assert.True(Get<Text>("Gracias").color.a == 0f && Get<Image>("fondo_opaco").color.a > 0.5f);
        Do("wait 0.2");
        Assert.Contains("scene loaded: 0 Main", Output);
    }

    [Fact]
    public void RightControlWithPSavesAScreenshotAndPAloneDoesNot()
    {
        // P alone and RightControl alone each leave no screenshot; only the combined press writes
        // Screenshot.png under Data.
        Play("0", "press P", "hold RightControl 0.1");
        Assert.DoesNotContain("screenshot: Screenshot.png", Output);
        Do("press RightControl+P");
        Assert.Contains("screenshot: Screenshot.png", Output);
        Assert.True(File.Exists(Path.Combine(Data, "Screenshot.png")));
    }
}
