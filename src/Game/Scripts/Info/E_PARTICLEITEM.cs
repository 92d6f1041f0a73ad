// Raid aura kind: Resources RaidParticle/Particle_1 (ONE), Particle_2 (GROUND), Particle_3 (BOTTOM).
public enum E_PARTICLEITEM
{
	/// <summary>
	/// ONE is 1, so each value equals its Particle_n resource number.
	/// </summary>
	ONE = 1,
	GROUND,
	BOTTOM
}
