/*
 * Runs the menu2 scene and checks the second menu's parts. These are the animated camera switch
 * and how it hands over the rain and the player's controls, the help spheres, the donate offer
 * shown on exit, and the debug panel that resizes the screen and sets accelerometer sensitivity.
 * Purchases go through OnePF's OpenIAB. Without a test answer the purchase fails; with
 * AnswerPurchasedForTest it succeeds. The PlayerPrefs key OncePay records a payment, after which
 * the offer no longer appears.
 */
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>GUI_MainMenu2 and its parts: animated camera, help spheres, the donate offer, quality, the screen panel.</summary>
public class Menu2Tests
{
    /// <summary>
    /// The same 40-frame warm-up as the first menu, but on the menu2 scene.
    /// </summary>
    static Driver Menu2() { return new Driver("menu2").Run("frames 40"); }

    /// <summary>
    /// Rain counts as falling for a camera when its named ParticleEmitter is enabled.
    /// </summary>
    static bool Raining(string name) { return Driver.Get<ParticleEmitter>(name).enabled; }

    [Fact]
    public void AnimatedCameraButtonTogglesTheCameraTheRainAndThePlayersControls()
    {
        // Sets summer rain three panels deep, backs out to the main panel and then turns the
        // animated camera on, so rain is already falling when the camera switches.
        Driver d = Menu2().Run("press icoSettings", "press icoSeasons", "press iconSummer", "press icoRain",
            "press icoRigthButtonBackSpace", "press icoRigthButtonBackSpace", "press icoRigthButtonBackSpace", "press icoBtnAnimateCameraON");
        // With the animated camera on, the rain moves to it, GoToPointPosition and the joystick
        // are off, and Main Camera is disabled.
        Assert.True(Driver.Get<RainSetCameras>("RainSetCameras").cameraAnimateState);
        Assert.True(Raining("Rain Animated"));
        Assert.False(Raining("Rain FPC"));
        Assert.False(Driver.Get<GoToPointPosition>("FPC").enabled);
        Assert.False(Driver.Get<GUI_Joystick>("GUI_Joystick").enabled);
        Assert.NotNull(Driver.Drawn("icoBtnAnimateCameraOFF"));
        Assert.True(Driver.Find("Animated Camera").activeSelf && Driver.Get<Camera>("Animated Camera").enabled);
        Assert.False(Driver.Get<Camera>("Main Camera").enabled);

        // Turning the animated camera off reverses each of these.
        d.Run("press icoBtnAnimateCameraOFF");
        Assert.True(Raining("Rain FPC"));
        Assert.False(Raining("Rain Animated"));
        Assert.True(Driver.Get<GoToPointPosition>("FPC").enabled);
        Assert.NotNull(Driver.Drawn("icoBtnAnimateCameraON"));
        Assert.False(Driver.Find("Animated Camera").activeSelf || Driver.Get<Camera>("Animated Camera").enabled);
        Assert.True(Driver.Get<Camera>("Main Camera").enabled);

        // Rain switched off while the animated camera runs: no camera keeps raining.
        d.Run("press icoBtnAnimateCameraON", "press icoSettings", "press icoSeasons", "press iconSummer", "press icoSunny");
        Assert.False(Raining("Rain FPC"));
        Assert.False(Raining("Rain Animated"));
    }

    [Fact]
    public void ToggleHelpShowsAndHidesTheHelpSpheres()
    {
        Driver d = Menu2();
        bool shown = HelpScreen.isCurrentActive;
        // The starting help state is read rather than assumed. Two ToggleHelp presses must flip it
        // and then restore it, and Help sphere 2's renderer follows each time.
        d.Run("button ToggleHelp");
        Assert.Equal(!shown, HelpScreen.isCurrentActive);
        Assert.Equal(!shown, Driver.Get<MeshRenderer>("Help sphere 2").enabled);
        d.Run("button ToggleHelp");
        Assert.Equal(shown, HelpScreen.isCurrentActive);
        Assert.Equal(shown, Driver.Get<MeshRenderer>("Help sphere 2").enabled);
    }

