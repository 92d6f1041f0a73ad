/// <summary>
/// Shop kinds jewel, gold, item and other, numbered 0 to 3.
/// </summary>
public enum E_SHOP_TYPE
{
	JEWEL,
	GOLD,
	ITEM,
	ETC
}
