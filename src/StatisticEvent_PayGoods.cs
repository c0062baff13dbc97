/// <summary>
/// Records a "buy_goods" statistics event with the goods id, then passes the purchase on to
/// PayGoods.Pay unchanged.
/// </summary>
public class StatisticEvent_PayGoods
{
    public StatisticEvent_PayGoods()
    {
    }

    public static void Pay(Goods goods, int count, PayGoods.PayGoodsResult onResult)
    {
        StatisticalUtils.OnEvent("buy_goods", "diamond", goods.Id.ToString());
        PayGoods.Pay(goods, count, onResult);
    }
}
