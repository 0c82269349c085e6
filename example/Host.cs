/*
 * Runs the game without a player: Start builds the scene and runs one frame, then each Execute
 * call turns one text command into input, screen or tilt changes and advances frames, or prints
 * what is drawn or what an object holds. Frames is the only place where time moves. After each
 * PlayerLoop.Frame it copies new debug-console text to the output and sets Ended once the
 * application asks to quit, which stops later frames and the caller's read loop. Points typed by
 * the user are GUI coordinates and go through ScreenPoint before they reach Input.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part of Unity: runs frames and turns typed commands into input (shared/DESIGN.md, "The start").
/// Coordinates are GUI coordinates: origin top left.
/// </summary>
public class Host
{
    /// <summary>
    /// Never null: Start puts TextWriter.Null in place of a missing writer.
    /// </summary>
    readonly TextWriter output;
    /// <summary>
    /// Count of debug-console characters already written, so each frame prints only what was
    /// appended since.
    /// </summary>
    int printedConsole;

    public bool Ended { get; private set; }

    Host(TextWriter output) { this.output = output; }

    public static Host Start(GameScene.Options options, TextWriter output)
    {
        Host host = new Host(output ?? TextWriter.Null);
        GameScene.Build(options);
        host.Frames(1);
        return host;
    }

    public void Frames(int n)
    {
        // Ended is checked before each frame, so frames left after a quit request are skipped; an
        // n of zero or less runs none.
        for (int i = 0; i < n && !Ended; i++)
        {
            PlayerLoop.Frame();
            PrintConsole();
            Ended = Application.quitRequested;
        }
    }

    // The debug console's new lines go to the output.
    void PrintConsole()
    {
        GUI_DebugConsole console = GUI_DebugConsole._GUI_DebugConsole;
        if (console == null) return;
        // The console keeps its text in a private field, read here by reflection; a null text
        // counts as empty.
        string text = (string)typeof(GUI_DebugConsole).GetField("textAreaString", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console) ?? "";
        // Text shorter than what was printed means the console was cleared: with 120 printed and
        // 30 now, the count goes to 0 and all 30 characters are written.
        if (text.Length < printedConsole) printedConsole = 0;
        if (text.Length > printedConsole) output.Write(text.Substring(printedConsole));
        printedConsole = text.Length;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// GUI y runs down from the top and Input y up from the bottom: with a screen 480 high, GUI y
    /// 100 becomes 380.
    /// </summary>
    static Vector3 ScreenPoint(float x, float y) { return new Vector3(x, Screen.height - y, 0); }

    public void Execute(string line)
    {
        // A null separator array splits on any whitespace, and empty entries are dropped, so a run
        // of spaces counts as one.
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        // Everything after the command word, with inner spaces kept, so a name with spaces reaches
        // press and show whole; those two strip surrounding quotes.
        string rest = line.Trim().Substring(words[0].Length).Trim();
        try
        {
            switch (words[0])
            {
                case "frames": Frames(int.Parse(words[1])); break;
                case "screen": foreach (GUIDraw d in GUI.drawn) output.WriteLine(d); break;
                case "press": Press(rest.Trim('"')); break;
                // Only a fourth word of exactly "right" picks button 1; anything else, or no
                // fourth word, picks the left button.
                case "click": Click(F(words[1]), F(words[2]), words.Length > 3 && words[3] == "right" ? 1 : 0); break;
                // down, drag and up split one held press over several commands: drag only moves
                // the mouse while the button stays down, and each runs one frame so the game sees
                // the change.
                case "down": Input.MoveMouse(ScreenPoint(F(words[1]), F(words[2]))); Input.PressMouse(0); Frames(1); break;
                case "drag": Input.MoveMouse(ScreenPoint(F(words[1]), F(words[2]))); Frames(1); break;
                case "up": Input.ReleaseMouse(0); Frames(1); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); Frames(1); break;
                case "button": Input.PressButton(words[1]); Frames(1); break;
                case "touch":
                    Input.SetTouch(int.Parse(words[1]), (TouchPhase)Enum.Parse(typeof(TouchPhase), words[2], true), ScreenPoint(F(words[3]), F(words[4])));
                    Frames(1);
                    break;
                case "tilt": Input.acceleration = new Vector3(F(words[1]), F(words[2]), words.Length > 3 ? F(words[3]) : 0); Frames(1); break;
                case "resize": Screen.SetSize(int.Parse(words[1]), int.Parse(words[2]), Screen.orientation); Frames(1); break;
                case "show": if (rest.Length == 0) ShowWorld(); else Show(rest.Trim('"')); break;
                case "type": GUI.Type(rest); Frames(1); break;
                // Ends without running a frame.
                case "quit": Ended = true; break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            output.WriteLine("bad command: " + line + " (" + e.Message + ")");
        }
    }

    void Click(float x, float y, int button)
    {
        // Press and release each get their own frame, so they are never handled within the same
        // frame.
        Input.MoveMouse(ScreenPoint(x, y));
        Input.PressMouse(button);
        Frames(1);
        Input.ReleaseMouse(button);
        Frames(1);
        Frames(12); // a hand's pause: two clicks are no double click
    }

    /// <summary>Clicks the centre of the last drawn control whose text or texture name is the given one.</summary>
    public void Press(string name)
    {
        // Draws come from the last Repaint pass, so only what an earlier frame drew can be
        // pressed; among duplicates the one drawn last wins. Texture draws carry the texture name
        // as their text, so images match by name too.
        GUIDraw d = GUI.drawn.LastOrDefault(x => x.text == name);
        if (d == null) { output.WriteLine("nothing drawn named " + name); return; }
        // The centre of a rect at 10, 20 sized 100 by 30 is 60, 35.
        Click(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2, 0);
    }

    void ShowWorld()
    {
        output.WriteLine("RenderSettings fog=" + RenderSettings.fog + " fogDensity=" + RenderSettings.fogDensity.ToString(CultureInfo.InvariantCulture)
            + " skybox=" + (RenderSettings.skybox == null ? "none" : RenderSettings.skybox.name));
        output.WriteLine("Screen " + Screen.width + "x" + Screen.height + " " + Screen.orientation + " lockCursor=" + Screen.lockCursor
            + " quality=" + QualitySettings.GetQualityLevel());
        if (Camera.main != null) output.WriteLine("Camera.main fieldOfView=" + Camera.main.fieldOfView.ToString(CultureInfo.InvariantCulture));
        output.WriteLine("Objects: " + string.Join(", ", PlayerLoop.Objects.Select(o => o.name)));
    }

    void Show(string name)
    {
        // With several objects of one name the last in PlayerLoop.Objects is shown; a name stored
        // with surrounding quotes also matches.
        GameObject go = PlayerLoop.Objects.LastOrDefault(o => o.name == name || o.name.Trim('"') == name);
        if (go == null) { output.WriteLine("no object " + name); return; }
        Transform t = go.transform;
        output.WriteLine(go.name + " active=" + go.activeSelf + " tag=" + go.tag + " layer=" + go.layer + " position=" + t.position
            + " rotation=" + t.rotation.eulerAngles + " scale=" + t.localScale + " children=" + t.childCount + OnScreen(t.position));
        foreach (Component c in go.GetComponents<Component>())
        {
            // Transform is skipped here because its values are already on the line above.
            if (c is Transform) continue;
            // Only public instance fields are listed, each formatted by Value.
            string fields = string.Join(" ", c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => f.Name + "=" + Value(f.GetValue(c))));
            Behaviour b = c as Behaviour;
            output.WriteLine("  " + c.GetType().Name + (b != null ? " enabled=" + b.enabled : "") + " " + fields);
        }
    }

    /// <summary>Where the main camera sees a point, in GUI coordinates (for clicks and touches).</summary>
    public static Vector2? ScreenOf(Vector3 world)
    {
        Camera c = Camera.main;
        if (c == null) return null;
        // Rotating the offset by the inverse camera rotation gives camera space, where z is the
        // distance in front; points at z 0.01 or less have no screen position.
        Vector3 p = Quaternion.Inverse(c.transform.rotation) * (world - c.transform.position);
        if (p.z <= 0.01f) return null;
        // tan is the tangent of half the vertical field of view; the horizontal half-extent is
        // that times the aspect ratio.
        float tan = (float)Math.Tan(c.fieldOfView * Math.PI / 360.0), aspect = (float)Screen.width / Screen.height;
        // Example: fieldOfView 60 gives tan about 0.577; on 800 by 600, camera-space (0, 0, 10)
        // lands at x 400, y 300, and (0, 5.77, 10) at y 600, the top edge, which the flip below
        // makes GUI y 0.
        float x = (p.x / p.z / (tan * aspect) + 1) / 2 * Screen.width, y = (p.y / p.z / tan + 1) / 2 * Screen.height;
        return new Vector2(x, Screen.height - y);
    }

    static string OnScreen(Vector3 world)
    {
        Vector2? p = ScreenOf(world);
        // A point counts as seen only from 0 up to but excluding width and height; otherwise
        // nothing is appended.
        bool seen = p.HasValue && p.Value.x >= 0 && p.Value.y >= 0 && p.Value.x < Screen.width && p.Value.y < Screen.height;
        return seen ? string.Format(CultureInfo.InvariantCulture, " screen={0:0} {1:0}", p.Value.x, p.Value.y) : "";
    }

    /// <summary>
    /// Formats one field value for show: Unity objects by name, or null where they compare equal to
    /// null; floats with at most three decimals; strings quoted; delegates by method name;
    /// collections as their first eight items, each formatted the same way, with ", ..." when there
    /// are more.
    /// </summary>
    static string Value(object v)
    {
        if (v == null) return "null";
        if (v is UnityEngine.Object) return ((UnityEngine.Object)v) == null ? "null" : ((UnityEngine.Object)v).name;
        if (v is float) return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
        if (v is string) return "\"" + v + "\"";
        if (v is Delegate) return ((Delegate)v).Method.Name;
        if (v is ICollection) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Take(8).Select(Value)) + (((ICollection)v).Count > 8 ? ", ..." : "") + "]";
        return v.ToString();
    }
}
