/*
 * Makes sure the save file ROOMS.SAV exists when an instance is constructed, creating it empty if
 * needed. dataPath then holds the file path, which on desktop is Data/user/ROOMS.SAV relative to
 * the working directory.
 */
using System.IO;
using UnityEngine;

public class UserSaveFileIO {
    protected string dataPath;
    protected readonly string dataName = "ROOMS.SAV";
    object _lock = new object();

    public UserSaveFileIO()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                dataPath = "Data/user/";
                if (!Directory.Exists(dataPath))
                {
                    Directory.CreateDirectory(dataPath);
                }
                break;
        }

        dataPath += dataName;
        // The created writer is disposed at once, which leaves an empty file; an existing file is
        // left untouched.
        if (!File.Exists(dataPath))
        {
            using (File.CreateText(dataPath))
            {

            }
        }
    }
}
