// Test helper: what the engine content holds for a stage, built as the scenes and prefabs would hold it (the scenes
// ObjectFactory and Factories as the start leaves them, the theme's scene and "GamePlay", the prefabs they load), and
// the player's clicks and swipes on the rooms. Start(theme, stage) starts a stage the way the stage select does;
// Factories() and RoomsView() are the parts other scenes that show rooms share (the map tool's test play).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class StageScene
{
    public const string MapDir = "Assets/Resources/Data/map/";
    static Transform holder;

    // The stage select's way in: the theme's scene and "GamePlay" load, whose RoomsStageMain starts the GameField;
    // the rooms slide in and the stage begins (frames until the game has started and the arrows show).
    public static GameField Start(int theme, int stage)
    {
        GameContext gc = GameContext.GetInstance;
        ProgramStarted();
        gc.ThemeLevel = theme;
        gc.stageLevel = stage;
        SceneManager.sceneLoaded += (s, m) =>
        {
            if (s.name == "theme" + theme.ToString("00")) InScene(r => RoomsView(r, theme));
            else if (s.name == "GamePlay") InScene(BuildGamePlay);
        };
        SceneManager.LoadScene("theme" + theme.ToString("00"));
        SceneManager.LoadScene("GamePlay", LoadSceneMode.Additive);
        for (int i = 0; i < 600 && !gc.isGameStart; i++) EngineLoop.Frame();
        EngineLoop.Frame();   // the hero's room shows its arrows
        return gc.stage as GameField;
    }

    // What the start scene leaves (StartScene: texts and save data read, the scenes ObjectFactory and Factories).
    public static ObjectFactory ProgramStarted()
    {
        new GameObject("ScreenDebug", typeof(Canvas)).AddComponent<ScreenDebug>();
        GameContext.GetInstance.InitGameContext();
        return Factories();
    }

    // The scenes ObjectFactory and Factories (kept across scene loads): the fonts, the effects, the object factory
    // with its prefabs.
    public static ObjectFactory Factories()
    {
        Prefab("Languages/font_English", typeof(UIFont));
        var fonts = Go("FontFactory", null).AddComponent<LocalizeStringData>();
        UnityEngine.Object.DontDestroyOnLoad(fonts);
        fonts.SetFont(GameContext.GetInstance.currentLanguage);     // as its Start does, long before a stage
        BuildFX();
        return BuildObjectFactory();
    }

    // ---- Input, as the player gives it: a click (pressed and released before a frame) and a swipe. ----

    public static Vector3 OnScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    public static void Click(Vector3 world) { World.Click(OnScreen(world)); }

    public static void Swipe(Vector3 world, Vector2 direction)
    {
        Vector3 from = OnScreen(world);
        Input.SetMousePosition(from);
        Input.PressMouseButton(0);
        EngineLoop.Frame();
        Input.SetMousePosition(from + (Vector3)(direction * 150f));
        Input.ReleaseMouseButton(0);
        EngineLoop.Frame();
    }

    // ---- Building ----

    // Builds under an inactive root, then wakes all at once, as a scene load does.
    static void InScene(Action<Transform> build)
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        build(root.transform);
        root.SetActive(true);
    }

    // A new object under parent (at the scene's root when null), with the components; renderers get a material.
    public static GameObject Go(string name, Transform parent, params Type[] components)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        foreach (var t in components)
            if (g.AddComponent(t) is Renderer r) r.material = new Material((Shader)null);
        return g;
    }

    // Where prefabs lie: an inactive holder kept across loads, so that they do not run, as assets don't.
    public static Transform Holder
    {
        get
        {
            if (holder == null)
            {
                holder = new GameObject("Prefabs").transform;
                holder.gameObject.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(holder.gameObject);
            }
            return holder;
        }
    }

    public static GameObject Asset(string name, params Type[] components) { return Go(name, Holder, components); }

    static GameObject At(GameObject g, float x, float y, float z = 0) { g.transform.localPosition = new Vector3(x, y, z); return g; }
    static GameObject Layer(GameObject g, string layer) { g.layer = LayerMask.NameToLayer(layer); return g; }

    // An Animation with these clips, on a child of g named ani (on g itself when ani is null).
    public static Animation Clips(GameObject g, string ani, params string[] clips)
    {
        var a = (ani == null ? g : Go(ani, g.transform)).AddComponent<Animation>();
        foreach (string c in clips) a.AddClip(new AnimationClip { length = 0.5f }, c);
        return a;
    }

    // A prefab that the game loads from Resources by this path.
    public static GameObject Prefab(string path, params Type[] components)
    {
        var g = Asset(path.Substring(path.LastIndexOf('/') + 1), components);
        Resources.prefabs[path] = g;
        return g;
    }

    // A room object prefab: a box the clicks hit, the type, and its "<ani>" with the LOD renderers "<lod>0/1".
    static GameObject RoomObject(string name, Type type, string ani = null, string lod = null, params string[] clips)
    {
        var g = Asset(name, typeof(BoxCollider));
        g.GetComponent<BoxCollider>().size = new Vector3(3, 6, 3);
        if (ani != null)
        {
            var a = Clips(g, ani, clips);
            Go(lod + "0", a.transform, typeof(SkinnedMeshRenderer));
            Go(lod + "1", a.transform, typeof(SkinnedMeshRenderer));
        }
        var f = type.GetField("objectColors");
        if (f != null) f.SetValue(g.AddComponent(type), new[] { Color.red, Color.blue, Color.green });
        else g.AddComponent(type);
        Go("highlight", g.transform, typeof(HighlightPlane));
        return g;
    }

    static void BuildFX()
    {
        var f = new GameObject("FXFactory").AddComponent<FXFactory>();
        Func<string, GameObject> effect = n => { var e = Asset(n, typeof(MeshRenderer)); Go("fx", e.transform); return e; };
        f.RoomObjectEffects = Enumerable.Range(0, 10).Select(i => effect("ObjectFX" + i)).ToArray();
        f.RoomEffects = Enumerable.Range(0, 19).Select(i => effect("RoomFX" + i)).ToArray();
        f.InGameUIEffects = Enumerable.Range(0, 15).Select(i => effect("UIFX" + i)).ToArray();
        f.RoomWalls = new[] { new Material((Shader)null) { name = "wall" }, new Material((Shader)null) { name = "wall_hot" } };
        f.BombTex = new Texture2D(2, 2);
    }

    // The ObjectFactory scene's factory with its prefabs: the room and its walls and doors, the room objects, the
    // wooden doll and its parts; the hero and her costumes are Resources prefabs.
    static ObjectFactory BuildObjectFactory()
    {
        var f = new GameObject("ObjectFactory").AddComponent<ObjectFactory>();

        var room = Layer(Asset("Room", typeof(BoxCollider)), "room").AddComponent<Room>();
        room.GetComponent<BoxCollider>().size = new Vector3(Room.ROOMWIDTH, Room.ROOMHEIGHT, 18);
        Go("Main", room.transform);
        room.roomArrow = Go("Arrows", room.transform, typeof(RoomControlArrow)).GetComponent<RoomControlArrow>();
        var types = new[] { RoomUIArrow.TYPEARROW.MOVE_UP, RoomUIArrow.TYPEARROW.MOVE_RIGHT, RoomUIArrow.TYPEARROW.MOVE_DOWN, RoomUIArrow.TYPEARROW.MOVE_LEFT };
        room.roomArrow.ArrowMove = types.Select((t, i) =>
        {
            var a = At(Go("Arrow_" + t, room.roomArrow.transform, typeof(BoxCollider)), new[] { 0, 7, 0, -7 }[i], new[] { 8, 0, -8, 0 }[i], -10);
            foreach (string part in new[] { "arrow1", "arrow2", "circle" }) Go(part, a.transform, typeof(MeshRenderer));
            a.AddComponent<RoomUIArrow>().arrowType = t;
            return a;
        }).ToArray();
        room.roomArrow.ArrowRotate = new[] { RoomUIArrow.TYPEARROW.ROTATE_LEFT, RoomUIArrow.TYPEARROW.ROTATE_RIGHT }.Select((t, i) =>
        {
            var a = At(Go("Arrow_" + t, room.roomArrow.transform, typeof(BoxCollider)), i * 10 - 5, 8, -10);
            a.AddComponent<RoomUIArrow>().arrowType = t;
            return a;
        }).ToArray();
        var barriers = Enumerable.Range(0, 4).Select(i => Go("Barrier" + i, room.transform)).ToArray();
        room.upBarrierWall = barriers[0]; room.rightBarrierWall = barriers[1]; room.downBarrierWall = barriers[2]; room.leftBarrierlWall = barriers[3];
        room.backGroundMeshRender = Go("room_bg", room.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        room.exitBGMeshRender = Go("room_bg_exit", room.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        var bg = Go("BG", room.transform, typeof(RoomMainBG)).GetComponent<RoomMainBG>();
        bg.normalBG = Go("Normal", bg.transform);
        bg.exitBG = Go("Exit", bg.transform);
        bg.exitBG.SetActive(false);

        // Walls: index wall type (gold 1, crack 2) + side * 3; doors on the right (13) and left (14) side; the chain.
        f.RoomComponent = new GameObject[16];
        f.RoomComponent[0] = room.gameObject;
        for (int side = 0; side < 4; side++)
            for (int type = 1; type <= 2; type++)
            {
                var wall = Asset("Wall" + side + "_" + type, typeof(BoxCollider), typeof(WallState));
                wall.tag = "Wall";
                wall.GetComponent<WallState>().wallType = (RoomWallType)type;
                Go("wall_LOD0", wall.transform, typeof(MeshRenderer));
                f.RoomComponent[type + side * 3] = wall;
            }
        for (int i = 13; i <= 14; i++)
        {
            var door = Asset("Door" + i);
            Clips(door, "door_ani", "door_R_on", "door_R_off", "door_L_on", "door_L_off");
            var doorLock = Go("lock", door.transform);
            Clips(doorLock, null, "stand");
            Go("lock_LOD0", doorLock.transform, typeof(MeshRenderer));
            Go("lock_LOD1", doorLock.transform, typeof(MeshRenderer));
            door.AddComponent<Door>();
            f.RoomComponent[i] = door;
        }
        f.RoomComponent[15] = Asset("Chain");
        Clips(f.RoomComponent[15], "chain_ani", "idle_loop", "lock_s_R", "lock_s_L", "lock_s_up", "lock_s_down");

        f.RoomsObject = new GameObject[17];
        var bomb = RoomObject("Bomb", typeof(Bomb), "bomb_ani", "bomb_LOD", "stand", "idle");
        bomb.GetComponent<Bomb>().bombEffectTrans = Go("fx", bomb.transform).transform;
        Go("fx_boom_01", bomb.GetComponent<Bomb>().bombEffectTrans);
        f.RoomsObject[0] = bomb;
        var closet = RoomObject("Closet", typeof(Closet), "RevolvingDoor_ani", "RevolvingDoor_LOD", "mclose_on", "mclose_off");
        Go("fx_dust", closet.transform, typeof(ParticleSystem));
        Go("blind", closet.transform, typeof(BlindLifeTime));
        f.RoomsObject[1] = closet;
        f.RoomsObject[2] = RoomObject("Compass", typeof(Compass), "compass_ani", "compass_LOD");
        for (int k = 0; k < 3; k++)
        {
            f.RoomsObject[3 + k] = RoomObject("Key" + k, typeof(Key));
            f.RoomsObject[3 + k].GetComponent<Key>().KeyType = k;
            Go("key_glow_plane", f.RoomsObject[3 + k].transform, typeof(MeshRenderer));
        }
        f.RoomsObject[6] = RoomObject("Magnetic", typeof(Magnetic), "magnetic_ani", "magnetic_LOD", "magnetic_on", "magnetic_idle");
        Go("magnetic_fx", f.RoomsObject[6].transform, typeof(ParticleSystem));
        for (int k = 0; k < 3; k++)
        {
            var mirror = RoomObject("Mirror" + k, typeof(Mirror)).GetComponent<Mirror>();
            mirror.mirrorType = k;
            Go("mirror_halo", mirror.transform, typeof(ParticleSystem));
            mirror.lightReflectFX = Go("reflect", mirror.transform).AddComponent<ParticleSystem>();
            f.RoomsObject[7 + k] = mirror.gameObject;
        }
        var exit = RoomObject("Obj_Exit", typeof(Exit), "exit_ani", "exit_LOD", "exit_on", "exit_off", "exit_opened");
        exit.GetComponent<Exit>().particles = Enumerable.Range(0, 3).Select(i => Go("exit_fx" + i, exit.transform).AddComponent<ParticleSystem>()).ToArray();
        exit.GetComponent<Exit>().lights = Enumerable.Range(0, 3).Select(i => Go("light" + i, exit.transform, typeof(MeshRenderer))).ToArray();
        f.RoomsObject[10] = exit;
        f.RoomsObject[11] = RoomObject("Ladder", typeof(Ladder));
        f.RoomsObject[12] = RoomObject("Phone", typeof(Phone), "phone01_ani", "phone_LOD", "phone_on", "phone_off");
        var vent = RoomObject("Ventilator", typeof(Ventilator), "ventilator_ani", "ventilator_LOD", "stand");
        var gas = Go("Gas", vent.transform, typeof(ParticleSystem), typeof(BoxCollider));
        gas.GetComponent<BoxCollider>().isTrigger = true;
        gas.GetComponent<BoxCollider>().size = new Vector3(Room.ROOMWIDTH - 6, 10, 10);
        Go("Gas2", gas.transform, typeof(ParticleSystem));
        gas.AddComponent<PoisonGas>();
        f.RoomsObject[13] = vent;
        f.RoomsObject[14] = RoomObject("VentilatorSwitch", typeof(VentilatorSwitch), "ventilator_02_ani", "ventilator_LOD", "ventilator_on");
        f.RoomsObject[15] = RoomObject("MapItem_Bomb", typeof(MapItem_Bomb));
        f.RoomsObject[16] = RoomObject("MapItem_CellPhone", typeof(MapItem_CellPhone));

        f.CharacterCore = new GameObject[3];
        f.WoodenDoll = Enumerable.Range(0, 7).Select(i => Asset("DollPart" + i, typeof(BoxCollider), i == 6 ? typeof(WoodenDollBody) : typeof(WoodenDollParts))).ToArray();
        f.InappObject = new[] { Asset("PotableMagnet"), Asset("CellPhone") };
        BuildHero();
        BuildDoll();
        return f;
    }

    // The hero's shell (a collider tagged Player on the layer "character", the animated "ann_ani" with its LOD group,
    // the lamp) and the pajamas she wears by default.
    static void BuildHero()
    {
        var ann = Prefab("HeroCostume/InGame/Ann", typeof(CharacterController));
        ann.tag = "Player";
        Layer(ann, "character");
        var body = ann.AddComponent<Character>();
        var ani = Clips(ann, "ann_ani", "idle", "walk", "move", "exit", "clear", "die", "dead", "explosion", "ladder", "doormove", "doorunlock", "dooropen");
        ani.gameObject.AddComponent<LODGroup>();
        body.renderLamp = new Renderer[] { Go("lamp0", ann.transform, typeof(MeshRenderer)).GetComponent<Renderer>(), Go("lamp1", ann.transform, typeof(MeshRenderer)).GetComponent<Renderer>() };
        body.renderLampGlass = new Renderer[] { Go("glass0", ann.transform, typeof(MeshRenderer)).GetComponent<Renderer>(), Go("glass1", ann.transform, typeof(MeshRenderer)).GetComponent<Renderer>() };
        body.inappBomb = Asset("InappBomb", typeof(InappBomb));
        var costume = Prefab("HeroCostume/InGame/pajamas", typeof(CostumeBody)).GetComponent<CostumeBody>();
        Func<string, Renderer> part = n => Go(n, costume.transform, typeof(SkinnedMeshRenderer)).GetComponent<Renderer>();
        costume.RenderBody = new[] { part("body0"), part("body1") };
        costume.RenderEye = new[] { part("eye0"), part("eye1") };
        costume.RendFace = part("face");
        costume.BreathFX = Go("breath", costume.transform);
    }

    static void BuildDoll()
    {
        var doll = Prefab("marionette", typeof(CharacterController));
        Layer(doll, "woodenDoll");
        Clips(doll, "marionette_ani", "idle", "walk", "up_move", "up_move_end", "down_move", "down_move_end", "walk_stop", "stop", "faint");
        doll.AddComponent<WoodenDoll>();
    }

    // What a scene that shows the rooms holds (here the theme's scene; also the map tool's test play): the camera on
    // them, the background art around them, the engineer's room selector and the undo keeper; and the theme's
    // background camera, a Resources prefab.
    public static void RoomsView(Transform r, int theme)
    {
        foreach (int t in new[] { theme, 1 })     // the tutorial (theme 99) shows theme 1's
            Prefab("Camera(" + t + "-1)", typeof(RenderCamera)).GetComponent<RenderCamera>().image = new Texture2D(2, 2);
        var cam = At(Go("Main Camera", r), 0, 0, -100);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var art = Go("BackGroundArt", r);
        var gears = Go("Ingame_gears", art.transform);
        foreach (var side in new[] { "D", "L", "R", "U" }) Go("ingame_gear_" + side, gears.transform);
        var walls = Go("BGWalls", art.transform);
        foreach (var side in new[] { "L", "R", "U", "D" }) Go("BGWall_" + side, walls.transform);
        art.AddComponent<BackGroundArt>().BGWalls = new[] { walls.transform };
        var selector = Go("RoomSelector", r);
        Go("RoomSelectorSprite", selector.transform);
        selector.AddComponent<EngineerRoomSelector>();
        Go("PlayStateManager", r, typeof(PlayStateManager));
    }

    // The "GamePlay" scene: the stage's main object and the in-game UI under its camera.
    static void BuildGamePlay(Transform r)
    {
        Go("RoomsStageMain", r, typeof(RoomsStageMain));

        var ui = At(Go("UI", r), 0, 1000, 0).transform;
        var cam = At(Go("UICamera", ui), 0, 0, -50).AddComponent<Camera>();
        cam.cullingMask = 1 << LayerMask.NameToLayer("UI3");
        cam.gameObject.AddComponent<UICamera>();

        var panels = Go("ControlPanels", ui);
        foreach (string p in new[] { "PauseMenuPanel", "ClearPanel", "FailedPanel" }) Go(p, panels.transform).SetActive(false);
        var hide = Go("gears_hide_button", ui);
        Go("hide_button_arrow", hide.transform);
        var hideButton = hide.AddComponent<InGameUIControl>();
        hideButton.m_aniUIControlButton = Go("hide_button", hide.transform).AddComponent<UIAnimation>();
        var items = Go("ItemUsePanel", ui).AddComponent<ItemUsePanel>();
        items.btnHintSound = items.gameObject.AddComponent<UIButtonSound>();
        items.btnUndoSound = items.gameObject.AddComponent<UIButtonSound>();
        items.btnCostumeItemSound = items.gameObject.AddComponent<UIButtonSound>();
        items.GO_CostumeItemPanel = Go("CostumeItem", items.transform);
        var pause = Go("pause", ui);
        Go("gear03_highlight", pause.transform, typeof(MeshRenderer));
        pause.AddComponent<InGamePauseButton>();
        panels.AddComponent<InGameUIPanelManager>();

        var counter = Go("counter", ui).AddComponent<RoomCounter>();
        counter.counter_oneDigit = Go("One", counter.transform, typeof(MeshRenderer));
        counter.counter_twoDigit = Go("Two", counter.transform, typeof(MeshRenderer));
        Go("nemo_plane", counter.transform);
        counter.nomarlMaterial = new[] { new Material((Shader)null) };
        var puzzle = Go("gPuzzle", ui);
        foreach (string g in new[] { "gear01_puzzle_a", "gear01_puzzle_b", "gear01_puzzle_c" }) Go(g, puzzle.transform);
        var keys = Go("keyHolder", ui).AddComponent<KeyHolder>();
        keys.keyGold = Go("gold", keys.transform);
        keys.keySilver = Go("silver", keys.transform);
        keys.keyBronze = Go("bronze", keys.transform);
        var name = Go("LevelName", ui);
        Go("label", name.transform).AddComponent<UILabel>();
        name.AddComponent<UIAnimation>();
        name.AddComponent<LevelNamePanel>();
        var bubble = Go("talk_bubble", ui);
        Go("DialogBox", bubble.transform).AddComponent<UILabel>();
        bubble.AddComponent<Talk_Bubble>();
        var alarm = Go("TrophyAlarm", ui).AddComponent<TrophyAlarm>();
        alarm.trophyShadow_F = Go("shadow", alarm.transform);
        alarm.dim = Go("dim", alarm.transform);
        alarm.Text_TrophyName = Go("name", alarm.transform).AddComponent<UILabel>();
        alarm.Text_TrophyDesc = Go("desc", alarm.transform).AddComponent<UILabel>();
        alarm.ps_takeEffect = alarm.gameObject.AddComponent<ParticleSystem>();
        alarm.l_trophies = Enumerable.Range(0, 22).Select(i => Go("trophy" + i, alarm.transform)).ToList();
        var finger = Go("finger", Go("ClickedPoint", ui).transform, typeof(MeshRenderer));
        Clips(finger, null, "point_idle_ani", "point_02_ani");
        finger.transform.parent.gameObject.AddComponent<GLOBAL.ClickedPoint>();

        var gear = Go("Gear", ui);
        gear.AddComponent<EventManager>();
        var game = gear.AddComponent<InGameUI>();
        game.uiCamera = cam;
        game.uiCouter = counter;
        game.gPuzzle = puzzle.AddComponent<GoldenPuzzle>();
        game.uiKeyHolder = keys;
        game.uiControl = hideButton;
        game.pm = panels.GetComponent<InGameUIPanelManager>();
        game.lightMesh = Go("light", gear.transform, typeof(MeshRenderer)).GetComponent<Renderer>();
        game.buttonLamp = Go("lamp", gear.transform);
        Clips(game.buttonLamp, null, "idle", "illuminate_start", "illuminate_stay");
        BuildMenus(ui);
    }

    // ---- The in-game menus and the UI's buttons ----

    // A button on the UI camera's layer: a click sends message to target; a label and a sprite inside.
    static GameObject Button(string name, Transform parent, float x, float y, GameObject target, string message)
    {
        var b = Layer(At(Go(name, parent, typeof(BoxCollider), typeof(UIImageButton)), x, y), "UI3");
        b.GetComponent<BoxCollider>().size = new Vector3(8, 4, 2);
        var m = b.AddComponent<UIButtonMessage>();
        (m.target, m.functionName) = (target, message);
        Go("Label", b.transform, typeof(UILabel), typeof(SelectFont));
        Go("Background", b.transform, typeof(UISprite));
        return b;
    }

    // What the GamePlay scene holds besides the stage's UI: the fade, the backdrop, the lamp's mouth and bubble spot,
    // the lamp's map view, the pause gear's button, the item bar's buttons, the undo fade, the pause menu and the
    // stage clear panel (level select, puzzle progress, the puzzle pieces' effect, the lamp's bubble).
    static void BuildMenus(Transform ui)
    {
        Transform panels = ui.Find("ControlPanels"), gear = ui.Find("Gear");
        panels.GetComponent<InGameUIPanelManager>().gearUI = gear.GetComponent<InGameUI>();
        Go("MainHandler", ui, typeof(FullScreenFadeAnimation));
        var backdrop = Go("Backdrop", ui);
        backdrop.SetActive(false);
        At(Go("mouth", gear), -40, 35);
        At(Go("LampBubblePos", gear), -30, 35);
        var undo = UnityEngine.Object.FindObjectOfType<PlayStateManager>();
        (undo.FadeEffectImage, undo.OnHintReady) = (Go("UndoFade", ui).AddComponent<Image>(), new UnityEngine.Events.UnityEvent());

        var lamp = gear.Find("lamp").gameObject;
        At(lamp, -40, 30);
        lamp.AddComponent<InGameUI_Lamp>().glowFX = lamp.AddComponent<ParticleSystem>();
        var touch = Layer(Go("lamp_touch", lamp.transform, typeof(BoxCollider)), "UI3");
        touch.tag = "UI_Lamp";
        touch.GetComponent<BoxCollider>().size = new Vector3(8, 8, 2);
        touch.AddComponent<InGameLampViewMap>().lampHighlight = Go("lamp_highlight", lamp.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>();

        var guide = Prefab("EmptyBG", typeof(BoxCollider));
        guide.GetComponent<BoxCollider>().size = new Vector3(Room.ROOMWIDTH, Room.ROOMHEIGHT, 1);
        foreach (string side in new[] { "l", "u", "r", "d" }) Go("glow_" + side, guide.transform, typeof(MeshRenderer));
        Prefab("ui_glow_s", typeof(MeshRenderer));

        var pause = At(ui.Find("pause").gameObject, 40, 40);
        Layer(pause, "UI3").AddComponent<BoxCollider>().size = new Vector3(8, 8, 2);
        var m = pause.AddComponent<UIButtonMessage>();
        (m.target, m.functionName) = (gear.gameObject, "Pause");

        var items = ui.Find("ItemUsePanel").GetComponent<ItemUsePanel>();
        At(items.gameObject, -26, -40);
        foreach (bool hint in new[] { true, false })
        {
            var b = Button(hint ? "Hint" : "Undo", items.transform, hint ? 0 : 12, 0, items.gameObject, hint ? "OnClickHint" : "OnClickUndo");
            var (button, sprite, label) = (b.GetComponent<UIImageButton>(), b.GetComponentInChildren<UISprite>(true), b.GetComponentInChildren<UILabel>(true));
            if (hint) (items.btnHint, items.spriteHintButton, items.labelRemainHintCount) = (button, sprite, label);
            else (items.btnUndo, items.spriteUndoButton, items.labelRemainUndoCount) = (button, sprite, label);
        }

        // The pause menu: its buttons, its bar; the gear it slides out and the backdrop it shows.
        var menu = panels.Find("PauseMenuPanel");
        var p = menu.gameObject.AddComponent<PauseMenu>();
        (p.UI_GearScript, p.backdrop) = (gear.GetComponent<InGameUI>(), backdrop);
        Go("BottomBar", menu);
        p.resumeBox = Button("Resume_button", menu, 0, 20, panels.gameObject, "PauseMenuResume").GetComponentInChildren<UILabel>(true);
        p.restartBox = Button("Restart_button", menu, 0, 10, panels.gameObject, "RestartStage").GetComponentInChildren<UILabel>(true);
        p.levelselectBox = Button("Levels_button", menu, 0, 0, panels.gameObject, "PaseMenuLevelSelect").GetComponentInChildren<UILabel>(true);
        p.themeselectBox = Button("SelectThemeButton", menu, 0, -10, menu.gameObject, "ReturnToMainMenu").GetComponentInChildren<UILabel>(true);

        // The clear panel wakes with the scene (and hides itself) as the scene holds it active.
        var clear = panels.Find("ClearPanel").gameObject;
        clear.SetActive(true);
        Go("XBox_LeftArrow", Button("GoMainMenuButton", clear.transform, 30, 50, clear, "OnBtn_GoMainMenu").transform);
        var lampUI = Go("Clear_Lamp", clear.transform, typeof(UIAnimation));
        var inter = Go("InterBubble", lampUI.transform);
        inter.AddComponent<InterBubble>().dialogBox = Go("DialogBox", inter.transform, typeof(UILabel));

        var pieces = Go("InterUIPuzzle", clear.transform).AddComponent<EffectGetPuzzle>();
        (pieces.m_objPuzzleL, pieces.m_objPuzzleC, pieces.m_objPuzzleR) = (Go("L", pieces.transform, typeof(MeshRenderer)), Go("C", pieces.transform, typeof(MeshRenderer)), Go("R", pieces.transform, typeof(MeshRenderer)));

        var progress = Go("PuzzleProgressPanel", clear.transform, typeof(UIAnimation));
        foreach (string n in new[] { "Image_IconPuzzle", "Image_IconArrow", "Image_IconNextPresent", "Image_TextPerfect", "Image_PuzzleProgressBar" }) Go(n, progress.transform);
        Go("PuzzleIconPuzzleDialog", progress.transform, typeof(UILabel));
        foreach (string n in new[] { "Image_IconNextPresentSprite", "PuzzleIconCostumeSprite", "PuzzleIconUnlockNextThemeSprite", "PuzzleIconMysterySprite" }) Go(n, progress.transform, typeof(UISprite));
        progress.AddComponent<InGamePuzzleProgressPanel>();

        // The level select: a theme's image with its two floors, the floor buttons; the doors are prefabs.
        var select = Go("InGameLevelSelectPanel", clear.transform);
        for (int t = 1; t <= 4; t++)
        {
            var image = Go("Image_Theme0" + t, select.transform, typeof(MeshRenderer), typeof(UIAnimation));
            At(image, 0, 0, 50).transform.localScale = new Vector3(100, 100, 1);
            Go("Layer01", image.transform);
            Go("Layer02", image.transform);
        }
        Go("XBox_LB", Go("Btn_SelectLayer0", select.transform).transform);
        Go("XBox_RB", Go("Btn_SelectLayer1", select.transform).transform);
        var s = select.AddComponent<InGameLevelSelectPanel>();
        (s.m_objXBoxHelpPanel, s.T4_PuzzleFG, s.T4_Puzzle) = (Go("XBox_HelpPanel", select.transform), Go("T4_PuzzleFG", select.transform), Go("T4_Puzzle", select.transform));
        var game = clear.AddComponent<GameClear>();
        (game.backdrop, game.objInterUIPuzzle, game.uiControl) = (backdrop, pieces.gameObject, ui.Find("gears_hide_button").GetComponent<InGameUIControl>());

        foreach (string kind in new[] { "door", "secret" })
        {
            var door = Layer(Prefab("Theme01_" + kind, typeof(BoxCollider)), "touchObject");
            var parts = Go("Parent", door.transform);
            foreach (string n in new[] { kind + "_lock", kind == "door" ? "door_light" : "secret_door_light", kind + "_clear" })
                Go("Theme01_" + n, parts.transform, typeof(MeshRenderer));
            Go("Highlight", parts.transform, typeof(MeshRenderer));
        }
        var icon = Prefab("Icon_MilestoneGame", typeof(MilestoneIcon));
        foreach (string n in new[] { "IconStory1", "IconStory2", "IconTheme1" }) Go(n, icon.transform, typeof(MeshRenderer));
    }
}
