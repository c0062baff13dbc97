/// <summary>
/// What differs between builds of the game.
/// </summary>
public static class GameBuildSetting
{
	/// <summary>
	/// A paid order at a first-time recharge point makes the game ask the server again whether the
	/// first recharge is done. In this build every diamond pack of RechargeConfig is one.
	/// </summary>
	public static bool IsFirstTimeRechargePoint(string chargePoint)
	{
		return RechargeConfig.identifierDict_.ContainsKey(chargePoint);
	}
}
