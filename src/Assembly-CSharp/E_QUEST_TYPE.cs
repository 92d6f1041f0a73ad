// Quest kind, 0-based (PrefsMgr stores one value per kind, i < DataMgr.arrQuest.Length).
public enum E_QUEST_TYPE
{
	MONSTER_KILL,
	MONSTER_ONEKILL,
	REVIVE,
	GET_POINT
}
