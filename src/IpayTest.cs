/*
 * Debug harness for the payment, goods and ranking calls. On start it prints every stored invoice
 * and purchase record, then draws a draggable IMGUI window. Each button in that window fires one
 * call and sends the asynchronous outcome to a matching handler below. Handlers only print:
 * results arrive as integer codes or a RankingResponse, and each handler maps the codes it knows
 * to a message.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// pay list Test
/// </summary>
public class IpayTest : MonoBehaviour
{
    /// <summary>
    /// Persisted window position and size. OnGUI writes GUI.Window's return value back here, which
    /// is what lets a drag move the window from one frame to the next.
    /// </summary>
    private Rect windowRect = new Rect(20, 10, 150, 350);

    void Start()
    {
        List<InvoiceRecord> list = InvoiceRecord.LoadAll();
        foreach (InvoiceRecord invoiceRecord in list)
        {
            print("gid:" + invoiceRecord.Gid + "," + "type:" + invoiceRecord.Type + ",totalcount:" + invoiceRecord.TotalCount + ",count:" + invoiceRecord.Count);
        }

        print("====================================");
        List<BuyGoodsRecord> record = BuyGoodsRecord.GetAllRecord();
        foreach (BuyGoodsRecord buyGoodsRecord in record)
        {
            // Buydate goes through the Java millisecond converter before printing.
            print("gid:" + buyGoodsRecord.Gid + "," + "money:" + buyGoodsRecord.Money + ",count:" + buyGoodsRecord.Count + ",payid:" + buyGoodsRecord.Id + ",buydate:" + JavaDateUtils.ConvertJavaMiliSecondToDateTime(buyGoodsRecord.Buydate));
        }
    }

    /// <summary>
    /// Callback for IPay.Pay: -1 means no payment info was found, 0 means failure, and 1 means
    /// success with the order number and reward amount. Any other code prints nothing.
    /// </summary>
    public void onPayResult(int r, string chargePoint, string order, int money)
    {
        if (r == -1)
        {
            print("未找到支付信息.");
        }
        else if (r == 0)
        {
            print("支付失败");

        }
        else if (r == 1)
        {

            print("支付成功,订单号：" + order + ",奖励钻石币:" + money);

        }
    }

    void OnGUI()
    {
        // Window id 0; DoMyWindow draws its contents on each GUI pass.
        windowRect = GUI.Window(0, windowRect, DoMyWindow, "pay Test");
    }

    void DoMyWindow(int windowID)
    {
        // Button rects are relative to the window, stacked at fixed vertical offsets.
        if (GUI.Button(new Rect(20f, 30f, 100f, 35f), "Pay"))
        {
            print(IPay.Pay("1", 3, onPayResult));
        }

        if (GUI.Button(new Rect(20f, 80f, 100f, 35f), "Pay Goods"))
        {
            PayGoods.Pay(new Goods { Id = "1000102", Type = Goods.GoodsType.count }, 2, OnPayGoodsResult);
        }

        if (GUI.Button(new Rect(20f, 120f, 100f, 35f), "Cost Goods"))
        {
            PayGoods.Cost(new Goods { Id = "1000102", Type = Goods.GoodsType.count }, 1, OnCostGoodsResult);
        }

        if (GUI.Button(new Rect(20f, 160f, 100f, 35f), "LocalRankingList"))
        {
            // Reads the local list synchronously, then asks the server for both this player's rank
            // and the full list. Both replies arrive at OnRankingResult.
            List<RankingInfo> list = new RankingManager().GetLocalRankingList(new RankingRequest("test")).RankingInfoList;
            print(list.Count);
            new RankingManager().GetServerMyRanking(new RankingRequest("test"), OnRankingResult);
            new RankingManager().GetServerRankingList(new RankingRequest("test"), OnRankingResult);
        }


        if (GUI.Button(new Rect(20f, 200f, 100f, 35f), "Add Server"))
        {
            RankingRequest request = new RankingRequest("test");
            request.RankingInfo = new RankingInfo();
            // The int overload of UnityEngine.Random excludes the maximum, so the score is 10 to
            // 799.
            request.RankingInfo.Score = Random.Range(10, 800);
            new RankingManager().SubmitRankingInfoToLocal(request, 10);

            // A fresh request, carrying no RankingInfo, is used for the server submit.
            request = new RankingRequest("test");
            new RankingManager().SubmitLocalTopToServer(request, OnSubmitResult);
        }


        if (GUI.Button(new Rect(20f, 240f, 100f, 35f), "Syn Buy Record"))
        {
            BuyGoodsRecord.SynServerRecord(OnSynRecord);
        }

        // A rect far larger than the window makes the whole window a drag handle. It comes last so
        // the buttons get the click first.
        GUI.DragWindow(new Rect(0f, 0f, 10000f, 10000f));
    }

    void OnSynRecord(int r, List<BuyGoodsRecord> list)
    {
        if (r == 1)
        {
            foreach (BuyGoodsRecord buyGoodsRecord in list)
            {
                print("id." + buyGoodsRecord.Id + ",m." + buyGoodsRecord.Money + ",gid." + buyGoodsRecord.Gid);
            }
            print("count:" + list.Count);
        }
        else
        {
            print("failure!");
        }
    }

    void OnSubmitResult(RankingResponse response)
    {
        print(response.Success);
    }

    void OnRankingResult(RankingResponse response)
    {
        // Both server ranking requests share this handler. A non-null list means a list reply and
        // prints each name and score; otherwise only MyRanking is printed.
        if (response.Success)
        {
            List<RankingInfo> rankingInfoList = response.RankingInfoList;
            if (rankingInfoList != null)
            {
                print(rankingInfoList.Count);
                for (int i = 0; i < rankingInfoList.Count; i++)
                {
                    print(rankingInfoList[i].UserName + "," + rankingInfoList[i].Score);

                }
            }
            else
            {
                print("MyRanking:" + response.MyRanking);
            }

        }
        else
        {
            print(response.Success);
        }
    }

    void OnCostGoodsResult(int r, Goods goods, int count)
    {
        print("消费" + (r == 1 ? "成功" : "失败") + ",消费数量：" + count);
    }

    void OnPayGoodsResult(int r, Goods goods, int money)
    {
        // Codes: -1 is insufficient balance, 0 is purchase failed, 404 is goods not found, and 1
        // is success, which also prints the returned balance.
        if (r == -1)
        {
            print("余额不足");
        }
        else if (r == 0)
        {
            print("购买失败");
        }
        else if (r == 404)
        {
            print("未找到此商品");
        }
        if (r == 1)
        {
            print("购买成功,余额：" + money);
        }
    }

}
