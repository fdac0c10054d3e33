/*
 * Reads and writes text save files as whole strings, with GetFullFilepath turning each name into a
 * .SAV path under a per-user folder. Load returns null when the file or folder is missing, while
 * Save reports any failure by returning false. Writes on one instance take turns through a lock.
 */
using System.IO;
using UnityEngine;

public class DataIO_File : IDataIO {
    protected string dataPath;
    object _lock = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="DataIO_File"/> class.
    /// </summary>
    public DataIO_File()
    {
        // Only desktop players and editors set dataPath and create the folder. Elsewhere it stays
        // null, and string concatenation treats null as empty, so the path becomes just the file
        // name plus .SAV.
        switch (Application.platform) {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                dataPath = Application.persistentDataPath + "/Data/user/";
                if (!Directory.Exists(dataPath)) {
                    Directory.CreateDirectory(dataPath);
                }
                break;
        }
    }

    public string Load(string fileName)
    {
        Debug.Log("<color=orange>[DataIO]</color> Load : " + fileName);
        string dataFilePath = GetFullFilepath(fileName);
        string readData = null;
        // Only missing-directory and missing-file errors are caught here, and both yield null;
        // other read errors propagate to the caller.
        try {
            using (StreamReader streamReader = new StreamReader(dataFilePath)) {
                if (streamReader != null) {
                    readData = streamReader.ReadToEnd();
                }
            }
        }
        catch (DirectoryNotFoundException) {
            Debug.LogError("<color=orange>[DataIO]</color> " + dataFilePath + " <color=red>Directory not found!</color>");
        }
        catch (FileNotFoundException) {
            Debug.LogError("<color=orange>[DataIO]</color> " + dataFilePath + " <color=red>File not found!</color>");
        }
        return readData;
    }

    /// <summary>
    /// Save the specified data with the given fileName.
    /// </summary>
    /// <param name="fileName">File name.</param>
    /// <param name="data">Data.</param>
    public bool Save(string fileName, string data)
    {
        // Any exception while opening or writing the file is logged and turned into false instead
        // of propagating.
        lock (_lock) {
            try {
                using (StreamWriter writer = new StreamWriter(GetFullFilepath(fileName))) {
                    writer.Write(data);
                    writer.Close();
                }
            }
            catch (System.Exception ex) {
                Debug.LogError("<color=orange>[DataIO]</color> <color=red>Data Save Exception </color>: " + ex.Message);
                Debug.LogError("<color=orange>[DataIO]</color> <color=red>Data Save Help </color>: " + ex.HelpLink);
                return false;
            }
        }
        return true;
    }

    string GetFullFilepath(string filename)
    {
        Debug.Log("dataPath : " + dataPath);
        Debug.Log("filename : " + filename);
        string url = "";

        // The name SYSTEM is resolved relative to the working directory, outside the per-user
        // folder: SYSTEM gives Data/SYSTEM.SAV, while Rooms gives dataPath followed by Rooms.SAV.
        if (filename == "SYSTEM")
        {
            url = "Data/" + filename + ".SAV";
        }
        else
        {
            url = dataPath + filename + ".SAV";
        }

        Debug.Log("<color=orange>[DataIO]</color> GetFullFilepath : " + url);

        return url;
    }
}
