// Treasure number within one class (TreasureInfo idx).
public enum E_TREASURE
{
	/// <summary>
	/// Starts at 1 so a TreasureInfo idx casts straight to a member with no offset.
	/// </summary>
	IDX_1 = 1,
	IDX_2,
	IDX_3,
	IDX_4,
	IDX_5,
	IDX_6,
	IDX_7,
	IDX_8,
	IDX_9,
	IDX_10,
	IDX_11,
	IDX_12,
	IDX_13
}
