/*
 * Loads a localized text file once into a static string that every instance shares, and cuts it at
 * '*' into sections. It keeps the sections whose first line starts with "Puzzle=1", "Puzzle=2" or
 * "Puzzle=3" as arrays of lines. The constructor does the cached load, and ContentOptimizeManual
 * reloads the file for a chosen language and rebuilds the arrays. GetPuzzleString then picks one
 * line of the requested section from Unity's current random seed.
 */
using System;
using UnityEngine;

public class StageEndData 
{
    private string[] interString;

    private string[] puzzle3;
    private string[] puzzle2;
    private string[] puzzle1;

    /// <summary>
    /// Static, so a load by any instance, a manual language reload included, is what every later
    /// instance sees.
    /// </summary>
    private static string contents;

    private readonly string m_Filename = "inter";

    /// <summary>
    /// Picks an index from 1 to Length-2, which skips the "Puzzle=N" header at index 0 and the last
    /// line. Example: a six-line section gives seed % 4, so 0 to 3 after Math.Abs, then 1 to 4. Abs
    /// comes after the modulo because the seed can be negative and C# keeps the dividend's sign.
    /// The pick stays the same until the seed changes. Any number other than 1 to 3 returns "", and
    /// each section needs at least three lines.
    /// </summary>
    public string GetPuzzleString(int puzzleNum)
    {
        string result = "";
        switch (puzzleNum)
        {
            case 1:
                int index1 = Math.Abs(UnityEngine.Random.seed % (puzzle1.Length - 2)) + 1;
                result = puzzle1[index1];
                break;
            case 2:
                int index2 = Math.Abs(UnityEngine.Random.seed % (puzzle2.Length - 2)) + 1;
                result = puzzle2[index2];
                break;
            case 3:
                int index3 = Math.Abs(UnityEngine.Random.seed % (puzzle3.Length - 2)) + 1;
                result = puzzle3[index3];
                break;
        }

        return result;
    }

    public StageEndData()
    {
        ContentOptimizer();
    }

    /// <summary>
    /// 파일을 읽어옴
    /// </summary>
    private bool FileRead()
    {
        // Returns at once when any instance has already loaded the text, so the file is read only
        // the first time.
        if (contents != null)
        {
            return true;
        }

        contents = CFileManager.GetInstance.LoadFile(LocalizationScript.GetLocalizePath() + m_Filename).text;

        if (contents != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 파일을 읽어옴
    /// </summary>
    private bool FileReadManual(LanguageState state)
    {
        if (contents != null)
        {
            contents = "";
        }

        contents = CFileManager.GetInstance.LoadFile(LocalizationScript.GetLocalizePathManual(state) + m_Filename).text;

        if (contents != null)
        {
            return true;
        }
        return false;
    }

    public void ContentOptimizeManual(LanguageState state)
    {
        if (FileReadManual(state))
        {
            // Blanks the old arrays first, so a section missing from the new file keeps its old
            // array full of empty strings, and GetPuzzleString then returns "" for it.
            for (int i = 0; i < interString.Length; i++)
            {
                interString[i] = "";
            }
            for (int i = 0; i < puzzle3.Length; i++)
            {
                puzzle3[i] = "";
            }
            for (int i = 0; i < puzzle2.Length; i++)
            {
                puzzle2[i] = "";
            }
            for (int i = 0; i < puzzle1.Length; i++)
            {
                puzzle1[i] = "";
            }
            interString = contents.Split('*');
            foreach (var a in interString)
            {
                if (a.StartsWith("Puzzle=3"))
                {
                    puzzle3 = a.Split('\n');
                }
                else if (a.StartsWith("Puzzle=2"))
                {
                    puzzle2 = a.Split('\n');
                }
                else if (a.StartsWith("Puzzle=1"))
                {
                    puzzle1 = a.Split('\n');
                }
                else continue;
            }
        }
        else
        {
            Debug.Log("Cant Read " + m_Filename + "File"); // 파일을 예외처리 하지 못했으니 게임을 실행하게끔
            return;
        }
    }




    private void ContentOptimizer()
    {
        if (FileRead())
        {
            interString = contents.Split('*');
            foreach (var a in interString)
            {
                if (a.StartsWith("Puzzle=3"))
                {
                    puzzle3 = a.Split('\n');
                }
                else if (a.StartsWith("Puzzle=2"))
                {
                    puzzle2 = a.Split('\n');
                }
                else if (a.StartsWith("Puzzle=1"))
                {
                    puzzle1 = a.Split('\n');
                }
                else continue;
            }
        }

        else
        {
            Debug.Log("Cant Read " + m_Filename + "File"); // 파일을 예외처리 하지 못했으니 게임을 실행하게끔
            return;
        }
    }
}
