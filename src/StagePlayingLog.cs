/*
 * Counts what the player does during one stage, one increment per call of each action method.
 * ApplyGamePlayData hands the totals to SaveDataManager and zeroes them, so the next stage starts
 * from nothing. GetPlayLog formats the current counts as text.
 */
using UnityEngine;

/// <summary>
/// 스테이지내에서 플레이어가 사용한 아이템등을 확인 하는 클래스
/// </summary>
public class StagePlayingLog
{
    private int moveRoomCount;
    private int rotateRoomCount;
    private int destoryWallCount;
    private int useLampCount;
    private int useItemCount;
    private int useExtramoveCount;
    private bool completeMarionette;
    private int destoryMarionetteCount;

    /// <summary>
    /// Totals are pushed before InitLog clears them, so a second call in a row adds nothing. The
    /// marionette destroy count goes through a Set call rather than an Add and is skipped when it
    /// is zero. The completion flag is passed only when true.
    /// </summary>
    public void ApplyGamePlayData()
    {
        SaveDataManager sdm = SaveDataManager.GetInstance;

        sdm.AddUsedLampCount(useLampCount);
        sdm.AddDestroyedWall(destoryWallCount);
        sdm.AddItemUseCount(useItemCount);
        sdm.AddExtraMoveCount(useExtramoveCount);
        sdm.AddRoomMoveCount(moveRoomCount);
        sdm.AddRoomRotateCount(rotateRoomCount);
        if (destoryMarionetteCount > 0)
        {
            sdm.SetDestroyMarionetteCount(destoryMarionetteCount);
        }
        if (completeMarionette)
        {
            sdm.SetCompleteMarionetteCount();
        }

        InitLog();
    }

    public void InitLog()
    {
        moveRoomCount = 0;
        rotateRoomCount = 0;
        destoryWallCount = 0;
        useLampCount = 0;
        useItemCount = 0;
        useExtramoveCount = 0;
        completeMarionette = false;
        destoryMarionetteCount = 0;
    }

    public void MoveRoom()
    {
        moveRoomCount++;
    }

    public void RotateRoom()
    {
        rotateRoomCount++;
    }

    public void UseLamp()
    {
        useLampCount++;
    }

    public void DestoryWall()
    {
        destoryWallCount++;
    }

    public void UseExtramove()
    {
        useExtramoveCount++;
    }

    public void UseItem()
    {
        useItemCount++;
    }

    /// <summary>
    /// A flag rather than a counter, so completing again in the same stage changes nothing.
    /// </summary>
    public void CompleteMarionette()
    {
        completeMarionette = true;
    }

    public void DestroyMarionette()
    {
        destoryMarionetteCount++;
    }

    /// <summary>
    /// Builds one "name : value" line per field, each ending in "\n". The bool prints as True or
    /// False, e.g. "completeMarionette : False".
    /// </summary>
    public string GetPlayLog()
    {
        string text = "";
        // move
        text += "moveRoomCount : " + moveRoomCount.ToString() + "\n";
        // rotate
        text += "rotateRoomCount : " + rotateRoomCount.ToString() + "\n";
        // destory
        text += "destoryWallCount : " + destoryWallCount.ToString() + "\n";
        // lamp
        text += "useLampCount : " + useLampCount.ToString() + "\n";
        // item
        text += "useItemCount : " + useItemCount.ToString() + "\n";
        // extramove
        text += "useExtramoveCount : " + useExtramoveCount.ToString() + "\n";
        // complete maronnette
        text += "completeMarionette : " + completeMarionette.ToString() + "\n";
        // destory maronnette
        text += "destoryMarionetteCount : " + destoryMarionetteCount.ToString() + "\n";

        return text;
    }
}
