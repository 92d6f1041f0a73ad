// Revive treasure number (ReviveTreasureInfo idx).
public enum E_REVIVE_TREASURE
{
	/// <summary>
	/// Starts at 1; ReviveTreasureBox compares ids against these after upgrades.
	/// </summary>
	IDX_1 = 1,
	IDX_2,
	IDX_3
}
