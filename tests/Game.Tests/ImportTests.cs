using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Menu 1's FBX import: the file browser, the ASCII reader, the model in the scene.</summary>
public class ImportTests
{
    static readonly string Plane = Path.Combine(AppContext.BaseDirectory, "Data", "plane.fbx");

    // A start folder with a sub-folder holding the plane, and a text file that is no FBX.
    static string Folder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "fbx-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "models"));
        File.Copy(Plane, Path.Combine(folder, "models", "plane.fbx"));
        // The notes file has an .fbx name but no FBX content. Its random name is matched by
        // prefix.
        File.WriteAllText(Path.Combine(folder, "notes-" + Guid.NewGuid().ToString("N") + ".fbx"), "just some notes");
        return folder;
    }

    static Driver Browser(string folder) { return new Driver("folder=" + folder).Run("frames 40", "press icoBtnBrowserON"); }

    [Fact]
    public void BrowserListsFoldersAndFbxFilesOpensGoesBackAndHides()
    {
        string folder = Folder();
        Driver d = Browser(folder);
        Assert.NotNull(Driver.Drawn("Import 3D-Object/Mesh (*.fbx)"));
        Assert.NotNull(Driver.Drawn("models"));
        Assert.Contains(GUI.drawn, x => x.text.StartsWith("notes-"));
        d.Run("press defaultIconFolder");
        // The opened folder is shown by its full path.
        Assert.NotNull(Driver.Drawn(Path.Combine(folder, "models")));
        Assert.NotNull(Driver.Drawn("plane.fbx"));
        d.Run("press defaultIconRootFolder");
        Assert.NotNull(Driver.Drawn(folder));
        d.Run("press models");
        Assert.NotNull(Driver.Drawn("plane.fbx"));
        Assert.Null(Driver.Find("plane"));
        GUIDraw cancel = GUI.drawn.Find(x => x.text == "Cancel");
        // Cancel is clicked 10 px inside its rect rather than pressed by name.
        d.Run("click " + (cancel.rect.x + 10) + " " + (cancel.rect.y + 10));
        Assert.False(Driver.Get<PanelFileBrowser>("PanelFileBrowser").enabled);
        Assert.Null(Driver.Drawn("Import 3D-Object/Mesh (*.fbx)"));
    }

    [Fact]
    public void TouchedFolderNamesOpenAfterADragAndAGrownListScrolls()
    {
        Driver d = new Driver("touch", "folder=" + Folder()).Run("frames 5", "touch 0 began 40 680", "touch 0 ended 40 680", "frames 20", "press icoBtnBrowserON", "frames 2");
        GUIDraw models = Driver.Drawn("models");
        // A 1 px drag over the name comes first. The rect is looked up again afterwards, since the
        // list may have moved.
        d.Run("touch 0 began 300 " + (models.rect.y + 11), "touch 0 moved 300 " + (models.rect.y + 10), "touch 0 ended 300 " + (models.rect.y + 10), "frames 2");
        models = Driver.Drawn("models");
        d.Run("touch 0 began 300 " + (models.rect.y + 11), "frames 2", "touch 0 ended 300 " + (models.rect.y + 11), "frames 2");
        Assert.NotNull(Driver.Drawn("plane.fbx"));

        // The window grown from its corner: a drag in the grown part of the list scrolls it.
        d.Run("touch 0 began 1070 600", "touch 0 moved 1150 700", "touch 0 ended 1150 700", "frames 2");
        float y = Driver.Drawn("plane.fbx").rect.y;
        // A 10 px upward drag at a point inside the grown area.
        d.Run("touch 0 began 600 660", "touch 0 moved 600 650", "touch 0 ended 600 650", "frames 2");
        Assert.True(Driver.Drawn("plane.fbx").rect.y < y);
    }

    [Fact]
    public void PressingAnFbxBuildsTheModelBeforeTheCamera()
    {
        Driver d = Browser(Folder()).Run("press defaultIconFolder", "press defaultIconFBX");
        GameObject model = Driver.Find("plane");
        Assert.Equal("rootfbxobject", model.tag);
        Transform camera = Driver.Find("Main Camera").transform;
        // The model is 15 units from the camera, checked to 1 decimal.
        Assert.Equal(15, (model.transform.position - camera.position).magnitude, 1);
        Assert.Equal(1, model.transform.childCount);
        // The FBX component is removed once the model is built.
        Assert.Null(model.GetComponent<FBX>());
        Assert.True(FileIO.isLoaded);

        GameObject part = model.transform.GetChild(0).gameObject;
        Mesh mesh = part.GetComponent<MeshFilter>().mesh;
        Assert.Equal(new[] { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(1, 0, 1), new Vector3(-1, 0, 1) }, mesh.vertices);
        // Built from the indexes 0,1,-3,0,2,-4.
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
        Assert.Equal("attachBaseMaterialColored", part.renderer.materials[0].name);
        Assert.Equal(Driver.Get<ViewColorPanel>("ViewColorPanel").GetMaterialFromID(0), part.renderer.materials[0]);
        Assert.NotNull(part.GetComponent<MeshCollider>());
        Assert.Equal(10, part.layer);
        // The file's "A" values are divided by 100: 100, 200, 300 become 1, 2, 3, and a scale of
        // 200 becomes 2.
        Assert.Equal(new Vector3(1, 2, 3), part.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), part.transform.localScale);
    }

    [Fact]
    public void AQuadWithOneUvAVertexAndDecimalsLoadsUnderACommaLocale()
    {
        string folder = Path.Combine(Path.GetTempPath(), "fbx-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // The file is turned into one quad (0,1,2,-4, where -4 is 3) with 4 UV pairs including
        // 0.5, and a translation of 150.5.
        File.WriteAllText(Path.Combine(folder, "quad.fbx"), File.ReadAllText(Plane).Replace("*6 {\n\t\t\ta: 0,1,-3,0,2,-4", "*4 {\n\t\t\ta: 0,1,2,-4")
            .Replace("*16 {\n\t\t\t\ta: 0,0,1,0,1,1,0,1,0,0,1,0,1,1,0,1", "*8 {\n\t\t\t\ta: 0,0,1,0,0.5,1,0,1").Replace("\"A\",100,200,300", "\"A\",150.5,200,300"));
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma as the decimal mark, so the parse must not follow the current
        // culture.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            Browser(folder).Run("press defaultIconFBX");
        }
        finally
        {
            // Restored even when the import throws, so later code on this thread sees the old
            // culture.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
        GameObject part = Driver.Find("quad").transform.GetChild(0).gameObject;
        Mesh mesh = part.GetComponent<MeshFilter>().mesh;
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
        Assert.Equal(new Vector2(0.5f, 1), mesh.uv[2]);
        // 150.5 / 100 = 1.505.
        Assert.Equal(1.505f, part.transform.localPosition.x, 4);
    }

    [Fact]
    public void TheModelFallsToTheGroundAndLosesItsRigidbody()
    {
        Driver d = Browser(Folder()).Run("press defaultIconFolder", "press defaultIconFBX");
        GameObject model = Driver.Find("plane");
        Assert.NotNull(model.GetComponent<Rigidbody>());
        Assert.NotNull(model.GetComponent<DisableRigbody>());
        d.Run("frames 160");
        // Within 160 frames the model lands, and its Rigidbody, BoxCollider and DisableRigbody are
        // all removed.
        Assert.True(model.transform.position.y < 0.2f);
        Assert.Null(model.GetComponent<Rigidbody>());
        Assert.Null(model.GetComponent<BoxCollider>());
        Assert.Null(model.GetComponent<DisableRigbody>());
    }

    [Fact]
    public void AFileThatIsNoFbxShowsInvalidFbxFileUntilOk()
    {
        // The start folder has no sub-folder opened here, so defaultIconFBX is the notes file.
        Driver d = Browser(Folder()).Run("press defaultIconFBX", "frames 5");
        Assert.NotNull(Driver.Drawn("Invalid FBX File"));
        d.Run("press OK", "frames 2");
        Assert.Null(Driver.Drawn("Invalid FBX File"));
    }

    [Fact]
    public void PanelLoadObjectSpawnsTheTypedFbx()
    {
        Driver d = new Driver().Run("frames 5", "press Spawn");
        Assert.Null(Driver.Find("plane"));
        // The click at 200 125 focuses the path field before typing.
        d.Run("click 200 125", "type " + Plane);
        Assert.Equal(Plane, Driver.Get<PanelLoadObject>("PanelLoadObject")._pathtextFieldString);
        d.Run("press Spawn");
        Assert.NotNull(Driver.Find("plane"));
        // The FBX component is checked only after 5 more frames.
        d.Run("frames 5");
        Assert.Null(Driver.Find("plane").GetComponent<FBX>());
        Assert.NotNull(Driver.Find("plane").transform.GetChild(0).GetComponent<MeshFilter>().mesh);
    }
}
