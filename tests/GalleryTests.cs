// The trophy alarm, the trophy gallery with its music and illustration pages, and the underworld levels behind their
// warning, on a main menu built as the scene holds it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test builds the main menu itself through BuildMainMenu, drives it by presses, clicks and
/// frames, and usually ends by checking that no script exception was reported through
/// EngineLoop.LastException.
/// </summary>
public class GalleryTests : World
{
    /// <summary>
    /// Static so the handler registered in the constructor can add to it; it is cleared per test so
    /// each test sees only its own scene loads, each entry being the scene name and the load mode,
    /// as in "theme01 Single".
    /// </summary>
    static readonly List<string> Loads = new List<string>();
    public GalleryTests() { Loads.Clear(); SceneManager.sceneLoaded += (s, m) => Loads.Add(s.name + " " + m); }

    ControlUIPanel ui;
    TrophyDisplay gallery;
    TrophyAlarm alarm;
    GameObject warning;
    UILabel costumeName, costumeDesc;

    /// <summary>
    /// SetParent with false keeps the new object's local position, rotation and scale, so positions
    /// set later are relative to the parent; components are added in the order given.
    /// </summary>
    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (var t in types) go.AddComponent(t);
        return go;
    }

    // An NGUI button whose click sends function to target, as the scene wires it.
    static GameObject Button(string name, Transform parent, GameObject target, string function, params Type[] types)
    {
        var b = Obj(name, parent, types);
        var m = b.AddComponent<UIButtonMessage>();
        m.target = target;
        m.functionName = function;
        return b;
    }

    static UILabel Label(string name, Transform parent, params Type[] types)
    {
        // UILabel is put first, so any further types such as SelectFont are added after the label
        // already exists.
        return Obj(name, parent, types.Prepend(typeof(UILabel)).ToArray()).GetComponent<UILabel>();
    }

    /// <summary>
    /// SendMessage calls OnClick on the button's components directly, so no collider, camera or
    /// mouse position takes part.
    /// </summary>
    static void Press(GameObject button) { button.SendMessage("OnClick"); }

    /// <summary>
    /// The named object's position is projected through Camera.main to screen space and clicked
    /// there, so the click reaches the object only if the main camera sees it.
    /// </summary>
    static void ClickOn(string name) { Click(Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position)); }

    // The main menu's objects these scripts look up, built inactive and woken together as a scene load does.
    void BuildMainMenu()
    {
        GameContext.GetInstance.InitGameContext();   // as StartScene does
        var root = new GameObject("MainMenu");
        // The root stays inactive while every object is made, so no script wakes before all the
        // objects it may look up by name exist.
        root.SetActive(false);
        var r = root.transform;

        // The font prefab LocalizeStringData.Start would load is engine content: the factory holds its font object.
        var fonts = Obj("FontFactory", r, typeof(LocalizeStringData)).GetComponent<LocalizeStringData>();
        fonts.UILabelFont = Obj("font_English", r, typeof(UIFont));
        // A disabled behaviour is never started, so the factory's Start does not run and the font
        // set on the line above stays in use.
        fonts.enabled = false;

        Obj("ScreenDebug", r, typeof(Canvas), typeof(ScreenDebug));
        var cam = Obj("Main Camera", r, typeof(Camera));
        // The MainCamera tag is what makes Camera.main return this camera, which ClickOn and the
        // trophies' raycastCamera use.
        cam.tag = "MainCamera";
        // At z -100 the camera is in front of the trophies and doors, which all sit at z 0.
        cam.transform.position = new Vector3(0, 0, -100);
        Obj("UI Camera", r, typeof(Camera), typeof(UICamera)).transform.position = new Vector3(0, 5000, 0);

        ui = Obj("ControlUIPanels", r, typeof(ControlUIPanel)).GetComponent<ControlUIPanel>();
        ui.subCamera = Obj("SubCamera", r, typeof(Camera)).GetComponent<Camera>();
        Obj("Stages", r, typeof(StageSelectNew));
        // The title and stage select panels are not part of these jobs: only their objects are there.
        Obj("TitlePanel", r, typeof(FullScreenFadeAnimation), typeof(RoomsTitle)).GetComponent<RoomsTitle>().enabled = false;
        Obj("StageSelectPanel", r, typeof(StageSelectPanel)).GetComponent<StageSelectPanel>().enabled = false;
        Obj("XBox_HelpPanel", Obj("SettingPanel", r, typeof(SettingPanel)).transform);
        Obj("XBox_LeftArrow", Obj("BackButton", r, typeof(UIAnimation)).transform);
        // Four exteriors, Theme01_exterior to Theme04_exterior, each with a plane_back and a
        // plane_glow renderer.
        for (int i = 1; i <= 4; i++)
        {
            var exterior = Obj("Theme0" + i + "_exterior", r).transform;
            Obj("plane_back", exterior, typeof(MeshRenderer));
            Obj("plane_glow", exterior, typeof(MeshRenderer));
        }
        var mansion = Obj("MainMansion", r, typeof(MainMansion)).GetComponent<MainMansion>();
        // Eight objects, InnerMansion1 to InnerMansion8, made under the root rather than under the
        // mansion.
        mansion.innerMansions = Enumerable.Range(1, 8).Select(i => Obj("InnerMansion" + i, r)).ToArray();
        mansion.Icon_Lock1 = Obj("Icon_Lock1", r);
        mansion.UILabel_MansionName = Label("MansionName", r);
        mansion.UILabel_PuzzleCount = Label("PuzzleCount", r);
        ui.mainManion = mansion;

        var themePanel = Obj("ThemePanel", r, typeof(ThemePanel)).transform;
        var mansions = Obj("Mansions", themePanel, typeof(UIAnimation), typeof(ThemeSelect));
        mansions.GetComponent<ThemeSelect>().GO_mansions = Enumerable.Range(1, 4).Select(i => Obj("Mansion" + i, r)).ToArray();
        // The underworld button sends CheckUnderworldLock to the Mansions object, which holds
        // ThemeSelect; each of these two buttons gets an XBox_RT child.
        Obj("XBox_RT", Button("GoUnderWorldButton", themePanel, mansions, "CheckUnderworldLock", typeof(BoxCollider), typeof(UIAnimation)).transform);
        // The trophy button sends ThemeToTrophy to the ControlUIPanels object, so
        // FromMansions("TrophyButton") opens the gallery.
        Obj("XBox_RT", Button("TrophyButton", themePanel, ui.gameObject, "ThemeToTrophy", typeof(BoxCollider), typeof(UIAnimation)).transform);

        // The trophy gallery: 21 trophies named by their number, in front of the camera on the UI3 layer.
        gallery = Obj("TrophyDisplay", r, typeof(TrophyDisplay)).GetComponent<TrophyDisplay>();
        var g = gallery.transform;
        Obj("XBox_HelpPanel", g);
        gallery.trophyShadow_B = Obj("TrophyShadow_B", g);
        gallery.trophyShadow_F = Obj("TrophyShadow_F", g);
        gallery.Text_TrophyName = Label("Text_TrophyName", g);
        gallery.Text_TrophyDesc = Label("Text_TrophyDesc", g);
        gallery.menu_Music = Obj("Menu_Music", g, typeof(Menu_Music));
        gallery.menu_Trophies = Obj("Menu_Trophies", g);
        gallery.menu_Illust = Obj("Menu_Illust", g, typeof(Menu_Illust));
        // Both arrows send their message to the gallery itself, and the same two button objects
        // are also handed to Menu_Illust below.
        gallery.prevButton = Button("ArrowPrev", g, g.gameObject, "OnClickPrev");
        gallery.nextButton = Button("ArrowNext", g, g.gameObject, "OnClickNext");
        var illust = gallery.menu_Illust.GetComponent<Menu_Illust>();
        illust.prevButton = gallery.prevButton;
        illust.nextButton = gallery.nextButton;
        gallery.TropyhContainer = Obj("TrophyContainer", g);
        // Trophies are named 01 to 21; their x is 9 * i - 99, so trophy 01 is at -90, trophy 11 at
        // 0, in front of the camera, trophy 12 at 9 and trophy 21 at 90.
        for (int i = 1; i <= 21; i++)
        {
            var t = Obj(i.ToString("00"), gallery.TropyhContainer.transform, typeof(BoxCollider), typeof(Trophy));
            t.layer = LayerMask.NameToLayer("UI3");
            t.transform.localPosition = new Vector3(9 * i - 99, 0, 0);
            t.transform.localScale = Vector3.one * 8;
            // The same camera that ClickOn projects through, so a ClickOn of a trophy's name lands
            // on that trophy.
            t.GetComponent<Trophy>().raycastCamera = cam.GetComponent<Camera>();
            gallery.l_trophies.Add(t.GetComponent<Trophy>());
        }
        ui.trophyDisplay = gallery;

        alarm = Obj("TrophyAlarm", r, typeof(TrophyAlarm)).GetComponent<TrophyAlarm>();
        var a = alarm.transform;
        // The alarm's trophies are Trophy0 to Trophy20, indexed from 0, which the tests index by a
        // Trophy constant.
        alarm.l_trophies = Enumerable.Range(0, 21).Select(i => Obj("Trophy" + i, a)).ToList();
        alarm.trophyShadow_F = Obj("TrophyShadow_F", a);
        alarm.dim = Obj("Dim", a);
        alarm.Text_TrophyName = Label("Text_TrophyName", a);
        alarm.Text_TrophyDesc = Label("Text_TrophyDesc", a);
        alarm.ps_takeEffect = Obj("TakeEffect", a, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // All of these start inactive, so a test can tell that the alarm has shown a trophy by its
        // activeSelf.
        foreach (var off in alarm.l_trophies.Append(alarm.trophyShadow_F).Append(alarm.dim).Append(alarm.Text_TrophyName.gameObject).Append(alarm.Text_TrophyDesc.gameObject))
            off.SetActive(false);

        // The underworld: its panel, the costume panel, the warning notice and two doors of basement 1 (levels 1 and
        // 2) where the zoomed-in camera looks; the panel makes its doors from a prefab, which is engine content.
        ui.underworldPanel = Obj("LevelSelectUnderWorldPanel", r, typeof(UnderWorldPanel)).GetComponent<UnderWorldPanel>();
        Obj("XBox_HelpPanel", ui.underworldPanel.transform);
        var costume = Obj("CostumeInfoPanel", r, typeof(UIAnimation), typeof(CostumeInfoPanel)).transform;
        Obj("Sprite_CostumeAnn", Obj("Image_CostumeAnn", costume, typeof(UIImageButton)).transform, typeof(UISprite));
        // Each costume text is a label named Label inside a position object, so
        // costumeName.transform.parent.parent is the CostumeInfoPanel whose slide a test checks.
        costumeName = Label("Label", Obj("Text_CostumeNamePos", costume).transform);
        costumeDesc = Label("Label", Obj("Text_CostumeDescPos", costume).transform);
        warning = Obj("UnderworldWarningNotice", r, typeof(UnderworldWarning));
        foreach (var name in new[] { "Confirm", "Cancel" })
        {
            // Confirm and Cancel each send ClickButton to the warning object, and each holds its
            // own Background sprite and DialogBox label.
            var b = Button(name, warning.transform, warning, "ClickButton", typeof(UIImageButton));
            Obj("Background", b.transform, typeof(UISprite));
            Label("DialogBox", b.transform, typeof(SelectFont));
        }
        // Transform.Find with a plain name searches only direct children, so
        // warning.transform.Find("DialogBox") reaches this label and not the buttons' labels of
        // the same name.
        Label("DialogBox", warning.transform, typeof(SelectFont));
        Label("Title", warning.transform, typeof(SelectFont));
        // Kept hidden until the underworld button brings it up, which the tests check through
        // warning.activeSelf.
        warning.SetActive(false);
        ui.UnderworldWarningNotice = warning;
        for (int level = 1; level <= 2; level++)
        {
            // Doors T05S01 and T05S02 on the touchObject layer; 20 * level - 30 puts level 1 at x
            // -10 and level 2 at x 10, both at y -560.
            var door = Obj("T05S0" + level, r, typeof(BoxCollider));
            door.layer = LayerMask.NameToLayer("touchObject");
            door.transform.position = new Vector3(20 * level - 30, -560, 0);
            door.transform.localScale = Vector3.one * 10;
        }

        // Activating the root wakes every object at once, and the two frames let their Start and
        // first updates run before a test acts.
        root.SetActive(true);
        Frames(2);
    }

    // From the mansions (the title is left behind), by a press of the given button.
    void FromMansions(string button)
    {
        // The state is set directly to THEME, and the 40 frames are left for the pressed button's
        // transition to finish.
        ui.SetSceneState(ControlUIPanel.SceneState.THEME);
        Press(GameObject.Find(button));
        Frames(40);
    }

    [Fact]
    public void NewTrophyIsAnnouncedOnceAndAClickDismissesIt()
    {
        // 30 failed stages, counted as GameField counts them; its end of stage then asks for new trophies.
        BuildMainMenu();
        // Thirty failures; the first refresh reports only Clumsy_Explorer and the second reports
        // nothing, so a trophy is announced only once.
        for (int i = 0; i < 30; i++) SaveDataManager.GetInstance.SetGameOverCount();
        var earned = GameContext.GetInstance.trophyData.RefreshTrophyGetState();
        Assert.Equal(new[] { Trophy.Clumsy_Explorer }, earned);
        Assert.Empty(GameContext.GetInstance.trophyData.RefreshTrophyGetState());

        // Nullable so that a callback that was never called leaves null, and Assert.True then
        // fails.
        bool? cleared = null;
        alarm.InvokeTrophyAlarm(earned, c => cleared = c, true);
        Frames(20);
        Assert.True(alarm.l_trophies[Trophy.Clumsy_Explorer].activeSelf);
        Assert.Equal("Clumsy explorer", alarm.Text_TrophyName.text);
        Assert.Equal("Earned: Fail 30 times.", alarm.Text_TrophyDesc.text.Trim());

        // A click on the screen, not on any trophy, is what should dismiss the alarm and report
        // through the callback.
        Click(new Vector3(640, 360, 0));
        Frames(5);
        Assert.True(cleared);
        Assert.False(alarm.l_trophies[Trophy.Clumsy_Explorer].activeSelf);
        Assert.False(alarm.dim.activeSelf);
        Assert.Null(EngineLoop.LastException);
    }

    // A trophy earned after the last save (as at a clear) is saved when the game quits.
    [Fact]
    public void QuittingSavesATrophyEarnedSinceTheLastSave()
    {
        BuildMainMenu();
        for (int i = 0; i < 30; i++) SaveDataManager.GetInstance.SetGameOverCount();
        GameContext.GetInstance.trophyData.RefreshTrophyGetState();
        // The trophy is earned but not saved before Quit; after Restart the rebuilt menu must read
        // it back from the save as 1.
        Application.Quit();
        Restart();
        BuildMainMenu();
        Assert.Equal(1, SaveDataManager.GetInstance.GetTrophyGetState()[Trophy.Clumsy_Explorer]);
    }

    [Fact]
    public void GalleryShowsAnEarnedTrophysEarnedTextAndAnotherTrophysGoal()
    {
        BuildMainMenu();
        for (int i = 0; i < 30; i++) SaveDataManager.GetInstance.SetGameOverCount();
        GameContext.GetInstance.trophyData.RefreshTrophyGetState();
        ui.SetSceneState(ControlUIPanel.SceneState.THEME);
        Press("3rd axis", 1);   // the pad's left trigger, pulled and let go
        Frames(39);
        Assert.Equal(ControlUIPanel.SceneState.TROPHY, ui.CurrSceneState);
        Assert.True(gallery.menu_Trophies.activeSelf);

        // Trophy 11, earned by the thirty failures, should show its earned text, while trophy 12,
        // not earned, shows its goal.
        ClickOn("11");
        Assert.Equal("Clumsy explorer", gallery.Text_TrophyName.text);
        Assert.Equal("Earned: Fail 30 times.", gallery.Text_TrophyDesc.text.Trim());
        // A click at 5,5 hits no trophy, so the name label hides; 20 frames pass before the next
        // trophy is clicked.
        Click(new Vector3(5, 5, 0));
        Assert.False(gallery.Text_TrophyName.gameObject.activeSelf);
        Frames(20);
        ClickOn("12");
        Assert.Equal("I don't need the light", gallery.Text_TrophyName.text);
        Assert.Equal("Use the lamp 200 times.", gallery.Text_TrophyDesc.text.Trim());
        Assert.Null(EngineLoop.LastException);
    }

    [Fact]
    public void MusicPagePlaysATuneAndTheIllustrationPageIsTheLast()
    {
        BuildMainMenu();
        FromMansions("TrophyButton");
        // From the trophy page, Prev goes to the music page, the first page, where Prev itself is
        // hidden.
        Press(gallery.prevButton);
        Assert.True(gallery.menu_Music.activeSelf);
        Assert.False(gallery.menu_Trophies.activeSelf);
        Assert.False(gallery.prevButton.activeSelf);
        gallery.menu_Music.GetComponent<Menu_Music>().PlayOST(Resources.Load<AudioClip>("BGM/Rooms_Summer"));
        Frames(30);
        var bgm = GameContext.GetInstance.Audio.GetComponent<AudioSource>();
        Assert.Equal("Rooms_Summer", bgm.clip.name);
        Assert.True(bgm.isPlaying);

        // Two presses of Next go from the music page to the trophies and then to the
        // illustrations, the last page, where Next is hidden.
        Press(gallery.nextButton);
        Press(gallery.nextButton);
        Assert.True(gallery.menu_Illust.activeSelf);
        Assert.False(gallery.menu_Music.activeSelf);
        Assert.False(gallery.nextButton.activeSelf);
        var illust = gallery.menu_Illust.GetComponent<Menu_Illust>();
        // Showing an illustration hides the arrows and starts a fade that is not complete yet;
        // hiding it brings both arrows back.
        illust.ShowIllust();
        Assert.False(gallery.prevButton.activeSelf);
        Assert.False(UnityEngine.Object.FindObjectOfType<FullScreenFadeAnimation>().IsFadeComplete);
        illust.HideIllust();
        Assert.True(gallery.prevButton.activeSelf && gallery.nextButton.activeSelf);
        Assert.Null(EngineLoop.LastException);
    }

    // Muted music is raised one step (and saved) so the chosen tune is heard.
    [Fact]
    public void TuneOnMutedMusicRaisesTheMusicOneStep()
    {
        // Music is muted in the save before the menu is built, so the menu starts muted.
        SaveDataManager.GetInstance.SetBGMState(0);
        BuildMainMenu();
        FromMansions("TrophyButton");
        Press(gallery.prevButton);
        gallery.menu_Music.GetComponent<Menu_Music>().PlayOST(Resources.Load<AudioClip>("BGM/Rooms_Summer"));
        Frames(30);
        Assert.Equal(1, SaveDataManager.GetInstance.GetBGMState());
        var bgm = GameContext.GetInstance.Audio.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        // Music step 1 should give a volume of 0.33, compared to three decimal places.
        Assert.Equal(0.33f, bgm.volume, 3);
    }

    [Fact]
    public void UnderworldLevelOpensAfterItsWarning()
    {
        BuildMainMenu();
        // The underworld button should switch to underworld theme 5, fill in the costume texts and
        // bring up the warning in the NOTICE state.
        FromMansions("GoUnderWorldButton");
        Assert.True(GameContext.GetInstance.IsUnderWorld);
        Assert.Equal(5, GameContext.GetInstance.ThemeLevel);
        Assert.Equal("Schoolgirl", costumeName.text);
        Assert.Equal("A schoolgirl costume.", costumeDesc.text);
        Assert.True(warning.activeSelf);
        Assert.Equal(ControlUIPanel.SceneState.NOTICE, ui.CurrSceneState);
        Assert.Equal("Warning", warning.transform.Find("Title").GetComponent<UILabel>().text);
        Assert.Equal("Are you sure?", warning.transform.Find("DialogBox").GetComponent<UILabel>().text);

        Press(warning.transform.Find("Confirm").gameObject);
        Frames(5);
        // Confirming clears underworld 1's warning lock in the save, and the costume panel has
        // slid to x -40.
        Assert.Equal(0, SaveDataManager.GetInstance.GetUnderworldWarningLock(1));
        Assert.Equal(-40f, costumeName.transform.parent.parent.localPosition.x, 3);   // the costume panel slid in
        Assert.False(warning.activeSelf);
        // Door T05S01 is level 1; after it is clicked, the theme scene loads and then the GamePlay
        // scene is added, and theme 5, level 1 is saved as the last played.
        ClickOn("T05S01");
        Frames(70);
        Assert.Equal(new[] { "theme01 Single", "GamePlay Additive" }, Loads);
        Assert.Equal(5, SaveDataManager.GetInstance.GetLastPlayTheme());
        Assert.Equal(1, SaveDataManager.GetInstance.GetLastPlayLevel());
        Assert.Null(EngineLoop.LastException);
    }

    // Confirming the warning is kept in the save, so it is not shown again; cancelling goes back up and keeps it.
    [Theory]
    [InlineData("Confirm", false)]
    [InlineData("Cancel", true)]
    public void WarningComesBackOnlyIfItWasCancelled(string button, bool shownAgain)
    {
        BuildMainMenu();
        FromMansions("GoUnderWorldButton");
        // After Confirm the game stays in the underworld and the warning stays away after a
        // restart; after Cancel the game leaves the underworld and the warning comes back after a
        // restart.
        Press(warning.transform.Find(button).gameObject);
        Frames(40);
        Assert.Equal(!shownAgain, GameContext.GetInstance.IsUnderWorld);
        Assert.Null(EngineLoop.LastException);

        Restart();
        BuildMainMenu();
        FromMansions("GoUnderWorldButton");
        Assert.Equal(shownAgain, warning.activeSelf);
        Assert.Null(EngineLoop.LastException);
    }

    [Fact]
    public void LockedUnderworldDoorDoesNotOpen()
    {
        BuildMainMenu();
        FromMansions("GoUnderWorldButton");
        Press(warning.transform.Find("Confirm").gameObject);
        Frames(5);
        // Door T05S02, level 2, should load no scene at all.
        ClickOn("T05S02");
        Frames(70);
        Assert.Empty(Loads);
        Assert.Null(EngineLoop.LastException);
    }
}
