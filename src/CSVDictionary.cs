using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A CSV table read by column name: the first line names the columns, every further line is one
/// row. An empty cell reads as 0 through GetInt and GetFloat.
/// </summary>
[Serializable]
public class CSVDictionary
{
    private Dictionary<string, string[]> columns = new Dictionary<string, string[]>();

    public int valuesLength { get; private set; }

    public CSVDictionary(string _text)
    {
        string[] lines = _text.Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        string[] keys = lines[0].Split(',');
        valuesLength = lines.Length - 1;
        for (int k = 0; k < keys.Length; k++)
        {
            columns[keys[k].Trim()] = new string[valuesLength];
        }
        for (int i = 0; i < valuesLength; i++)
        {
            string[] cells = lines[i + 1].Split(',');
            for (int k = 0; k < keys.Length; k++)
            {
                columns[keys[k].Trim()][i] = k < cells.Length ? cells[k].Trim() : string.Empty;
            }
        }
    }

    public string GetString(string _key, int _index)
    {
        return columns[_key][_index];
    }

    public int GetInt(string _key, int _index)
    {
        string value = GetString(_key, _index);
        return string.IsNullOrEmpty(value) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
    }

    public float GetFloat(string _key, int _index)
    {
        string value = GetString(_key, _index);
        return string.IsNullOrEmpty(value) ? 0f : float.Parse(value, CultureInfo.InvariantCulture);
    }
}
