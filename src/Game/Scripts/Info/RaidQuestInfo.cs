/// <summary>
/// Stores one raid quest row. SetQuestInfo keeps the index and title as given and stores quest
/// type, quest value, reward type and reward value as XorEncrypt strings, which the getters decode
/// back to int. The fields are public, so anything written straight into the four string fields
/// must be a value made by XorEncrypt for the getters to decode it.
/// </summary>
public class RaidQuestInfo
{
    public int _Idx;
    public string _Title;
    public string _QuestType;
    public string _QuestValue;
    public string _RewardType;

    public string _RewardValue;

    public RaidQuestInfo() { }

    public void SetQuestInfo(int idx, string title, int questType, int questValue, int rewardType, int rewardValue)
    {
        _Idx = idx;
        _Title = title;
        _QuestType = FenvotroEncrypt.XorEncrypt(questType);
        _QuestValue = FenvotroEncrypt.XorEncrypt(questValue);
        _RewardType = FenvotroEncrypt.XorEncrypt(rewardType);
        _RewardValue = FenvotroEncrypt.XorEncrypt(rewardValue);
    }

    public int GetIdx()
    {
        return _Idx;
    }

    public string GetTitle()
    {
        return _Title;
    }

    public int GetQuestType()
    {
        return FenvotroEncrypt.XorDecryptInt(_QuestType);
    }

    public int GetQuestValue()
    {
        return FenvotroEncrypt.XorDecryptInt(_QuestValue);
    }

    public int GetRewardType()
    {
        return FenvotroEncrypt.XorDecryptInt(_RewardType);
    }

    public int GetRewardValue()
    {
        return FenvotroEncrypt.XorDecryptInt(_RewardValue);
    }
}
