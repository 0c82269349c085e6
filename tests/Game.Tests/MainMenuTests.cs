/*
 * Drives the default scene with scripted mouse, keyboard and frame steps, then checks what the
 * bottom menu changes: cursor lock and panel position, the player's jump and speed, joystick and
 * accelerometer toggles, field of view, sun hour, materials, language, tooltip, back navigation
 * and the exit dialog. Each test builds its own Driver and lets 40 frames pass before issuing
 * commands. It then asserts on component fields, static state and the list of drawn GUI items.
 * Objects and icons are looked up by their names through Driver.Get, Driver.Find and Driver.Drawn,
 * so renaming any of them breaks these tests.
 */
using UnityEngine;
using Xunit;

/// <summary>The bottom menu (GUI_MainMenu1) with mouse and keyboard, at 1280x720.</summary>
public class MainMenuTests
{
    /// <summary>
    /// Every test starts from the state reached after these 40 frames, for example the open panel
    /// at y 640.
    /// </summary>
    static Driver Open() { return new Driver().Run("frames 40"); }

    /// <summary>
    /// Looked up again on each access, so it always reads the GUI_MainMenu1 of the Driver that was
    /// created last.
    /// </summary>
    static GUI_MainMenu1 Menu { get { return Driver.Get<GUI_MainMenu1>("GUI_MainMenu1"); } }

    [Fact]
    public void MenuButtonEscapeAndRightButtonOpenAndCloseTheMenu()
    {
        Driver d = Open();
        // 640 is 720 minus 80, the same offset StartTests checks after a resize; 720 puts the
        // panel just below the screen.
        Assert.Equal(640, Menu._mainPanelRect.y);
        Assert.False(Screen.lockCursor);

        // Escape locks the cursor, sets Controllers.stateMainMenu and moves the panel to y 720;
        // the 20 frames give the panel time to get there.
        d.Run("key Escape", "frames 20");
        Assert.True(Screen.lockCursor);
        Assert.True(Controllers.stateMainMenu);
        Assert.Equal(720, Menu._mainPanelRect.y);

        // A right click reverses all three, so both directions are covered before the on-screen
        // button is tried.
        d.Run("click 600 300 right", "frames 20");
        Assert.False(Screen.lockCursor);
        Assert.False(Controllers.stateMainMenu);
        Assert.Equal(640, Menu._mainPanelRect.y);

        // Pressing icoLeftButton twice toggles the same state; the second press is checked only on
        // the panel position.
        d.Run("press icoLeftButton", "frames 20");
        Assert.True(Screen.lockCursor);
        Assert.Equal(720, Menu._mainPanelRect.y);
        d.Run("press icoLeftButton", "frames 20");
        Assert.Equal(640, Menu._mainPanelRect.y);
    }

    [Fact]
    public void HoldingJumpMakesThePlayerJumpAndComeDown()
    {
        Driver d = Open();
        Transform player = Driver.Find("FPC").transform;
        float ground = player.position.y;
        // Holding at (120, 680) keeps the jump button down; within 5 frames the player is more
        // than 0.3 above its start and the icon becomes icoJumpSelection.
        d.Run("down 120 680", "frames 5");
        Assert.True(player.position.y > ground + 0.3f);
        Assert.NotNull(Driver.Drawn("icoJumpSelection"));
        // After release, 60 frames bring the player back to its starting height to 3 decimals,
        // with the plain icon drawn again.
        d.Run("up", "frames 60");
        Assert.Equal(ground, player.position.y, 3);
        Assert.NotNull(Driver.Drawn("icoJump"));
    }

    [Fact]
    public void SpeedButtonStepsTheMotorAndTheIcon()
    {
        Driver d = Open();
        ArcCharacterMotor motor = Driver.Get<ArcCharacterMotor>("FPC");
        Assert.NotNull(Driver.Drawn("icoWalk"));
        // Each press advances the speed by one step, and the icon that is drawn names the current
        // step, so each next press targets the new icon: icoWalk gives Run, then icoRun and
        // icoFastRun lead to Down, shown as icoCrouch.
        d.Run("press icoWalk");
        Assert.Equal(ArcCharacterMotor.MoveSpeed.Run, motor.moveSpeed);
        d.Run("press icoRun", "press icoFastRun");
        Assert.Equal(ArcCharacterMotor.MoveSpeed.Down, motor.moveSpeed);
        Assert.NotNull(Driver.Drawn("icoCrouch"));

        // The distance covered in 50 frames is compared with speedDown to one decimal, which holds
        // if the motor moves speedDown units per second and 50 frames span one second (the fps
        // labels elsewhere read 50.0).
        Vector3 before = motor.transform.position;
        motor.inputMoveDirection = Vector3.forward;
        d.Run("frames 50");
        Assert.Equal(motor.speedDown, (motor.transform.position - before).magnitude, 1);
    }

