// Rooms and maps: the map tool (edit, save, load back, test-play), a stage's rooms built from its map, and the rules
// they rest on (swap, object save ids, bad map files).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : World, IDisposable
{
    const string MapDir = "Assets/Resources/Data/map/";
    const string ToolMap = MapDir + "theme8stage24_1.map", BadMap = MapDir + "theme8stage23_1.map"; // no shipped map uses these

    void IDisposable.Dispose()
    {
        File.Delete(ToolMap);
        File.Delete(BadMap);
        Dispose();
    }

    // ---- What the engine content would hold: the factories and the rooms' view are StageScene's (shared with the
    // play tests); here the map tool's scene objects and prefabs (under StageScene's inactive holder). ----

    // A new object under parent (a prefab under the holder when parent is null), with the components; renderers get
    // a material.
    static GameObject Make(Transform parent, string name, params Type[] components)
    {
        return StageScene.Go(name, parent ?? StageScene.Holder, components);
    }

    static GameObject[] Children(GameObject parent, string name, int n)
    {
        return Enumerable.Range(0, n).Select(i => Make(parent.transform, name + i)).ToArray();
    }

    // As the program starts a stage, up to the stage's rooms built (before the first frame): the stage scene's main
    // object wakes and starts the GameField of the current theme and stage.
    static GameField StartStage()
    {
        StageScene.ProgramStarted();
        GameContext gc = GameContext.GetInstance;
        gc.ThemeLevel = 1;
        gc.stageLevel = 1;
        StageScene.RoomsView(null, 1);
        new GameObject("RoomsStageMain").AddComponent<RoomsStageMain>();
        return (GameField)gc.stage;
    }

    static void OnScene(string name, Action build)
    {
        SceneManager.sceneLoaded += (s, m) => { if (s.name == name) build(); };
    }

    // The MapTool scene: the tool, its room editor window, the background frame and the start-cell picker.
    static void BuildMapTool()
    {
        var toolObject = new GameObject("MapTool");
        toolObject.SetActive(false);
        toolObject.AddComponent<GUIText>();
        var tool = toolObject.AddComponent<MapTool>();
        var room = Make(null, "RoomTool", typeof(BoxCollider), typeof(RoomTool)).GetComponent<RoomTool>();
        room.wallObjUp = Children(room.gameObject, "Up", 3);
        room.wallObjDown = Children(room.gameObject, "Down", 3);
        room.wallObjRight = Children(room.gameObject, "Right", 4);
        room.wallObjLeft = Children(room.gameObject, "Left", 4);
        Make(room.transform, "RoomBG", typeof(MeshRenderer));
        room.DebugText = Make(room.transform, "Debug", typeof(Text)).GetComponent<Text>();
        tool.objRoom = room.gameObject;
        tool.BackGroundObj = new GameObject("BackGround");
        var walls = Make(tool.BackGroundObj.transform, "BGWalls");
        foreach (var side in new[] { "U", "D", "L", "R" }) Make(walls.transform, "BGWall_" + side);
        tool.BackGroundImage = Make(toolObject.transform, "MapBG", typeof(MeshRenderer), typeof(MapBG)).GetComponent<MapBG>();
        tool.selectImage = Make(toolObject.transform, "SelectMapBG", typeof(SelectMapBG)).GetComponent<SelectMapBG>();
        var infoObject = new GameObject("RoomInfo");
        infoObject.SetActive(false);
        tool.viewEditRoom = infoObject.AddComponent<RoomInfo>();
        tool.viewEditRoom.map = tool;
        tool.viewEditRoom.goal = Make(infoObject.transform, "Goal", typeof(MeshRenderer), typeof(MapGoal)).GetComponent<MapGoal>();
        toolObject.SetActive(true);
        infoObject.SetActive(true);
    }

    // A click in GUI coordinates (y from the top): pressed and released before one frame.
    static void Click(float x, float y)
    {
        Click(new Vector3(x, Screen.height - y, 0));
    }

    // The program starts with the map tool's first scene (MapToolData) and goes to theme 8, stage 24.
    static MapTool OpenMapTool()
    {
        OnScene("MapTool", BuildMapTool);
        StageScene.Factories();
        new GameObject("MapToolData").AddComponent<MapToolData>();
        Frames(2);
        Click(272, 87);     // "Theme 8" (the theme grid, 4 by 2 cells of 75 by 25 at 10,50)
        Click(206, 375);    // "24" (the stage grid, 5 by 5 cells of 56 by 60 at 10,105)
        return UnityEngine.Object.FindObjectOfType<MapTool>();
    }

    // ---- Jobs ----

    [Fact]
    public void MapToolEditsSavesLoadsAndTestPlaysAMap()
    {
        MapTool tool = OpenMapTool();
        Assert.Empty(tool.GetCreateRooms());

        // A 2 by 1 map: the width "+" button, then each empty cell's button opens the room window (at 740,160), where
        // the wall buttons, the ANN, EXIT, Key and Be tied toggles and "Create" are pressed; room 0's event id is typed
        // in.
        Click(587, 657);
        Click(570, 370);                                    // cell 0,0
        Click(930, 195); Click(930, 365); Click(845, 280);  // up, down and left walls
        Click(940, 310); Click(840, 480);                   // ANN (the start), a key
        Click(1000, 580); Input.TypeText("7"); Frames(1);   // the event room id field
        Click(790, 635);                                    // Create
        Click(700, 370);                                    // cell 1,0
        Click(930, 195); Click(930, 365); Click(1020, 280); // up, down and right walls
        Click(940, 280);                                    // EXIT
        Click(800, 600);                                    // Be tied
        Click(790, 635);
        // The costume shop's hero and outfits (engine content): a costume change in the tool puts them in her place.
        foreach (var shop in new[] { "ann", "student", "pajamas" }) StageScene.Prefab("HeroCostume/ShopCostume/" + shop);
        Click(475, 60); Click(550, 85);                     // the costume button, then HIGHSCHOOLGIRL
        Click(475, 60); Click(450, 85);                     // and back to DEFAULT
        Click(1220, 30);                                    // Save
        Assert.True(File.Exists(ToolMap));
        Assert.Null(EngineLoop.LastException);

        // A new start of the program loads it back: the same rooms, and stage 24 is marked as existing.
        Restart();
        tool = OpenMapTool();
        var rooms = tool.GetCreateRooms().Select(r => r.GetComponent<RoomTool>()).ToArray();
        Assert.Equal(new[] { 2, 1 }, new[] { tool.mapTemplate.Width, tool.mapTemplate.Height });
        Assert.Equal(new[] { (0, 0), (1, 0) }, rooms.Select(r => (r.GetStartPoinstion().x, r.GetStartPoinstion().y)));
        Assert.Equal(new[] { 1, 0, 1, 1 }, rooms[0].GetRoomData().GetWall());
        Assert.Equal(new[] { 1, 1, 1, 0 }, rooms[1].GetRoomData().GetWall());
        Assert.Equal(new[] { 1200 }, rooms[0].GetRoomData().GetGeneralObject().Select(o => o.ID));
        Assert.Equal(new[] { 7, 0 }, rooms.Select(r => r.GetRoomData().GetEventRoomID()));   // room 1's own id, not room 0's
        Assert.Equal(DataRoom.ROOM_ATTRIBUTE.BETIED, rooms[1].GetRoomData().GetAttribute());
        Assert.Same(rooms[0], tool.startRoom);
        Assert.Equal(HeroCostume.DEFAULT, tool.mapTemplate.Costume);
        Assert.Same(rooms[1], tool.exitRoom);
        var marks = (string[])typeof(MapTool).GetField("stageString", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tool);
        Assert.Equal(new[] { "23(X)B", "24(O)B" }, marks.Skip(22).Take(2));

        // "MapTest" plays it: MapTestHandle builds the map's rooms in the MapTest scene.
        OnScene("MapTest", () =>
        {
            StageScene.RoomsView(null, 8);
            var counter = new GameObject("counter").AddComponent<RoomCounter>();
            counter.counter_oneDigit = Make(counter.transform, "One", typeof(MeshRenderer));
            counter.counter_twoDigit = Make(counter.transform, "Two", typeof(MeshRenderer));
            counter.nomarlMaterial = new[] { new Material((Shader)null) };
            new GameObject("Anne_bubble");
            new GameObject("Lamp_bubble");
            new GameObject("MapTestHandle").AddComponent<MapTestHandle>();
        });
        Click(1220, 110);
        Frames(1);
        RoomManager rm = RoomManager.GetInstance;
        Assert.Equal(2, rm.GetRoomCount());
        Assert.Same(rm.GetRoom(0, 0), rm.GetFocusRoom());
        Assert.Same(rm.GetRoom(1, 0), rm.GetExitRoom());
        Assert.Null(EngineLoop.LastException);
    }

    [Fact]
    public void StageBuildsTheMapsRoomsAtTheirCells()
    {
        GameField field = StartStage();
        var map = new MapTemplate(1, 1, 1);
        Assert.True(map.LoadStage());
        RoomManager rm = RoomManager.GetInstance;
        Assert.Equal(map.GetRooms().Length, rm.GetRoomCount());
        foreach (DataRoom data in map.GetRooms())
        {
            Room room = rm.GetRoom(data.GetStartPoint().x, data.GetStartPoint().y);
            Assert.Equal(room.id, field.rooms[room.positionX, room.positionY]);
            Assert.Equal(data.GetWall(), Enumerable.Range(0, 4).Select(d => (int)room.GetWallType(d)));
            Assert.Equal(data.GetGeneralObject().Select(o => o.ID), room.GetRoomObjects().Where(o => o.GetComponent<Exit>() == null)
                .Select(o => ObjectIDInSaveLoadData.ConvertTypeToDataID(o.GetComponent<RoomObject>())));
        }
        Assert.Same(rm.GetRoom(0, 0), rm.GetFocusRoom());
        Assert.Same(rm.GetRoom(0, 0).transform, field.mainCharacter.transform.parent);
        Assert.Same(rm.GetRoom(2, 0), rm.GetExitRoom());

        // The rooms build their walls in their first frame.
        Frames(1);
        Assert.NotNull(rm.GetRoom(0, 0).GetWall(0));
        Assert.Null(rm.GetRoom(0, 0).GetWall(1));
        Assert.Null(EngineLoop.LastException);
    }

    // ---- Rules ----

    [Fact]
    public void SwappedRoomsTradeTheirCells()
    {
        GameField field = StartStage();
        RoomManager rm = RoomManager.GetInstance;
        Room a = rm.GetRoom(0, 0), b = rm.GetRoom(2, 0);
        rm.SwapRoomPosition(a.id, b.id);
        Assert.Same(b, rm.GetRoom(0, 0));
        Assert.Same(a, rm.GetRoom(2, 0));
        Assert.Equal((2, 0), (a.positionX, a.positionY));
        Assert.Equal(field.startPosition.x + 2 * Room.ROOMWIDTH, a.transform.position.x, 3);
        Assert.Equal(field.startPosition.x, b.transform.position.x, 3);
    }

    // A map object made from its save id (as a map loads) gives the same id back (as the map tool saves it).
    [Theory]
    [InlineData(RoomObject.ObjectType.Ladder, 0)]
    [InlineData(RoomObject.ObjectType.Mirror, 10)]
    [InlineData(RoomObject.ObjectType.Key, 2)]
    [InlineData(RoomObject.ObjectType.Ventilator, 11)]  // the blue one, with the poison gas
    public void ObjectSaveIdsRoundTrip(RoomObject.ObjectType type, int subType)
    {
        ObjectFactory factory = StageScene.Factories();
        int id = (int)type * 100 + subType;
        GameObject made = factory.CreateRoomObject(id, Vector3.zero);
        Assert.Equal(id, ObjectIDInSaveLoadData.ConvertTypeToDataID(made.GetComponent<RoomObject>()));
        Assert.Equal(type, ObjectIDInSaveLoadData.ConvertDataIDToType(id, out int sub));
        Assert.Equal(subType, sub);
    }

    // A map file that is missing, lacks its size or has a bad line does not load and leaves the defaults; a file with
    // only a size and a room loads, with the defaults for the rest.
    [Theory]
    [InlineData(null, false)]
    [InlineData("start 1\nroom 0 0", false)]
    [InlineData("size 2 1\nexit x", false)]
    [InlineData("size 2 1\nroom 2 0", false)]
    [InlineData("size 7 1", false)]
    [InlineData("size 2 1\nsomething 1", false)]
    [InlineData("size 2 1\nroom 1 0", true)]
    public void BadMapFilesDoNotLoad(string text, bool loads)
    {
        if (text != null) File.WriteAllText(BadMap, text);
        var map = new MapTemplate(8, 23, 1);
        map.startRoomId = 5;
        Assert.Equal(loads, map.LoadStage());
        Assert.Equal(loads ? 2 : 1, map.Width);
        Assert.Equal(loads ? new[] { (1, 0, 1, 0) } : new (int, int, int, int)[0],
            map.GetRooms().Select(r => (r.GetStartPoint().x, r.GetStartPoint().y, r.GetGoalPoint().x, r.GetGoalPoint().y)));
        Assert.Equal((0, 0, HeroCostume.DEFAULT), (map.startRoomId, map.exitRoomId, map.Costume));
    }
}
