// Gift / quest reward kind: 1 gold, 2 jewel, 3 point are amounts (PresentBox: type < 4), then timed items.
public enum E_PRESENT_TYPE
{
	GOLD = 1,
	JEWEL,
	POINT,
	SKILLAUTO,
	GAMESPEED,
	GOLDBUFF,
	ATKBUFF,
	HPBUFF,
	RAIDPOINT
}
