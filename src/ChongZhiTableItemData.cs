/// <summary>
/// One purchasable item: display name, price, order id and currency type.
/// </summary>
public class ChongZhiTableItemData
{
    public string name;
    public double price;
    public string orderID;
    public string currencyType;
}
