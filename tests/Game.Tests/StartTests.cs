/*
 * Checks the default scene at start-up and a few parts that are always present. These are the
 * system info written to the console, the player placed at its start point, a prefab loaded in
 * place of its loader, the English dialog texts, the debug console, the fps counter, the layout
 * after a resize and the side arrows.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpPrintsTheSystemMovesThePlayerLoadsThePrefabAndTheLanguage()
    {
        // Three frames are enough for start-up. By then the player is at (10, 1, -20),
        // StartPointGizmo and LoadPrefab are gone, and Furniture(Clone) exists.
        Driver d = new Driver().Run("frames 3");
        string console = d.Output.ToString();
        Assert.Contains("UnityVersion", console);
        Assert.Contains("Platform", console);
        Assert.Contains("Current resolution: 1280x720", console);
        Assert.Equal(new Vector3(10, 1, -20), Driver.Find("FPC").transform.position);
        Assert.Null(Driver.Find("StartPointGizmo"));
        Assert.NotNull(Driver.Find("Furniture(Clone)"));
        Assert.Null(Driver.Find("LoadPrefab"));
        Assert.Equal("Exit the program?", Driver.Get<GUI_MessageQuit>("GUI_MessageQuit").exitQuestionLabel.text);
        Assert.Equal("Delete the model?", Driver.Get<GUI_MessageBox>("GUI_MessageBox").exitQuestionLabel.text);
    }

    [Fact]
    public void DebugConsoleShowsLogsClearsAndHides()
    {
        // Console On/Off opens GUI_DebugConsole, whose labels include the start-up log.
        Driver d = new Driver().Run("frames 2", "press Console On/Off");
        GUI_DebugConsole console = Driver.Get<GUI_DebugConsole>("GUI_DebugConsole");
        Assert.True(console.view);
        Assert.Contains(GUI.drawn, x => x.kind == "Label" && x.text.Contains("UnityVersion"));

        d.Run("press Log On/Off");
        Assert.False(console.logOn);
        d.Run("press Clear");
        // After Clear, an empty label is drawn in the log.
        Assert.Contains(GUI.drawn, x => x.kind == "Label" && x.text == "");
        d.Run("press Console On/Off");
        Assert.False(console.view);
        Assert.Null(Driver.Drawn("Clear"));
    }

    [Fact]
    public void FpsCounterDrawsFpsMinAndMax()
    {
        new Driver().Run("frames 20");
        // After 20 frames, three labels read 50.0, taken here as the current, minimum and maximum
        // fps agreeing at a steady rate.
        Assert.Equal(3, GUI.drawn.FindAll(x => x.kind == "Label" && x.text == "50.0").Count);
    }

    [Fact]
    public void ResizeLaysThePartsOutAgain()
    {
        // At 1024x600 the panel spans the full width and sits 80 above the bottom, and the exit
        // button is 80 from the right. Console On/Off is at 153.6 + 716.8 - 110 = 760.4.
        new Driver().Run("frames 40", "resize 1024 600", "frames 20");
        GUI_MainMenu1 menu = Driver.Get<GUI_MainMenu1>("GUI_MainMenu1");
        Assert.Equal(1024, menu._mainPanelRect.width);
        Assert.Equal(600 - 80, menu._mainPanelRect.y);
        Assert.Equal(1024 - 80, Driver.Drawn("icoRigthButtonExit").rect.x);
        Assert.Equal(1024 * 0.15f + 1024 * 0.7f - 110, Driver.Drawn("Console On/Off").rect.x, 2);
    }

    [Fact]
    public void ArrowsAreDrawnCentredOnTheirPoints()
    {
        new Driver().Run("frames 1");
        // Each 32-pixel arrow is centred on its point: the left one at (32, 360) and the right one
        // at (1248, 360), with 360 being half the height.
        Assert.Equal(new Rect(16, 344, 32, 32), Driver.Drawn("leftArrow").rect);
        Assert.Equal(new Rect(1232, 344, 32, 32), Driver.Drawn("rightArrow").rect);
    }
}
