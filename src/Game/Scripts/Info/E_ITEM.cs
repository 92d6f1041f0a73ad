// Equipment slot (CharacterEquipBox treats 0 as the attack item).
public enum E_ITEM
{
	/// <summary>
	/// Values are 0, 1, 2 by order; inserting a member renumbers later ones.
	/// </summary>
	WEAPON,
	DEFENCE,
	ACCESSORY
}
