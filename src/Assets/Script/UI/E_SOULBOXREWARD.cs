// Soul box reward; the hero souls come last (SoulRewardPopup tests reward >= SOUL_1).
public enum E_SOULBOXREWARD
{
	NONE,
	GOLD,
	POINT,
	JEWEL,
	SOUL_1,
	SOUL_2,
	SOUL_3,
	SOUL_4
}
