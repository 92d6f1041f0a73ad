/*
 * Displays one quest row: title, reward amount and icon, quest icon, and a progress bar with a
 * completed or in-progress button. SetInfo binds a QuestInfo and draws it. SetQuestValue and
 * SetRedrawBox redraw from that bound info, so SetInfo must run first. Each draw hides the row
 * once DataMgr reports the quest level past its maximum. The clear buttons grant the reward
 * through DataMgr and then mark the quest cleared.
 */
using UnityEngine;

public class QuestBox : MonoBehaviour {
    public UILabel lbTitle;
    public UILabel lbValue;
    public UILabel lbBarValue;
    public UISprite spIcon;
    public UISprite spIcon2;
    public UISprite spQuestBar;
    public UIButton objQuestBtn;
    public BoxCollider btnColl;
    public UIDragScrollView scroll;
    public QuestInfo questInfo;
    /// <summary>
    /// idx also sets the GameObject name; it carries an extra 10000 while the quest is unfinished
    /// and is plain once finished.
    /// </summary>
    public int idx;
    public bool questMaxChk;

    public void SetInfo(QuestInfo info) {

        questInfo = info;

        // This check runs before any drawing, so a maxed-out quest is hidden and none of its
        // labels are touched.
        questMaxChk = QuestMaxChk();
        if (questMaxChk)
        {
            base.gameObject.SetActive(false);
            return;
        } else {
            base.gameObject.SetActive(true);
        }

		this.lbTitle.text = info.GetTitle();
		this.lbValue.text = MafUtils.ConvertNumberToString(info.GetValue());
		this.spIcon2.spriteName = GameData.GetPresentIconPath((E_PRESENT_TYPE)info.GetValueType());
		this.spIcon.spriteName = string.Format("quest_icon_{0}", info.GetQuestType());
		double temp_count = info.GetQuestValue();
		double maxCount = info.GetQuestMaxValue();
		// Reaching the target enables the collider so the button can be pressed, and clamps the
		// shown count so the bar never goes past the target.
		if (temp_count >= maxCount)
		{
			this.objQuestBtn.normalSprite = "btn_quest_completion";
			this.btnColl.enabled = true;
			temp_count = maxCount;
			// Example: idx 10003 becomes 3 and the name "00003", and idx 10012 becomes 12 and the
			// name "00012". As ordinal strings these come before in-progress names such as
			// "10005".
			if (idx > 10000) {
				idx = idx - 10000;
				if (idx < 10) {
					this.gameObject.name = "0000" + idx;
				} else {
					this.gameObject.name = "000" + idx;
				}
				
			}
			
		}
		else
		{
			this.objQuestBtn.normalSprite = "btn_quest_ing";
			this.btnColl.enabled = false;
			// The guard stops the offset from being added twice across repeated redraws; idx 3
			// becomes 10003 and names the object "10003".
			if (idx < 10000) {
				idx = idx + 10000;
				this.gameObject.name =  "" +idx ;
			}
			
		}

		// For quest types 8, 9 and 10 the ratio is truncated to int, so with the clamped count the
		// bar is 0 until done and 1 when done, shown as "0 / 1" or "1 / 1". Other types get a
		// fractional bar: 30 of 120 gives 0.25, and the label shows both counts formatted by
		// MafUtils.
		if (questInfo.GetQuestType().Equals(8) || questInfo.GetQuestType().Equals(9) || questInfo.GetQuestType().Equals(10)) {
			this.spQuestBar.fillAmount = (int)(temp_count/maxCount);
			this.lbBarValue.text = string.Format("{0} / {1}",this.spQuestBar.fillAmount , 1);
		} else {
			this.spQuestBar.fillAmount = (float)(temp_count/maxCount);
			this.lbBarValue.text = string.Format("{0} / {1}",MafUtils.ConvertNumberToString(temp_count) , MafUtils.ConvertNumberToString(maxCount));
		}

    }
    
    public void SetQuestValue(double value) {
		questMaxChk = QuestMaxChk();
        if (questMaxChk) {
            base.gameObject.SetActive(false);
            return;
        } else {
            base.gameObject.SetActive(true);
        }

		this.lbTitle.text = questInfo.GetTitle();
		this.lbValue.text = MafUtils.ConvertNumberToString(questInfo.GetValue());
		this.spIcon2.spriteName = GameData.GetPresentIconPath((E_PRESENT_TYPE)questInfo.GetValueType());
		this.spIcon.spriteName = string.Format("quest_icon_{0}", questInfo.GetQuestType());
		// Uses the caller's count instead of the value stored in QuestInfo; the rest matches
		// SetInfo.
		double temp_count = value;
		double maxCount = questInfo.GetQuestMaxValue();
		if (temp_count >= maxCount)
		{
			this.objQuestBtn.normalSprite = "btn_quest_completion";
			this.btnColl.enabled = true;
			temp_count = maxCount;
			if (idx > 10000) {
				idx = idx - 10000;
				if (idx < 10) {
					this.gameObject.name = "0000" + idx;
				} else {
					this.gameObject.name = "000" + idx;
				}
				
			}
			
		}
		else
		{
			this.objQuestBtn.normalSprite = "btn_quest_ing";
			this.btnColl.enabled = false;
			if (idx < 10000) {
				idx = idx + 10000;
				this.gameObject.name =  "" +idx ;
			}
			
		}

		if (questInfo.GetQuestType().Equals(8) || questInfo.GetQuestType().Equals(9) || questInfo.GetQuestType().Equals(10)) {
			this.spQuestBar.fillAmount = (int)(temp_count/maxCount);
			this.lbBarValue.text = string.Format("{0} / {1}",this.spQuestBar.fillAmount , 1);
		} else {
			this.spQuestBar.fillAmount = (float)(temp_count/maxCount);
			this.lbBarValue.text = string.Format("{0} / {1}",MafUtils.ConvertNumberToString(temp_count) , MafUtils.ConvertNumberToString(maxCount));
		}
    }

