// Stand-in for the "Mars" SDK (probably the publisher's): only the result code the game compares with.
// The pay callbacks report success as 1 (see UI_ClothingUIItem, UI_DateItem, IpayTest).
namespace Mars
{
	public enum ErrorCode
	{
		Right = 1,
	}
}
