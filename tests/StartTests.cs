// The start, saving and loading progress, the settings panel with its notices, and audio;
// plus the CSV and save-text rules they rest on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Runs the game's start, save and settings code inside the World test harness and checks the
/// results through loaded scenes, saved values, UI labels and sprites, and logged sounds. Most
/// tests set state through the SaveDataManager and GameContext singletons, then call Restart and
/// check what is read back. Menu builds an inactive MainMenu object tree whose buttons are wired by
/// UIButtonMessage to panel methods, then activates the whole tree at once. OpenSettings shows the
/// settings panel. Click, Text and Sprite find objects by path, so the names Menu builds must match
/// the ones the tests look up.
/// </summary>
public class StartTests : World
{
    [Fact]
    public void StartLoadsSavedLanguageSaveDataAndScenes()
    {
        // The language and the last stage are saved before Restart, so the asserts below check
        // what the start reads back rather than what was set here.
        SaveDataManager.GetInstance.SetGameLanguage(LanguageState.German);   // an earlier run
        GameContext.GetInstance.ThemeLevel = 2;
        GameContext.GetInstance.stageLevel = 7;
        SaveDataManager.GetInstance.SetLastPlayThemeAndLevel();
        Restart();

        var loaded = new List<string>();
        // Each loaded scene is recorded as its name plus its load mode, so the final assert checks
        // both the order and whether a scene was added or replaced the others.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> record = (s, m) => loaded.Add(s.name + " " + m);
        // The handler is removed in finally because sceneLoaded is a static event, and a failing
        // start would otherwise leave it attached for later tests.
        SceneManager.sceneLoaded += record;
        try
        {
            // It is looked up again at the end, after StoryCutScene has loaded in Single mode.
            new GameObject("ScreenDebug", typeof(Canvas)).AddComponent<ScreenDebug>();   // as Player/Program.cs
            new GameObject("StartScene").AddComponent<StartScene>();
            Frames(10);
        }
        finally { SceneManager.sceneLoaded -= record; }

        GameContext gc = GameContext.GetInstance;
        // The two factory scenes are expected to load additively first, and then StoryCutScene
        // replaces them.
        Assert.Equal(new[] { "ObjectFactory Additive", "Factories Additive", "StoryCutScene Single" }, loaded);
        Assert.Equal(LanguageState.German, gc.currentLanguage);
        // A COMMON text entry is checked too, so the UI text table itself must follow the saved
        // language, not only the enum.
        Assert.Equal("Deutsch", gc.UIText.GetText(UITextData.LIST.COMMON, 19));
        Assert.Equal((2, 7), (gc.ThemeLevel, gc.stageLevel));
        Assert.NotNull(GameObject.Find("ScreenDebug"));
        Assert.Null(EngineLoop.LastException);
    }

