/*
 * Runs purchase and spend requests against the game server through a pool of `PayGoods` components
 * on one persistent GameObject, where an enabled component is busy and a disabled one is free.
 * `Pay` and `Cost` bind a free or new component, post the goods id and count, and route the reply
 * to `OnResultByte`. A verified purchase is recorded in `BuyGoodsRecord` and `InvoiceRecord` and
 * saved after a short delay. Every outcome ends in `RaiseOnResult`, which fires the caller's
 * callback once, releases the component and clears the static `paying` flag.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using LitJson;
using net.zalritra.util;
using mulova.commons;
/// <summary>
/// 游戏内购物
/// </summary>
public class PayGoods : MonoBehaviour
{
    //购买后服务器端返回购买签名
    public readonly static string PAYGOODSURL = MWWW.SERVERADDR + "u3d/pay/paygoods.jsp";
    //购物花费
    public readonly static string COSTGOODSURL = MWWW.SERVERADDR + "u3d/pay/paygoods!cost.jsp";
    //同步购买记录
    public readonly static string SYNBUYRECORDSURL = MWWW.SERVERADDR + "u3d/pay/paygoods!synBuyRecord.jsp";
    //使用记录
    public readonly static string USERECORDSURL = MWWW.SERVERADDR + "u3d/pay/paygoods!use.jsp";

    /// <summary>
    /// One GameObject kept across scene loads, holding every `PayGoods` component created so far.
    /// </summary>
    static GameObject payGoodsGameObj;

    private Goods goods;
    private int money;
    private int count;

    /// <summary>
    /// Result code `r`: 1 on success, 0 on failure, or a server code such as 404 or -1 passed
    /// through.
    /// </summary>
    public delegate void PayGoodsResult(int r, Goods goods, int money);
    public delegate void CostGoodsResult(int r, Goods goods, int count);

    /// <summary>
    /// 购买结果事件,与onCostGoods用途相同,购买结果时可能只会触发其中一个
    /// </summary>
    public event PayGoodsResult onPayGoods;
    /// <summary>
    /// 购物花费结果事件,与onPayGoods用途相同,购买结果时可能只会触发其中一个
    /// </summary>
    public event CostGoodsResult onCostGoods;

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="goods">道具</param>
    /// <param name="count">购买数量</param>
    /// <param name="onResult">购买结果</param>
    public static void Pay(Goods goods, int count, PayGoodsResult onResult)
    {
        Logger.D(typeof(PayGoods), "paying:" + paying);
        // A second `Pay` made while one is in progress returns at once without calling its
        // `onResult`.
        if (!paying)
        {
            paying = true;
        } else {
          return;
        }
        PayGoods[] payGoodss = GetPayGoods().GetComponents<PayGoods>();
        PayGoods payGoods;
        for (int i = 0; i < payGoodss.Length; i++)
        {
            payGoods = payGoodss[i];
            // A disabled component is idle and is reused; a new one is added only if every
            // existing component is busy.
            if (!payGoods.enabled)
            {
                BindPay(payGoods, goods, count, onResult);
                return;
            }
        }
        payGoods = GetPayGoods().AddComponent<PayGoods>();
        BindPay(payGoods, goods, count, onResult);
    }
    /// <summary>
    /// 花费道具
    /// </summary>
    /// <param name="goods">道具</param>
    /// <param name="count">花费数量</param>
    /// <param name="onResult">花费结果</param>
    public static void Cost(Goods goods, int count, CostGoodsResult onResult)
    {
        PayGoods[] payGoodss = GetPayGoods().GetComponents<PayGoods>();
        PayGoods payGoods;
        for (int i = 0; i < payGoodss.Length; i++)
        {
            payGoods = payGoodss[i];
            if (!payGoods.enabled)
            {
                BindCost(payGoods, goods, count, onResult);
                return;
            }
        }
        payGoods = GetPayGoods().AddComponent<PayGoods>();
        BindCost(payGoods, goods, count, onResult);
    }
    /// <summary>
    /// 道具是否已经购买
    /// </summary>
    /// <param name="goods"></param>
    /// <returns></returns>
    public static bool IsPaid(Goods goods)
    {
        // Only the forever type counts as paid; any other type returns false even if a record
        // exists.
        InvoiceRecord invoice;
        if (goods.Type == Goods.GoodsType.forever)
        {
            invoice = InvoiceRecord.Find(goods.Id);
            if (invoice != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 购物花费
    /// </summary>
    /// <param name="payGoods"></param>
    /// <param name="goods"></param>
    /// <param name="count"></param>
    /// <param name="onResult"></param>
    private static void BindCost(PayGoods payGoods, Goods goods, int count, CostGoodsResult onResult)
    {
        byte[] data = Encoding.UTF8.GetBytes("id=" + goods.Id + "&count=" + count);

        // Enabling marks the component busy until `RaiseOnResult` disables it again.
        payGoods.enabled = true;
        payGoods.goods = goods;
        payGoods.count = count;
        payGoods.onCostGoods += onResult;

        MWWW mWWW = MWWW.SRequest(PayGoods.COSTGOODSURL, data);
        // Kept so `OnResultByte` can read the response headers of this request.
        payGoods.mwww = mWWW;
        mWWW.RegisterOnResultByte(payGoods.OnResultByte).RegisterOnError(payGoods.OnError).Begin();
    }

    /// <summary>
    /// 购买物品
    /// </summary>
    /// <param name="payGoods"></param>
    /// <param name="goods"></param>
    /// <param name="count"></param>
    /// <param name="onResult"></param>
    private static void BindPay(PayGoods payGoods, Goods goods, int count, PayGoodsResult onResult)
    {
        byte[] data = Encoding.UTF8.GetBytes("id=" + goods.Id + "&count=" + count);

        payGoods.enabled = true;
        payGoods.goods = goods;
        payGoods.count = count;
        payGoods.onPayGoods += onResult;

        MWWW mWWW = MWWW.SRequest(PayGoods.PAYGOODSURL, data);
        payGoods.mwww = mWWW;
        mWWW.RegisterOnResultByte(payGoods.OnResultByte).RegisterOnError(payGoods.OnError).Begin();
    }

    /// <summary>
    /// 获取单件商品购买组件
    /// </summary>
    /// <returns></returns>
    static GameObject GetPayGoods()
    {
        // Unity's overloaded bool test also catches an object that was destroyed, so a new one is
        // created in that case.
        if (!payGoodsGameObj)
        {
            payGoodsGameObj = new GameObject("GameObjectPayGoods");
            DontDestroyOnLoad(payGoodsGameObj);
        }
        return payGoodsGameObj;
    }

    /// <summary>
    /// 所有result只触发一次事件,并且关闭脚本
    /// </summary>
    private void RaiseOnResult(int r)
    {
        System.Exception exception = null;
        // Both events are invoked even if the first throws; only the last exception is kept.
        if (this.onPayGoods != null)
        {
            try
            {
                this.onPayGoods(r, goods, money);
            }
            catch (System.Exception ex)
            {
                exception = ex;
            }
        }
        if (this.onCostGoods != null)
        {
            try
            {
                this.onCostGoods(r, goods, count);
            }
            catch (System.Exception ex)
            {
                exception = ex;
            }
        }
        onPayGoods = null;
        enabled = false;
        onCostGoods = null;
        // Cleanup runs before rethrowing, so a throwing handler still frees the component and the
        // pay lock.
        paying = false;
        if (exception != null)
        {
            throw exception;
        }
    }

    MWWW mwww;
    private static bool paying = false;
    /// <summary>
    /// 结果处理
    /// </summary>
    /// <param name="data"></param>
    /// <param name="www"></param>
    private void OnResultByte(byte[] data, string www)
    {
        // The reply is dispatched by the URL it came from; any other URL counts as failure.
        if (www == PAYGOODSURL)
        {
            string result = Encoding.UTF8.GetString(data);
            if (result == "404")
            {
                //服务器端版本过低 
                RaiseOnResult(404);
                return;
            }
            else if (result == "0")
            {
                RaiseOnResult(0);
                return;
            }
            else if (result == "-1")
            {
                RaiseOnResult(-1);
                return;
            }

            // A successful reply has the form invoice@money@payid, e.g. "abc@30@p1" gives money
            // 30, invoice "abc" and payid "p1".
            string[] strs = result.Split('@');
            if (strs.Length == 3)
            {
                money = int.Parse(strs[1]);
                string invoice = strs[0];
                string payid = strs[2];
                // The server's invoice must match the hash built from this device and purchase, or
                // the result is 0 and nothing is recorded.
                if (InvoiceRecord.CheckOnline(invoice, goods, payid))//add Invoice
                {
                    try
                    {
                        //保存购买签名
                        string sign = string.Empty;
                        string signdata = string.Empty;
                        // Without an underlying www, both signature strings stay empty, and
                        // `LoadAll` then skips RSA checking for this record.
                        if (this.mwww.http.www != null)
                        {
                            signdata = this.mwww.http.www.responseHeaders["SIGN"];
                            sign = Encoding.UTF8.GetString(data);
                        }
                        //购买记录
                        BuyGoodsRecord.Add(new BuyGoodsRecord
                        {
                            Id = payid,
                            Gid = goods.Id,
                            Count = count,
                            Money = goods.Price * count
                        });
                        //道具记录
                        InvoiceRecord.Add(invoice, goods, count, payid, sign, signdata);
                        CancelInvoke("SaveRecords");
                        // Repeated purchases within three seconds push the save back, so they are
                        // written in one pass.
                        Invoke("SaveRecords", 3.0f);
                    }
                    catch (System.Exception ex)
                    {
                        // A failure while recording is only logged; the purchase is still reported
                        // as a success below.
                        Logger.E(this, ex);
                    }
                    //告诉后台使用了购买物品
                    if (goods.Type != Goods.GoodsType.forever)
                    {
                        // Fire-and-forget notice for consumable goods; its reply is not handled.
                        MWWW.Request(USERECORDSURL, Encoding.UTF8.GetBytes("id=" + payid)).Begin();
                    }
                    RaiseOnResult(1);
                }
                else
                {
                    RaiseOnResult(0);
                }
                Logger.D(this, "invoice:" + invoice + ",payId:" + payid + "," + mwww.http.www);
            }
            else
            {
                RaiseOnResult(0);
            }
        }
        else if (www == COSTGOODSURL)
        {
            string result = Encoding.UTF8.GetString(data);
            string[] strs = result.Split('@');
            // A spend reply has the form SUCCESS@n; n replaces the requested count in the
            // callback.
            if (strs.Length == 2 && strs[0] == "SUCCESS")
            {
                count = int.Parse(strs[1]);
                InvoiceRecord.Cost(goods, count);
                RaiseOnResult(1);
            }
            else
            {
                // On failure the callback receives a count of 0.
                count = 0;
                RaiseOnResult(0);
            }
        }
        else
        {
            RaiseOnResult(0);
        }
    }

    private void OnError(string error, string www)
    {
        // Any network error is reported as a plain failure (0).
        RaiseOnResult(0);
    }

    void SaveRecords()
    {
        BuyGoodsRecord.Save();
        InvoiceRecord.Save();
    }

    void OnDestroy()
    {
        // Flushes both record stores when a component is destroyed, for example when the
        // persistent GameObject is torn down.
        SaveRecords();
    }
}
