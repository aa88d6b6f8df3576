// Stand-in for the billing plugin's product info.
public class GoodsInfo
{
    public string productId;
    public string price;
    public string price_currency_code;
}
