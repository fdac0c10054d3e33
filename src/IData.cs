using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Key/value save store with a local copy and a cloud copy. The export is plain text, one
/// "key=value" line per entry; an import sets the keys it holds and keeps the others.
/// </summary>
public class IData
{
    SortedDictionary<string, string> localData = new SortedDictionary<string, string>(StringComparer.Ordinal);
    SortedDictionary<string, string> cloudData = new SortedDictionary<string, string>(StringComparer.Ordinal);

    public string GetData(string key)
    {
        string value;
        return localData.TryGetValue(key, out value) ? value : "";
    }

    public string GetDataCloud(string key)
    {
        string value;
        return cloudData.TryGetValue(key, out value) ? value : null;
    }

    public void SetData<T>(string key, T value)
    {
        localData[key] = value.ToString();
    }

    public void SetDataCloud<T>(string key, T value)
    {
        cloudData[key] = value.ToString();
    }

    // No key or cipher exists for encrypt, so the text is plain under both values.
    public string ExportSaveData(bool encrypt = false)
    {
        StringBuilder text = new StringBuilder();
        foreach (var pair in localData)
            text.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
        return text.ToString();
    }

    public void ImportSaveData(string data)
    {
        Parse(data, localData);
    }

    public void ImportSaveDataCloud(string data)
    {
        cloudData.Clear();
        Parse(data, cloudData);
    }

    static void Parse(string data, SortedDictionary<string, string> into)
    {
        foreach (string line in data.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
                into[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
        }
    }
}
