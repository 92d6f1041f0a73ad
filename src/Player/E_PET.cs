// Two names for the five pets, both the 1-based pet number (PetInfo idx; Pet.cs casts (E_PET)(idx + 1)):
// DRAGON..FAIRY (pet UI), PET_1..PET_5 (battle).
public enum E_PET
{
	/// <summary>
	/// Each PET_n equals its UI name, so ToString may print either name.
	/// </summary>
	DRAGON = 1,
	SQUIRREL = 2,
	ORBIT = 3,
	WARWOLF = 4,
	FAIRY = 5,
	PET_1 = 1,
	PET_2 = 2,
	PET_3 = 3,
	PET_4 = 4,
	PET_5 = 5
}
