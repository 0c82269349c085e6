/*
 * Runs the touch scene, where a 720x1280 screen is turned to landscape, and checks how touches
 * reach zones and how the player responds. This covers joystick walking and turning, looking
 * around in the arrow area, walking to a marker after a double tap, menu jump and speed, tilt
 * control, and an object raised under a roof. Touch commands give a finger, a phase and a top-down
 * position, while GetTopLayer takes points counted from the bottom, hence the 720 - y terms. Zone
 * finds a collected zone by its component's type name.
 */
using UnityEngine;
using Xunit;

/// <summary>Touch mode on a phone (720x1280, turned to landscape): touch zones, joystick, walking to a point.</summary>
public class TouchTests
{
    /// <summary>
    /// Five frames let the zones be collected; the first test reads the sorted list from the
    /// console.
    /// </summary>
    static Driver Phone() { return new Driver("touch").Run("frames 5"); }

    static TouchZone Zone(string name) { return Controllers.listTouchZone.Find(z => z.typeInstance.Name == name); }

    [Fact]
    public void TouchesReachTheTopZoneAndLiftingEndsThem()
    {
        Driver d = Phone();
        Assert.Equal(1280, Screen.width);
        string console = d.Output.ToString();
        Assert.Contains("After sort:", console);
        // After "After sort:", the console must list layer 10000 GUI_DebugConsole before layer 20
        // GUI_MainMenu1, highest layer first.
        Assert.True(console.IndexOf("L = 10000 Name =GUI_DebugConsole", console.IndexOf("After sort:")) < console.IndexOf("L = 20 Name =GUI_MainMenu1", console.IndexOf("After sort:")));
        Assert.Equal("GUI_Joystick", Controllers.GetTopLayer(new Vector2(1082, 720 - 522)).typeInstance.Name);

        // A tap at (40, 680) opens the menu; after that, the bottom-up point (200, 40) belongs to
        // GUI_MainMenu1.
        d.Run("touch 0 began 40 680", "touch 0 ended 40 680", "frames 20");
        Assert.Equal("GUI_MainMenu1", Controllers.GetTopLayer(new Vector2(200, 40)).typeInstance.Name);
        // While the finger is down, the menu zone reports touches. Lifting it ends them and
        // presses the speed button, which steps Walk to Run.
        d.Run("touch 0 began 200 680", "frames 2");
        Assert.True(Zone("GUI_MainMenu1").isSomeTouches);
        d.Run("touch 0 ended 200 680", "frames 2");
        Assert.Equal(ArcCharacterMotor.MoveSpeed.Run, Driver.Get<ArcCharacterMotor>("FPC").moveSpeed);
        Assert.False(Zone("GUI_MainMenu1").isSomeTouches);

        // Switching the input mode away and back finds the zones anew, each once.
        Controllers controllers = Driver.Get<Controllers>("Controllers");
        // Two frames in mouse mode and two back in MultiTouch must leave exactly one joystick
        // zone, with no duplicate from the second collection.
        controllers.controllersScreenMode = ControllersScreenMode.MouseCursorAndKeyBoard;
        d.Run("frames 2");
        controllers.controllersScreenMode = ControllersScreenMode.MultiTouch;
        d.Run("frames 2");
        Assert.Single(Controllers.listTouchZone, z => z.typeInstance.Name == "GUI_Joystick");
    }

