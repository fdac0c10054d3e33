/*
 * Keeps the game's settings and progress as string-keyed values in the inherited IData storage,
 * with each value named by a DATATYPE member plus an optional index. GenerateKey turns that pair
 * into the string key used by every get and set method here, both local and cloud. The constructor
 * seeds every key with a default through InitData. Load then replaces the defaults with the string
 * stored under "Rooms", and Save exports the current values back under that same name.
 * ParseDataFromCloud brings in a cloud string, either over local data or into the cloud side.
 */
using UnityEngine;

public class GamePlayData : IData
{
    /// <summary>
    /// Most members name one key; THEME_OPEN, STAGE_UNLOCK, STAGE_GOLDPUZZLE and TROPHY_GETSTATE
    /// each name a family of keys told apart by an index.
    /// </summary>
    public enum DATATYPE
    {
        DATA = 0,           // save data
        VOLUME_BGM,         // bgm볼륨
        VOLUME_SE,          // se볼륨
        VIBRATION,          // 진동 온오프
        AUTO_LOGIN,         // 자동 로그인
        SCREEN_SIZE,        // 스크린 사이즈
        ENABLE_CLOUDSAVE,   // 클라우드 세이브 사용여부
        LAST_SAVE_DATE,     // 최근 저장일시
        
        THEME_OPEN,
        LAST_PLAYED_THEME,
        LAST_PLAYED_LEVEL,
        LANGUAGE,

        STAGE_UNLOCK,
        STAGE_GOLDPUZZLE,
        CONDITION_ENDING,
        UNDERWORLD_1_WARNING,
        UNDERWORLD_2_WARNING,
        UNDERWORLD_3_WARNING,
        UNDERWORLD_4_WARNING,

        CONDITION_LAMP_USE,
        CONDITION_GAMEOVER,
        CONDITION_DESTORYWALL,
        CONDITION_ROOM_MOVE,
        CONDITION_ROOM_ROTATE,
        CONDITION_TOTAL_GOLDPUZZLE,
        CONDITION_EXTRAMOVE_USE,
        CONDITION_ITEM_USE,
        CONDITION_COMPLETE_MARIONETTE,
        CONDITION_DESTROY_MARIONETTE,

        TROPHY_GETSTATE
    }

    /// <summary>
    /// Used only by Save and Load, always under the name "Rooms".
    /// </summary>
    DataIO_Prefs dataIO = new DataIO_Prefs();

    public GamePlayData()
    {
        // Seeding here means every key already holds a default before any Load or cloud import
        // runs.
        InitData();
    }

    public string GetData(DATATYPE datatype, int index = 1)
    {
        // The index only matters for the indexed families, so the default of 1 here and -1 in
        // SetData make no difference for plain keys; for example, (STAGE_UNLOCK, 305) reads
        // "STAGE_UNLOCK0305".
        string key = GenerateKey(datatype, index);
        return this.GetData(key);
    }

    public string GetDataFromCloud(DATATYPE datatype, int index = 1)
    {
        string key = GenerateKey(datatype, index);
        return this.GetDataCloud(key);
    }

    public void SetData<T>(DATATYPE datatype, T value, int index = -1)
    {
        string key = GenerateKey(datatype, index);
        base.SetData<T>(key, value);
    }

    public void SetDataToCloud<T>(DATATYPE datatype, T value, int index = -1)
    {
        string key = GenerateKey(datatype, index);
        base.SetDataCloud<T>(key, value);
    }

    public void Save()
    {
        // Runs before the export, so whatever this call updates is already in the exported
        // snapshot.
        SaveDataManager.GetInstance.SetTotalGoldPuzzle();

        string saveData = ExportSaveData();
        // On a null export nothing is written, and the string last stored under "Rooms" stays in
        // place.
        if (saveData != null)
            dataIO.Save("Rooms", saveData);
        else
            Debug.Log("save data is null");
    }

    public void Load()
    {
        string saveData = dataIO.Load("Rooms");
        base.ImportSaveData(saveData);
    }

    public void ParseDataFromCloud(string data, bool overwriteLocal)
    {
        ScreenDebug.Instance.ShowDebugText("[GamePlayData] ParseDataFromCloud : " + data);

        // With overwriteLocal set, the cloud string goes through the same import as Load;
        // otherwise it goes to the cloud-side import.
        if(overwriteLocal)
            base.ImportSaveData(data);
        else
            base.ImportSaveDataCloud(data);
    }

