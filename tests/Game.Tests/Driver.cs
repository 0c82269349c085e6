using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts the example's scene and drives it with the example's commands, as a user would.</summary>
public class Driver
{
    /// <summary>
    /// The host writes its output into this writer, and it can still be read after the commands
    /// have run.
    /// </summary>
    public readonly StringWriter Output = new StringWriter();
    public readonly Host Host;

    public Driver(params string[] args)
    {
        Host = Host.Start(new GameScene.Options(args), Output);
    }

    /// <summary>
    /// Commands run in the given order, each one through Host.Execute. The driver itself is
    /// returned so that calls can be chained.
    /// </summary>
    public Driver Run(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
        return this;
    }

    /// <summary>
    /// If several objects share the name, the last one in PlayerLoop.Objects is returned. Returns
    /// null when no object has the name, so tests can check that something is gone.
    /// </summary>
    public static GameObject Find(string name) { return PlayerLoop.Objects.LastOrDefault(o => o.name == name); }

    /// <summary>
    /// Throws a NullReferenceException when no object has that name.
    /// </summary>
    public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

    /// <summary>
    /// Returns the last draw with exactly this text, or null. Tests use null to show that something
    /// is no longer drawn.
    /// </summary>
    public static GUIDraw Drawn(string text) { return GUI.drawn.LastOrDefault(d => d.text == text); }

    /// <summary>The value of a private field of a script.</summary>
    public static T Field<T>(object target, string name)
    {
        // Only fields that the runtime type declares or inherits as non-private are found. An
        // unknown name makes GetField return null, and the following GetValue call then throws.
        return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(target);
    }
}

/// <summary>A scene with the plane imported through the file browser and lying on the ground.</summary>
public static class Imported
{
    /// <summary>A new folder holding a copy of the named file of Data/.</summary>
    public static string FolderWith(string file)
    {
        // The random folder name keeps each test's files apart. Nothing here deletes the folder.
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fbx-" + System.Guid.NewGuid().ToString("N"));
        System.IO.Directory.CreateDirectory(folder);
        // Data/ is looked up beside the test assembly, not in the working directory.
        System.IO.File.Copy(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", file), System.IO.Path.Combine(folder, file));
        return folder;
    }

    public static Driver Start(params string[] args)
    {
        // The folder argument comes after the caller's arguments.
        Driver d = new Driver(args.Concat(new[] { "folder=" + FolderWith("plane.fbx") }).ToArray());
        // The touch start taps 40 680 between short waits. The mouse start waits 40 frames
        // instead.
        if (args.Contains("touch")) d.Run("frames 5", "touch 0 began 40 680", "touch 0 ended 40 680", "frames 20");
        else d.Run("frames 40");
        // defaultIconFBX is pressed in the new folder, where the copied plane is the only file.
        return d.Run("press icoBtnBrowserON", "press defaultIconFBX", "frames 60");
    }

    /// <summary>
    /// Null once the model has been deleted.
    /// </summary>
    public static GameObject Model { get { return Driver.Find("plane"); } }
    /// <summary>
    /// Throws when the model is gone.
    /// </summary>
    public static GameObject Part { get { return Model.transform.GetChild(0).gameObject; } }

    /// <summary>Where the part is on the screen: "X Y" in GUI coordinates.</summary>
    public static string At(float dx = 0, float dy = 0) { return At(Part, dx, dy); }

    /// <summary>Where a part is on the screen: "X Y" in GUI coordinates.</summary>
    public static string At(GameObject part, float dx = 0, float dy = 0)
    {
        // Value throws when the host has no screen point for the position.
        Vector2 p = Host.ScreenOf(part.transform.position).Value;
        // InvariantCulture keeps a dot as the decimal mark in commands, including under the de-DE
        // culture that an import test sets.
        return (p.x + dx).ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + (p.y + dy).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Holds the mouse on the model until it is selected.</summary>
    public static Driver Select(this Driver d) { return d.Run("down " + At(), "frames 55", "up"); }

    /// <summary>Selects the model, colours its parts apart and clicks the part.</summary>
    public static Driver SelectPart(this Driver d) { return d.Select().Run("press icoBtnSelectSubObjects", "click " + At()); }
}
