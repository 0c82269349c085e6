using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts the example's scene and drives it with the example's commands, as a user would.</summary>
public class Driver
{
    public readonly StringWriter Output = new StringWriter();
    public readonly Host Host;

    public Driver(params string[] args)
    {
        Host = Host.Start(new GameScene.Options(args), Output);
    }

    public Driver Run(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
        return this;
    }

    public static GameObject Find(string name) { return PlayerLoop.Objects.LastOrDefault(o => o.name == name); }

    public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

    public static GUIDraw Drawn(string text) { return GUI.drawn.LastOrDefault(d => d.text == text); }

    /// <summary>The value of a private field of a script.</summary>
    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(target);
    }
}
