// Tests of the story cut scene with its skip button, the loading scene, and the main menu: title, theme select,
// stage select, back and quit. Scenes are engine content, so each is built here (when it loads) with the objects
// the scripts look up by name, tag, layer and component.
using System;
using System.Collections.Generic;
using pumpkin.swf;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World, IDisposable
{
    static readonly List<string> Loaded = new List<string>();

    public MenuTests()
    {
        Loaded.Clear();
        SceneManager.sceneLoaded += Build;
        Application.quitRequested = false;
        // Prefabs are engine content: the hero's costume body and the label font, where Resources finds them.
        Prefab("HeroCostume/ShopCostume/pajamas", "ann_grp", "ann_key_grp");
        Prefab("Languages/font_English").AddComponent<UIFont>();
    }
    void IDisposable.Dispose() { SceneManager.sceneLoaded -= Build; Dispose(); }

    [Fact]
    public void IntroCutSceneSkipsThroughLoadingToTheTitle()
    {
        new GameObject("ScreenDebug", typeof(Canvas)).AddComponent<ScreenDebug>();
        new GameObject("StartScene").AddComponent<StartScene>();
        Frames(6);
        Assert.Equal("StoryCutScene", SceneManager.GetActiveScene().name);
        var cut = UnityEngine.Object.FindObjectOfType<StoryCutScene>();
        Assert.Equal("Intro", cut.movie.movieClip.name);

        Click(new Vector3(640, 600, 0));   // the skip button plays on to its frame 2 and waits
        Frames(3);
        Assert.Equal("StoryCutScene", SceneManager.GetActiveScene().name);
        Click(new Vector3(640, 600, 0));   // past frame 2: skip
        Frames(3);

        Assert.Equal(new[] { "ObjectFactory", "Factories", "StoryCutScene", "Loading", "MainMenu" }, Loaded);
        Assert.True(Cursor.visible);
        Assert.False(GameContext.GetInstance.FirstStoryCut);
        Assert.Equal(ControlUIPanel.SceneState.MAIN, Panels().CurrSceneState);
        Assert.Null(EngineLoop.LastException);
    }

    [Fact]
    public void TitleToThemeToStageSelectAndAnOpenDoorStartsItsStage()
    {
        OpenMainMenu();
        var title = UnityEngine.Object.FindObjectOfType<RoomsTitle>();
        Assert.Same(title.subtitleImages[(int)GameContext.GetInstance.currentLanguage], title.m_subtitleImage.sprite);

        Press(KeyCode.Joystick1Button0);   // A on the title
        Frames(30);
        Assert.Equal(ControlUIPanel.SceneState.THEME, Panels().CurrSceneState);
        Assert.Equal(MainMansion.MainMenuState.ThemeSelect, UnityEngine.Object.FindObjectOfType<MainMansion>().STATE);

        Click(UiCamera().WorldToScreenPoint(GameObject.Find("Theme01_exterior").transform.position));
        Frames(40);
        GameContext gc = GameContext.GetInstance;
        Assert.Equal(ControlUIPanel.SceneState.STAGES, Panels().CurrSceneState);
        Assert.Equal(new[] { "T01S01", "T01S02", "T01S06", "TB01S21" }, ActiveDoors());
        Assert.Equal(MainMansion.MainMenuState.Fade, UnityEngine.Object.FindObjectOfType<MainMansion>().STATE);
        Assert.False(GameObject.Find("BackButton").transform.Find("XBox_LeftArrow").gameObject.activeSelf);
        Input.SetJoystickNames(new[] { "Controller (Xbox One For Windows)" });   // a pad is listed: its icons show
        Frames(1);
        Assert.True(GameObject.Find("BackButton").transform.Find("XBox_LeftArrow").gameObject.activeSelf);
        Input.SetJoystickNames(new string[0]);

        Click(Camera.main.WorldToScreenPoint(GameObject.Find("T01S01").transform.position));
        Frames(50);
        Assert.Equal("StoryCutScene", Loaded[Loaded.Count - 1]);
        Assert.Equal((1, 1), (gc.ThemeLevel, gc.stageLevel));
        Assert.Equal(LoadingSceneAni.LoadScene.INGAME, LoadingSceneAni.nextLoadScene);
        Assert.Equal((1, 1), (SaveDataManager.GetInstance.GetLastPlayTheme(), SaveDataManager.GetInstance.GetLastPlayLevel()));
        Assert.Null(EngineLoop.LastException);
    }

    [Fact]
    public void BackStepsBackAPanelAtATimeAndQuitOnTheTitleQuits()
    {
        OpenMainMenu();
        Transform back = GameObject.Find("BackButton").transform;
        ToStageSelectOfTheme1();
        Assert.True((back.localPosition - new Vector3(50, -30, 50)).magnitude < 0.01f);

        Press(KeyCode.Escape);
        Frames(30);
        Assert.Equal(ControlUIPanel.SceneState.THEME, Panels().CurrSceneState);
        Assert.Empty(ActiveDoors());
        Press(KeyCode.Joystick1Button1);   // B
        Frames(30);
        Assert.Equal(ControlUIPanel.SceneState.MAIN, Panels().CurrSceneState);
        Assert.True((back.localPosition - new Vector3(50, 45, 50)).magnitude < 0.01f);

        Press(KeyCode.Escape);             // on the title: the quit notice
        Frames(2);
        Assert.Equal(ControlUIPanel.SceneState.NOTICE, Panels().CurrSceneState);
        Assert.False(Application.quitRequested);
        Press("6th axis", -1);             // the pad's D-pad left, then let go: OK is selected
        Assert.Equal("popup_btn_touch", GameObject.Find("QuitConfirm").GetComponentInChildren<UISprite>().spriteName);
        Press(KeyCode.Escape);             // closes just the quit notice; the hidden notices get nothing
        Assert.Equal(ControlUIPanel.SceneState.MAIN, Panels().CurrSceneState);
        Assert.Null(EngineLoop.LastException);
        Frames(30);                        // the title wakes its buttons 0.7 s after a back step
        Press(KeyCode.Escape);
        Frames(2);
        Click(UiCamera().WorldToScreenPoint(GameObject.Find("QuitConfirm").transform.position));
        Assert.True(Application.quitRequested);
        Assert.Null(EngineLoop.LastException);
    }

    // The intro at the first start, an ending for stage 98/99 (no skip button, back to the menu), else the story
    // of the theme's stage, on to the stage. The loading scene then loads the menu or the stage's scenes.
    [Theory]
    [InlineData(true, 1, 5, "Intro", "Loading,MainMenu", true)]
    [InlineData(false, 1, 99, "Ending2", "Loading,MainMenu", false)]
    [InlineData(false, 2, 21, "Theme02_Story21", "Loading,theme02,GamePlay", true)]
    public void CutScenePicksItsMovieThenLoadsWhatFollows(bool first, int theme, int stage, string movie, string then, bool skippable)
    {
        StartProgram();
        GameContext gc = GameContext.GetInstance;
        (gc.FirstStoryCut, gc.ThemeLevel, gc.stageLevel) = (first, theme, stage);
        LoadingSceneAni.nextLoadScene = LoadingSceneAni.LoadScene.INGAME;
        SceneManager.LoadScene("StoryCutScene");
        Frames(2);
        var cut = UnityEngine.Object.FindObjectOfType<StoryCutScene>();
        Assert.Equal(movie, cut.movie.movieClip.name);
        Assert.Equal(skippable, UnityEngine.Object.FindObjectOfType<UniSwfSkipButton>().skip.movieClip != null);

        Click(Vector3.zero);
        Click(Vector3.zero);
        Frames(3);
        Assert.Equal(skippable, Loaded.Contains("Loading"));
        if (!skippable)
        {
            cut.movie.movieClip.totalFrames = cut.movie.movieClip.currentFrame + 2;   // the movie's last frame
            Frames(5);
        }
        Assert.Equal("StoryCutScene," + then, string.Join(",", Loaded));
        Assert.Null(EngineLoop.LastException);
    }

    // A door the save locks opens through its gate (secret 21 after stage 5 is cleared, stage 6 after secret 21);
    // a locked door shows its tinted lock and takes no click.
    [Theory]
    [InlineData("TB01S21", 0, "")]
    [InlineData("TB01S21", 5, "StoryCutScene")]
    [InlineData("T01S06", 21, "theme01,GamePlay")]
    [InlineData("T01S02", 1, "")]
    public void ALockedDoorOpensOnlyThroughItsGate(string door, int cleared, string loads)
    {
        OpenMainMenu();
        GameContext gc = GameContext.GetInstance;
        if (cleared > 0)
        {
            (gc.ThemeLevel, gc.stageLevel) = (1, cleared);
            SaveDataManager.GetInstance.SetGoldenPuzzle(1);
        }
        ToStageSelectOfTheme1();
        GameObject d = GameObject.Find(door);
        bool locked = loads == "";
        Assert.Equal(!locked, d.GetComponent<Collider>().enabled);
        Renderer lockArt = d.transform.Find("Parent").GetChild(0).GetComponent<Renderer>();
        Assert.Equal(locked ? StageSelectNew.GetLockedDoorColor(1, int.Parse(door.Substring(door.Length - 2)), false) : Color.white, lockArt.material.GetColor("_Color"));

        Click(Camera.main.WorldToScreenPoint(d.transform.position));
        Frames(50);
        Assert.Equal(loads, string.Join(",", Loaded.GetRange(1, Loaded.Count - 1)));
        Assert.Null(EngineLoop.LastException);
    }

    // ---- driving ----

    // A on the title, then a tap on the centred mansion (the last played, theme 1).
    static void ToStageSelectOfTheme1()
    {
        Press(KeyCode.Joystick1Button0);
        Frames(30);
        Click(UiCamera().WorldToScreenPoint(GameObject.Find("Theme01_exterior").transform.position));
        Frames(40);
    }

    static ControlUIPanel Panels() { return GameObject.Find("ControlUIPanels").GetComponent<ControlUIPanel>(); }
    static Camera UiCamera() { return UnityEngine.Object.FindObjectOfType<UICamera>().GetComponent<Camera>(); }

    static string[] ActiveDoors()
    {
        var names = new List<string>();
        foreach (Transform t in GameObject.Find("Stages").transform)
            if (t.gameObject.activeSelf) names.Add(t.name);
        return names.ToArray();
    }

    // The program as it reaches the main menu after the start and the intro.
    static void OpenMainMenu()
    {
        StartProgram();
        SceneManager.LoadScene("MainMenu");
        Frames(30);   // the title fades in; then its buttons wake
    }

    // What the start scene leaves: the debug canvas, the game context, the factories.
    static void StartProgram()
    {
        new GameObject("ScreenDebug", typeof(Canvas)).AddComponent<ScreenDebug>();
        GameContext.GetInstance.InitGameContext();
        new GameObject("ObjectFactory").AddComponent<ObjectFactory>();
        new GameObject("FontFactory").AddComponent<LocalizeStringData>();
        Frames(1);
    }

    // ---- the scenes' content ----

    static void Build(Scene s, LoadSceneMode mode)
    {
        Loaded.Add(s.name);
        switch (s.name)
        {
            case "ObjectFactory": new GameObject("ObjectFactory").AddComponent<ObjectFactory>(); break;
            case "Factories": new GameObject("FontFactory").AddComponent<LocalizeStringData>(); break;
            case "StoryCutScene": BuildCutScene(); break;
            case "Loading": InScene(r => { MainCamera(r, 0); Go("Loading", r).AddComponent<LoadingSceneAni>(); }); break;
            case "MainMenu": InScene(BuildMainMenu); break;
        }
    }

    // Builds under an inactive root, then wakes all at once, as a scene load does.
    static void InScene(Action<Transform> build)
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        build(root.transform);
        root.SetActive(true);
    }

    static GameObject Go(string name, Transform parent, float x = 0, float y = 0, float z = 0, string layer = null)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        if (layer != null) g.layer = LayerMask.NameToLayer(layer);
        return g;
    }

    static T With<T>(GameObject g, params string[] children) where T : Component
    {
        foreach (string c in children) Go(c, g.transform);
        return g.AddComponent<T>();
    }

    // A text label; it takes its font for the language.
    static GameObject Label(string name, Transform parent)
    {
        GameObject g = Go(name, parent);
        g.AddComponent<UILabel>();
        g.AddComponent<SelectFont>();
        return g;
    }

    static void Art(GameObject g)
    {
        g.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
    }

    static Camera MainCamera(Transform r, float y)
    {
        GameObject g = Go("Main Camera", r, 0, y, -300);
        g.tag = "MainCamera";
        return g.AddComponent<Camera>();
    }

    // Kept out of the scenes, inactive, as an asset is.
    static GameObject Prefab(string path, params string[] children)
    {
        var g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        foreach (string c in children) Go(c, g.transform);
        g.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(g);
        Resources.prefabs[path] = g;
        return g;
    }

    static void BuildCutScene()
    {
        InScene(r =>
        {
            MainCamera(r, 0).gameObject.AddComponent<MovieClipOverlayCameraBehaviour>();
            GameObject player = Go("StoryCutScene", r);
            var cut = player.AddComponent<StoryCutScene>();
            cut.movie = player.AddComponent<MovieClipBehaviour>();
            var skip = Go("SkipButton", r).AddComponent<UniSwfSkipButton>();
            skip.scs = cut;
            skip.skip = skip.gameObject.AddComponent<MovieClipBehaviour>();
        });
    }

    static void BuildMainMenu(Transform r)
    {
        MainCamera(r, 50);
        Camera sub = Go("SubCamera", r).AddComponent<Camera>();
        Go("UICamera", r, 0, 0, -500).AddComponent<Camera>().gameObject.AddComponent<UICamera>();

        // First, so that it hides the setting panel before that wakes.
        GameObject panels = Go("ControlUIPanels", r);
        var control = panels.AddComponent<ControlUIPanel>();
        control.subCamera = sub;
        Go("SettingPanel", r).AddComponent<SettingPanel>();
        With<StageSelectPanel>(Go("StageSelectPanel", panels.transform), "XBox_HelpPanel");
        With<UIAnimation>(Go("NextLayer", panels.transform), "XBox_RB");
        With<UIAnimation>(Go("PrevLayer", panels.transform), "XBox_LB");
        With<UIAnimation>(Go("GoUnderWorldButton", panels.transform), "XBox_RT");
        With<UIAnimation>(Go("TrophyButton", panels.transform), "XBox_RT");
        Label("Label", With<UIAnimation>(Go("BackButton", panels.transform, 50, 45, 50), "XBox_LeftArrow").transform);
        GameObject bar = Go("MainUI_bar", panels.transform);
        Art(bar);
        bar.AddComponent<UIAnimation>();
        Go("GeneralPanel", panels.transform).AddComponent<GeneralPanel>();
        control.underworldPanel = With<UnderWorldPanel>(Go("LevelSelectUnderWorldPanel", panels.transform), "XBox_HelpPanel");

        // The quit notice: its buttons send ClickButton to it when clicked.
        GameObject quit = Go("QuitNotice", panels.transform);
        quit.SetActive(false);
        Label("QuitTitle", quit.transform);
        Label("Quit", quit.transform);
        foreach (string name in new[] { "QuitConfirm", "QuitCancel" })
        {
            GameObject button = Go(name, quit.transform, name == "QuitConfirm" ? -60 : 60, -150, -400);
            button.AddComponent<BoxCollider>().size = new Vector3(50, 30, 10);
            button.AddComponent<UIImageButton>();
            var message = button.AddComponent<UIButtonMessage>();
            (message.target, message.functionName) = (quit, "ClickButton");
            Label("Label", button.transform).AddComponent<UISprite>();
        }
        quit.AddComponent<QuitGame>();
        control.QuitNotice = quit;
        // The other notices, hidden (one object stands for them all).
        GameObject notice = Go("UnderworldWarningNotice", panels.transform);
        notice.SetActive(false);
        notice.AddComponent<UnderworldWarning>();
        control.InitNotice = control.SaveNotice = control.LoadNotice = control.SupportNotice = control.UnderworldWarningNotice = notice;

        // The mansion board: four exteriors 350 apart, tapped through the UI camera on layer UI3.
        GameObject themePanel = Go("ThemePanel", panels.transform);
        themePanel.AddComponent<ThemePanel>();
        GameObject mansions = Go("Mansions", themePanel.transform);
        mansions.AddComponent<UIAnimation>();
        var select = mansions.AddComponent<ThemeSelect>();
        select.GO_mansions = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject ext = select.GO_mansions[i] = Go("Theme0" + (i + 1) + "_exterior", mansions.transform, i * 350, 0, 0, "UI3");
            ext.AddComponent<BoxCollider>().size = new Vector3(100, 100, 100);
            Art(ext);
        }

        // The title.
        GameObject titlePanel = Go("TitlePanel", r);
        titlePanel.AddComponent<FullScreenFadeAnimation>();
        GameObject titleButton = Go("Title", titlePanel.transform);
        titleButton.AddComponent<BoxCollider>();
        titleButton.AddComponent<UIImageButton>();
        var title = titlePanel.AddComponent<RoomsTitle>();
        title.transBtnQuit = With<UIAnimation>(Go("QuitButton", titlePanel.transform), "XBox_LT").transform;
        title.transBtnOption = With<UIAnimation>(Go("OptionButton", titlePanel.transform), "XBox_RT").transform;
        title.m_objCopyRight = Go("CopyRight", titlePanel.transform);
        title.m_titleImage = Go("TitleImage", titlePanel.transform).AddComponent<Image>();
        title.m_subtitleImage = Go("SubtitleImage", titlePanel.transform).AddComponent<Image>();
        title.m_touchImage = Go("TouchImage", titlePanel.transform).AddComponent<Image>();
        int languages = Enum.GetNames(typeof(LanguageState)).Length;
        (title.subtitleImages, title.touchImages) = (new Sprite[languages], new Sprite[languages]);
        for (int i = 0; i < languages; i++)
            (title.subtitleImages[i], title.touchImages[i]) = (new Sprite(), new Sprite());

        // The mansion on the title: two turning floors, its masks, insides and info labels.
        GameObject house = Go("Mansion", r);
        var mansion = house.AddComponent<MainMansion>();
        mansion.GO_floors = new[] { Go("Floor0", house.transform), Go("Floor1", house.transform) };
        mansion.floorRotations = new[] { new RotationData { rotationData = new[] { 0, 90, 180, 270 } }, new RotationData { rotationData = new[] { 0, -90, -180, -270 } } };
        mansion.substractMasks = new GameObject[4];
        mansion.innerMansions = new GameObject[4];
        for (int i = 0; i < 4; i++)
            (mansion.substractMasks[i], mansion.innerMansions[i]) = (Go("Mask" + i, house.transform), Go("Inside" + i, house.transform));
        mansion.mansion3Stairs = Go("Stairs", house.transform);
        mansion.Icon_Lock1 = Go("Lock", house.transform);
        mansion.UILabel_PuzzleCount = Go("PuzzleCount", house.transform).AddComponent<UILabel>();
        mansion.UILabel_MansionName = Go("MansionName", house.transform).AddComponent<UILabel>();
        control.mainManion = mansion;

        // The hero, with its animation node.
        GameObject hero = Go("Hero", r);
        Go("ann_ani", hero.transform).AddComponent<Animation>();
        hero.AddComponent<HeroInMainMenu>();

        // The doors of theme 1 (and one of theme 2) on the touch layer in front of the zoomed-in camera, each with
        // its lock art.
        GameObject stages = Go("Stages", r);
        stages.AddComponent<StageSelectNew>();
        string[] doors = { "T01S01", "T01S02", "T01S06", "T01S11", "TB01S21", "T02S01" };
        for (int i = 0; i < doors.Length; i++)
        {
            GameObject door = Go(doors[i], stages.transform, -75 + 30 * i, 50, 100, "touchObject");
            door.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
            Transform art = Go("Parent", door.transform).transform;
            Art(Go("Theme0" + doors[i][doors[i].Length - 4] + (doors[i].StartsWith("TB") ? "_secret" : "_door") + "_lock", art));
        }
    }
}
