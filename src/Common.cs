using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Common
{
    public static GameObject connectUI;

    public static void ShowConnectUI(bool show)
    {
        connectUI?.SetActive(show);
    }

    /// <summary>
    /// Reads a tab-separated table from Resources; the first line holds the column names, rows are keyed by their first cell.
    /// </summary>
    public static Dictionary<string, string[]> LoadTable(string name)
    {
        Dictionary<string, string[]> rows = new Dictionary<string, string[]>();
        foreach (string line in (Resources.Load(name) as TextAsset).text.Split('\n').Skip(1))
        {
            string[] cells = line.TrimEnd('\r').Split('\t');
            rows[cells[0]] = cells;
        }
        return rows;
    }
}
