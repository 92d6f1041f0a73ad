// Raid quest reward kind (RaidQuestInfo reward type), only cast and passed to GameData.GetRaidQuestIconPath.
public enum E_RAIDQUESTICON_TYPE
{
}
