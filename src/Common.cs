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

    // A tab-separated table under the column names of its first line, its rows keyed by their first cell.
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