    [Fact]
    public void LockYAndAccelerometerToggle()
    {
        Driver d = Open();
        GUI_Joystick joystick = Driver.Get<GUI_Joystick>("GUI_Joystick");
        // Pressing icoMouseUnlock sets yLocked and the button is then drawn as icoMouseLock, whose
        // press clears it.
        d.Run("press icoMouseUnlock");
        Assert.True(joystick.yLocked);
        Assert.NotNull(Driver.Drawn("icoMouseLock"));
        d.Run("press icoMouseLock");
        Assert.False(joystick.yLocked);

        // The accelerometer button follows the same pattern and switches the Acceleration
        // component on FPC.
        d.Run("press icoAccelerometerOFF");
        Assert.True(Driver.Get<Acceleration>("FPC").enabled);
        Assert.NotNull(Driver.Drawn("icoAccelerometerON"));
        d.Run("press icoAccelerometerON");
        Assert.False(Driver.Get<Acceleration>("FPC").enabled);
    }

    [Fact]
    public void ViewArrowsAndSliderChangeTheFieldOfView()
    {
        // The view controls sit inside the settings panel, so icoSettings is pressed before
        // icoView.
        Driver d = Open().Run("press icoSettings", "press icoView");
        Camera camera = Camera.main;
        d.Run("press icoViewLeft");
        // The starting field of view is taken to be 60; one left press must lower it below that.
        Assert.True(camera.fieldOfView < 60);
        float left = camera.fieldOfView;
        d.Run("press icoViewRight", "press icoViewRight");
        Assert.True(camera.fieldOfView > left);
        // The slider is found by its kind among the drawn items and clicked at its horizontal
        // middle, 5 pixels below its top, which maps to 55.
        GUIDraw slider = GUI.drawn.Find(x => x.kind == "HorizontalSlider");
        d.Run("click " + (slider.rect.x + slider.rect.width / 2) + " " + (slider.rect.y + 5));
        Assert.Equal(55, camera.fieldOfView, 0);
    }

    [Fact]
    public void TimeOfDayMovesTheSun()
    {
        Driver d = Open().Run("press icoSettings", "press icoTimeOfDay");
        Sun sun = Driver.Get<Sun>("Directional light main");
        Transform light = sun.transform;
        Vector3 position = light.position;
        Quaternion rotation = light.rotation;
        d.Run("press icoTimeOfDayRight");
        // One right press moves the sun past hour 9.
        Assert.True(sun.hour > 9);
        GUIDraw slider = GUI.drawn.Find(x => x.kind == "HorizontalSlider");
        // Three quarters along the slider maps to hour 16. The light's position and rotation must
        // change, and the sampled time of its Animation must equal the hour.
        d.Run("click " + (slider.rect.x + slider.rect.width * 0.75f) + " " + (slider.rect.y + 5));
        Assert.Equal(16, sun.hour, 0);
        Assert.NotEqual(position, light.position);
        Assert.NotEqual(rotation.eulerAngles, light.rotation.eulerAngles);
        Assert.Equal(sun.hour, Driver.Get<Animation>("Directional light main").sampledTime, 3);
    }

    [Fact]
    public void TexturesButtonSwapsTheMaterials()
    {
        Driver d = Open().Run("press icoSettings", "press icoTextureOn");
        Assert.Equal("PavilionPhoto", Driver.Get<MeshRenderer>("Pavilion").materials[0].name);
        Assert.Equal("WoodPhoto", Driver.Get<MeshRenderer>("Bench 2").materials[0].name);
        // The icon name icoTextureoOff is used as drawn. It brings back the plain materials, and
        // the two benches get different ones, Wood and Metal.
        d.Run("press icoTextureoOff");
        Assert.Equal("PavilionWall", Driver.Get<MeshRenderer>("Pavilion").materials[0].name);
        Assert.Equal("Wood", Driver.Get<MeshRenderer>("Bench 1").materials[0].name);
        Assert.Equal("Metal", Driver.Get<MeshRenderer>("Bench 2").materials[0].name);
    }

