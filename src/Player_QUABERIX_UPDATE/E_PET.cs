// Two names for the five pets: DRAGON..FAIRY match the 0-based PetInfo index (pet UI),
// PET_1..PET_5 the 1-based pet number (Pet.cs casts (E_PET)(idx + 1)).
public enum E_PET
{
	DRAGON = 0,
	SQUIRREL = 1,
	ORBIT = 2,
	WARWOLF = 3,
	FAIRY = 4,
	PET_1 = 1,
	PET_2 = 2,
	PET_3 = 3,
	PET_4 = 4,
	PET_5 = 5
}
