/*
 * Reads purchasable items from the ChongZhi table into ChongZhiTableItemData objects; the table is
 * loaded once, when the shared instance is built.
 */
using System.Collections.Generic;
using System.Globalization;

public class ChongZhiData
{
    private Dictionary<string, string[]> table = Common.LoadTable("ChongZhi");

    private static ChongZhiData _instance = new ChongZhiData();
    public static ChongZhiData GetInstance()
    {
        return _instance;
    }

    public ChongZhiTableItemData GetOrderItem(int itemId)
    {
        string[] row = table[itemId.ToString()];
        // InvariantCulture makes a price cell such as "4.99" parse as 4.99 under any locale, even
        // one whose decimal mark is a comma.
        return new ChongZhiTableItemData { name = row[1], price = double.Parse(row[2], CultureInfo.InvariantCulture), orderID = row[3], currencyType = row[4] };
    }
}
