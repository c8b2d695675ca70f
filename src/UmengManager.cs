/// <summary>
/// Static wrappers over the Umeng.GA analytics calls. Task events are named by type, so
/// SendEventTask(5, 2) records event task_2 with label 5. Each search mode's Start and End share
/// one event name, such as TianTiSearch, passed to EventBegin and EventEnd. Buy always reports a
/// quantity of one, and its one-argument overload reports a price of 0. Pay reports cash paid.
/// LevelUp sets Umeng's user level.
/// </summary>
public class UmengManager
{
    public static void SendEventGuide(string tag)
    {
        Umeng.GA.Event("guide", tag);
    }

    public static void SendEventTask(int id, int type)
    {
        Umeng.GA.Event("task_" + type, id.ToString());
    }

    public static void SendActivity(string id)
    {
        Umeng.GA.Event("activity", id);
    }

    public static void TianTiSearchStart()
    {
        Umeng.GA.EventBegin("TianTiSearch");
    }

    public static void TianTiSearchEnd()
    {
        Umeng.GA.EventEnd("TianTiSearch");
    }

    public static void JuDianSearchStart()
    {
        Umeng.GA.EventBegin("JuDianSearch");
    }

    public static void JuDianSearchEnd()
    {
        Umeng.GA.EventEnd("JuDianSearch");
    }

    public static void QiangTanSearchStart()
    {
        Umeng.GA.EventBegin("QiangTanSearch");
    }

    public static void QiangTanSearchEnd()
    {
        Umeng.GA.EventEnd("QiangTanSearch");
    }

    public static void Buy(string itemId, double price)
    {
        Umeng.GA.Buy(itemId, 1, price);
    }

    public static void Buy(string itemId)
    {
        Buy(itemId, 0);
    }

    public static void Pay(double cash)
    {
        Umeng.GA.Pay(cash);
    }

    public static void StartLevel(string id)
    {
        Umeng.GA.StartLevel(id);
    }

    public static void FinishLevel(string id)
    {
        Umeng.GA.FinishLevel(id);
    }

    public static void FailLevel(string id)
    {
        Umeng.GA.FailLevel(id);
    }

    public static void LevelUp(int level)
    {
        Umeng.GA.SetUserLevel(level);
    }
}
