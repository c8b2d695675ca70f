/// <summary>
/// Shared holder of the player's nickname, level, VIP level and diamonds.
/// </summary>
public class GameData
{
    public string NickName;
    public int Level;
    public int VipLevel;
    public int Diamond;

    private static GameData _instance = new GameData();
    public static GameData GetInstance()
    {
        return _instance;
    }
}