    [Fact]
    public void JoystickUpMovesForwardSidewaysTurnsAndLiftingStops()
    {
        Driver d = Phone();
        Transform player = Driver.Find("FPC").transform;
        Vector3 start = player.position;
        // Dragging 72 pixels up from (1082, 522) for 20 frames must move the player more than 1
        // unit along its forward axis.
        d.Run("touch 0 began 1082 522", "touch 0 moved 1082 450", "frames 20");
        ArcCharacterMotor motor = Driver.Get<ArcCharacterMotor>("FPC");
        Assert.True(Vector3.Dot(player.position - start, player.forward) > 1);
        // Lifting the finger zeroes inputMoveDirection within two frames.
        d.Run("touch 0 ended 1082 450", "frames 2");
        Assert.Equal(Vector3.zero, motor.inputMoveDirection);

        float yaw = player.rotation.eulerAngles.y;
        // A 28-pixel sideways drag must change the player's yaw.
        d.Run("touch 0 began 1082 522", "touch 0 moved 1110 522", "touch 0 ended 1110 522");
        Assert.NotEqual(yaw, player.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void DraggingTheJoystickOutOfItsAreaWithTheMouseStopsThePlayer()
    {
        // Closing the exit dialog turns the joystick on in mouse mode too.
        Driver d = new Driver().Run("frames 40", "press icoRigthButtonExit", "frames 5", "press No", "frames 30");
        Transform player = Driver.Find("FPC").transform;
        // A mouse drag from (1082, 522) starts motion. Dragging out to (700, 300) and releasing
        // must stop it: the position holds for 20 frames and the joystick rectangle stays at x
        // 1050, 32 left of the pressed point.
        d.Run("down 1082 522", "drag 1082 450", "frames 10");
        Assert.NotEqual(Vector3.zero, Driver.Get<ArcCharacterMotor>("FPC").inputMoveDirection);
        d.Run("drag 700 300", "up");
        Vector3 stopped = player.position;
        d.Run("frames 20");
        Assert.Equal(stopped, player.position);
        Assert.Equal(1050, Driver.Get<GUI_Joystick>("GUI_Joystick").joystickRect.x);
    }

    [Fact]
    public void DraggingInTheArrowAreaLooksAroundWithinSixtyDegrees()
    {
        Driver d = Phone();
        Transform player = Driver.Find("FPC").transform, camera = Driver.Find("Main Camera").transform;
        float yaw = player.rotation.eulerAngles.y;
        // A drag that starts at (1130, 440) turns the player and pitches the camera; the camera's
        // local x reads 300, which is 60 degrees short of a full turn.
        d.Run("touch 0 began 1130 440", "touch 0 moved 1140 500", "touch 0 ended 1140 500");
        Assert.NotEqual(yaw, player.rotation.eulerAngles.y, 1);
        Assert.Equal(300, camera.localEulerAngles.x, 1);

        // With Y locked, the camera pitch reads 0 after the next drag.
        Driver.Get<GUI_Joystick>("GUI_Joystick").OnSetLockY(true);
        d.Run("touch 0 began 1130 600", "touch 0 moved 1140 540", "touch 0 ended 1140 540");
        Assert.Equal(0, camera.localEulerAngles.x, 1);

        yaw = player.rotation.eulerAngles.y;
        // A second finger held for 3 frames without moving still changes the yaw.
        d.Run("touch 1 began 1150 520", "frames 3", "touch 1 ended 1150 520");
        Assert.NotEqual(yaw, player.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void DoubleTapOnTheGroundWalksThePlayerToTheMarker()
    {
        Driver d = Phone();
        // Two taps at one point place the marker at ground height 0 and start both
        // SmoothLookAtMoving and GoToPointPosition.
        d.Run("touch 0 began 640 600", "touch 0 ended 640 600", "touch 0 began 640 600", "touch 0 ended 640 600");
        GameObject marker = Driver.Find("MarkerPosition(Clone)");
        Assert.NotNull(marker);
        Assert.Equal(0, marker.transform.position.y, 2);
        Assert.True(Driver.Get<SmoothLookAtMoving>("FPC").enabled);
        Assert.True(Driver.Get<GoToPointPosition>("FPC").isGoToPoint);
        Vector3 target = marker.transform.position;

        // Within 100 frames the walk ends: the marker is destroyed (Unity's == null reports it),
        // isGoToPoint is cleared, and the player is within 1.5 of the target horizontally.
        d.Run("frames 100");
        Assert.True(marker == null);
        Assert.False(Driver.Get<GoToPointPosition>("FPC").isGoToPoint);
        Vector3 player = Driver.Find("FPC").transform.position;
        Assert.True(new Vector3(player.x - target.x, 0, player.z - target.z).magnitude < 1.5f);

        // Taking a 3D tool up and putting it down again leaves double taps working.
        Controllers.SetUserManipulation3DModel(UserModeInput.Moving);
        Controllers.SetUserManipulation3DModel(UserModeInput.None);
        d.Run("touch 0 began 640 600", "touch 0 ended 640 600", "touch 0 began 640 600", "touch 0 ended 640 600");
        Assert.NotNull(Driver.Find("MarkerPosition(Clone)"));

        // A 3D tool taken up on the way stops the walk.
        Controllers.SetUserManipulation3DModel(UserModeInput.Moving);
        // Two frames let the tool take effect before the position is sampled; the position must
        // then stay the same over 20 frames.
        d.Run("frames 2");
        player = Driver.Find("FPC").transform.position;
        d.Run("frames 20");
        Assert.Equal(player, Driver.Find("FPC").transform.position);
    }

    [Fact]
    public void DoubleClickWalksToAPointInMouseMode()
    {
        // In mouse mode, two down-up pairs at one point count as a double click.
        Driver d = new Driver().Run("frames 5", "down 640 500", "up", "down 640 500", "up");
        Assert.NotNull(Driver.Find("MarkerPosition(Clone)"));
        Assert.True(Driver.Get<GoToPointPosition>("FPC").isGoToPoint);
    }

    [Fact]
    public void MenuJumpAndSpeedAnswerTouches()
    {
        // The menu is opened first so that the jump and speed buttons are on screen; the player
        // starts at y 1.
        Driver d = Phone().Run("touch 0 began 40 680", "touch 0 ended 40 680", "frames 20");
        Assert.Equal(640, Driver.Get<GUI_MainMenu1>("GUI_MainMenu1")._mainPanelRect.y);
        Transform player = Driver.Find("FPC").transform;
        d.Run("touch 0 began 120 680", "frames 4");
        Assert.True(player.position.y > 1.3f);
        d.Run("touch 0 ended 120 680", "frames 60");
        Assert.Equal(1, player.position.y, 3);
        // A tap on (200, 680) steps the speed from Walk to Run, as a mouse press does.
        d.Run("touch 0 began 200 680", "touch 0 ended 200 680");
        Assert.Equal(ArcCharacterMotor.MoveSpeed.Run, Driver.Get<ArcCharacterMotor>("FPC").moveSpeed);
    }

    [Fact]
    public void TiltTurnsAndMovesThePlayerWhileTheAccelerometerIsOn()
    {
        Driver d = Phone().Run("touch 0 began 40 680", "touch 0 ended 40 680", "frames 20");
        // (1150, 680) is the accelerometer button. Turning it on also disables the joystick and
        // stops drawing joystickRows.
        d.Run("touch 0 began 1150 680", "touch 0 ended 1150 680");
        Assert.True(Driver.Get<Acceleration>("FPC").enabled);
        Assert.False(Driver.Get<GUI_Joystick>("GUI_Joystick").enabled);
        Assert.Null(Driver.Drawn("joystickRows"));

        Transform player = Driver.Find("FPC").transform;
        Vector3 position = player.position;
        float yaw = player.rotation.eulerAngles.y;
        // A tilt of 0.5 and -0.5 over 10 frames both turns the player and moves it more than 0.5.
        d.Run("tilt 0.5 -0.5", "frames 10");
        Assert.NotEqual(yaw, player.rotation.eulerAngles.y, 1);
        Assert.True((player.position - position).magnitude > 0.5f);

        // A second tap switches the accelerometer off and the joystick back on.
        d.Run("touch 0 began 1150 680", "touch 0 ended 1150 680");
        Assert.False(Driver.Get<Acceleration>("FPC").enabled);
        Assert.True(Driver.Get<GUI_Joystick>("GUI_Joystick").enabled);
    }

    [Fact]
    public void AnObjectUnderARoofIsRaisedUntilTheRoofIsGone()
    {
        Driver d = new Driver().Run("frames 3");
        Transform balloon = Driver.Find("Balloon").transform;
        // Without the roof the balloon settles at 2, which is 20 lower than while it is raised.
        Assert.Equal(22, balloon.position.y, 3);
        // A roof less than 20 above: the raised object stays above it.
        Driver.Find("Canopy").transform.position = new Vector3(30, 15, 0);
        d.Run("frames 3");
        Assert.Equal(22, balloon.position.y, 3);
        Object.Destroy(Driver.Find("Canopy"));
        d.Run("frames 3");
        Assert.Equal(2, balloon.position.y, 3);
    }
}