    /// <summary>
    /// Init the Play data. 
    /// </summary>
    public void InitData(bool fromNotice = false)
    {
        // DATA PART
        this.SetData<string>(DATATYPE.DATA, "Rooms");
        this.SetData<string>(DATATYPE.VOLUME_BGM, "1");
        this.SetData<string>(DATATYPE.VOLUME_SE, "1");
        this.SetData<string>(DATATYPE.VIBRATION, "1");
        // A reset coming from a notice keeps the player's current auto-login choice.
        if (!fromNotice) {
            this.SetData<string>(DATATYPE.AUTO_LOGIN, "0");
        }
        this.SetData<string>(DATATYPE.SCREEN_SIZE, "0");
        this.SetData<string>(DATATYPE.ENABLE_CLOUDSAVE, "0");
        // Invariant culture keeps the stored date text the same whatever the device locale.
        this.SetData<string>(DATATYPE.LAST_SAVE_DATE, System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));

        // Only theme 1 starts open; the keys are THEME_OPEN01 to THEME_OPEN08.
        this.SetData<int>(DATATYPE.THEME_OPEN, 1, 1);
        this.SetData<int>(DATATYPE.THEME_OPEN, 0, 2);
        this.SetData<int>(DATATYPE.THEME_OPEN, 0, 3);
        this.SetData<int>(DATATYPE.THEME_OPEN, 0, 4);
        this.SetData<int>(DATATYPE.THEME_OPEN, 0, 5);
        this.SetData<int>(DATATYPE.THEME_OPEN, 0, 6);
        this.SetData<int>(DATATYPE.THEME_OPEN, 0, 7);
        this.SetData<int>(DATATYPE.THEME_OPEN, 0, 8);

        this.SetData<int>(DATATYPE.LAST_PLAYED_THEME, 1);
        this.SetData<int>(DATATYPE.LAST_PLAYED_LEVEL, 1);

        // LEVEL DATA
        int theme_Num = 8;
        // Themes 1 to 4 have 25 stages and themes 5 to 8 have 12; i only grows, so once it is set
        // to 12 it stays 12.
        int stage_MaxNum = 25;
        for (int i = 1; i <= theme_Num; ++i)
        {
            if (i >= 5)
                stage_MaxNum = 12;
            for (int j = 1; j <= stage_MaxNum; ++j)
            {
                // A stage is indexed as theme*100+stage, so theme 3, stage 7 gives 307, which
                // becomes the key "STAGE_UNLOCK0307".
                this.SetData<int>(DATATYPE.STAGE_UNLOCK, 0, i * 100 + j);
                this.SetData<int>(DATATYPE.STAGE_GOLDPUZZLE, 0, i * 100 + j);

                // The first stage of each of themes 5 to 8 starts unlocked, overriding the 0
                // written just above.
                if(i >= 5 && j == 1)
                    this.SetData<int>(DATATYPE.STAGE_UNLOCK, 1, i * 100 + j);
            }
        }
        // Stage 1 of theme 1 is unlocked after the loop, because the loop has just written 0 for
        // it.
        this.SetData<int>(DATATYPE.STAGE_UNLOCK, 1, 101);
        this.SetData<int>(DATATYPE.CONDITION_ENDING, 0);

        this.SetData<int>(DATATYPE.UNDERWORLD_1_WARNING, 1);
        this.SetData<int>(DATATYPE.UNDERWORLD_2_WARNING, 1);
        this.SetData<int>(DATATYPE.UNDERWORLD_3_WARNING, 1);
        this.SetData<int>(DATATYPE.UNDERWORLD_4_WARNING, 1);

        this.SetData<int>(DATATYPE.CONDITION_LAMP_USE, 0);
        this.SetData<int>(DATATYPE.CONDITION_GAMEOVER, 0);
        this.SetData<int>(DATATYPE.CONDITION_DESTORYWALL, 0);
        this.SetData<int>(DATATYPE.CONDITION_ROOM_MOVE, 0);
        this.SetData<int>(DATATYPE.CONDITION_ROOM_ROTATE, 0);
        this.SetData<int>(DATATYPE.CONDITION_TOTAL_GOLDPUZZLE, 0);
        this.SetData<int>(DATATYPE.CONDITION_EXTRAMOVE_USE, 0);
        this.SetData<int>(DATATYPE.CONDITION_ITEM_USE, 0);
        this.SetData<int>(DATATYPE.CONDITION_COMPLETE_MARIONETTE, 0);
        this.SetData<int>(DATATYPE.CONDITION_DESTROY_MARIONETTE, 0);

