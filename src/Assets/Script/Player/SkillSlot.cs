using UnityEngine;

// One of the six skill slots under the board. EffectMgr.SetSkillSpriteEff fills it (slotSkillChk, playerID,
// skillNum, skillID, iconMove) and SkillSpriteEff lands its icon (OnSkillIcon). A press arms it (skillPress);
// GameMgr.SetSkillSlotCheck fires the armed slots with the next block match and empties them; one skill is armed once
// (GameMgr.OverlapSkillCheck).
public class SkillSlot : MonoBehaviour {

	public UISprite spIcon;
	public GameObject objPress;
	public GameObject objLock;

	public int slotNum;
	public bool slotSkillChk;
	public bool iconMove;
	public bool skillPress;
	public int playerID;
	public int skillNum;
	public int skillID;

	public bool SlotOpenCheck()
	{
		return DataMgr.Instance.IsSkillSlot(slotNum + 1);
	}

	public bool PlayerStateCheck()
	{
		TestPlayer player = GameMgr.Instance.player[playerID];
		return player.myState && player._GetStunChk() < 1 && player._GetSilenceChk() < 1 && player._GetChaosChk() < 1;
	}

	public void SetSkillSlotInit()
	{
		slotSkillChk = false;
		iconMove = false;
		skillPress = false;
		skillID = 0;
		skillNum = 0;
		spIcon.gameObject.SetActive(false);
		SetSkillPressIcon();
	}

	public void OnSkillIcon(string spriteName)
	{
		if (!slotSkillChk) return;

		iconMove = false;
		spIcon.spriteName = spriteName;
		spIcon.gameObject.SetActive(true);
	}

	public void SetAutoSkill()
	{
		if (!skillID.Equals(12) && PlayerStateCheck())
		{
			skillPress = true;
			SetSkillPressIcon();
		}
	}

	public void SetSkillPressIcon()
	{
		objPress.SetActive(skillPress);
	}

	public void OnClick_Slot()
	{
		if (!SlotOpenCheck() || !slotSkillChk || iconMove) return;
		if (!skillPress && (!PlayerStateCheck() || GameMgr.Instance.OverlapSkillCheck(skillID))) return;

		SoundMgr.Instance.PlayEFT("ButtonClick");
		skillPress = !skillPress;
		SetSkillPressIcon();

		// tutorial step 3: the slot was pressed, show its second text
		if (GameMgr.Instance.tutorialNum.Equals(3))
		{
			GameMgr.Instance.blockTuto.step3Text2.SetActive(true);
		}
	}
}
