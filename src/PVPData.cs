/*
 * Gives ladder rank icons and names by level, from the second and third columns of the TianTi
 * table, which the shared instance loads once.
 */
using System.Collections.Generic;

public class PVPData
{
    private Dictionary<string, string[]> tianTi = Common.LoadTable("TianTi");

    private static PVPData _instance = new PVPData();
    public static PVPData GetInstance()
    {
        return _instance;
    }

    public string GetTianTiIcon(int level)
    {
        return tianTi[level.ToString()][1];
    }

    public string GetTianTiLevelName(int level)
    {
        return tianTi[level.ToString()][2];
    }
}
