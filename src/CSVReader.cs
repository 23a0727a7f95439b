/*
 * Parses CSV text into a string-keyed table of string arrays. SplitCsvDictionary first has
 * SplitCsv break the whole text into rows of cells with a quote-aware scan. It then keys either
 * each row by its first cell, or each column by its cell in the header row at _startIndex. A
 * repeated key overwrites the earlier entry, and an empty key is skipped.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text (quoted cells may hold separators, quotes doubled, and line breaks) into a
/// table keyed by the first cell of each row (keysAreRows) or the first cell of each column.
/// </summary>
public static class CSVReader
{
    /// <param name="_startIndex">Rows before this index are skipped (a header, for example).</param>
    public static Dictionary<string, string[]> SplitCsvDictionary(string _csv, int _startIndex, bool _keysAreRows, char _separator = ',')
    {
        // _startIndex counts rows as SplitCsv makes them, so a line break inside quotes does not
        // start a new row.
        List<List<string>> rows = SplitCsv(_csv, _separator);
        Dictionary<string, string[]> result = new Dictionary<string, string[]>();

        if (_keysAreRows)
        {
            for (int r = _startIndex; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                // Rows with an empty first cell, such as blank lines, which split into a single
                // empty cell, are left out.
                if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
                    continue;
                // GetRange(1, Count - 1) drops the key cell, so a row [hp, 10, 20] gives hp ->
                // [10, 20], and a row holding only a key gives an empty array.
                result[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
            }
        }
        else if (_startIndex < rows.Count)
        {
            // In column mode the row at _startIndex is the header; if _startIndex is past the last
            // row, the result stays empty.
            List<string> keys = rows[_startIndex];
            for (int c = 0; c < keys.Count; c++)
            {
                // Columns whose header cell is empty are left out.
                if (string.IsNullOrEmpty(keys[c]))
                    continue;
                // Short rows are padded with empty strings, so each column gets one entry per row
                // after the header; header [a, b] with rows [1] and [2, 3] gives a -> [1, 2] and b
                // -> ["", 3].
                List<string> values = new List<string>();
                for (int r = _startIndex + 1; r < rows.Count; r++)
                    values.Add(c < rows[r].Count ? rows[r][c] : string.Empty);
                result[keys[c]] = values.ToArray();
            }
        }

        return result;
    }

    private static List<List<string>> SplitCsv(string _csv, char _separator)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        // While quoted is true, separators and line breaks are kept as cell text instead of ending
        // a cell or row.
        bool quoted = false;

        for (int i = 0; i < _csv.Length; i++)
        {
            char c = _csv[i];
            if (quoted)
            {
                // Inside quotes a doubled quote becomes one literal quote and the second is
                // skipped, so "a""b" yields a"b; a single quote closes the quoted part.
                if (c == '"' && i + 1 < _csv.Length && _csv[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                    quoted = false;
                else
                    cell.Append(c);
            }
            else if (c == '"')
                quoted = true;
            else if (c == _separator)
            {
                row.Add(cell.ToString());
                // Setting Length to 0 empties the builder so it can be reused for the next cell.
                cell.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                // A \r\n pair ends only one row, and a lone \r or \n also ends a row; a blank line
                // therefore adds a row with one empty cell.
                if (c == '\r' && i + 1 < _csv.Length && _csv[i + 1] == '\n')
                    i++;
                row.Add(cell.ToString());
                cell.Length = 0;
                rows.Add(row);
                row = new List<string>();
            }
            else
                cell.Append(c);
        }

        // Flushes the last row when the text does not end in a line break. Text ending in a
        // newline adds no trailing empty row, but a trailing separator leaves a final empty cell,
        // so "a," gives [a, ""].
        if (cell.Length > 0 || row.Count > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
