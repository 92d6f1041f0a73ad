// Raid quest kind, 0-based (PrefsMgr stores one value per kind, i < DataMgr.arrRaidQuest.Length).
public enum E_RAIDQUEST_TYPE
{
	RAID_CLEAR
}
