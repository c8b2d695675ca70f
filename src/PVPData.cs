using System.Collections.Generic;

public class PVPData
{
    private Dictionary<string, string[]> tianTi = Common.LoadTable("TianTi");

    private static PVPData _instance;
    public static PVPData GetInstance()
    {
        if (_instance == null)
        {
            _instance = new PVPData();
        }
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
