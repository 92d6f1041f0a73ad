/*
 * Displays one raid quest row: its title, its reward, and the progress of the quest type's counter
 * in DataMgr against the target. It also reports whether the reward can be claimed. SetInfo stores
 * the info that RedrawBox and ClearCheck reuse later, so it must be called first.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaidQuestBox : MonoBehaviour
{
    public UILabel lbTitle;
    public UILabel lbValue;
    public UILabel lbBarValue;
    public UISprite spIcon;
    public UISprite spIcon2;
    public UISprite spQuestBar;
    public UISprite spBtn;
    public UIDragScrollView scroll;

    public RaidQuestInfo raidQuestInfo;

    public void SetInfo(RaidQuestInfo info)
    {
        raidQuestInfo = info;

        lbTitle.text = info.GetTitle();
        lbValue.text = info.GetRewardValue().ToString() + "個";
        spIcon2.spriteName = GameData.GetRaidQuestIconPath((E_RAIDQUESTICON_TYPE)info.GetRewardType());

        int count = DataMgr.Instance.GetRaidQuestValue((E_RAIDQUEST_TYPE)info.GetQuestType());

        spBtn.spriteName = "btn_quest_ing";
        // Progress is capped at the target; a count of 12 against 10 shows "10/10", the completion
        // sprite and a full bar. The final fillAmount line then recomputes the same 1.
        if (count >= info.GetQuestValue())
        {
            count = info.GetQuestValue();
            spBtn.spriteName = "btn_raidquest_completion";
            spQuestBar.fillAmount = 1f;
        }

        lbBarValue.text = count + "/" + info.GetQuestValue();

        spQuestBar.fillAmount = (float)count / (float)info.GetQuestValue();
    }

    /// <summary>
    /// Same steps as SetInfo on the stored info, so a row can refresh after the counter changes.
    /// </summary>
    public void RedrawBox()
    {
        lbTitle.text = raidQuestInfo.GetTitle();
        lbValue.text = raidQuestInfo.GetRewardValue().ToString() + "個";
        spIcon2.spriteName = GameData.GetRaidQuestIconPath((E_RAIDQUESTICON_TYPE)raidQuestInfo.GetRewardType());

        int count = DataMgr.Instance.GetRaidQuestValue((E_RAIDQUEST_TYPE)raidQuestInfo.GetQuestType());

        spBtn.spriteName = "btn_quest_ing";
        if (count >= raidQuestInfo.GetQuestValue())
        {
            count = raidQuestInfo.GetQuestValue();
            spBtn.spriteName = "btn_raidquest_completion";
            spQuestBar.fillAmount = 1f;
        }

        lbBarValue.text = count + "/" + raidQuestInfo.GetQuestValue();

        spQuestBar.fillAmount = (float)count / (float)raidQuestInfo.GetQuestValue();
    }

    #region Bool
    /// <summary>
    /// True only when the target is reached and the stored quest level for this type is below this
    /// quest's idx. For example, a count at or over the target with level 2 and idx 3 gives true;
    /// once the level reaches 3 it gives false.
    /// </summary>
    public bool ClearCheck()
    {
        int count = DataMgr.Instance.GetRaidQuestValue((E_RAIDQUEST_TYPE)raidQuestInfo.GetQuestType());

        if (count >= raidQuestInfo.GetQuestValue())
        {
            if (DataMgr.Instance.GetRaidQuestLevel((E_RAIDQUEST_TYPE)raidQuestInfo.GetQuestType()) < raidQuestInfo.GetIdx())
            {
                return true;
            }
        }
        
        return false;
    }
    #endregion
}
