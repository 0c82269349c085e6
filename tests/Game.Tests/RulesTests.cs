/*
 * Unit tests that build Controllers and its surroundings by hand and check the rules beneath
 * input. They cover which objects a broadcast reaches, how touch zones are collected and ranked by
 * layer, how a zone filters touches, how BindDelegate keeps and runs functions, and how
 * LangugesStrings sends a language to listeners. Recorder is the listener in each test and logs
 * every call it receives. Controllers.listTouchZone and the player loop are static and outlive a
 * test, so NewControllers resets them, and the assembly attribute turns off parallel runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A component that records the messages and touches that reach it.</summary>
public class Recorder : MonoBehaviour
{
    /// <summary>
    /// Tests set touchLayer on a Recorder and expect Controllers to list a zone with that layer.
    /// </summary>
    public int touchLayer;
    public Rect touchRect;
    /// <summary>
    /// Each handler appends one line, so tests can compare whole call sequences.
    /// </summary>
    public List<string> got = new List<string>();

    /// <summary>
    /// Private, yet BroadCastSend reaches it through the name string "OnValue".
    /// </summary>
    void OnValue(int value) { got.Add("value " + value); }
    public void OnTouchElement(Touch[] touches) { foreach (Touch t in touches) got.Add("touch " + t.fingerId); }
    public void OnNoTouches() { got.Add("no touches"); }
    /// <summary>
    /// A string message is logged as ID=text, and a flag message as flag, ID and language name.
    /// </summary>
    void OnChangeDataAssetLanguageIdNameIcon(LangugesStrings.ShortData data) { got.Add(data.ID + "=" + data.text); }
    void OnChangeDataAssetLanguage(LangugesStrings.ShortData data) { got.Add("flag " + data.ID + " " + data.languageName); }
}

public class RulesTests
{
    /// <summary>
    /// Static zones, the player loop and the screen size carry over between tests, so each test
    /// starts by resetting them to a 1280x720 landscape screen.
    /// </summary>
    static GameObject NewControllers(ControllersScreenMode mode)
    {
        PlayerLoop.Reset();
        Controllers.listTouchZone.Clear();
        Screen.SetSize(1280, 720, ScreenOrientation.LandscapeLeft);
        GameObject go = new GameObject("Controllers");
        go.AddComponent<Controllers>().controllersScreenMode = mode;
        return go;
    }

    [Fact]
    public void BroadcastReachesChildrenOfActiveObjectsOnly()
    {
        NewControllers(ControllersScreenMode.None);
        GameObject root = new GameObject("root"), child = new GameObject("child"), off = new GameObject("off");
        child.transform.parent = root.transform;
        Recorder reached = child.AddComponent<Recorder>(), skipped = off.AddComponent<Recorder>();
        off.SetActive(false);

        // The list holds an active root, an inactive object and null. Only the child under the
        // active root records the value, and the null entry does not make the call fail.
        Controllers.BroadCastSend("OnValue", new[] { root, off, null }, 5);

        Assert.Equal(new[] { "value 5" }, reached.got);
        Assert.Empty(skipped.got);
    }

    [Fact]
    public void TopLayerIsTheHighestActiveZoneUnderThePoint()
    {
        // In MultiTouch mode, one frame collects zones from the broadCastObjectsChangeInput
        // objects and their children, with the highest layer first: 5, then 1.
        GameObject controllers = NewControllers(ControllersScreenMode.MultiTouch);
        GameObject gui = new GameObject("gui");
        gui.AddComponent<Recorder>().touchLayer = 1;
        new GameObject("top").AddComponent<Recorder>().touchLayer = 5;
        GameObject.Find("top").transform.parent = gui.transform;
        controllers.GetComponent<Controllers>().broadCastObjectsChangeInput = new[] { gui };
        PlayerLoop.Frame();
        Assert.Equal(new[] { 5, 1 }, Controllers.listTouchZone.ConvertAll(z => z.layer));

        // Points are counted from the bottom and rectangles from the top, so (50, 720 - 50) lies
        // 50 from the top-left and falls inside layer 5's 100-pixel square; (500, 670) falls only
        // in layer 1's full-screen rectangle.
        Controllers.UpdateSpecialRectangles(1, true, new Rect(0, 0, 1280, 720));
        Controllers.UpdateSpecialRectangles(5, true, new Rect(0, 0, 100, 100));
        Assert.Equal(5, Controllers.GetTopLayer(new Vector2(50, 720 - 50)).layer);
        Assert.Equal(1, Controllers.GetTopLayer(new Vector2(500, 720 - 50)).layer);

        // Switching a rectangle off removes it from hits; with both off, GetTopLayer returns null.
        Controllers.UpdateSpecialRectangles(5, false, new Rect(0, 0, 100, 100));
        Assert.Equal(1, Controllers.GetTopLayer(new Vector2(50, 720 - 50)).layer);
        Controllers.UpdateSpecialRectangles(1, false, new Rect(0, 0, 1280, 720));
        Assert.Null(Controllers.GetTopLayer(new Vector2(50, 720 - 50)));
    }

    [Fact]
    public void TouchZoneHandsItsComponentOnlyTheTouchesOnItsLayer()
    {
        NewControllers(ControllersScreenMode.None);
        Recorder recorder = new GameObject("r").AddComponent<Recorder>();
        TouchZone zone = new TouchZone { layer = 3, objInstance = recorder, typeInstance = typeof(Recorder), isActive = true };
        TouchZone mine = new TouchZone { layer = 3 }, other = new TouchZone { layer = 7 };
        Touch[] two = { new Touch { fingerId = 0 }, new Touch { fingerId = 1 } };

        // The six calls cover each pairing of the layer-3 and layer-7 zones, plus single touches
        // with a null second zone. The log lists, in call order, the finger ids recorder was
        // handed: five in all.
        zone.SendFilterTouch(two, mine, mine);
        zone.SendFilterTouch(two, other, mine);
        zone.SendFilterTouch(two, mine, other);
        zone.SendFilterTouch(two, other, other);
        zone.SendFilterTouch(new[] { two[1] }, mine, null);
        zone.SendFilterTouch(new[] { two[0] }, other, null);
        Assert.Equal(new[] { "touch 0", "touch 1", "touch 1", "touch 0", "touch 1" }, recorder.got);

        // SendFilterNoTouches reaches OnNoTouches, so its line is logged last.
        zone.SendFilterNoTouches();
        Assert.Equal("no touches", recorder.got[recorder.got.Count - 1]);
    }

    /// <summary>
    /// Static so that the static First and Second, passed as delegates, can log to it; the test
    /// that uses it clears it first.
    /// </summary>
    static readonly List<string> ran = new List<string>();
    static void First() { ran.Add("First"); }
    static void Second() { ran.Add("Second"); }

    [Fact]
    public void BindDelegateKeepsOneFunctionPerNameAndRunsTheLast()
    {
        ran.Clear();
        BindDelegate bind = new BindDelegate();
        // Running an empty BindDelegate must not throw.
        bind.TryRunOnlyLastFunction();
        // Adding First twice keeps one copy, so the count is 2 after Second; functions are checked
        // by name, as GetLastFunctionName and IsFunctionExist("First") show.
        bind.TryAddFunction(First);
        bind.TryAddFunction(First);
        bind.TryAddFunction(Second);
        Assert.Equal(2, bind.GetCountFunctions());
        Assert.True(bind.IsLastFunctionExist(Second));
        Assert.Equal("Second", bind.GetLastFunctionName());

        // TryRunOnlyLastFunction runs Second alone; TryRunDelegate then runs both in the order
        // they were added.
        bind.TryRunOnlyLastFunction();
        Assert.Equal(new[] { "Second" }, ran);
        bind.TryRunDelegate();
        Assert.Equal(new[] { "Second", "First", "Second" }, ran);

        // TryAddOrRemoveFunction removes a function that is present and adds one that is absent,
        // and the added one becomes the last.
        bind.TryAddOrRemoveFunction(First);
        Assert.False(bind.IsFunctionExist("First"));
        bind.TryAddOrRemoveFunction(First);
        Assert.True(bind.IsLastFunctionExist(First));

        // Removing the last function (First) leaves one. TryRemoveAllAndAddOneFunction leaves only
        // First, and RemoveAllFunction empties the list.
        bind.TryRemoveLastFunction();
        Assert.Equal(1, bind.GetCountFunctions());
        bind.TryRemoveAllAndAddOneFunction(First);
        Assert.Equal("First", bind.GetLastFunctionName());
        bind.RemoveAllFunction();
        Assert.Equal(0, bind.GetCountFunctions());
    }

    [Fact]
    public void SetLanguageSendsEachStringOfThatLanguageAndItsFlag()
    {
        GameObject controllers = NewControllers(ControllersScreenMode.None);
        Recorder recorder = new GameObject("dialogs").AddComponent<Recorder>();
        // Registering the listener in broadCastChangeDataAssetLanguage is what lets SetLanguage
        // reach it.
        controllers.GetComponent<Controllers>().broadCastChangeDataAssetLanguage = new[] { recorder.gameObject };
        LangugesStrings strings = new GameObject("strings").AddComponent<LangugesStrings>();
        strings.maxHorizontalLenght = 5000;
        // Two languages are defined; ID 1 has text in both, ID 2 only in Ru.
        strings.languages = new[] { new LangugesStrings.Language { LanguageName = "En" }, new LangugesStrings.Language { LanguageName = "Ru" } };
        strings.StringsID = new[]
        {
            new LangugesStrings.IDs { ID = "1", dictionary = new[] { new LangugesStrings.Dictionary { LanguageName = "En", text = "Exit?" }, new LangugesStrings.Dictionary { LanguageName = "Ru", text = "Выйти?" } } },
            new LangugesStrings.IDs { ID = "2", dictionary = new[] { new LangugesStrings.Dictionary { LanguageName = "Ru", text = "Да" } } },
        };

        // For Ru, each ID's Ru text is sent as its own message, followed by one flag message
        // logged as flag 1 Ru; selectLanguage is left at Ru.
        strings.SetLanguage("Ru");

        Assert.Equal(new[] { "1=Выйти?", "2=Да", "flag 1 Ru" }, recorder.got);
        Assert.Equal("Ru", LangugesStrings.selectLanguage);
    }
}
