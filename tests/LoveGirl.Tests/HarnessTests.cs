using System;
using System.IO;
using Xunit;

public class HarnessTests
{
	// J44: the pay test window's buttons reach the pay facade (the store refuses) and the server's
	// purchase records, printing what comes back.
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
				Game.Type("wait 1");
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.Contains("支付失败", log.ToString());
			Assert.Contains("count:0", log.ToString());
		});
	}
}
