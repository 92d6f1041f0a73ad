// Aura effect number passed to DataMgr.GetParticleValue (1-based, as its literal callers pass 1..4).
public enum E_PARTICLE
{
	/// <summary>
	/// Numbering starts at 1; EP_IDX_2 and EP_IDX_3 are 2 and 3.
	/// </summary>
	EP_IDX_1 = 1,
	EP_IDX_2,
	EP_IDX_3
}
