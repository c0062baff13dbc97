using System;
using System.IO;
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
			StringWriter log = new StringWriter();
			TextWriter stderr = Console.Error;
			Console.SetError(log);
			try
			{
				Game.Type("click IpayTest");
				Game.Type("click Pay");
				Game.Type("wait 1");
				Game.Type("click Syn Buy Record");
				Game.Type("click Cost Goods");
				Game.Type("click Add Server");
				Game.Type("wait 1");
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.Contains("支付失败", log.ToString());
			Assert.Contains("count:0", log.ToString());
			Assert.Contains("消费失败", log.ToString());
			Assert.Contains("True", log.ToString());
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
