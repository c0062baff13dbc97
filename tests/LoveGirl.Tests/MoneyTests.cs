using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// Money (J24-J26, J40-J43). A new game holds 18 diamonds; the first paid pack counts double.
public class MoneyTests
{
	const string TopRow = "click rechargePanel/grid_/00 OnItemClick";  // 51 diamonds, 5 元, 90% badge

	// The store answers paid while a runs.
	static void Paid(Action a)
	{
		Billing.AnswerPaid = true;
		try
		{
			a();
		}
		finally
		{
			Billing.AnswerPaid = false;
		}
	}

	static string Get(string url, string post = null)
	{
		string answer = null;
		MWWW.Request(MWWW.SERVERADDR + url, post == null ? null : Encoding.UTF8.GetBytes(post)).RegisterOnResultByte((d, w) => answer = Encoding.UTF8.GetString(d)).Begin();
		EngineHost.Frame();
		return answer;
	}

	// J25: the store refuses (diamonds unchanged), then answers paid (credited through the order
	// poll, with its dialog); with no network the row only says so.
	[Fact]
	public void RechargeDiamonds()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click UI_Button_AddDiamond");
			Game.Type("click UI_FirstTimeRechargePanel OnRechargeButton");
			UI_RechargeUIItem row = Game.Find<UI_RechargeUIItem>();
			Assert.Equal(new[] { "51 钻石", "5 元", "90" }, new[] { row.titleLabel.text, row.descLabel.text, row.youHuiLabel_.text });
			Game.Type(TopRow);
			Game.Type("wait 3");
			Assert.Equal(18, Player.Instance.diamondValue_.Value);
			Assert.Null(Game.Dialog);
			Paid(() => { Game.Type(TopRow); Game.Type("wait 3"); });
			Assert.Equal(18 + 102, Player.Instance.diamondValue_.Value);
			Assert.Equal("充值成功：5 元，获得 102 钻石。", Game.Dialog);
			EngineHost.Reachability = NetworkReachability.NotReachable;
			Game.Type(TopRow);
			Assert.Equal("没有网络连接。", Game.Dialog);
		});
	}

	// J26: until the first pack is paid the diamond button offers the first recharge; once paid the
	// server says so, in this process and the next one, and the button opens the list.
	[Fact]
	public void FirstRechargeOffer()
	{
		string data = Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.False(RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish);
			Game.Type("click UI_Button_AddDiamond");
			Game.Type("click UI_FirstTimeRechargePanel OnRechargeButton");
			Paid(() => { Game.Type(TopRow); Game.Type("wait 3"); });
			Assert.True(RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish);
			Assert.Equal(1, SecurityPrefs.GetInt("IsConsumeActiveFinish", 0));
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.True(RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish);
			Game.Type("click UI_Button_AddDiamond");
			Assert.Null(Game.Find<UI_FirstTimeRechargePanel>());
			Assert.NotNull(Game.Find<UI_RechargePanel>());
		}, data);
	}

	// J25's order poll waits on timers: a timer's callback that starts the next one (a re-poll)
	// stops no timer.
	[Fact]
	public void TimerStartedFromATimerCallback()
	{
		Game.Run(() =>
		{
			LoveGirl.TimerManager timers = LoveGirl.TimerManager.Instance;
			int fired = 0;
			timers.Create(0.01f, true, 1, true, t => timers.Create(0.01f, true, 1, true, u => fired++));
			timers.Create(0.01f, true, 1, true, t => fired++);
			timers.Update();
			Assert.Equal(1, fired);
			timers.Update();
			Assert.Equal(2, fired);
		});
	}

	// J24: a bought good is listed from the local records; the server sync finds it there too and
	// adds no second row.
	[Fact]
	public void OrderHistory()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			PayGoods.Pay(new Goods { Id = "01102030", Type = Goods.GoodsType.immediate, Price = 10 }, 1, null);
			Game.Type("wait 4");
			Game.Type("click UI_Function_OrderButton");
			OrderUIItem item = Game.Find<OrderUIItem>();
			Assert.Equal("行动力（小）", item.nameLabel_.text);
			Assert.Equal("订单号:" + BuyGoodsRecord.GetAllRecord()[0].Id, item.guidLabel_.text);
			int synced = -1;
			BuyGoodsRecord.SynServerRecord((r, list) => synced = r);
			Game.Type("wait 0.2");
			Assert.Equal(1, synced);
			Assert.Single(BuyGoodsRecord.GetAllRecord());
		});
	}

	// J40: the virtual server as the game's callers reach it.
	[Fact]
	public void VirtualServer()
	{
		Game.Run(() =>
		{
			Game.Start();
			Assert.Equal(Http.GetServerID(), Get("u3d/gameserverid.jsp"));
			Assert.Equal("18", Get("u3d/gameserverid!getMyMoney.jsp"));
			Assert.Equal("2.0", Get("u3d/pay/order!firstDiscount.jsp"));
			Assert.EndsWith("_perfectgirlfriend@22", Get("u3d/pay/order!get.jsp", "chargePoint=1"));
			int[] paid = { -9, 0 };
			IPay.PayResult cb = (r, cp, o, money) => { paid[0] = r; paid[1] = money; };
			IPay.Pay("1", 1, cb);
			Game.Type("wait 0.5");
			Assert.Equal(new[] { 0, 0 }, paid);  // refused: the order is cancelled
			Assert.Equal(string.Empty, SecurityPrefs.GetString("server_order_list"));
			Paid(() => { IPay.Pay("1", 1, cb); Game.Type("wait 0.5"); });
			Assert.Equal(new[] { 1, 22 }, paid);
			Assert.Equal("false", Get("u3d/pay/order!isFirst.jsp"));
			Assert.Equal("-1", Get("u3d/pay/paygoods.jsp?id=01103003"));  // 90 > 40
			Assert.EndsWith("@30@", Get("u3d/pay/paygoods.jsp?id=01102030").Substring(0, 36));
		});
	}

	// J42: a forever good paid with diamonds: its invoice checks, its records are written
	// enciphered, and in the next process it is still paid and buying it again costs nothing.
	[Fact]
	public void GoodsApi()
	{
		string data = Game.Run(() =>
		{
			Game.Start();
			Paid(() => { IPay.Pay("1", 1, null); Game.Type("wait 0.5"); });  // 18 + 22 diamonds
			Goods video = new Goods { Id = "01104108", Type = Goods.GoodsType.forever, Price = 30 };
			int[] result = { 0, 0 };
			PayGoods.Pay(video, 1, (r, g, money) => { result[0] = r; result[1] = money; });
			Game.Type("wait 4");
			Assert.Equal(new[] { 1, 10 }, result);
			Assert.True(PayGoods.IsPaid(video));
			Assert.False(InvoiceRecord.CheckOnline(InvoiceRecord.Find(video.Id).Invoice, video, "another payment"));
			foreach (string file in new[] { InvoiceRecord.Path, BuyGoodsRecord.Path })
				Assert.DoesNotContain(video.Id, Encoding.UTF8.GetString(File.ReadAllBytes(file)));
		});
		Game.Run(() =>
		{
			Game.Start();
			Goods video = new Goods { Id = "01104108", Type = Goods.GoodsType.forever, Price = 30 };
			Assert.True(PayGoods.IsPaid(video));
			Assert.Equal(video.Id, BuyGoodsRecord.GetAllRecord()[0].Gid);
			int money = -1;
			PayGoods.Pay(video, 1, (r, g, m) => money = m);
			Game.Type("wait 0.5");
			Assert.Equal(10, money);
		}, data);
	}

	// J43: the ledger keeps earnings and costs (no cost beyond the balance, earnings up to a cap) in
	// an enciphered file that the next process reads back.
	[Fact]
	public void CoinLedger()
	{
		string data = Game.Run(() =>
		{
			ArchiveLogging log = ArchiveLogging.GetLogging("coin");
			log.Earn(10);
			Assert.False(log.Cost(11));
			Assert.True(log.Cost(4));
			log.Earn(10, 12);
			Assert.Equal(12, log.Get());
			log.Save();
			Assert.NotEqual(3, BitConverter.ToInt32(File.ReadAllBytes(log.Path), 0));  // 3 records
		});
		Game.Run(() =>
		{
			ArchiveLogging log = ArchiveLogging.GetLogging("coin");
			Assert.Equal(12, log.Get());
			Assert.InRange(log.LastTime(), DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
		}, data);
	}

	class PayAnswer : MonoBehaviour
	{
		public string answer;

		void CallBackPay(string s)
		{
			answer = s;
		}
	}

	// J41: on this Android build the 91 SDK calls, enter91 too, are no-ops answering "not signed in";
	// the SDK's buy notice reaches the callback object as the pay answer.
	[Fact]
	public void Sdk91()
	{
		Game.Run(() =>
		{
			PayIn91.setAppId(1);
			PayIn91.login();
			PayIn91.payForCoin("o1", 1, "d");
			PayIn91.VirShopBuyItem("m91_1", 1);
			Assert.False(PayIn91.isLogined());
			Assert.True(PayIn91.checkUpdate());
			Assert.Equal(0, PayIn91.getPlayerID());
			PayIn91.enter91();
			PayIn91Msg msg = PayIn91.GetIOSCallBack().GetComponent<PayIn91Msg>();
			msg.callBack = new GameObject("receiver");
			PayAnswer answer = msg.callBack.AddComponent<PayAnswer>();
			msg.gameObject.SendMessage("kNdCPBuyResultNotification", "error=0&CooOrderSerial=o1&ProductId=m91_1&ProductCount=2");
			Assert.Equal("{\"state\":1,\"id\":\"m91_1\",\"exorder\":\"o1\",\"quantity\":2}", answer.answer);
		});
	}
}
