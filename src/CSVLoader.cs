using UnityEngine;

/// <summary>
/// Reads a comma-separated TextAsset from Resources. A cursor starts on the first value of line 0:
/// GetInt and GetString read the next value of the current line, NextLine moves to the next line.
/// </summary>
public class CSVLoader
{
    string[][] lines;
    int line = 0;
    int value = 0;

    public CSVLoader(string path)
    {
        string[] rows = Resources.Load<TextAsset>(path).text.Replace("\r", "").Split('\n');
        int count = rows.Length;
        while (count > 0 && rows[count - 1].Trim() == "")
            count--;
        lines = new string[count][];
        for (int i = 0; i < count; i++)
        {
            lines[i] = rows[i].Split(',');
            if (lines[i].Length > ValueMaxNum)
                ValueMaxNum = lines[i].Length;
        }
    }

    public int LineMaxNum { get { return lines.Length; } }

    // The most values any line holds.
    public int ValueMaxNum { get; private set; }

    public void SetLine(int index)
    {
        line = index;
        value = 0;
    }

    // False when there is no line after the current one.
    public bool NextLine()
    {
        SetLine(line + 1);
        return line < lines.Length;
    }

    public string GetString()
    {
        return lines[line][value++];
    }

    public int GetInt()
    {
        return int.Parse(GetString().Trim());
    }
}
