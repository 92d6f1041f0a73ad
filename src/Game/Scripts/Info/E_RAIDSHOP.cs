// Raid shop item (RaidShopInfo idx); RAIDPOINTn is sent as purchase number n.
public enum E_RAIDSHOP
{
	/// <summary>
	/// RAIDPOINT_DAILY is 0, so each RAIDPOINTn has value n.
	/// </summary>
	RAIDPOINT_DAILY,
	RAIDPOINT1,
	RAIDPOINT2,
	RAIDPOINT3,
	RAIDPOINT4
}
