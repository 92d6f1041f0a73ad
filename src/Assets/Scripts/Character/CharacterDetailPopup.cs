/*
 * Fills a character detail popup from one PlayerInfo: portrait, description, level, attack and
 * life with the equipped weapon and defence values in brackets, critical chance and damage, three
 * skill icons and a story button. SetDisplay must run first, because the click handlers read the
 * PlayerInfo it stores. Skill buttons pass their object name to OnClick_Skill, which moves the
 * selection marker and swaps the skill text. The story button plays the comic that belongs to the
 * character.
 */
using UnityEngine;

public class CharacterDetailPopup : MonoBehaviour {
	public UISprite spCharacter;
	public UILabel lbInfo;
	
	public UILabel lbLevel;
	public UILabel lbAtk;
	public UILabel lbDef;
	public UILabel lbCriPer;
	public UILabel lbCriDmg;

	public UILabel lbSkillName;
	public UILabel lbSkillInfo;
	public UISprite spChoice;
	public UIButton btnStory;

	private PlayerInfo _info;

	public UIButton[] btnSkill = new UIButton[3];

	public void SetDisplay(PlayerInfo info) {
		_info = info;

		spCharacter.spriteName = GameData.GetCharacterIconPath(info.GetClassIdx(), DataMgr.Instance.GetPlayerEvol(info.GetClassIdx()));
		lbInfo.text = info.GetContent();
		lbLevel.text = "[FAECC9]レベル [FFFFFF]" + info.GetLevel();
		// The bracketed, coloured part is the equipped weapon's own value, shown after the
		// character's attack.
		lbAtk.text = FenvotroUtils.ConvertNumberToString(info.GetAtk(false)) + "[FF7138](" + FenvotroUtils.ConvertNumberToString(info.GetWeapon().getValue()) + ")";
		// The life label follows the same pattern and appends the defence item's value in
		// brackets.
		lbDef.text = FenvotroUtils.ConvertNumberToString(info.GetHp(false)) + "[FF7138](" + FenvotroUtils.ConvertNumberToString(info.GetDefence().getValue()) + ")";
		lbCriPer.text = FenvotroUtils.ConvertNumberToString(info.GetCriPer()) + "%";
		lbCriDmg.text = FenvotroUtils.ConvertNumberToString(info.GetCriDmg()) + "%";

		btnSkill[0].normalSprite = GameData.GetSkillIconPath(info.GetSkill1().getId());
		btnSkill[1].normalSprite = GameData.GetSkillIconPath(info.GetSkill2().getId());
		btnSkill[2].normalSprite = GameData.GetSkillIconPath(info.GetSkill3().getId());

		// The popup always opens with the first skill selected.
		SetSelectSkillInfo(1);

		// Starts from the character's story lock state and is cleared when ShowComicCheck reports
		// true for that character's intro comic.
		bool unlock = info.IsStoryLock();
		if(info.GetId() == GameMgr.PLAYER.WARRIOR) {
			if(MainUI.Instance.objComicPopup.ShowComicCheck(E_COMIC.INTRO_1)) {
				unlock = false;
			}
		} else if(info.GetId() == GameMgr.PLAYER.ARCHER) {
			if(MainUI.Instance.objComicPopup.ShowComicCheck(E_COMIC.INTRO_2)) {
				unlock = false;
			}
		} else if(info.GetId() == GameMgr.PLAYER.MAGICIAN) {
			if(MainUI.Instance.objComicPopup.ShowComicCheck(E_COMIC.INTRO_3)) {
				unlock = false;
			}
		} else if(info.GetId() == GameMgr.PLAYER.PRIEST) {
			if(MainUI.Instance.objComicPopup.ShowComicCheck(E_COMIC.INTRO_4)) {
				unlock = false;
			}
		}
		// While still set, the button is disabled and its label names the stage to clear.
		if(unlock) {
			btnStory.enabled = false;
			btnStory.normalSprite = "btn_lock";
			btnStory.GetComponentInChildren<UILabel>().text = "Stage " + _info.GetStoryUnLockStage() + "\nクリア";
		} else {
			btnStory.enabled = true;
			btnStory.normalSprite = "btn_story";
			btnStory.GetComponentInChildren<UILabel>().text = string.Empty;
		}
	}

	/// <summary>
	/// Button object names map to skill numbers 1 to 3; any other name changes nothing.
	/// </summary>
	public void OnClick_Skill(string name) {
		if(name.Equals("Button-1")) {
			SetSelectSkillInfo(1);
		} else if(name.Equals("Button-2")) {
			SetSelectSkillInfo(2);
		} else if(name.Equals("Button-3")) {
			SetSelectSkillInfo(3);
		}
	}

	public void OnClick_Story() {
		//Comic_intro 재생한다
		if(_info.GetId() == GameMgr.PLAYER.WARRIOR) {
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.BEGIN, true);
		} else if(_info.GetId() == GameMgr.PLAYER.ARCHER) {
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.INTRO_2, true);
		} else if(_info.GetId() == GameMgr.PLAYER.MAGICIAN) {
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.INTRO_3, true);
		} else if(_info.GetId() == GameMgr.PLAYER.PRIEST) {
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.INTRO_4, true);
		}
	}

	/// <summary>
	/// Expects 1 to 3, since the button used for the marker's height is btnSkill[skillNum - 1].
	/// </summary>
	private void SetSelectSkillInfo(int skillNum) {
		SkillInfo info = null;
		if(skillNum == 1) {
			info = _info.GetSkill1();
		} else if(skillNum == 2) {
			info = _info.GetSkill2();
		} else if(skillNum == 3) {
			info = _info.GetSkill3();
		}
		spChoice.transform.localPosition = new Vector3(spChoice.transform.localPosition.x, btnSkill[skillNum-1].transform.localPosition.y, 0);
		lbSkillName.text = info.getName();
		lbSkillInfo.text = _info.GetSkillContent(skillNum);
	}

}
