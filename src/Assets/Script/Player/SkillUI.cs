using UnityEngine;

// The skill slots under the board and one state icon per hero (stun/silence/chaos, or dead).
public class SkillUI : MonoBehaviour {

	public SkillSlot[] slot = new SkillSlot[6];
	public UISprite[] spStateIcon = new UISprite[4];

	public void InitStartSlot()
	{
		for (int i = 0; i < slot.Length; i++)
		{
			slot[i].slotNum = i;
			slot[i].objLock.SetActive(!slot[i].SlotOpenCheck());
			slot[i].SetSkillSlotInit();
		}
	}

	public void SetInitSkillSlot()
	{
		for (int i = 0; i < slot.Length; i++)
		{
			slot[i].SetSkillSlotInit();
		}
	}

	public int GetEmptySlotNum()
	{
		for (int i = 0; i < slot.Length; i++)
		{
			if (slot[i].SlotOpenCheck() && !slot[i].slotSkillChk)
			{
				return i;
			}
		}
		return -1;
	}

	public void SetOnSkillStateIcon(int playerId, int iconId)
	{
		spStateIcon[playerId].spriteName = string.Format("skill_state_{0}", iconId);
		spStateIcon[playerId].gameObject.SetActive(true);
	}

	// a dead hero keeps its icon unless all is asked (revive)
	public void SetOffSkillStateIcon(int playerId, bool all = false)
	{
		if (all || GameMgr.Instance.player[playerId].myState)
		{
			spStateIcon[playerId].gameObject.SetActive(false);
		}
	}

	public void SetAllOffSkillStateIcon(int playerId)
	{
		SetOffSkillStateIcon(playerId);
	}

	public void SetDieSkillState(int playerId)
	{
		spStateIcon[playerId].spriteName = "skill_state_die";
		spStateIcon[playerId].gameObject.SetActive(true);
	}
}
