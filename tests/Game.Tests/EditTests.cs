using UnityEngine;
using Xunit;

/// <summary>Editing an imported model with menu 1's 3D tools.</summary>
public class EditTests
{
    /// <summary>
    /// Only the first material's name is compared.
    /// </summary>
    static string MaterialOf(GameObject go) { return go.renderer.materials[0].name; }

    [Fact]
    public void HoldingOnTheModelSelectsIt()
    {
        Driver d = Imported.Start().Select();
        Assert.Equal("materialSelectedAllSubObjects", MaterialOf(Imported.Part));
        Assert.NotNull(Driver.Drawn("icoBtnMoveOn"));
        Assert.NotNull(Driver.Drawn("icoBtnRotateOFF"));
        Assert.False(Driver.Get<GUI_Joystick>("GUI_Joystick").enabled);
    }

    [Fact]
    public void FingersMoveRaiseTheModelAtTheSliderAccuracy()
    {
        Driver d = Imported.Start("touch");
        string at = Imported.At();
        // The same "X Y" string serves touch commands as well as mouse commands.
        d.Run("touch 0 began " + at, "frames 55", "touch 0 ended " + at);
        Assert.Equal("materialSelectedAllSubObjects", MaterialOf(Imported.Part));

        Transform model = Imported.Model.transform, player = Driver.Find("FPC").transform;
        Vector3 start = model.position;
        // A 50 px drag is expected to move the model 50 * 0.18 = 9 units along the player's right,
        // checked to 2 decimals.
        d.Run("touch 0 began 600 300", "touch 0 moved 650 300", "touch 0 ended 650 300");
        Assert.Equal(50 * 0.18f, Vector3.Dot(model.position - start, player.right), 2);

        start = model.position;
        // Both fingers move up 20 px together. Only a rise of more than 1 unit is required.
        d.Run("touch 0 began 500 300", "touch 1 began 700 300", "touch 0 moved 500 280", "touch 1 moved 700 280", "touch 0 ended 500 280", "touch 1 ended 700 280");
        Assert.True(model.position.y > start.y + 1);

        // Spreading two fingers sideways scales by the spread of each frame: 60 px after the first move.
        float scale = model.localScale.x;
        d.Run("touch 0 began 500 300", "touch 1 began 700 300", "touch 0 moved 480 300", "touch 1 moved 720 300", "touch 0 moved 460 300", "touch 1 moved 740 300", "touch 0 ended 460 300", "touch 1 ended 740 300");
        // 60 * 0.18 / 800 = 0.0135 added to the x scale, checked to 4 decimals.
        Assert.Equal(scale + 60 * 0.18f / 800, model.localScale.x, 4);

        // Find takes the first slider drawn.
        GUIDraw slider = GUI.drawn.Find(x => x.kind == "HorizontalSlider");
        // The tap lands 2 px inside the slider's right end, which is expected to set the accuracy
        // above 0.9.
        d.Run("touch 0 began " + (slider.rect.x + slider.rect.width - 2) + " " + (slider.rect.y + 10), "touch 0 ended " + (slider.rect.x + slider.rect.width - 2) + " " + (slider.rect.y + 10));
        Assert.True(Driver.Get<GUI_User3DModelControl>("GUI_User3DModelControl").movingAccuracy > 0.9f);
    }

    [Fact]
    public void RotateTurnsWithOneFingerAndRollsWithTwo()
    {
        Driver d = Imported.Start("touch");
        string at = Imported.At();
        d.Run("touch 0 began " + at, "frames 55", "touch 0 ended " + at, "press icoBtnRotateOFF");
        Assert.NotNull(Driver.Drawn("icoBtnRotateOn"));
        Transform model = Imported.Model.transform;
        Quaternion start = model.rotation;
        // One finger is dragged 100 px sideways in two steps.
        d.Run("touch 0 began 600 300", "touch 0 moved 650 300", "touch 0 moved 700 300", "touch 0 ended 700 300");
        Assert.NotEqual(start.eulerAngles, model.rotation.eulerAngles);

        start = model.rotation;
        // Finger 0 stays still while finger 1 moves up 150 px.
        d.Run("touch 0 began 500 300", "touch 1 began 700 300", "touch 1 moved 700 200", "touch 1 moved 700 150", "touch 0 ended 500 300", "touch 1 ended 700 150");
        Assert.NotEqual(start.eulerAngles, model.rotation.eulerAngles);
    }

