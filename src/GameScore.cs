/*
 * 게임 점수 계산기
 * 총 3가지 점수를 산출한다.
 *1. 물체조작 2. 플레이어의 이동 거리 3. 방 이동 회수
 */

#region References

using UnityEngine;

#endregion

/// <summary>
/// 게임 진행에 관한 점수
/// </summary>
public class GameScore
{
    #region Data

     /// <summary>
     /// Counts of room moves, object uses and hero moves, raised by the Increase methods and
     /// compared against allowances in CalculateScore.
     /// </summary>
     int _roomMoveCount = 0;
     int _objectUseCount = 0;
     int _heroMoveCount = 0;

     /// <summary>
     /// Per-category scores set by CalculateScore; StageScore is their sum.
     /// </summary>
     int _roomMoveScore = 0;
     int _objectUseScore = 0;
     int _heroMoveScore = 0;

     bool _NewRecord = false;

    #endregion

    #region Get / Set

    public int RoomMoveScore
    {
        get { return _roomMoveScore; }
    }

    public int ObjectScore
    {
        get { return _objectUseScore; }
    }

    public int HeroMoveScore
    {
        get { return _heroMoveScore; }
    }

    public int StageScore
    {
        get
        {
            return _roomMoveScore + _objectUseScore + _heroMoveScore;
        }
    }

    public bool NewRecord
    {
        get { return _NewRecord; }
    }
    #endregion

    #region Public Method

    public void IncreaseRoomMoveCount()
    {
        ++_roomMoveCount;
    }

    public void IncreaseObjectCount()
    {
        ++_objectUseCount;
    }

    public void IncreaseHeroMoveCount()
    {
        ++_heroMoveCount;
    }
    #endregion

    /// <summary>
    /// Multiplies puzzle3 to give the slack allowed above each minimum count.
    /// </summary>
    const float weightValue = 10;

    #region Constructor

    public GameScore()
    {
        InitGameScore();
    }

    /// <summary>
    /// Clears counts, scores and the record flag; the constructor calls it through InitGameScore.
    /// </summary>
    public void ResetScore()
    {
        _roomMoveCount = 0;
        _objectUseCount = 0;
        _heroMoveCount = 0;

        _roomMoveScore = 0;
        _objectUseScore = 0;
        _heroMoveScore = 0;
        _NewRecord = false;
    }

    public void CalculateScore(float puzzle3, float puzzle1, float minRoomMove, float minObjectUse, float minHerMove)
    {
        // A zero puzzle3 becomes 0.25 so that 25 / puzzle3 does not divide by zero; the allowance
        // is then 2.5 over the minimum and the multiplier 100.
        if (puzzle3 == 0)
        {
            puzzle3 = 0.25f;
        }

        //방이동 점수 부분
        if ((weightValue * puzzle3 + minRoomMove) < _roomMoveCount)
        {
            _roomMoveScore = 0;
        }
        else
        {
            _roomMoveScore = (int)((weightValue * puzzle3 + minRoomMove - _roomMoveCount) * 50 * (25 / puzzle3));
        }


        //물체사용시 점수 부분
        if ((weightValue * puzzle3 + minObjectUse) < _objectUseCount)
        {
            _objectUseScore = 0;
        }
        else
        {
            // Object uses follow the same allowance with weight 35, and hero moves with weight 11.
            _objectUseScore = (int)((weightValue * puzzle3 + minObjectUse - _objectUseCount) * 35 * (25 / puzzle3));
        }


        //영웅 이동수 점수 부분
        if ((weightValue * puzzle3 + minHerMove) < _heroMoveCount)
        {
            _heroMoveScore = 0;
        }
        else
        {
            _heroMoveScore = (int)((weightValue * puzzle3 + minHerMove - _heroMoveCount) * 11 * (25 / puzzle3));
        }

        SaveDataManager _savedataManager = SaveDataManager.GetInstance;
        GameContext gameContext = GameContext.GetInstance;
    }

    #endregion

    #region Private Method

    private void InitGameScore()
    {
        ResetScore();
    }

    #endregion
}
