/// <summary>
/// Holds device-level settings as string values keyed by their DATATYPE names, and writes them as
/// one exported string under the "SYSTEM" key through DataIO_Prefs. The constructor fills in
/// defaults through InitData, so values are set before Load imports the saved string. Keys come
/// from the enum's ToString, so renaming a member changes the key it is stored under.
/// </summary>
public class SystemData : IData
{
    public enum DATATYPE
    {
        VOLUME_BGM,
        VOLUME_SE,

        USER_NUMBER,
        USER_NAME,
        USER_PICTURE_URL,

        ENABLE_PUSH,

        FULLSCREEN,
        SCREEN_SIZE,
        ENABLE_CLOUDSAVE
    }

    DataIO_Prefs dataIO = new DataIO_Prefs();

    public SystemData()
    {
        InitData();
    }

    


    public void InitData()
    {
        SetData(DATATYPE.VOLUME_BGM, "1");
        SetData(DATATYPE.VOLUME_SE, "1");

        SetData(DATATYPE.USER_NUMBER, "0");
        SetData(DATATYPE.USER_NAME, "GUEST");
        SetData(DATATYPE.USER_PICTURE_URL, "");

        SetData(DATATYPE.ENABLE_PUSH, "1");

        SetData(DATATYPE.FULLSCREEN, "1");
        SetData(DATATYPE.SCREEN_SIZE, "0");
        SetData(DATATYPE.ENABLE_CLOUDSAVE, "0");
    }

    public string GetData(DATATYPE key)
    {
        return GetData(key.ToString());
    }

    public void SetData<T>(DATATYPE key, T value)
    {
        SetData(key.ToString(), value);
    }

    public void Save()
    {
        string save = ExportSaveData(false);
        dataIO.Save("SYSTEM", save);
    }

    public void Load()
    {
        string load = dataIO.Load("SYSTEM");
        ImportSaveData(load);
    }
}