    [Fact]
    public void SubObjectButtonColoursThePartsAndATapSelectsOne()
    {
        Driver d = Imported.Start().Select().Run("press icoBtnSelectSubObjects");
        // After the button, every part shows materialSelectedSubObject. The tapped part then gets
        // the same material name as a whole-model selection.
        Assert.Equal("materialSelectedSubObject", MaterialOf(Imported.Part));
        d.Run("click " + Imported.At());
        Assert.Equal("materialSelectedAllSubObjects", MaterialOf(Imported.Part));
        foreach (string icon in new[] { "icoTextures", "icoColor", "icoCollisionOn", "icoInvisibleOFF", "icoUndoOFF" })
            Assert.NotNull(Driver.Drawn(icon));
    }

    [Fact]
    public void TexturePanelPutsTheSwatchOnThePartScalesItAndCloses()
    {
        Driver d = Imported.Start().SelectPart().Run("press icoTextures");
        Assert.NotNull(Driver.Drawn("Marble"));
        GUIDraw wood = Driver.Drawn("Wood");
        // A swatch is chosen by holding it for 55 frames, 20 px inside its rect, not by a click.
        d.Run("down " + (wood.rect.x + 20) + " " + (wood.rect.y + 20), "frames 55", "up");
        Material part = Imported.Part.renderer.materials[0];
        Assert.Equal("Wood", part.mainTexture.name);

        // FindLast is used because the panel's scale slider is expected to be the last slider
        // drawn.
        GUIDraw slider = GUI.drawn.FindLast(x => x.kind == "HorizontalSlider");
        d.Run("click " + (slider.rect.x + slider.rect.width / 2) + " " + (slider.rect.y + 5));
        // The middle of the slider gives a scale of 5, compared as a whole number.
        Assert.Equal(5, part.mainTextureScale.x, 0);

        d.Run("press icoButtonClose");
        Assert.False(Driver.Get<ViewTexturesPanel>("ViewTexturesPanel").enabled);
        Assert.NotNull(Driver.Drawn("icoTextures"));
    }

    [Fact]
    public void ColourPanelPutsTheColourOnThePart()
    {
        Driver d = Imported.Start().SelectPart().Run("press icoColor");
        GUIDraw red = Driver.Drawn("Color1");
        d.Run("down " + (red.rect.x + 20) + " " + (red.rect.y + 20), "frames 55", "up");
        // The colour shows up as a main texture that carries the swatch's name.
        Assert.Equal("Color1", Imported.Part.renderer.materials[0].mainTexture.name);
        d.Run("press icoRigthButtonBackSpace");
        Assert.False(Driver.Get<ViewColorPanel>("ViewColorPanel").enabled);
    }

    [Fact]
    public void CollisionAndVisibilityTogglesSwitchThePart()
    {
        Driver d = Imported.Start().SelectPart().Run("press icoCollisionOn");
        // Toggle icons name the current state: pressing icoCollisionOn turns the collider off and
        // shows icoCollisionOFF.
        Assert.False(Imported.Part.collider.enabled);
        Assert.NotNull(Driver.Drawn("icoCollisionOFF"));
        d.Run("press icoCollisionOFF");
        Assert.True(Imported.Part.collider.enabled);
        d.Run("press icoInvisibleOFF");
        Assert.False(Imported.Part.renderer.enabled);
        Assert.NotNull(Driver.Drawn("icoInvisibleOn"));
        d.Run("press icoInvisibleOn");
        Assert.True(Imported.Part.renderer.enabled);
    }

