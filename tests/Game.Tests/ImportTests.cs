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
        Assert.NotNull(Driver.Drawn(Path.Combine(folder, "models")));
        Assert.NotNull(Driver.Drawn("plane.fbx"));
        d.Run("press defaultIconRootFolder");
        Assert.NotNull(Driver.Drawn(folder));
        d.Run("press icoExit");
        Assert.False(Driver.Get<PanelFileBrowser>("PanelFileBrowser").enabled);
        Assert.Null(Driver.Drawn("Import 3D-Object/Mesh (*.fbx)"));
    }

    [Fact]
    public void PressingAnFbxBuildsTheModelBeforeTheCamera()
    {
        Driver d = Browser(Folder()).Run("press defaultIconFolder", "press defaultIconFBX");
        GameObject model = Driver.Find("plane");
        Assert.Equal("rootfbxobject", model.tag);
        Transform camera = Driver.Find("Main Camera").transform;
        Assert.Equal(15, (model.transform.position - camera.position).magnitude, 1);
        Assert.Equal(1, model.transform.childCount);
        Assert.Null(model.GetComponent<FBX>());
        Assert.True(FileIO.isLoaded);

        GameObject part = model.transform.GetChild(0).gameObject;
        Mesh mesh = part.GetComponent<MeshFilter>().mesh;
        Assert.Equal(new[] { new Vector3(-1, 0, -1), new Vector3(1, 0, -1), new Vector3(1, 0, 1), new Vector3(-1, 0, 1) }, mesh.vertices);
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
        Assert.Equal("attachBaseMaterialColored", part.renderer.materials[0].name);
        Assert.Equal(Driver.Get<ViewColorPanel>("ViewColorPanel").GetMaterialFromID(0), part.renderer.materials[0]);
        Assert.NotNull(part.GetComponent<MeshCollider>());
        Assert.Equal(10, part.layer);
        Assert.Equal(new Vector3(1, 2, 3), part.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), part.transform.localScale);
    }

    [Fact]
    public void TheModelFallsToTheGroundAndLosesItsRigidbody()
    {
        Driver d = Browser(Folder()).Run("press defaultIconFolder", "press defaultIconFBX");
        GameObject model = Driver.Find("plane");
        Assert.NotNull(model.GetComponent<Rigidbody>());
        Assert.NotNull(model.GetComponent<DisableRigbody>());
        d.Run("frames 60");
        Assert.True(model.transform.position.y < 0.2f);
        Assert.Null(model.GetComponent<Rigidbody>());
        Assert.Null(model.GetComponent<BoxCollider>());
        Assert.Null(model.GetComponent<DisableRigbody>());
    }

    [Fact]
    public void AFileThatIsNoFbxShowsInvalidFbxFileUntilOk()
    {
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
        d.Run("click 200 125", "type " + Plane);
        Assert.Equal(Plane, Driver.Get<PanelLoadObject>("PanelLoadObject")._pathtextFieldString);
        d.Run("press Spawn");
        Assert.NotNull(Driver.Find("plane"));
        d.Run("frames 5");
        Assert.Null(Driver.Find("plane").GetComponent<FBX>());
        Assert.NotNull(Driver.Find("plane").transform.GetChild(0).GetComponent<MeshFilter>().mesh);
    }
}