    [Fact]
    public void ExitOffersTheDonationWhichTheStoreRefuses()
    {
        // In this scene, exit opens the donate offer rather than the quit dialog.
        Driver d = Menu2().Run("press icoRigthButtonExit");
        GUI_MessageDonate donate = Driver.Get<GUI_MessageDonate>("GUI_MessageDonate");
        GUI_MessageQuit quit = Driver.Get<GUI_MessageQuit>("GUI_MessageQuit");
        Assert.True(donate.enabled);
        Assert.False(quit.enabled);
        // The Yes indicator pressed while No waits out its delay changes nothing.
        d.Run("press No", "press indicator", "frames 60");
        // No closes the offer and then opens the quit dialog, and no purchase has been tried.
        Assert.False(donate.enabled);
        Assert.True(quit.enabled);
        Assert.DoesNotContain("Purchase failed", Driver.Get<DonateButton>("DonateButton").payStatus);
        // Closing the quit dialog and exiting again shows the offer again. Yes starts a purchase,
        // which fails without a test answer. OncePay stays unset, ads are shown, and the quit
        // dialog opens afterwards.
        d.Run("press No", "frames 30", "press icoRigthButtonExit", "press Yes", "frames 90");
        Assert.Contains("Purchase failed", Driver.Get<DonateButton>("DonateButton").payStatus);
        Assert.False(PlayerPrefs.HasKey("OncePay"));
        Assert.True(Driver.Get<AdvertisementManager>("AdvertisementManager").adsShown);
        Assert.True(quit.enabled);
    }

    [Fact]
    public void APurchaseTheTestAnswersRemovesTheAdsAndTheOffer()
    {
        Driver d = Menu2();
        // Makes the next purchase succeed, so Yes stores OncePay as "1" and disables ads. The next
        // exit then skips the offer and goes straight to the quit dialog.
        OpenIAB.AnswerPurchasedForTest(true);
        d.Run("press icoRigthButtonExit", "press Yes", "frames 90");
        Assert.Equal("1", PlayerPrefs.GetString("OncePay"));
        Assert.True(Driver.Get<AdvertisementManager>("AdvertisementManager").adsDisabled);
        d.Run("press No", "frames 30", "press icoRigthButtonExit");
        Assert.False(Driver.Get<GUI_MessageDonate>("GUI_MessageDonate").enabled);
        Assert.True(Driver.Get<GUI_MessageQuit>("GUI_MessageQuit").enabled);
    }

    [Fact]
    public void DebugPanelShowsTheScreenSetsTheResolutionAndTheSensitivities()
    {
        // Show opens GUI_Debuging's panel, which reports the 1280 width and 50.0 fps.
        Driver d = Menu2().Run("press Show");
        Assert.NotNull(Driver.Drawn("Screen width: 1280"));
        Assert.NotNull(Driver.Drawn("fps: 50.0"));
        // The width slider is the one labelled 1280.00. Clicking its middle and then Set Screen
        // resizes the screen to 790, and GUI_MainMenu2 moves its right button to 80 from the new
        // edge.
        GUIDraw width = GUI.drawn.FindAll(x => x.kind == "HorizontalSlider").Find(x => x.text == "1280.00");
        d.Run("click " + (width.rect.x + width.rect.width * 0.5f) + " " + (width.rect.y + 5), "press Set Screen", "frames 2");
        Assert.Equal(790, Screen.width);
        Assert.Equal(790 - 80, Driver.Get<GUI_MainMenu2>("GUI_MainMenu2")._rectRightButton.x, 0);

        // The X sensitivity slider is second from last among the drawn sliders; a click one pixel
        // before its right end sets 5.
        GUIDraw sensX = GUI.drawn.FindAll(x => x.kind == "HorizontalSlider")[GUI.drawn.FindAll(x => x.kind == "HorizontalSlider").Count - 2];
        d.Run("click " + (sensX.rect.x + sensX.rect.width - 1) + " " + (sensX.rect.y + 5));
        Assert.Equal(5, Acceleration.acceleration.sensitivityAccelerometerX, 1);
        // Hide clears _showPanel.
        d.Run("press Hide");
        Assert.False(Driver.Get<GUI_Debuging>("GUI_Debuging")._showPanel);
    }
}