    [Fact]
    public void FlagsChangeTheLanguageOfTheDialogsAndTheTooltip()
    {
        Driver d = Open().Run("press icoLanguages");
        // Opening the language panel draws seven items whose text starts with "flag".
        Assert.Equal(7, GUI.drawn.FindAll(x => x.text.StartsWith("flag")).Count);
        // Choosing the Russian flag relabels the quit dialog, the message box and the first
        // tooltip entry, and draws that flag as active.
        d.Run("press flagRu");
        Assert.Equal("Выйти из программы?", Driver.Get<GUI_MessageQuit>("GUI_MessageQuit").exitQuestionLabel.text);
        Assert.Equal("Да", Driver.Get<GUI_MessageBox>("GUI_MessageBox").yesLabel.text);
        Assert.Equal("Кнопка меню", Driver.Get<GUI_Tooltip>("GUI_Tooltip").languageData[0].text);
        Assert.NotNull(Driver.Drawn("flagRuActive"));
    }

    [Fact]
    public void HoldingAButtonShowsItsTooltipAndReleasingClosesIt()
    {
        // Holding over (600, 680) for 60 frames shows the tooltip, and the Menu button item is
        // drawn above y 640.
        Driver d = Open().Run("down 600 680", "frames 60");
        GUI_Tooltip tooltip = Driver.Get<GUI_Tooltip>("GUI_Tooltip");
        Assert.True(tooltip.enabled);
        Assert.True(Driver.Drawn("Menu button").rect.y < 640);
        // Release hides the tooltip and leaves PanelFileBrowser disabled.
        d.Run("up", "frames 30");
        Assert.False(tooltip.enabled);
        Assert.False(Driver.Get<PanelFileBrowser>("PanelFileBrowser").enabled);

        // With a hide delay longer than the hold: the pointer away for a while, then the tooltip shown again stays.
        tooltip.secondsDelayHide = 2;
        // This script ends with the pointer still down, so both checks below run while the button
        // is held.
        d.Run("down 600 680", "frames 60", "drag 600 300", "frames 10", "drag 600 680", "up", "down 600 680", "frames 60");
        Assert.True(tooltip.enabled);
        d.Run("frames 60");
        Assert.True(tooltip.enabled);
    }

    [Fact]
    public void BackReturnsOnePanelUp()
    {
        // Seasons sits two panels below the main one. Each icoRigthButtonBackSpace press goes up
        // one panel: first to settings (icoView drawn), then to the main panel, whose right button
        // is exit again.
        Driver d = Open().Run("press icoSettings", "press icoSeasons");
        Assert.NotNull(Driver.Drawn("iconSummer"));
        d.Run("press icoRigthButtonBackSpace");
        Assert.NotNull(Driver.Drawn("icoView"));
        d.Run("press icoRigthButtonBackSpace");
        Assert.NotNull(Driver.Drawn("icoSettings"));
        Assert.NotNull(Driver.Drawn("icoRigthButtonExit"));
    }

    [Fact]
    public void ExitDialogNoClosesItAndYesQuits()
    {
        // In this scene the exit button opens GUI_MessageQuit at once; in the menu2 scene it opens
        // the donate offer first.
        Driver d = Open().Run("press icoRigthButtonExit");
        GUI_MessageQuit dialog = Driver.Get<GUI_MessageQuit>("GUI_MessageQuit");
        Assert.True(dialog.enabled);
        Assert.NotNull(Driver.Drawn("Exit the program?"));
        d.Run("press No", "frames 30");
        Assert.False(dialog.enabled);
        Assert.False(Application.quitRequested);

        // Yes does not end the run at once: after 10 frames quitRequested is still false, and only
        // after 30 more has the host ended.
        d.Run("press icoRigthButtonExit", "press Yes", "frames 10");
        Assert.False(Application.quitRequested);
        d.Run("frames 30");
        Assert.True(d.Host.Ended);
    }
}
