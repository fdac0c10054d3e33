/*
 * Builds placeholder background tiles on the room grid and trims their edge glows so that touching
 * tiles read as one area. SetGuideBG with show true creates an EmptyBG prefab at a grid cell and
 * numbers it with GameContext.ActivatedRoomCount. With show false it destroys the highest-numbered
 * tile. Once the count reaches the RoomManager pool size, LightSettingBG hides every glow on a
 * shared edge, then adds corner pieces where a remaining glow meets a hidden one. Neighbors are
 * found by raycasting along +z into the adjacent cell and matching child names by their last
 * letter, so tiles need colliders.
 */
using UnityEngine;

public class GameHint {

    public void SetGuideBG(bool show, POINT roomPt, POINT goalPt)
    {
        GameContext gCtx;
        Vector3 bgPosition;
        RoomManager rmMgr;

        if (show)
        {
            gCtx = GameContext.GetInstance;
            // The grid is centered on the origin. With Width 3 the columns sit at -ROOMWIDTH, 0
            // and +ROOMWIDTH, so goal.x 2 lands at +ROOMWIDTH. Rows follow the same rule with
            // ROOMHEIGHT, and z is 8.
            bgPosition = new Vector3(-Room.ROOMWIDTH / 2.0f * (gCtx.stage.Width - 1), -Room.ROOMHEIGHT / 2.0f * (gCtx.stage.Height - 1), 8.0f) + new Vector3(Room.ROOMWIDTH * goalPt.x, Room.ROOMHEIGHT * goalPt.y);
            GameObject bgObj = Resources.Load("EmptyBG") as GameObject;

            bgObj = MonoBehaviour.Instantiate(bgObj, bgPosition, Quaternion.identity) as GameObject;
            // The name uses the count before it is incremented, giving EmptyBG00, EmptyBG01 and so
            // on. LightSettingBG and the hide branch find tiles by these names.
            bgObj.name = "EmptyBG" + gCtx.ActivatedRoomCount.ToString("00");

            rmMgr = RoomManager.GetInstance;
            gCtx.ActivatedRoomCount++;
            // Trimming runs once, when the tile count reaches the pool size.
            if (gCtx.ActivatedRoomCount == rmMgr._pool.Count)
            {
                this.LightSettingBG(gCtx.ActivatedRoomCount);
            }

        }
        else
        {
            gCtx = GameContext.GetInstance;

            // The count is decremented first so the name matches the newest tile; goalPt does not
            // choose which tile is removed.
            gCtx.ActivatedRoomCount--;

            MonoBehaviour.DestroyImmediate(GameObject.Find("EmptyBG" + gCtx.ActivatedRoomCount.ToString("00")));
        }

    }

    /// <summary>
    /// The order matters: the fill pass reads which glows are still enabled, so every shared-edge
    /// glow has to be hidden before any corner is placed.
    /// </summary>
    void LightSettingBG(int count)
    {
        GameObject target;
        for (int i = 0; i < count; i++)
        {
            target = GameObject.Find("EmptyBG" + i.ToString("00"));
            for (int j = 1; j <= 4; j++)
            {
                this.CheckGlow(target, j);
            }
        }

        for (int i = 0; i < count; i++)
        {
            target = GameObject.Find("EmptyBG" + i.ToString("00"));
            for (int j = 1; j <= 4; j++)
            {
                this.FillBetweenGlows(target, j);
            }
         }



    }



