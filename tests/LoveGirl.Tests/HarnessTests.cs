using Xunit;

public class HarnessTests
{
	// J44: the pay test window's buttons reach the pay facade (the store refuses), the server's
	// purchase records, the goods cost (none to spend) and the ranking submit, printing what comes back.
	[Fact]
	public void PayTestWindowButtons()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			string log = Game.Log("click IpayTest", "click Pay", "wait 1", "click Syn Buy Record", "click Cost Goods", "click Add Server", "wait 1");
			Assert.Contains("支付失败", log);
			Assert.Contains("count:0", log);
			Assert.Contains("消费失败", log);
			Assert.Contains("True", log);
		});
	}

	// The SMS pay's send records reach the server's sendsms!record, which takes each once; the
	// caller then drops it from its waiting list.
	[Fact]
	public void SmsSendRecordsAreSubmitted()
	{
		Game.Run(() =>
		{
			Game.Start();
			SmsUtils.AddWaitSubmitSendRecord("1700000000000");
			SmsUtils.SubmitSendRecord();
			Game.Type("wait 1");
			Assert.Equal(string.Empty, SecurityPrefs.GetString("wait_send_record", string.Empty));
		});
	}
}
