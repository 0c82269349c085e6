/*
 * Builds in code the scene the scripts expect and wires their inspector fields together. Build
 * first resets the player loop and the writable statics of the scripts' assembly, and sizes the
 * screen for touch or desktop. Then, between PlayerLoop.BeginScene and EndScene, it creates the
 * player, cameras, lights, terrain, buildings, weather, prefabs and GUI objects. Small helpers
 * (Obj, Add, Renderer, Blank) make objects, components and named blank textures, while Dialog,
 * Panel and Menu fill shared fields of dialog, panel and menu scripts, partly by reflection.
 * Options chooses between two menu variants and the input mode, and Controllers, added last,
 * receives the object lists it broadcasts to.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

/// <summary>
/// The scene as the Unity scene held it: GameObjects, components and their inspector values, placeholder art
/// (blank textures named after their fields), the language table, the prefabs, the tags.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Read from command-line words: "menu2" and "touch" turn on wherever they appear, and every
    /// "folder=" argument overwrites browserFolder, so with several the last one wins.
    /// </summary>
    public class Options
    {
        public bool menu2, touch;
        /// <summary>The folder the file browser opens first.</summary>
        public string browserFolder = Environment.CurrentDirectory;

        public Options(params string[] args)
        {
            menu2 = args.Contains("menu2");
            touch = args.Contains("touch");
            // Substring(7) drops the seven characters of "folder=", so "folder=models" becomes the
            // full path of models under whatever the current directory is when Options is
            // constructed.
            foreach (string a in args.Where(a => a.StartsWith("folder="))) browserFolder = System.IO.Path.GetFullPath(a.Substring(7));
        }
    }

    /// <summary>
    /// Order matters: Texts pairs the i-th text of each Strings row with Languages[i], so every row
    /// must list its translations in this order and hold no more than seven.
    /// </summary>
    public static readonly string[] Languages = { "En", "Ru", "De", "Fr", "Es", "It", "Pt" };

    // ID -> the text in each language of Languages, and where the dialogs place it.
    static readonly (string id, Rect position, string[] texts)[] Strings =
    {
        ("1", new Rect(20, 20, 360, 30), new[] { "Exit the program?", "Выйти из программы?", "Programm beenden?", "Quitter le programme ?", "¿Salir del programa?", "Uscire dal programma?", "Sair do programa?" }),
        ("2", new Rect(40, 150, 80, 30), new[] { "Yes", "Да", "Ja", "Oui", "Sí", "Sì", "Sim" }),
        ("3", new Rect(280, 150, 80, 30), new[] { "No", "Нет", "Nein", "Non", "No ", "No  ", "Não" }),
        ("4", new Rect(160, 110, 80, 30), new[] { "Donate", "Помочь", "Spenden", "Faire un don", "Donar", "Donare", "Doar" }),
        ("5", new Rect(20, 20, 360, 30), new[] { "Delete the model?", "Удалить модель?", "Modell löschen?", "Supprimer le modèle ?", "¿Borrar el modelo?", "Eliminare il modello?", "Apagar o modelo?" }),
        ("6", new Rect(20, 20, 360, 30), new[] { "Support the project?", "Поддержать проект?", "Projekt unterstützen?", "Soutenir le projet ?", "¿Apoyar el proyecto?", "Sostenere il progetto?", "Apoiar o projeto?" }),
        ("8", new Rect(10, 10, 180, 30), new[] { "Menu button", "Кнопка меню", "Menütaste", "Bouton du menu", "Botón del menú", "Pulsante del menu", "Botão do menu" }),
    };

    /// <summary>
    /// Makes a texture of the given size whose name is all that sets it apart from others of that
    /// size.
    /// </summary>
    public static Texture2D Blank(string name, int width, int height) { return new Texture2D(width, height) { name = name }; }

    /// <summary>
    /// With parent and tag both null the object sits at the scene root untagged; otherwise it is
    /// placed under the parent's transform and/or tagged.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>
    /// The set callback runs on the new component before Add returns, so its fields are filled in
    /// the order Build lists them.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        if (set != null) set(c);
        return c;
    }

    /// <summary>
    /// Adds a MeshRenderer with one new material per name, in order; for example Renderer("Bench
    /// 2", benches, "Metal") puts a single Metal material on a child of Benches.
    /// </summary>
    static GameObject Renderer(string name, GameObject parent, params string[] materials)
    {
        GameObject go = Obj(name, parent);
        Add<MeshRenderer>(go).materials = materials.Select(m => new Material(m)).ToArray();
        return go;
    }

    /// <summary>Every Texture2D field of an inspector class gets a blank texture named after it.</summary>
    static void BlankTextures(object target, int panelWidth)
    {
        // GetFields() without flags returns only public fields, and the filter keeps those whose
        // type is exactly Texture2D, so arrays and other fields stay untouched.
        foreach (FieldInfo f in target.GetType().GetFields().Where(f => f.FieldType == typeof(Texture2D)))
        {
            string n = f.Name;
            // The size defaults to 80x80 and the name rules are checked in order, first match
            // wins: imagePanel takes the width Menu passes (1024 or 1280) at height 80, while
            // icoBallActive matches the icoBall prefix and becomes 24x24.
            int w = 80, h = 80;
            if (n == "imagePanel") w = panelWidth;
            else if (n == "icoSeparator") w = 4;
            else if (n.EndsWith("PieceOfTexture")) { w = 20; h = 40; }
            else if (n.StartsWith("icoBall")) w = h = 24;
            else if (n.StartsWith("imgShadowLang")) w = 20;
            f.SetValue(target, Blank(n, w, h));
        }
    }

    /// <summary>A new start of the program: the statics of the scripts as a fresh process has them.</summary>
    static void ResetStatics()
    {
        // Generic type definitions are skipped because their statics belong to no concrete type
        // and cannot be read or written.
        foreach (Type t in typeof(Controllers).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            // Constants and readonly fields are left out; every other static gets its type's
            // default, zero for value types and null for references.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                         .Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            // A type with no static constructor has no field initializers to run again.
            if (t.TypeInitializer == null) continue;
            // A dynamic method owned by the type's module emits a direct call to the static
            // constructor and then returns. Invoking it runs the initializer again, restoring
            // field initializers and readonly fields, and the final true argument lets it skip
            // visibility checks on that private constructor.
            DynamicMethod rerun = new DynamicMethod("Rerun" + t.Name, null, Type.EmptyTypes, t.Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            rerun.Invoke(null, null);
        }
    }

    /// <summary>
    /// Holds six empty custom styles named custom0 to custom5; the same skin object goes to every
    /// dialog, menu and the file browser.
    /// </summary>
    static GUISkin Skin()
    {
        GUISkin skin = new GUISkin { name = "guiSkin" };
        skin.customStyles = Enumerable.Range(0, 6).Select(i => new GUIStyle { name = "custom" + i }).ToArray();
        return skin;
    }

    /// <summary>
    /// Each text gets the language at its index and all share one position; for row "2" the second
    /// text, "Да", is tagged "Ru".
    /// </summary>
    static LangugesStrings.Dictionary[] Texts(string[] texts, Rect position)
    {
        return texts.Select((t, i) => new LangugesStrings.Dictionary { LanguageName = Languages[i], text = t, position = position }).ToArray();
    }

    /// <summary>
    /// Dialog classes share these public field names but are separate types, so the fields are
    /// found by name at run time and each dialog class must have every one of them. question is the
    /// Strings ID of the question label, and Yes and No always use IDs 2 and 3.
    /// </summary>
    static void Dialog(MonoBehaviour dialog, GUISkin skin, string question)
    {
        Type t = dialog.GetType();
        t.GetField("maxHorizontalLenght").SetValue(dialog, 10000f);
        t.GetField("guiskin").SetValue(dialog, skin);
        t.GetField("imgDialog").SetValue(dialog, Blank("imgDialog", 400, 200));
        t.GetField("imgLine_small").SetValue(dialog, Blank("imgLine_small", 160, 20));
        foreach (string n in new[] { "indicator", "indicatorSelected" }) t.GetField(n).SetValue(dialog, Blank(n, 40, 40));
        foreach (string n in new[] { "icoBall", "icoBallActive" }) t.GetField(n).SetValue(dialog, Blank(n, 24, 24));
        t.GetField("rectIndicatorL").SetValue(dialog, new Vector2(60, 100));
        t.GetField("rectIndicatorR").SetValue(dialog, new Vector2(300, 100));
        t.GetField("rectHorizontalSlider").SetValue(dialog, new Vector2(120, 110));
        t.GetField("secondsDelayYes").SetValue(dialog, 0.5f);
        t.GetField("secondsDelayNo").SetValue(dialog, 0.5f);
        ((GUIElementWrapper)t.GetField("exitQuestionLabel").GetValue(dialog)).IDLanguageDB = question;
        ((GUIElementWrapper)t.GetField("yesLabel").GetValue(dialog)).IDLanguageDB = "2";
        ((GUIElementWrapper)t.GetField("noLabel").GetValue(dialog)).IDLanguageDB = "3";
        // Dialogs start disabled and stay hidden until something enables them.
        dialog.enabled = false;
    }

    /// <summary>
    /// Fills the fields ViewTexturesPanel and its subclass ViewColorPanel share; each panel gets
    /// its own touchLayer (30 for textures, 31 for colors) and starts disabled.
    /// </summary>
    static void Panel(ViewTexturesPanel panel, GUI_User3DModelControl control, int touchLayer)
    {
        panel._GUI_User3DModelControl = control;
        panel.imagePanel = Blank("imagePanel", 300, 420);
        panel.positionPanel = new Rect(0, 0, 300, 420);
        panel.icoButtonClose = Blank("icoButtonClose", 40, 40);
        panel.textureArea = new Rect(10, 50, 240, 320);
        panel.rectBtnClose = new Rect(250, 10, 40, 40);
        panel.verticalSlider = new Rect(260, 60, 20, 300);
        panel.topValueSlider = 284.7f;
        panel.imgLine_small = Blank("imgLine_small", 160, 20);
        panel.icoBall = Blank("icoBall", 24, 24);
        panel.icoBallActive = Blank("icoBallActive", 24, 24);
        panel.rectHorizontalSlider = new Rect(20, 380, 160, 20);
        panel.touchLayer = touchLayer;
        panel.enabled = false;
    }

    /// <summary>
    /// Order matters: the loop and statics are reset before any object exists, the screen is sized
    /// before BeginScene, and all objects are made before EndScene. Controllers comes last because
    /// its lists name gui, fpc, weather and the help object built earlier.
    /// </summary>
    public static void Build(Options o)
    {
        PlayerLoop.Reset();
        ResetStatics();
        // Touch mode gives a 720x1280 portrait screen; otherwise the screen is 1280x720 landscape.
        if (o.touch) Screen.SetSize(720, 1280, ScreenOrientation.Portrait);
        else Screen.SetSize(1280, 720, ScreenOrientation.LandscapeLeft);
        Input.buttonNames.Add("ToggleHelp");

        PlayerLoop.BeginScene();
        GUISkin skin = Skin();

        // The player, its camera and the start point.
        GameObject fpc = Obj("FPC", null, "Player");
        fpc.transform.position = new Vector3(0, 1, 0);
        // The camera is a child of the player 0.7 above it, so it starts at world height 1 + 0.7 =
        // 1.7 and moves with the player.
        GameObject camera = Obj("Main Camera", fpc, "MainCamera");
        camera.transform.localPosition = new Vector3(0, 0.7f, 0);
        Add<Camera>(camera);
        AudioSource audio = Add<AudioSource>(camera);
        Add<BasicSound>(camera, s => { s.audioSourceFPCCamera = audio; s.basicSound = new AudioClip { name = "basicSound" }; });
        // Each camera carries its own Rain with emitter and renderer disabled; RainSetCameras
        // below receives both Rain components.
        GameObject rainFPC = Obj("Rain FPC", camera);
        Add<ParticleEmitter>(rainFPC).enabled = false;
        Add<ParticleRenderer>(rainFPC).enabled = false;
        Rain rainOfFPC = Add<Rain>(rainFPC);
        // Keyboard control, Acceleration and GoToPointPosition all share this one motor; the
        // smooth look is disabled from the start.
        ArcCharacterMotor motor = Add<ArcCharacterMotor>(fpc);
        Add<ArcFPCKeyBoardControler>(fpc, c => c.motor = motor);
        Add<Acceleration>(fpc, a => a.motor = motor);
        SmoothLookAtMoving look = Add<SmoothLookAtMoving>(fpc, l => l.enabled = false);
        Add<GoToPointPosition>(fpc, g => { g.FPC_Transform = fpc.transform; g.smoothLookAt = look; g.arcCharacterMotor = motor; g.minSpeedDelta = 0.05f; g.touchLayer = 1; });
        Add<MoveToStartPoint>(fpc);
        Add<BoxCollider>(fpc, b => b.size = new Vector3(0.8f, 2, 0.8f));
        GameObject start = Obj("StartPointGizmo");
        start.transform.position = new Vector3(10, 1, -20);
        start.transform.rotation = Quaternion.Euler(0, 45, 0);

        // This second camera is inactive with its Camera disabled; only BuildMenu2 passes it on,
        // as the menu's AnimateCamera.
        GameObject animated = Obj("Animated Camera");
        Add<Camera>(animated).enabled = false;
        animated.SetActive(false);
        GameObject rainAnimated = Obj("Rain Animated", animated);
        Add<ParticleEmitter>(rainAnimated).enabled = false;
        Add<ParticleRenderer>(rainAnimated).enabled = false;
        Rain rainOfAnimated = Add<Rain>(rainAnimated);

        // The sun, the lights, the ground, the buildings and the weather.
        GameObject sunTarget = Obj("Sun target");
        GameObject sunObject = Obj("Directional light main");
        sunObject.transform.position = new Vector3(0, 0, -100);
        Light sunLight = Add<Light>(sunObject, l => l.intensity = 0.5f);
        Animation sunAnimation = Add<Animation>(sunObject, a => a.clip = new AnimationClip { name = "SunColorAndIntensity" });
        // Sun gets its target, its own object and the colour animation; the same Light goes to
        // QualityPavilion in the second menu, which sets its shadows.
        Sun sun = Add<Sun>(sunObject, s => { s.targetObject = sunTarget; s.sunObject = sunObject; s.sunAnimationColorAndIntesity = sunAnimation; });
        Add<Light>(Obj("Back light", null, "BackSunny"), l => l.intensity = 0.05f);

        GameObject ground = Obj("Terrain");
        // The terrain has two splat layers, grass then earth, and TerrainWeather keeps one pair
        // per weather in that same order.
        Terrain terrain = Add<Terrain>(ground, t => t.terrainData = new TerrainData
        {
            name = "terrainData",
            splatPrototypes = new[] { new SplatPrototype { texture = Blank("GrassSummer", 512, 512) }, new SplatPrototype { texture = Blank("Earth", 512, 512) } }
        });
        // Set explicitly so that code reading Terrain.activeTerrain finds this terrain.
        Terrain.activeTerrain = terrain;
        Add<TerrainWeather>(ground, w =>
        {
            w.Suny = new[] { Blank("GrassSummer", 512, 512), Blank("Earth", 512, 512) };
            w.Cloudy = new[] { Blank("GrassCloudy", 512, 512), Blank("EarthCloudy", 512, 512) };
            w.Snow = new[] { Blank("GrassSnow", 512, 512), Blank("EarthSnow", 512, 512) };
        });
        // A 1000x1000 slab one unit thick centred at -0.5 has its top face at height 0; the
        // player's collider, 2 high around y = 1, rests exactly on it.
        Add<BoxCollider>(ground, b => { b.center = new Vector3(0, -0.5f, 0); b.size = new Vector3(1000, 1, 1000); });

        GameObject pavilion = Renderer("Pavilion", null, "PavilionWall");
        pavilion.transform.position = new Vector3(0, 5, 40);
        Add<BoxCollider>(pavilion, b => b.size = new Vector3(20, 10, 20));
        // The pavilion's box, 10 high centred at 5, also stands on height 0; MaterialWeather holds
        // one roof material plus a texture for each weather.
        Add<MaterialWeather>(pavilion, m =>
        {
            m.material = new Material("PavilionRoof");
            m.Suny = Blank("RoofSuny", 256, 256); m.Cloudy = Blank("RoofCloudy", 256, 256); m.Snow = Blank("RoofSnow", 256, 256);
        });
        // The lawn starts with LawnSuny, and MaterialWeather2 holds a whole material for each
        // weather rather than one material with textures.
        Add<MaterialWeather2>(Renderer("Lawn", null, "LawnSuny"), m =>
        {
            m.SunyMaterial = new Material("LawnSuny"); m.CloudyMaterial = new Material("LawnCloudy"); m.SnowMaterial = new Material("LawnSnow");
        });
        Add<Water>(Obj("Pond"));
        GameObject benches = Obj("Benches");
        Renderer("Bench 1", benches, "Wood");
        Renderer("Bench 2", benches, "Metal");
        // The pavilion is listed as a single object, while Benches is listed as a root whose two
        // children each have one renderer.
        Add<GUI_ChangeMaterial>(Obj("Textures"), c =>
        {
            c.singleObjects = new[] { new GUI_ChangeMaterial.GroupMaterials { gameObject = pavilion, newMaterials = new[] { new Material("PavilionPhoto") } } };
            c.rootObjects = new[] { new GUI_ChangeMaterial.GroupMaterials { gameObject = benches, newMaterials = new[] { new Material("WoodPhoto") } } };
        });
        GameObject balloon = Obj("Balloon");
        balloon.transform.position = new Vector3(30, 2, 0);
        Add<AutomaticPositionRoof>(balloon);
        // The canopy has the balloon's x and z, 23 units higher, with a 10x10 collider whose
        // underside lies at 24.5.
        GameObject canopy = Obj("Canopy");
        canopy.transform.position = new Vector3(30, 25, 0);
        Add<BoxCollider>(canopy, b => b.size = new Vector3(10, 1, 10));

        GameObject weather = Obj("Weather");
        GameObject snow = Obj("Snow", weather);
        Add<ParticleEmitter>(snow).enabled = false;
        Add<ParticleRenderer>(snow).enabled = false;
        Add<Snow>(snow);
        // RainSetCameras gets the Rain of each camera, the animated one and the player's.
        Add<RainSetCameras>(Obj("RainSetCameras", weather), r => { r.rainAnimateCamera = rainOfAnimated; r.rainFPCCamera = rainOfFPC; });

        // The prefabs: what LoadPrefab brings in, and the marker of the point to walk to.
        GameObject furniture = Renderer("Furniture", null, "Wood");
        Add<BoxCollider>(furniture);
        // Both prefabs get their colliders before MakePrefab; LoadPrefab lists only the furniture.
        PlayerLoop.MakePrefab(furniture);
        Add<LoadPrefab>(Obj("LoadPrefab"), l => l.prefabs = new[] { furniture });
        GameObject marker = Renderer("MarkerPosition", null, "Marker");
        Add<BoxCollider>(marker, b => { b.isTrigger = true; b.size = new Vector3(1, 1, 1); });
        Add<SelfDestroy>(marker);
        PlayerLoop.MakePrefab(marker);
        // The marker, a 1x1x1 trigger with SelfDestroy, is also registered as the resource
        // MarkerPosition.
        PlayerLoop.RegisterResource("MarkerPosition", marker);

        // The GUI.
        GameObject gui = Obj("GUI");
        // AvailableLanguges becomes "En,Ru,De,Fr,Es,It,Pt". Each language gets two flags named
        // like flagEn and flagEnActive, and each Strings row becomes an ID with seven dictionary
        // entries.
        Add<LangugesStrings>(Obj("LangugesStrings", gui), l =>
        {
            l.maxHorizontalLenght = 10000;
            l.AvailableLanguges = string.Join(",", Languages);
            l.font = new Font { name = "font" };
            l.languages = Languages.Select(n => new LangugesStrings.Language { LanguageName = n, IconCountryFlag = Blank("flag" + n, 80, 80), ActiveCountryFlag = Blank("flag" + n + "Active", 80, 80) }).ToArray();
            l.StringsID = Strings.Select(s => new LangugesStrings.IDs { ID = s.id, dictionary = Texts(s.texts, s.position) }).ToArray();
        });
        // The tooltip's only entry uses ID 8, the "Menu button" text, and the tooltip starts
        // disabled.
        Add<GUI_Tooltip>(Obj("GUI_Tooltip", gui), t =>
        {
            t.maxHorizontalLenght = 10000;
            t.imageCenter = Blank("imageCenter", 200, 50); t.imageLeft = Blank("imageLeft", 200, 50); t.imageRight = Blank("imageRight", 200, 50);
            t.languageData = new[] { new GUI_Tooltip.LanguageData { ID = "8" } };
            t.enabled = false;
        });
        // The quit dialog asks string 1, labels its donation with 4 and takes touch layer 100; the
        // message box uses 101 and the donate dialog 102. Its donateButton is set only by
        // BuildMenu2.
        GUI_MessageQuit quit = Add<GUI_MessageQuit>(Obj("GUI_MessageQuit", gui), q =>
        {
            Dialog(q, skin, "1");
            q.donation.IDLanguageDB = "4";
            q.touchLayer = 100;
        });
        Add<GUI_DebugConsole>(Obj("GUI_DebugConsole", gui), c => c.logOn = true);
        Add<ShowFPS>(Obj("ShowFPS", gui));
        Add<Arrows>(Obj("Arrows", gui), a =>
        {
            a.leftArrow = Blank("leftArrow", 32, 32);
            a.rightArrow = Blank("rightArrow", 32, 32);
            // On a 1280x720 screen the arrows mirror each other: 1232 = 1280 - 16 - 32, and 344 =
            // 720 / 2 - 16 centres a 32-pixel arrow vertically.
            a.rectLeftArrow = new Rect(16, 344, 0, 0);
            a.rectRightArrow = new Rect(1232, 344, 0, 0);
            a.showLeft = a.showRight = true;
        });
        Add<GUI_Joystick>(Obj("GUI_Joystick", gui), j =>
        {
            j.joystickResolutions = new[] { new GUI_Joystick.JoystickResolution { joystickCenterBox = Blank("joystickCenterBox", 64, 64), joystickRows = Blank("joystickRows", 192, 192), maxHorizontalLenght = 10000, buttomIndent = 230, rightIndent = 230 } };
            j.FPC_transform = fpc.transform;
            j.mainCamera_transform = camera.transform;
            j.touchLayer = 5;
        });

        // help stays null with the first menu; only BuildMenu2 returns the help spheres, and they
        // then join the language broadcast list.
        GameObject help = null;
        if (!o.menu2) BuildMenu1(gui, skin, fpc, camera, o);
        else help = BuildMenu2(gui, skin, fpc, camera, animated, sun, sunLight, quit);

        Add<Controllers>(Obj("Controllers"), c =>
        {
            c.controllersScreenMode = o.touch ? ControllersScreenMode.MultiTouch : ControllersScreenMode.MouseCursorAndKeyBoard;
            c.broadCastObjectsChangeScreenResolution = new[] { gui, fpc };
            c.broadCastObjectsChangeInput = new[] { gui, fpc };
            // Language changes reach gui alone, or gui and the help spheres when the second menu
            // is built.
            c.broadCastChangeDataAssetLanguage = help == null ? new[] { gui } : new[] { gui, help };
            c.broadCastChangeStateControllers = new[] { gui, fpc };
            c.broadCastChangeSetMainMenu = new[] { gui, fpc };
            c.broadCastMenuAndFPC = new[] { gui, fpc, weather };
            c.broadCastWeather = new[] { weather, fpc };
        });
        PlayerLoop.EndScene();
    }

    /// <summary>
    /// Both menu classes have a nested MainMenuResolution type; entry 0 covers 0 to 1100 with a
    /// 1024-wide imagePanel, and entry 1 covers 1101 to 10000 with a 1280-wide one.
    /// </summary>
    static void Menu(MonoBehaviour menu, Type iconsType, GUISkin skin)
    {
        Type t = menu.GetType();
        Type resolution = t.GetNestedType("MainMenuResolution");
        // The element type is known only at run time, so the array is made with
        // Array.CreateInstance.
        Array entries = Array.CreateInstance(resolution, 2);
        int i = 0;
        foreach ((float min, float max, int width) in new[] { (0f, 1100f, 1024), (1101f, 10000f, 1280) })
        {
            object entry = Activator.CreateInstance(resolution);
            resolution.GetField("minHorizontalLenght").SetValue(entry, min);
            resolution.GetField("maxHorizontalLenght").SetValue(entry, max);
            // Each entry gets its own Icons object, so the two entries never share textures.
            object icons = Activator.CreateInstance(iconsType);
            BlankTextures(icons, width);
            resolution.GetField("icons").SetValue(entry, icons);
            entries.SetValue(entry, i++);
        }
        t.GetField("mainMenuResolution").SetValue(menu, entries);
        t.GetField("guiSkin").SetValue(menu, skin);
        t.GetField("sunnySkyBox").SetValue(menu, new Material("sunnySkyBox"));
        t.GetField("cloudySkyBox").SetValue(menu, new Material("cloudySkyBox"));
        t.GetField("sunnyFlare").SetValue(menu, new Flare { name = "sunnyFlare" });
        t.GetField("touchLayer").SetValue(menu, 20);
    }

    /// <summary>
    /// First menu: model control, texture and color panels, a slider, the delete dialog, the file
    /// browser, the load panel, and GUI_MainMenu1 linked to the control and both panels.
    /// </summary>
    static void BuildMenu1(GameObject gui, GUISkin skin, GameObject fpc, GameObject camera, Options o)
    {
        GUI_User3DModelControl control = Add<GUI_User3DModelControl>(Obj("GUI_User3DModelControl", gui), c =>
        {
            c.materialSelectedAllSubObjects = new Material("materialSelectedAllSubObjects");
            c.materialSelectedSubObject = new Material("materialSelectedSubObject");
            c.userColoredMaterial = new Material("userColoredMaterial");
            c.FPCGameObjectTransform = fpc.transform;
            c.FPCCameraTransform = camera.transform;
            c.touchLayer = 1;
            c.movingAccuracy = 0.18f;
        });
        ViewTexturesPanel textures = Add<ViewTexturesPanel>(Obj("ViewTexturesPanel", gui), p =>
        {
            Panel(p, control, 30);
            p.attachBaseMaterialColored = new Material("attachBaseMaterialTextured");
            p.texture2DArray = new[] { "Bricks", "Wood", "Stone", "Tiles", "Grass", "Metal", "Marble" }.Select(n => Blank(n, 64, 64)).ToArray();
        });
        // Only the colours are given here, from white to a near-black 30,30,30; ViewColorPanel
        // builds its texture array from them in Awake.
        ViewColorPanel colors = Add<ViewColorPanel>(Obj("ViewColorPanel", gui), p =>
        {
            Panel(p, control, 31);
            p.attachBaseMaterialColored = new Material("attachBaseMaterialColored");
            p.colors = new[] { new Color32(255, 255, 255, 255), new Color32(200, 40, 40, 255), new Color32(40, 160, 40, 255), new Color32(40, 60, 200, 255), new Color32(230, 200, 40, 255), new Color32(30, 30, 30, 255) };
        });
        Add<DynamicHorizontalSlider>(Obj("DynamicHorizontalSlider", gui), d =>
        {
            d.maxHorizontalLenght = 10000;
            d.leftPieceOfTexture = Blank("leftPieceOfTexture", 20, 40); d.centerPieceOfTexture = Blank("centerPieceOfTexture", 20, 40); d.rightPieceOfTexture = Blank("rightPieceOfTexture", 20, 40);
            d.icoBall = Blank("icoBall", 24, 24); d.icoBallActive = Blank("icoBallActive", 24, 24);
            d.enabled = false;
        });
        // The delete dialog asks string 5 ("Delete the model?").
        Add<GUI_MessageBox>(Obj("GUI_MessageBox", gui), b => { Dialog(b, skin, "5"); b.touchLayer = 101; });
        Add<PanelFileBrowser>(Obj("PanelFileBrowser", gui), p =>
        {
            p.viewColorPanel = colors;
            p.materialSelected = new Material("materialSelected");
            p.materialTransparent = new Material("materialTransparent");
            p.guiSkin = skin;
            // The editor, Windows and Android default paths all become the folder from Options.
            p.defaultPathEditor = p.defaultPathWindows = p.defaultPathAndroid = o.browserFolder;
            p.defaultIconRootFolder = Blank("defaultIconRootFolder", 48, 48);
            p.defaultIconFolder = Blank("defaultIconFolder", 48, 48);
            p.defaultIconFBX = Blank("defaultIconFBX", 48, 48);
            p.icoExit = Blank("icoExit", 48, 48);
            p.valueTime = 0.2f;
            p.targetCameraTransform = camera.transform;
            p.touchLayer = 50;
            p.enabled = false;
        });
        Add<PanelLoadObject>(Obj("PanelLoadObject", gui), p =>
        {
            p.rectBox = new Rect(10, 100, 420, 110);
            p.rectLabel = new Rect(20, 110, 60, 30);
            p.rectEdit = new Rect(80, 110, 340, 30);
            p.rectArea = new Rect(20, 140, 400, 70);
            p.iserCameraTransform = camera.transform;
        });
        Add<GUI_MainMenu1>(Obj("GUI_MainMenu1", gui), m =>
        {
            Menu(m, typeof(GUI_MainMenu1.Icons), skin);
            m._GUI_User3DModelControl = control;
            m.viewColorPanel = colors;
            m.viewTexturesPanel = textures;
            m.FPC_Camera = camera;
        });
    }

    /// <summary>
    /// Second menu: ads, a donate button, the donate dialog, QualityPavilion tied to the sun light,
    /// help spheres, GUI_MainMenu2 and a debugging panel that refers to that menu. It returns the
    /// help object for the Controllers lists.
    /// </summary>
    static GameObject BuildMenu2(GameObject gui, GUISkin skin, GameObject fpc, GameObject camera, GameObject animated, Sun sun, Light sunLight, GUI_MessageQuit quit)
    {
        AdvertisementManager ads = Add<AdvertisementManager>(Obj("AdvertisementManager"));
        DonateButton donate = Add<DonateButton>(Obj("DonateButton", gui), d => d.advertisementManager = ads);
        // The quit dialog already exists, so its donate button is filled in here afterwards.
        quit.donateButton = donate;
        Add<GUI_MessageDonate>(Obj("GUI_MessageDonate", gui), d => { Dialog(d, skin, "6"); d.donateButton = donate; d.touchLayer = 102; });
        QualityPavilion quality = Add<QualityPavilion>(Obj("QualityPavilion"), q => q.sunLight = sunLight);
        GameObject help = Obj("Help spheres");
        // Three spheres go under one parent, which carries HelpScreen.
        foreach (int i in new[] { 1, 2, 3 }) Renderer("Help sphere " + i, help, "HelpSphere");
        Add<HelpScreen>(help);
        GUI_MainMenu2 menu = Add<GUI_MainMenu2>(Obj("GUI_MainMenu2", gui), m =>
        {
            Menu(m, typeof(GUI_MainMenu2.Icons), skin);
            m.FPC_Camera = camera;
            m.AnimateCamera = animated;
            m.sun = sun;
            m.qualityPavilion = quality;
        });
        Add<GUI_Debuging>(Obj("GUI_Debuging", gui), d =>
        {
            d.gui_MainMenu2 = menu;
            d.guiSkin = skin;
            // Each inner rect starts 20 below its box and ends at its bottom: 30 + 40 = 10 + 60,
            // and 30 + 400 = 10 + 420.
            d._mainBox2 = new Rect(10, 10, 260, 60);
            d.rectBoxHide = new Rect(10, 30, 260, 40);
            d._mainBox1 = new Rect(10, 10, 460, 420);
            d.rectBoxShow = new Rect(10, 30, 460, 400);
        });
        return help;
    }
}
