/*
 * Stores each named string in Unity PlayerPrefs. Save writes and flushes to disk at once and
 * always returns true, and Load returns PlayerPrefs' default empty string for a missing key.
 */
using UnityEngine;

public class DataIO_Prefs : IDataIO
{
    public DataIO_Prefs()
    {
        
    }

    public string Load(string dataName)
    {
        string returnValue = PlayerPrefs.GetString(dataName);
        Debug.Log("<color=orange>XXXXXXXXXXXX LOAD : </color>" + dataName + " = " + returnValue);
        return returnValue;
    }

    public bool Save(string dataName, string data)
    {
        Debug.Log("<color=orange>XXXXXXXXXXXX SAVE : </color>" + dataName);
        PlayerPrefs.SetString(dataName, data);
        PlayerPrefs.Save();
        return true;
    }

    public bool CheckDataExsits(string dataName)
    {
        return PlayerPrefs.HasKey(dataName);
    }
}