    [Fact]
    public void FirstRunWritesDefaultsAndProgressIsReadBackAfterRestart()
    {
        // The system language is global state, so it is replaced with French here and restored in
        // finally.
        SystemLanguage system = Application.systemLanguage;
        Application.systemLanguage = SystemLanguage.French;
        try
        {
            GameContext gc = GameContext.GetInstance;
            // No save may exist yet, so that InitGameContext takes its first-run path.
            Assert.False(PlayerPrefs.HasKey("Rooms"));
            gc.InitGameContext();   // no language saved yet: the system's is taken and saved with the defaults
            var written = new IData();
            written.ImportSaveData(PlayerPrefs.GetString("Rooms"));
            // IData parses the saved text back into keys. The expected defaults are BGM volume 1,
            // the first stage unlocked, and the system's language.
            Assert.Equal(("1", "1", "French"), (written.GetData("VOLUME_BGM"), written.GetData("STAGE_UNLOCK0101"), written.GetData("LANGUAGE")));

            // Stage 1-3 cleared with two golden pieces, as GameField saves it; the push setting in the system data.
            SaveDataManager sdm = SaveDataManager.GetInstance;
            gc.ThemeLevel = 1;
            gc.stageLevel = 3;
            // The golden pieces and the unlock are stored for the ThemeLevel and stageLevel set
            // just above, so those must be set first. The asserts after Restart expect 1-4 open
            // and 1-5 still locked.
            sdm.SetGoldenPuzzle(2);
            sdm.SetUnLockStage(0);
            sdm.SetLastPlayThemeAndLevel();
            sdm.SetPushState(false);
            // The push setting lives in the system data, which is saved by this separate call.
            sdm.SaveSystemData();
            Restart();

            sdm = SaveDataManager.GetInstance;
            Assert.Equal(LanguageState.French, sdm.GetGameLanguage());
            // Expected values: two pieces on 1-3, a total of two, and 3 as the last played level.
            Assert.Equal((2, 2, 3), (sdm.GetGoldenPuzzle(1, 3), sdm.GetTotalGoldPuzzle(), sdm.GetLastPlayLevel()));
            Assert.Equal((false, true), (sdm.GetLockedStage(1, 4), sdm.GetLockedStage(1, 5)));
            Assert.False(sdm.GetPushState());

            // The upload text, read back as the cloud copy on a device with another culture; a piece more is
            // then found here, and the cloud's count leaves the local total as it is.
            new GameObject("ScreenDebug", typeof(Canvas)).AddComponent<ScreenDebug>();
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // The date is written under German culture and parsed under US culture. The range
                // assert passes only if the date text reads back correctly across the two
                // cultures.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                sdm.SetLastSaveDate();
                string upload = sdm.GetUserSaveData();
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                sdm.ParseDataFromCloud(upload, false);
                Assert.InRange(sdm.GetLastSaveDateFromCloud(), DateTime.Now.AddMinutes(-1), DateTime.Now);
            }
            finally { CultureInfo.CurrentCulture = culture; }
            // A piece is added on level 4 after the cloud copy was parsed. The cloud total stays
            // 2, while the local export reports 3: the two from 1-3 plus this one.
            GameContext.GetInstance.stageLevel = 4;
            sdm.SetGoldenPuzzle(1);
            Assert.Equal(2, sdm.GetTotalGoldPuzzleFromCloud());
            written.ImportSaveData(sdm.GetUserSaveData());
            Assert.Equal("3", written.GetData("CONDITION_TOTAL_GOLDPUZZLE"));

            // The language is changed again after the restart, to check that a later change is
            // saved and not only the first-run default.
            sdm.SetGameLanguage(LanguageState.Portuguese);
            Restart();
            Assert.Equal(LanguageState.Portuguese, SaveDataManager.GetInstance.GetGameLanguage());
        }
        finally { Application.systemLanguage = system; }
    }

    [Fact]
    public void SettingsButtonsStepVolumesToggleVibrationAndChangeLanguage()
    {
        GameContext gc = StartInEnglish();
        var menu = new Menu();
        // The log goes on the camera that the Menu constructor created one line earlier; the sound
        // effects' sources are expected to appear there.
        var log = Camera.main.gameObject.AddComponent<SoundLog>();
        // Music is started first so that stepping the volume down to 0 can be seen to stop it.
        gc.Audio.PlayBGM("rooms_title");
        menu.OpenSettings();
        AudioSource bgm = gc.Audio.GetComponent<AudioSource>();

        // Each click raises the BGM step by one and wraps from 3 to 0. Step 2 is expected to give
        // volume 0.66 and to be saved immediately.
        Click("MusicButton");   // saved step 1 -> 2
        Assert.Equal((2, 0.66f, 2), (GameContext.m_nCurrBGMVolumeStep, bgm.volume, SaveDataManager.GetInstance.GetBGMState()));
        Click("MusicButton");
        Click("MusicButton");   // 3 -> 0 stops the music
        Assert.Equal((0, false), (SaveDataManager.GetInstance.GetBGMState(), bgm.isPlaying));
        // The button's sprite name follows the step, here v0 for silence.
        Assert.Equal("setting_music_v0", Sprite("MusicButton"));

        Click("SEButton");      // 1 -> 2, with a sample sound at the new volume
        Assert.Equal((2, 0.66f), (SaveDataManager.GetInstance.GetSEState(), NGUITools.soundVolume));
        Assert.Contains("snd_Exit_celebrate 0.66", log.Played);

        Click("VibrationButton");   // on by default
        Assert.Equal((false, false, "setting_vibration_off"), (GameContext.isVibrationOn, SaveDataManager.GetInstance.GetVibrationState(), Sprite("VibrationButton")));
        // The last haptic is cleared so the next assert proves that switching vibration on makes a
        // heavy impact itself.
        MMVibrationManager.lastHaptic = HapticTypes.None;
        Click("VibrationButton");
        Assert.Equal((true, HapticTypes.HeavyImpact), (SaveDataManager.GetInstance.GetVibrationState(), MMVibrationManager.lastHaptic));

        Click("LanguageButton");    // English -> German after the half-second fade
        // During the fade the settings buttons are expected to be disabled, so a second click
        // cannot land mid-change.
        Assert.False(GameObject.Find("MusicButton").GetComponent<UIButtonMessage>().enabled);
        Frames(15);
        Assert.Equal((LanguageState.German, LanguageState.German), (gc.currentLanguage, SaveDataManager.GetInstance.GetGameLanguage()));
        Assert.Equal("Deutsch", Text("LanguageButton/Label"));
        Assert.True(GameObject.Find("MusicButton").GetComponent<UIButtonMessage>().enabled);
        Assert.Null(EngineLoop.LastException);

        Application.Quit();
        Restart();   // a new start plays the UI's sounds at the saved volume
        // After the restart, the saved SE step 2 is expected to set the UI sound volume to 0.66
        // again.
        Assert.Equal(0.66f, NGUITools.soundVolume);
    }

    [Fact]
    public void SettingsResetSupportAndCredits()
    {
        GameContext gc = StartInEnglish();
        SaveDataManager sdm = SaveDataManager.GetInstance;
        gc.ThemeLevel = 1;
        gc.stageLevel = 2;
        sdm.SetGoldenPuzzle(3);
        sdm.SetUnLockStage(0);
        var menu = new Menu();
        gc.Audio.PlayBGM("rooms_title");
        menu.OpenSettings();

        Click("InitializeButton");
        Assert.Equal(ControlUIPanel.SceneState.NOTICE, menu.Panels.CurrSceneState);
        // While the notice is open, the settings labels are expected to be blank; the Sound text
        // comes back once it closes.
        Assert.Equal(("\nReset", ""), (Text("InitNotice/Title"), Text("SEButton/Label")));
        Press(KeyCode.Escape);   // closes just this notice; the hidden ones get nothing
        Assert.Equal(ControlUIPanel.SceneState.SETTING, menu.Panels.CurrSceneState);
        Assert.Null(GameObject.Find("InitNotice"));
        Assert.Null(EngineLoop.LastException);
        Click("InitializeButton");
        Click("InitNotice/Confirm");
        // Confirming the reset clears the golden pieces, locks 1-3 again and sets stageLevel back
        // to 1.
        Assert.Equal((0, true, 1), (sdm.GetGoldenPuzzle(1, 2), sdm.GetLockedStage(1, 3), gc.stageLevel));
        Assert.Equal((ControlUIPanel.SceneState.SETTING, "Sound"), (menu.Panels.CurrSceneState, Text("SEButton/Label")));
        Assert.Null(GameObject.Find("InitNotice"));

        Click("SupportButton");
        Assert.Equal(("Support", "@SelriLor"), (Text("SupportNotice/Title"), Text("SupportNotice/Twitter")));
        // Console output is captured so the link the Open1 button sends out can be checked, and it
        // is restored in finally.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Click("SupportNotice/Open1"); }
        finally { Console.SetOut(console); }
        Assert.Contains("mailto:contact@selrilor.example?subject=Support%20request&body=", output.ToString());
        // Opening a support link leaves the panel state at SETTING.
        Assert.Equal(ControlUIPanel.SceneState.SETTING, menu.Panels.CurrSceneState);

        Click("CreditButton");   // fades the screen and the music out, then loads the credits
        Frames(60);
        Assert.Equal("Credit", SceneManager.GetActiveScene().name);
        // After the credits load, the music source is expected to have no clip left.
        Assert.Null(gc.Audio.GetComponent<AudioSource>().clip);
        Assert.Null(EngineLoop.LastException);
    }

    [Fact]
    public void MusicFollowsTheThemeAndSoundsPlayByNameAndFromAnimationEvents()
    {
        GameContext gc = StartInEnglish();
        MainCamera();
        var log = Camera.main.gameObject.AddComponent<SoundLog>();
        AudioSource bgm = gc.Audio.GetComponent<AudioSource>();
        gc.ThemeLevel = 2;
        gc.InitIngame();
        // Theme 2 is expected to start its music looping.
        Assert.Equal(("Rooms_Summer", true, true), (bgm.clip.name, bgm.isPlaying, bgm.loop));
        gc.ThemeLevel = 3;
        gc.InitIngame();   // fades over to the next theme's music
        Frames(30);
        // After the fade frames, the next theme's clip is expected to play at 0.33.
        Assert.Equal(("rooms_autumn", 0.33f), (bgm.clip.name, bgm.volume));

        gc.Audio.PlaySound("snd_Bell");
        // The hero's animation gets its sound events from etc/AnnSoundEvent as ObjectFactory sets them.
        var ann = new GameObject("ann_ani", typeof(Animation), typeof(AnimationFunction));
        var animation = ann.GetComponent<Animation>();
        // An empty clip named walk is added so the sound events and Play have a walk clip to work
        // on.
        animation.AddClip(new AnimationClip { name = "walk" }, "walk");
        AniTimeLineSound.SetAnimtationEvent(animation, AniSoundEvent.AnimationModel.ANN);
        animation.Play("walk");
        Frames(31);
        // Order matters here: first the bell played by name, then two walk sounds fired by the
        // animation's events within the frames run.
        Assert.Equal(new[] { "snd_Bell 0.33", "snd_UI_levelSelect_AnneWalk 0.33", "snd_UI_levelSelect_AnneWalk 0.33" }, log.Played);
        Assert.Null(EngineLoop.LastException);
    }

    [Theory]
    [InlineData("stage,item\r\nint,int\r\n1,10\r\n2,20\r\n\r\n")]
    [InlineData("stage,item\nint,int\n1,10\n2,20")]
    public void CsvSkipsHeaderLinesAndEndsAfterTheLastRow(string text)
    {
        // The file is written under Assets/Resources and deleted in finally, so the CSV is only
        // there while this test runs.
        string file = "Assets/Resources/Data/etc/csv-test.csv";
        File.WriteAllText(file, text);
        try
        {
            // The loader takes the Resources-relative path without its extension.
            var csv = new CSVLoader("Data/etc/csv-test");
            // SetLine(2) skips the name row and the type row. LineMaxNum of 4 in both cases shows
            // that trailing blank lines and CRLF endings add no rows.
            csv.SetLine(2);
            Assert.Equal((4, 1, 10), (csv.LineMaxNum, csv.GetInt(), csv.GetInt()));
            Assert.True(csv.NextLine());
            // GetString reads the int column as its plain text, "20".
            Assert.Equal((2, "20"), (csv.GetInt(), csv.GetString()));
            // NextLine returns false after the last data row, even when blank lines follow it.
            Assert.False(csv.NextLine());
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void SavedTextImportsBackAndAnEmptyImportKeepsTheValues()
    {
        // The picture text contains ?, & and = characters, and the round trip must keep it
        // unchanged.
        string picture = "http://pictures.example/p?id=7&size=2";
        var saved = new SystemData();
        saved.SetData(SystemData.DATATYPE.USER_PICTURE_URL, picture);
        saved.SetData(SystemData.DATATYPE.USER_NAME, "Ann Lee");
        var loaded = new SystemData();
        loaded.SetData(SystemData.DATATYPE.USER_PICTURE_URL, "old");
        // An empty import must keep values already set. An unset name is expected to read as
        // GUEST.
        loaded.ImportSaveData("");   // nothing saved yet
        Assert.Equal(("old", "GUEST"), (loaded.GetData(SystemData.DATATYPE.USER_PICTURE_URL), loaded.GetData(SystemData.DATATYPE.USER_NAME)));
        loaded.ImportSaveData(saved.ExportSaveData(false));
        Assert.Equal((picture, "Ann Lee"), (loaded.GetData(SystemData.DATATYPE.USER_PICTURE_URL), loaded.GetData(SystemData.DATATYPE.USER_NAME)));
    }

    // The first scene's ScreenDebug, and GameContext set up as StartScene does, with English saved.
    static GameContext StartInEnglish()
    {
        new GameObject("ScreenDebug", typeof(Canvas)).AddComponent<ScreenDebug>();
        SaveDataManager.GetInstance.SetGameLanguage(LanguageState.English);
        GameContext.GetInstance.InitGameContext();
        return GameContext.GetInstance;
    }

    static void MainCamera()
    {
        // A camera is added only if none is tagged MainCamera, so repeated calls do not create a
        // second one.
        if (Camera.main == null) new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
    }

    static void Click(string button)
    {
        // OnClick is sent as a message, as a UI click would send it, and one frame is run before
        // the caller asserts.
        GameObject.Find(button).SendMessage("OnClick");
        Frames(1);
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so these helpers throw when the path is hidden.
    /// </summary>
    static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

    static string Sprite(string button) { return GameObject.Find(button + "/Sprite").GetComponent<UISprite>().spriteName; }

    // The MainMenu scene's objects that the settings panel and its notices look up.
    class Menu
    {
        /// <summary>
        /// Panels is exposed so tests can read the current scene state; settings is kept for
        /// OpenSettings.
        /// </summary>
        public ControlUIPanel Panels;
        SettingPanel settings;

        public Menu()
        {
            MainCamera();
            // The font prefab LocalizeStringData loads is engine content: one is put where Resources finds it.
            var font = Child(null, "font_English");
            font.AddComponent<UIFont>();
            Resources.prefabs["Languages/font_English"] = font;
            var root = Child(null, "MainMenu");   // all of it wakes up at once, as a loaded scene does
            var panels = Child(root, "ControlUIPanels");
            Child(root, "Stages").AddComponent<StageSelectNew>();
            Child(root, "TitlePanel").AddComponent<FullScreenFadeAnimation>();
            Child(root, "StageSelectPanel");
            Child(root, "Mansions");
            Child(root, "FontFactory").AddComponent<LocalizeStringData>();
            var theme = Child(root, "ThemePanel");
            var under = Child(theme, "GoUnderWorldButton");
            Child(under, "XBox_RT");
            under.AddComponent<UIAnimation>();
            theme.AddComponent<ThemePanel>();

            var panel = Child(root, "SettingPanel");
            Child(panel, "XBox_HelpPanel");
            // Each entry holds an object name and a method name separated by a space. All six
            // buttons send their click to the SettingPanel object.
            foreach (var b in new[] { "MusicButton ClickMusic", "SEButton ClickSE", "VibrationButton ClickToggleVibration",
                "LanguageButton ClickLanguage", "InitializeButton ClickInitialize", "CreditButton ClickCredit" })
                Button(panel, b.Split(' ')[0], panel, b.Split(' ')[1]);
            // The support button targets the ControlUIPanel object instead, which opens the
            // notice.
            Button(panel, "SupportButton", panels, "OpenSupportNotice");
            settings = panel.AddComponent<SettingPanel>();
            settings.trophyShadow_B = Child(root, "TrophyShadow_B");

            // The notice starts hidden and is shown by the Initialize click. Both of its buttons
            // call ClickButton on the notice.
            var init = Child(root, "InitNotice");
            init.SetActive(false);
            Label(init, "DialogBox");
            Label(init, "Title");
            Button(init, "Confirm", init, "ClickButton");
            Button(init, "Cancel", init, "ClickButton");
            init.AddComponent<InitNotice>();

            var support = Child(root, "SupportNotice");
            support.SetActive(false);
            var notice = support.AddComponent<SupportNotice>();
            Label(support, "DialogBox");
            Label(support, "Title");
            notice.dialogBox2 = Label(support, "Facebook");
            notice.dialogBox3 = Label(support, "Twitter");
            notice.btnOK = Button(support, "Confirm", support, "ClickButton").GetComponent<UIImageButton>();
            // Passing true lets the sprite be found even on an inactive child.
            notice.spriteBtnOK = notice.btnOK.GetComponentInChildren<UISprite>(true);
            foreach (var open in new[] { "Open1", "Open2", "Open3" })
                Button(support, open, support, "ClickButton");

            // The root is still inactive, so the references assigned below are in place before
            // ControlUIPanel's Awake runs.
            Panels = panels.AddComponent<ControlUIPanel>();
            Panels.InitNotice = init;
            Panels.SupportNotice = support;
            // The other notices, hidden: a back press is sent to all six.
            Panels.SaveNotice = Child(root, "SaveNotice");
            Panels.LoadNotice = Child(root, "LoadNotice");
            Panels.QuitNotice = Child(root, "QuitNotice");
            Panels.UnderworldWarningNotice = Child(root, "UnderworldWarningNotice");
            foreach (var hidden in new[] { Panels.SaveNotice, Panels.LoadNotice, Panels.QuitNotice, Panels.UnderworldWarningNotice })
                hidden.SetActive(false);
            // Activating the root wakes every component in the finished tree together, and one
            // frame lets them start.
            root.SetActive(true);
            Frames(1);
        }

        // As ControlUIPanel.MainToSetting shows the panel (the title and the mansions are another job's).
        public void OpenSettings()
        {
            // The panel is activated before OnShow, and the panel state is set afterwards; 30
            // frames are run before the tests continue.
            settings.gameObject.SetActive(true);
            settings.OnShow();
            Panels.SetSceneState(ControlUIPanel.SceneState.SETTING);
            Frames(30);
        }

        // A root is made inactive, so the components' Awake waits until the whole tree exists.
        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            // Only roots are deactivated. Children stay active themselves, so they wake together
            // with their root.
            if (parent == null) go.SetActive(false);
            else go.transform.SetParent(parent.transform, false);
            return go;
        }

        static UILabel Label(GameObject parent, string name)
        {
            var label = Child(parent, name);
            // SelectFont is added before the UILabel on every label this builder makes.
            label.AddComponent<SelectFont>();
            return label.AddComponent<UILabel>();
        }

        static GameObject Button(GameObject parent, string name, GameObject target, string function)
        {
            // Each button gets the child objects Highlight, Sprite, Label and DialogBox, plus a
            // collider and the NGUI button components. UIButtonMessage then forwards clicks to
            // target.function.
            var button = Child(parent, name);
            Child(button, "Highlight");
            Child(button, "Sprite").AddComponent<UISprite>();
            Label(button, "Label");
            Label(button, "DialogBox");
            button.AddComponent<BoxCollider>();
            button.AddComponent<UIAnimation>();
            button.AddComponent<UIImageButton>();
            var message = button.AddComponent<UIButtonMessage>();
            message.target = target;
            message.functionName = function;
            return button;
        }
    }

    // Notes each sound effect the AudioManager starts on the camera (one source each, removed when it ends).
    class SoundLog : MonoBehaviour
    {
        /// <summary>
        /// Played holds each effect as its clip name and volume with two decimals in invariant
        /// culture, for example "snd_Bell 0.33", whatever the current culture.
        /// </summary>
        public List<string> Played = new List<string>();
        HashSet<AudioSource> seen = new HashSet<AudioSource>();

        void LateUpdate()
        {
            // seen makes each source count once, even though it stays on the camera over several
            // frames.
            foreach (var source in GetComponents<AudioSource>())
                if (seen.Add(source)) Played.Add(source.clip.name + " " + source.volume.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