    /// <summary>
    /// 연결된 방인지를 체크해서 글로우 효과가 나오지 않도록 처리.
    /// </summary>
    /// <param name="obj">체크할 방배경</param>
    /// <param name="dir">체크할 방향 left:1, up:2, right:3, down:4</param>
    void CheckGlow(GameObject obj, int dir)
    {
        // Direction 1 probes the cell at +ROOMWIDTH and hides the neighbor's children ending in l.
        // Direction 2 probes -ROOMHEIGHT and hides u, 3 probes -ROOMWIDTH and hides r, and any
        // other value probes +ROOMHEIGHT and hides d. Every tile runs all four directions, so both
        // sides of each shared edge end up hidden.
        Ray ray;
        Vector3 pos = obj.transform.position;
        // With tiles at z 8, the ray starts at z 0, and its 10-unit length crosses the tile plane.
        pos.z -= 8.0f;

        if (dir == 1)
        {
            ray = new Ray(pos + new Vector3(Room.ROOMWIDTH, 0), Vector3.forward);
        }
        else if (dir == 2)
        {
            ray = new Ray(pos + new Vector3(0, -Room.ROOMHEIGHT), Vector3.forward);
        }
        else if (dir == 3)
        {
            ray = new Ray(pos + new Vector3(-Room.ROOMWIDTH, 0), Vector3.forward);
        }
        else
        {
            ray = new Ray(pos + new Vector3(0, Room.ROOMHEIGHT), Vector3.forward);
        }

        RaycastHit[] hit = Physics.RaycastAll(ray, 10.0f);
        string dirStr = null;
        foreach (var roomHit in hit)
        {
            if (roomHit.transform.name.StartsWith("EmptyBG"))
            {
                Transform[] found = roomHit.transform.GetComponentsInChildren<Transform>();
                foreach (var find in found)
                {
                    switch (dir)
                    {
                        case 1: dirStr = "l";
                            break;
                        case 2: dirStr = "u";
                            break;
                        case 3: dirStr = "r";
                            break;
                        case 4: dirStr = "d";
                            break;
                    }
                    // Only the last letter is compared, so every child with that ending is hidden.
                    if (find.transform.name.EndsWith(dirStr))
                    {
                        find.GetComponent<Renderer>().enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Probes the same neighbor cell as CheckGlow. Directions 1 and 3 check the neighbor's top and
    /// bottom glows on its left or right edge. Directions 2 and 4 check its right and left glows on
    /// its top or bottom edge. The checks repeat once per renderer in the neighbor, and CheckFill
    /// keeps a corner that already holds a matching piece from being filled again.
    /// </summary>
    void FillBetweenGlows(GameObject targetBG, int dir)
    {
        Ray ray;
        Vector3 pos = targetBG.transform.position;
        pos.z -= 8.0f;

        if (dir == 1)
        {
            ray = new Ray(pos + new Vector3(Room.ROOMWIDTH, 0), Vector3.forward);
        }
        else if (dir == 2)
        {
            ray = new Ray(pos + new Vector3(0, -Room.ROOMHEIGHT), Vector3.forward);
        }
        else if (dir == 3)
        {
            ray = new Ray(pos + new Vector3(-Room.ROOMWIDTH, 0), Vector3.forward);
        }
        else
        {
            ray = new Ray(pos + new Vector3(0, Room.ROOMHEIGHT), Vector3.forward);
        }

        RaycastHit[] hit = Physics.RaycastAll(ray, 10.0f);
        foreach (var roomHit in hit)
        {
            if (roomHit.transform.name.StartsWith("EmptyBG"))
            {
                Renderer[] per = roomHit.transform.GetComponentsInChildren<Renderer>();
                for (int i = 0; i < per.Length; i++)
                {
                    switch (dir)
                    {
                        case 1: CheckUpsideFill(roomHit.transform.gameObject, "l");
                            CheckDownsideFill(roomHit.transform.gameObject, "l");
                            break;
                        case 2: CheckRightsideFill(roomHit.transform.gameObject, "u");
                            CheckLeftsideFill(roomHit.transform.gameObject, "u");
                            break;
                        case 3: CheckUpsideFill(roomHit.transform.gameObject, "r");
                            CheckDownsideFill(roomHit.transform.gameObject, "r");
                            break;
                        case 4: CheckRightsideFill(roomHit.transform.gameObject, "d");
                            CheckLeftsideFill(roomHit.transform.gameObject, "d");
                            break;
                    }
                }
            }
        }
    }    

    /// <summary>
    /// If the top glow is still enabled, puts a ui_glow_s piece at the top-left corner (l) or
    /// top-right corner (any other letter). The piece sits 0.2 lower in z than the glow and is
    /// parented to the tile. The loop stops after the first placement or when CheckFill finds a
    /// name ending in l or r at that corner.
    /// </summary>
    void CheckUpsideFill(GameObject cntRoom, string dir)
    {
        if (cntRoom.name.StartsWith("EmptyBG"))
        {
            Renderer[] roomAllGlow = cntRoom.GetComponentsInChildren<Renderer>();
            Vector3 putPosition = Vector3.zero;

            foreach (var item in roomAllGlow)
            {
                if (item.name.EndsWith("glow_u") && item.enabled)
                {
                    if (dir.Equals("l"))
                    {
                        putPosition = new Vector3(cntRoom.transform.position.x - Room.ROOMWIDTH/2.0f, cntRoom.transform.position.y + Room.ROOMHEIGHT/2.0f, item.transform.position.z-0.2f);
                        if (CheckFill(putPosition, "l") || CheckFill(putPosition, "r")) break;
                        GameObject fillObj = MonoBehaviour.Instantiate(Resources.Load("ui_glow_s"), putPosition, Quaternion.identity) as GameObject;
                        fillObj.transform.parent = cntRoom.transform;
                        fillObj.name = "ui_fill_l";
                    }
                    else
                    {
                        putPosition = new Vector3(cntRoom.transform.position.x + Room.ROOMWIDTH/2.0f, cntRoom.transform.position.y + Room.ROOMHEIGHT/2.0f, item.transform.position.z-0.2f);
                        if (CheckFill(putPosition, "l") || CheckFill(putPosition, "r")) break;
                        GameObject fillObj = MonoBehaviour.Instantiate(Resources.Load("ui_glow_s"), putPosition, Quaternion.identity) as GameObject;
                        fillObj.transform.parent = cntRoom.transform;
                        fillObj.name = "ui_fill_r";
                    }
                }
            }
        }
    }

    void CheckDownsideFill(GameObject cntRoom, string dir)
    {
        Renderer[] roomAllGlow = cntRoom.GetComponentsInChildren<Renderer>();
        Vector3 putPosition = Vector3.zero;

        foreach (var item in roomAllGlow)
        {
            if (item.name.EndsWith("glow_d") && item.enabled)
            {
                if (dir.Equals("l"))
                {
                    putPosition = new Vector3(cntRoom.transform.position.x - Room.ROOMWIDTH/2.0f, cntRoom.transform.position.y - Room.ROOMHEIGHT/2.0f, item.transform.position.z-0.2f);
                    if (CheckFill(putPosition, "l") || CheckFill(putPosition, "r")) break;
                    GameObject fillObj = MonoBehaviour.Instantiate(Resources.Load("ui_glow_s"), putPosition, Quaternion.identity) as GameObject;
                    fillObj.transform.parent = cntRoom.transform;
                    fillObj.name = "ui_fill_l";

                    // Bottom corners turn the piece 180 degrees, right-side pieces 270, and
                    // left-side pieces 90.
                    fillObj.transform.Rotate(Vector3.forward, 180.0f);
                }
                else
                {
                    putPosition = new Vector3(cntRoom.transform.position.x + Room.ROOMWIDTH/2.0f, cntRoom.transform.position.y - Room.ROOMHEIGHT/2.0f, item.transform.position.z-0.2f);
                    if (CheckFill(putPosition, "l") || CheckFill(putPosition, "r")) break;
                    GameObject fillObj = MonoBehaviour.Instantiate(Resources.Load("ui_glow_s"), putPosition, Quaternion.identity) as GameObject;
                    fillObj.transform.parent = cntRoom.transform;
                    fillObj.name = "ui_fill_r";

                    fillObj.transform.Rotate(Vector3.forward, 180.0f);
                }
            }
        }
    }

    /// <summary>
    /// For vertical edges the same rule applies: an enabled right glow gives a piece at the
    /// top-right corner (u) or bottom-right corner (any other letter). The piece is skipped when a
    /// name ending in d or u is already at that corner.
    /// </summary>
    void CheckRightsideFill(GameObject cntRoom, string dir)
    {
        Renderer[] roomAllGlow = cntRoom.GetComponentsInChildren<Renderer>();
        Vector3 putPosition = Vector3.zero;

        foreach (var item in roomAllGlow)
        {
            if (item.name.EndsWith("glow_r") && item.enabled)
            {
                if (dir.Equals("u"))
                {
                    putPosition = new Vector3(cntRoom.transform.position.x + Room.ROOMWIDTH/2.0f, cntRoom.transform.position.y + Room.ROOMHEIGHT/2.0f, item.transform.position.z-0.2f);
                    if (CheckFill(putPosition, "d") || CheckFill(putPosition, "u")) break;
                    GameObject fillObj = MonoBehaviour.Instantiate(Resources.Load("ui_glow_s"), putPosition, Quaternion.identity) as GameObject;
                    fillObj.transform.parent = cntRoom.transform;
                    fillObj.name = "ui_fill_u";
                    fillObj.transform.Rotate(Vector3.forward, 270.0f);
                }
                else
                {
                    putPosition = new Vector3(cntRoom.transform.position.x + Room.ROOMWIDTH/2.0f, cntRoom.transform.position.y - Room.ROOMHEIGHT/2.0f, item.transform.position.z-0.2f);
                    if (CheckFill(putPosition, "d") || CheckFill(putPosition, "u")) break;
                    GameObject fillObj = MonoBehaviour.Instantiate(Resources.Load("ui_glow_s"), putPosition, Quaternion.identity) as GameObject;
                    fillObj.transform.parent = cntRoom.transform;
                    fillObj.name = "ui_fill_d";
                    fillObj.transform.Rotate(Vector3.forward, 270.0f);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors CheckRightsideFill for the left glow and the left corners.
    /// </summary>
    void CheckLeftsideFill(GameObject cntRoom, string dir)
    {
        Renderer[] roomAllGlow = cntRoom.GetComponentsInChildren<Renderer>();
        Vector3 putPosition = Vector3.zero;

        foreach (var item in roomAllGlow)
        {
            if (item.name.EndsWith("glow_l") && item.enabled)
            {
                if (dir.Equals("u"))
                {
                    putPosition = new Vector3(cntRoom.transform.position.x - Room.ROOMWIDTH/2.0f, cntRoom.transform.position.y + Room.ROOMHEIGHT/2.0f, item.transform.position.z-0.2f);
                    if (CheckFill(putPosition, "d") || CheckFill(putPosition, "u")) break;
                    GameObject fillObj = MonoBehaviour.Instantiate(Resources.Load("ui_glow_s"), putPosition, Quaternion.identity) as GameObject;
                    fillObj.transform.parent = cntRoom.transform;
                    fillObj.name = "ui_fill_u";
                    fillObj.transform.Rotate(Vector3.forward, 90.0f);
                }
                else
                {
                    putPosition = new Vector3(cntRoom.transform.position.x - Room.ROOMWIDTH/2.0f, cntRoom.transform.position.y - Room.ROOMHEIGHT/2.0f, item.transform.position.z-0.2f);
                    if (CheckFill(putPosition, "u") || CheckFill(putPosition, "d")) break;
                    GameObject fillObj = MonoBehaviour.Instantiate(Resources.Load("ui_glow_s"), putPosition, Quaternion.identity) as GameObject;
                    fillObj.transform.parent = cntRoom.transform;
                    fillObj.name = "ui_fill_d";
                    fillObj.transform.Rotate(Vector3.forward, 90.0f);
                }
            }
        }
    }

    bool CheckFill(Vector3 pos, string dir)
    {

        // Casts a ray along +z from 8 units below pos in z for 10 units; it returns false when
        // nothing hit has a name ending in dir.
        RaycastHit[] hit = Physics.RaycastAll(new Ray(new Vector3(pos.x, pos.y, pos.z - 8.0f), Vector3.forward), 10.0f);
        foreach (var roomHit in hit)
        {
            if (roomHit.transform.name.EndsWith(dir))
            {
                return true;
            }
        }


        return false;
    }
}
