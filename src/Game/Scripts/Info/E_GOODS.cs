// Currency (ShopInfo price type, clear labels, coupon type 1 gold / 2 jewel / 3 point).
public enum E_GOODS
{
	/// <summary>
	/// NONE is 0, so GOLD, JEWEL and POINT are 1, 2, 3.
	/// </summary>
	NONE,
	GOLD,
	JEWEL,
	POINT
}
