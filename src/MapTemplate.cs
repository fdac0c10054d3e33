/*
 * Loads and saves one stage map as text through CFileManager, under "map/" plus a name built from
 * the theme, stage and type fields. LoadStage clears every field with Reset, then Read fills them
 * line by line; Read keeps the last room it opened, so room keys always apply to the room above
 * them. CreateStage writes the same keys in an order Read accepts, one room block after another.
 * Any read error resets the map again, so a failed load leaves the 1x1 empty map rather than part
 * of the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

// A stage's map: grid size, hero costume, background, start and exit room numbers (y * Width + x + 1), puzzle
// conditions, minimum moves, default item count and the rooms. It lives in Data/map/<FileName> as plain text, one
// "key values..." line each ('#' starts a comment); a "room x y" line opens a room, and the room keys after it
// (goal, walls, event, tied, doll, parts, iap, object) belong to that room. Only "size" is required.
public class MapTemplate
{
    public HeroCostume Costume = HeroCostume.DEFAULT;
    public int backGrooundImageID;
    public int startRoomId;
    public int exitRoomId;
    /// <summary>
    /// The three puzzle counts travel together on one "puzzle" line, in this order.
    /// </summary>
    public int getPuzzleCondtionCount1;
    public int getPuzzleCondtionCount2;
    public int getPuzzleCondtionCount3;
    public int minRoomMove;
    public int minObjectUse;
    public int minHeroMove;
    public int m_nDefaultItemUseCount;

    /// <summary>
    /// Used only to build FileName; the constructor, LoadStage(theme, stage, type) and CreateStage
    /// set them.
    /// </summary>
    private int theme;
    private int stage;
    private int type;
    /// <summary>
    /// Starts at 1 so that an unloaded map is 1x1; Read accepts a width of 1..6 and a height of
    /// 1..4.
    /// </summary>
    private int width = 1;
    private int height = 1;
    private POINT mapBGStartPoint = POINT.zero;
    private List<DataRoom> rooms = new List<DataRoom>();

    public MapTemplate()
    {
    }

    public MapTemplate(int theme, int stage, int type)
    {
        this.theme = theme;
        this.stage = stage;
        this.type = type;
    }

    // theme1stage01_1.map for theme 1, stage 1, map type 1.
    public string FileName { get { return "theme" + theme + "stage" + stage.ToString("00") + "_" + type + ".map"; } }
    public int Width { get { return width; } }
    public int Height { get { return height; } }
    public int DefaultItemUseCount { get { return m_nDefaultItemUseCount; } }

    public void SetMapSize(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public void SetMapBG_StartPoint(POINT point) { mapBGStartPoint = point; }
    public POINT GetMapBG_StartPoint() { return mapBGStartPoint; }
    public void ClearRooms() { rooms.Clear(); }
    public void AddRoom(DataRoom room) { rooms.Add(room); }
    /// <summary>
    /// ToArray gives a new array, so adding to or removing from it leaves the map's list alone, but
    /// its elements are the same DataRoom objects.
    /// </summary>
    public DataRoom[] GetRooms() { return rooms.ToArray(); }

    public bool LoadStage(int theme, int stage, int type)
    {
        this.theme = theme;
        this.stage = stage;
        this.type = type;
        return LoadStage();
    }

    // A missing file or a bad line leaves an empty 1x1 map and returns false.
    public bool LoadStage()
    {
        Reset();
        Stream stream = CFileManager.GetInstance.LoadMap("map/" + FileName);
        // Reset has already run, so a missing file also leaves the empty 1x1 map.
        if (stream == null)
            return false;

        string error;
        // Disposing the reader also closes the stream CFileManager returned.
        using (StreamReader reader = new StreamReader(stream))
            error = Read(reader);
        if (error == null)
            return true;

        Debug.LogError("[MapTemplate] " + FileName + ": " + error);
        // Drops whatever was read before the bad line.
        Reset();
        return false;
    }

    // Saves this map as theme/stage/type.
    public bool CreateStage(int theme, int stage, int type)
    {
        this.theme = theme;
        this.stage = stage;
        this.type = type;

        // The header starts with '#', so Read skips it.
        StringBuilder sb = new StringBuilder("# " + FileName + "\n");
        Line(sb, "size", width, height);
        Line(sb, "costume", Costume);
        Line(sb, "background", backGrooundImageID);
        Line(sb, "bgstart", mapBGStartPoint.x, mapBGStartPoint.y);
        Line(sb, "start", startRoomId);
        Line(sb, "exit", exitRoomId);
        Line(sb, "puzzle", getPuzzleCondtionCount1, getPuzzleCondtionCount2, getPuzzleCondtionCount3);
        Line(sb, "minimum", minRoomMove, minObjectUse, minHeroMove);
        Line(sb, "items", m_nDefaultItemUseCount);
        // Each room block starts with "room", and Read attaches the following keys to that room.
        // "goal" is always written, even when it equals the start cell.
        foreach (DataRoom room in rooms)
        {
            int[] wall = room.GetWall();
            Line(sb, "room", room.GetStartPoint().x, room.GetStartPoint().y);
            Line(sb, "goal", room.GetGoalPoint().x, room.GetGoalPoint().y);
            Line(sb, "walls", wall[0], wall[1], wall[2], wall[3]);
            Line(sb, "event", room.GetEventRoomID());
            // Only BETIED is written as 1. Any other attribute is written as 0 and reads back as
            // DEFAULT.
            Line(sb, "tied", room.GetAttribute() == DataRoom.ROOM_ATTRIBUTE.BETIED ? 1 : 0);
            Line(sb, "doll", room.WoodenDoll ? 1 : 0);
            // "parts" is written even with no parts; that bare key reads back as an empty list.
            sb.Append("parts");
            foreach (int part in room.PartsnumbersOfDoll)
                sb.Append(' ').Append(part);
            sb.Append('\n');
            Line(sb, "iap", room.GetIAP_PhonePostion());
            foreach (DataObject obj in room.GetGeneralObject())
                Line(sb, "object", obj.ID, obj.PositionX);
        }

        // Returns whatever SaveFile returns for the UTF-8 text.
        using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString())))
            return CFileManager.GetInstance.SaveFile("map/" + FileName, stream);
    }

    private void Reset()
    {
        width = 1;
        height = 1;
        Costume = HeroCostume.DEFAULT;
        backGrooundImageID = 0;
        mapBGStartPoint = POINT.zero;
        startRoomId = exitRoomId = 0;
        getPuzzleCondtionCount1 = getPuzzleCondtionCount2 = getPuzzleCondtionCount3 = 0;
        minRoomMove = minObjectUse = minHeroMove = 0;
        m_nDefaultItemUseCount = 0;
        rooms.Clear();
    }

    // Returns null when the whole text was read, otherwise what was wrong.
    private string Read(StreamReader reader)
    {
        bool sized = false;
        DataRoom room = null;
        string line;
        for (int lineNumber = 1; (line = reader.ReadLine()) != null; lineNumber++)
        {
            // Splitting on null separators splits on any whitespace, and RemoveEmptyEntries drops
            // runs of spaces. A blank line gives no fields and is skipped.
            string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Fields after the ones a key reads are ignored, except on "parts", which reads them
            // all.
            if (f.Length == 0 || f[0].StartsWith("#"))
                continue;
            try
            {
                switch (f[0])
                {
                    case "size":
                        width = Int(f[1]);
                        height = Int(f[2]);
                        if (width < 1 || width > 6 || height < 1 || height > 4)
                            return "line " + lineNumber + ": the size must be 1..6 by 1..4";
                        sized = true;
                        break;
                    // Parses the enum name that CreateStage writes; Enum.Parse also takes a
                    // number, and an unknown name throws into the catch below.
                    case "costume": Costume = (HeroCostume)Enum.Parse(typeof(HeroCostume), f[1]); break;
                    case "background": backGrooundImageID = Int(f[1]); break;
                    case "bgstart": mapBGStartPoint = new POINT(Int(f[1]), Int(f[2])); break;
                    case "start": startRoomId = Int(f[1]); break;
                    case "exit": exitRoomId = Int(f[1]); break;
                    case "puzzle":
                        getPuzzleCondtionCount1 = Int(f[1]);
                        getPuzzleCondtionCount2 = Int(f[2]);
                        getPuzzleCondtionCount3 = Int(f[3]);
                        break;
                    case "minimum":
                        minRoomMove = Int(f[1]);
                        minObjectUse = Int(f[2]);
                        minHeroMove = Int(f[3]);
                        break;
                    case "items": m_nDefaultItemUseCount = Int(f[1]); break;
                    case "room":
                        room = new DataRoom();
                        room.SetStartPoint(new POINT(Int(f[1]), Int(f[2])));
                        // A room with no "goal" line keeps its own cell as the goal.
                        room.SetGoalPoint(room.GetStartPoint());
                        rooms.Add(room);
                        break;
                    case "goal": room.SetGoalPoint(new POINT(Int(f[1]), Int(f[2]))); break;
                    case "walls": room.SetArrondWalls(Int(f[1]), Int(f[2]), Int(f[3]), Int(f[4])); break;
                    case "event": room.SetEventRoomID(Int(f[1])); break;
                    // Any nonzero value marks the room tied, e.g. "tied 2" gives BETIED.
                    case "tied": room.SetAttribute(Int(f[1]) != 0 ? DataRoom.ROOM_ATTRIBUTE.BETIED : DataRoom.ROOM_ATTRIBUTE.DEFAULT); break;
                    case "doll": room.WoodenDoll = Int(f[1]) != 0; break;
                    case "parts":
                        // "parts 2 5" adds part 2 and then part 5.
                        for (int i = 1; i < f.Length; i++)
                            room.AddPartsOfDoll(Int(f[i]));
                        break;
                    case "iap": room.SetIAP_PhonePostion(Float(f[1])); break;
                    case "object": room.SetGeneralObject(Int(f[1]), Float(f[2])); break;
                    // An unknown key stops the read at once, with its line number.
                    default: return "line " + lineNumber + ": unknown key " + f[0];
                }
            }
            catch (Exception)
            {
                // A missing or unreadable value, or a room key before any "room" line.
                return "line " + lineNumber + ": bad line \"" + line + "\"";
            }
        }

        // Checked only after the whole file is read, so "size" may come anywhere in it, even after
        // the rooms.
        if (!sized)
            return "no size";
        foreach (DataRoom r in rooms)
        {
            POINT p = r.GetStartPoint();
            // For a 3x2 grid, start cells x 0..2 and y 0..1 pass and "room 3 0" fails. Goal cells
            // are not checked here.
            if (p.x < 0 || p.y < 0 || p.x >= width || p.y >= height)
                return "room " + p.x + "," + p.y + " is off the " + width + "x" + height + " grid";
        }
        return null;
    }

    private static int Int(string s)
    {
        // With invariant culture, "1.5" or an empty field throws, and Read reports that line as
        // bad.
        return int.Parse(s, CultureInfo.InvariantCulture);
    }

    private static float Float(string s)
    {
        // Invariant culture reads "0.5" the same on every system locale.
        return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    private static void Line(StringBuilder sb, string key, params object[] values)
    {
        sb.Append(key);
        foreach (object v in values)
            sb.Append(' ').Append(v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : v.ToString());
        sb.Append('\n');
    }
}
