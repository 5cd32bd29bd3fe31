using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a CSV table from a TextAsset under Resources: the first line names the columns and each
/// later non-empty line is a row keyed by those names.
/// </summary>
public class CSVReader
{
    public static List<Dictionary<string, object>> Read(string file)
    {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();

        TextAsset data = Resources.Load(file) as TextAsset;
        if (data == null)
        {
            Debug.Log("CSVReader: no table " + file);
            return list;
        }

        string[] lines = data.text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        List<string> header = split_line(lines[0]);

        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Length == 0)
            {
                continue;
            }

            List<string> values = split_line(lines[i]);
            Dictionary<string, object> entry = new Dictionary<string, object>();
            for (int j = 0; j < header.Count; j++)
            {
                // A row shorter than the header gets empty strings for its missing cells.
                string value = j < values.Count ? values[j] : string.Empty;
                entry[header[j]] = parse_value(value);
            }
            list.Add(entry);
        }
        return list;
    }

    static object parse_value(string value)
    {
        int n;
        float f;
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
        {
            return n;
        }
        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
        {
            return f;
        }
        return value;
    }

    /// <summary>
    /// Splits on commas outside quotes. Quotes around a cell are dropped and a doubled quote inside
    /// them stands for one quote character.
    /// </summary>
    static List<string> split_line(string line)
    {
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < line.Length && line[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else
            {
                cell.Append(c);
            }
        }
        cells.Add(cell.ToString());
        return cells;
    }
}