        //TROPHY
        for (int i = 0; i < 22; ++i)
            this.SetData<int>(DATATYPE.TROPHY_GETSTATE, 0, i);
        
    }

    /// <summary>
    /// Resets only the first-stage unlock, the ending flag and the four warnings; other stage
    /// unlocks, gold puzzles, counters and trophies keep their values.
    /// </summary>
    public void InitPlayData()
    {
        this.SetData<int>(DATATYPE.STAGE_UNLOCK, 1, 101);
        this.SetData<int>(DATATYPE.CONDITION_ENDING, 0);

        this.SetData<int>(DATATYPE.UNDERWORLD_1_WARNING, 1);
        this.SetData<int>(DATATYPE.UNDERWORLD_2_WARNING, 1);
        this.SetData<int>(DATATYPE.UNDERWORLD_3_WARNING, 1);
        this.SetData<int>(DATATYPE.UNDERWORLD_4_WARNING, 1);
    }

    public string GetFullData(bool isEcrypt)
    {
        // The flag is passed straight to the export, which decides whether the returned text is
        // encrypted.
        return ExportSaveData(isEcrypt);
    }

    static string GenerateKey(DATATYPE datatype, int index = -1)
    {
        string key = "";
        switch (datatype)
        {
            case DATATYPE.STAGE_UNLOCK:
            case DATATYPE.STAGE_GOLDPUZZLE:
                // Pads to four digits, so theme*100+stage indices from 101 to 825 keep a fixed
                // width.
                key = datatype.ToString() + index.ToString("0000");
                break;
            case DATATYPE.THEME_OPEN:
                // Pads to two digits, for example 3 becomes "THEME_OPEN03".
                key = datatype.ToString() + index.ToString("00");
                break;
            case DATATYPE.TROPHY_GETSTATE:
                // Not padded, so index 5 gives "TROPHY_GETSTATE5" and index 15 gives
                // "TROPHY_GETSTATE15".
                key = datatype.ToString() + index.ToString();
                break;
            case DATATYPE.DATA:
            case DATATYPE.VOLUME_BGM:
            case DATATYPE.VOLUME_SE:
            case DATATYPE.VIBRATION:
            case DATATYPE.AUTO_LOGIN:
            case DATATYPE.SCREEN_SIZE:
            case DATATYPE.ENABLE_CLOUDSAVE:
            case DATATYPE.LAST_SAVE_DATE:
            case DATATYPE.LAST_PLAYED_THEME:
            case DATATYPE.LAST_PLAYED_LEVEL:
            case DATATYPE.LANGUAGE:
            case DATATYPE.CONDITION_ENDING:
            case DATATYPE.UNDERWORLD_1_WARNING:
            case DATATYPE.UNDERWORLD_2_WARNING:
            case DATATYPE.UNDERWORLD_3_WARNING:
            case DATATYPE.UNDERWORLD_4_WARNING:
            case DATATYPE.CONDITION_LAMP_USE:
            case DATATYPE.CONDITION_GAMEOVER:
            case DATATYPE.CONDITION_DESTORYWALL:
            case DATATYPE.CONDITION_ROOM_MOVE:
            case DATATYPE.CONDITION_ROOM_ROTATE:
            case DATATYPE.CONDITION_TOTAL_GOLDPUZZLE:
            case DATATYPE.CONDITION_EXTRAMOVE_USE:
            case DATATYPE.CONDITION_ITEM_USE:
            case DATATYPE.CONDITION_COMPLETE_MARIONETTE:
            case DATATYPE.CONDITION_DESTROY_MARIONETTE:
                // For these members the index is ignored, so any index maps to the same key.
                key = datatype.ToString();
                break;
            default:
                // Every declared member has a case above, so this branch is reached only when an
                // integer outside the declared values is cast to DATATYPE; it logs that value and
                // returns key as it was first set.
                Debug.Log("NO STATUS : " + datatype);
                break;
        }
        return key;
    }
}