	public void SetRedrawBox()
	{
		questMaxChk = QuestMaxChk();
        if (questMaxChk)
        {
            base.gameObject.SetActive(false);
            return;
        } else {
            base.gameObject.SetActive(true);
        }

		this.lbTitle.text = questInfo.GetTitle();
		this.lbValue.text = MafUtils.ConvertNumberToString(questInfo.GetValue());
		this.spIcon2.spriteName = GameData.GetPresentIconPath((E_PRESENT_TYPE)questInfo.GetValueType());
		this.spIcon.spriteName = string.Format("quest_icon_{0}", questInfo.GetQuestType());
		double temp_count = questInfo.GetQuestValue();
		double maxCount = questInfo.GetQuestMaxValue();
		if (temp_count >= maxCount)
		{
			this.objQuestBtn.normalSprite = "btn_quest_completion";
			this.btnColl.enabled = true;
			temp_count = maxCount;
			if (idx > 10000) {
				idx = idx - 10000;
				if (idx < 10) {
					this.gameObject.name = "0000" + idx;
				} else {
					this.gameObject.name = "000" + idx;
				}
				
			}
			
		}
		else
		{
			this.objQuestBtn.normalSprite = "btn_quest_ing";
			this.btnColl.enabled = false;
			if (idx < 10000) {
				idx = idx + 10000;
				this.gameObject.name =  "" +idx ;
			}
			
		}

		
		if (questInfo.GetQuestType().Equals(8) || questInfo.GetQuestType().Equals(9) || questInfo.GetQuestType().Equals(10)) {
			this.spQuestBar.fillAmount = (int)(temp_count/maxCount);
			this.lbBarValue.text = string.Format("{0} / {1}",this.spQuestBar.fillAmount , 1);
		} else {
			this.spQuestBar.fillAmount = (float)(temp_count/maxCount);
			this.lbBarValue.text = string.Format("{0} / {1}",MafUtils.ConvertNumberToString(temp_count) , MafUtils.ConvertNumberToString(maxCount));
		}
	}

	public bool GetClearChk()
	{
		// Completion is read back from the button sprite that the last draw set, so the answer is
		// only current after one of the draw methods has run.
		if (objQuestBtn.normalSprite.Equals("btn_quest_completion")) {
			return true;
		} else {
			return false;
		}
	}

	public bool QuestMaxChk()
	{
		int questLevel = DataMgr.Instance.GetQuestLevel((E_QUEST_TYPE)questInfo.GetQuestType());
		int questMaxLevel =  DataMgr.Instance.GetQuestMaxLevel((E_QUEST_TYPE)questInfo.GetQuestType());
		
		// Equal levels still count as open; only a level above the maximum hides the row.
		if (questLevel>questMaxLevel) {
			return true;
		}
		return false;
	}
    
    /// <summary>
    /// This is the version with a popup; OnQuestClearBtnAll does the same without one. Both grant
    /// the reward before marking the quest cleared.
    /// </summary>
    public void OnQuestClearBtn() {
        SetGiftItem();
        DataMgr.Instance.SetClearQuestValue((E_QUEST_TYPE)questInfo.GetQuestType(),true);
    }
    public void OnQuestClearBtnAll() {
        SetGiftItemNoPopup();
        DataMgr.Instance.SetClearQuestValue((E_QUEST_TYPE)questInfo.GetQuestType(),true);
    }
    public void SetGiftItem() {
        int rewardType = questInfo.GetValueType();
        int reward = questInfo.GetValue();
        string text;

        if (rewardType.Equals((int)E_PRESENT_TYPE.GOLD)) {
            DataMgr.Instance.SetGold(reward, true);
            text = string.Format("コイン\n {0}個を受け取りました。",reward);
        } else if (rewardType.Equals((int)E_PRESENT_TYPE.POINT)) {
            DataMgr.Instance.SetPoint(reward, true);
            text = string.Format("クリスタル\n {0}個を受け取りました。",reward);
        } else {
            DataMgr.Instance.SetJewel(reward, true);
            text = string.Format("肉\n {0}個を受け取りました。",reward);
        }

        PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "クエスト", text, null, null);
    }

    public void SetGiftItemNoPopup() {
        int rewardType = questInfo.GetValueType();
        int reward = questInfo.GetValue();
        if (rewardType.Equals((int)E_PRESENT_TYPE.GOLD)) {
            DataMgr.Instance.SetGold(reward, true);
        } else if (rewardType.Equals((int)E_PRESENT_TYPE.POINT)) {
            DataMgr.Instance.SetPoint(reward, true);
        } else {
            DataMgr.Instance.SetJewel(reward, true);
        }
    }
}
