/// <summary>
/// This build's constants: the app, its version and channel, the pay platform and the SMS pay
/// SDKs it uses (none: no China Mobile MM credentials in this build), and the debug log switch.
/// </summary>
public static class ADKey
{
	public static readonly string package = "perfectgirlfriend";
	public static readonly string version = "1.0";
	public static readonly string channel = "default";
	public static readonly ADUtils.PayPlatform payPlatform = ADUtils.PayPlatform.IAppPay;
	public static readonly bool useUmpay = false;
	public static readonly bool useCmccMM = false;
	public static readonly string mmAppID = string.Empty;
	public static readonly string mmAppKey = string.Empty;
	public static readonly bool debug = false;
}