    [Fact]
    public void DeleteAsksNoKeepsTheModelYesRemovesIt()
    {
        Driver d = Imported.Start().Select().Run("press icoBtnDeleteSelectedObjects");
        Assert.True(Driver.Get<GUI_MessageBox>("GUI_MessageBox").enabled);
        Assert.NotNull(Driver.Drawn("Delete the model?"));
        // No closes the dialog within 30 frames and keeps the model.
        d.Run("press No", "frames 30");
        Assert.False(Driver.Get<GUI_MessageBox>("GUI_MessageBox").enabled);
        Assert.NotNull(Imported.Model);

        d.Run("press icoBtnMoveOn", "press icoBtnDeleteSelectedObjects", "press Yes", "frames 30");
        Assert.Null(Imported.Model);
    }

    [Fact]
    public void UndoPutsThePartBackUntilNothingIsLeft()
    {
        Driver d = Imported.Start().SelectPart().Run("press icoCollisionOn", "press icoInvisibleOFF");
        Assert.NotNull(Driver.Drawn("icoUndoOn"));
        // Undo goes newest first: visibility comes back before collision.
        d.Run("press icoUndoOn");
        Assert.True(Imported.Part.renderer.enabled);
        Assert.False(Imported.Part.collider.enabled);
        d.Run("press icoUndoOn");
        Assert.True(Imported.Part.collider.enabled);
        // Once both changes are undone, the icon switches to icoUndoOFF.
        Assert.NotNull(Driver.Drawn("icoUndoOFF"));

        d.Run("press icoColor");
        GUIDraw red = Driver.Drawn("Color1");
        // The colour is undone inside the panel before collision is switched off, so only the
        // collision change is left to undo.
        d.Run("down " + (red.rect.x + 20) + " " + (red.rect.y + 20), "frames 55", "up", "press icoUndoOn", "press icoRigthButtonBackSpace", "press icoCollisionOn");
        Assert.NotNull(Driver.Drawn("icoUndoOn"));
        d.Run("press icoUndoOn");
        Assert.True(Imported.Part.collider.enabled);
    }

    [Fact]
    public void UndoActsOnThePartItRecordedAfterAnotherPartIsSelected()
    {
        // two.fbx is expected to build a model named "two" with at least two parts.
        Driver d = new Driver("folder=" + Imported.FolderWith("two.fbx")).Run("frames 40", "press icoBtnBrowserON", "press defaultIconFBX", "frames 60");
        GameObject plane = Driver.Find("two").transform.GetChild(0).gameObject, side = Driver.Find("two").transform.GetChild(1).gameObject;
        d.Run("down " + Imported.At(plane), "frames 55", "up", "press icoBtnSelectSubObjects", "click " + Imported.At(plane), "press icoCollisionOn");
        Assert.False(plane.collider.enabled);
        // After the other part is selected, undo still restores the first part and leaves the
        // second part's collider on.
        d.Run("click " + Imported.At(side), "press icoUndoOn");
        Assert.True(plane.collider.enabled);
        Assert.True(side.collider.enabled);
    }

    [Fact]
    public void LeavingTheToolsRestoresTheModelsMaterials()
    {
        Driver d = Imported.Start().Select().Run("press icoRigthButtonBackSpace");
        // Leaving the tools puts back the part's base material.
        Assert.Equal("attachBaseMaterialColored", MaterialOf(Imported.Part));
        Assert.NotNull(Driver.Drawn("icoSettings"));

        // Two Escapes close and reopen the menu. The material must stay the base material
        // afterwards.
        d.Select().Run("key Escape", "frames 20", "key Escape", "frames 20");
        Assert.Equal("attachBaseMaterialColored", MaterialOf(Imported.Part));
    }
}
