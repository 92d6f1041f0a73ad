/*
 * Grants one soul-box reward and displays it. SetRewardPopup calls SetReward to choose the reward
 * and its amount according to popupType: 0 reads the stored reward of box bIdx, 1 reads the stored
 * clear-box reward, and 2 rolls a fresh one. It then fills the labels, applies the reward through
 * DataMgr, resets or restarts the source box, and asks MainUI's soul popup to redraw. bIdx,
 * reward, value and prIdx carry the pending reward from SetReward to the display and grant steps,
 * and they are reset at both the start and the end of each call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoulRewardPopup : MonoBehaviour {
	public UISprite spIcon;
	public UILabel lbName, lbValue, lbBefore, lbAfter;
	public UISprite spArrow;

    bool allMaxCheck;

	private int bIdx, prIdx;
	private double value;
	private	E_SOULBOXREWARD reward;

	/// <summary>
	/// Indices of characters whose soul value is below 30; rebuilt by SetRandomReward on each soul
	/// roll.
	/// </summary>
	List<int> prList = new List<int>();

	public void SetRewardPopup(int boxIdx, int popupType = 0) {
		Debug.Log("SetRewardPopup start!");
		prList.Clear();
		allMaxCheck = false;
        prIdx = 0;
        value = 0;
        bIdx = 0;
        reward = E_SOULBOXREWARD.NONE;

		// Must be set before SetReward, which reads bIdx for the stored reward and for the box
		// multiplier.
		bIdx = boxIdx;
		Debug.Log("SetRewardPopup init");

		this.gameObject.SetActive(true);
		Debug.Log("SetRewardPopup gameObject.SetActive!");

		SetReward(popupType);
		Debug.Log("SetRewardPopup SetReward");

		// prIdx stays 0 for non-soul rewards.
		spIcon.spriteName = GameData.GetSoulBoxRewardIconPath(reward, prIdx);
		spIcon.MakePixelPerfect();
		Debug.Log("SetRewardPopup spIcon.MakePixelPerfect");

        // Every reward ordered at or after SOUL_1 is treated as a soul reward. Together with prIdx
        // = reward - SOUL_1 in SetReward, this relies on SOUL_1 to SOUL_4 being consecutive.
        if (reward >= E_SOULBOXREWARD.SOUL_1) {
			Debug.Log("SetRewardPopup E_SOULBOXREWARD.SOUL_1");
			lbValue.gameObject.SetActive(false);
            spArrow.gameObject.SetActive(true);
            lbBefore.gameObject.SetActive(true);
            lbAfter.gameObject.SetActive(true);
			Debug.Log("SetRewardPopup E_SOULBOXREWARD.SOUL_1 gameObject.SetActive");

			lbName.text = GameData.GetPlayerName(prIdx) + "の魂 x " + value;
			Debug.Log("SetRewardPopup E_SOULBOXREWARD.SOUL_1 lbName.text");

			double before = DataMgr.Instance.GetPlayerSoulValue(prIdx);
			// Each soul unit adds 0.03 percent, capped at 30. Example: current 28 with value 100
			// gives 28 + 3 = 31, shown as 30.
			double after = DataMgr.Instance.GetPlayerSoulValue(prIdx) + value * 0.03;
			Debug.Log("SetRewardPopup E_SOULBOXREWARD.SOUL_1 GetPlayerSoulValue");
            if (before < 0) {
                before = 0;
            }
            if (after >= 30) {
                after = 30;
            }
			Debug.Log("SetRewardPopup E_SOULBOXREWARD.SOUL_1 C_MAX_SOULVALUE");
			lbBefore.text = before.ToString() + "%";
			lbAfter.text = after.ToString() + "%";
			Debug.Log("SetRewardPopup E_SOULBOXREWARD.SOUL_1 lbBefore lbAfter");
        } else {
			Debug.Log("SetRewardPopup E_SOULBOXREWARD other:" + reward);
			lbValue.gameObject.SetActive(true);
			lbBefore.gameObject.SetActive(false);
			lbAfter.gameObject.SetActive(false);
			spArrow.gameObject.SetActive(false);

			Debug.Log("SetRewardPopup E_SOULBOXREWARD other gameObject.SetActive");

			string rewardName = GameData.GetSoulBoxRewardName(reward);
			Debug.Log("SetRewardPopup E_SOULBOXREWARD other rewardName:" + rewardName);
			lbName.text = rewardName;
			Debug.Log("SetRewardPopup E_SOULBOXREWARD other lbName");
			lbValue.text = FenvotroUtils.ConvertNumberToString(value) + "個";
			Debug.Log("SetRewardPopup E_SOULBOXREWARD other lbValue");
		}

		// Gold, point and jewel amounts go to their setters, with jewel truncated to long. Any
		// other reward adds value to character prIdx's soul count, not to the displayed
		// percentage.
		if(reward == E_SOULBOXREWARD.GOLD)
			DataMgr.Instance.SetGold(value, true);
		else if(reward == E_SOULBOXREWARD.POINT)
			DataMgr.Instance.SetPoint(value, true);
		else if(reward == E_SOULBOXREWARD.JEWEL)
			DataMgr.Instance.SetJewel((long)value, true);
		else
			DataMgr.Instance.SetPlayerSoulCount(prIdx, DataMgr.Instance.GetPlayerSoulCount(prIdx) + value, true);
		Debug.Log("SetRewardPopup DataMgr set");

		// Type 0 empties the box slot (NONE, time 0, reward 0). Type 1 restarts the clear box with
		// BOX_CLEAR's time, pre-rolls its next reward and zeroes its quest count. Type 2 restarts
		// the free box timer.
		if (popupType == 0) {
			DataMgr.Instance.SetSoulBoxType(boxIdx, E_SOULBOX.NONE, true);
			DataMgr.Instance.SetSoulBoxTime(boxIdx, 0, true);
			DataMgr.Instance.SetSoulBoxReward(boxIdx, 0, true);
		}
        else if (popupType == 1) {
			DataMgr.Instance.SetClearSoulBoxTime(DataMgr.Instance.GetSoulBoxInfo(E_SOULBOX.BOX_CLEAR).GetTime(), true);
			DataMgr.Instance.SetClearSoulBoxReward((int)SetRandomReward(), true);
			DataMgr.Instance.SetClearSoulBoxQuest(0, true);
        }
        else if (popupType == 2) {
			DataMgr.Instance.SetFreeSoulBoxTime(DataMgr.Instance.GetSoulBoxInfo(E_SOULBOX.BOX_FREE).GetTime());
		}

		Debug.Log("SetRewardPopup DataMgr SetSoulBoxReward");

        // Clears the pending state so the next call starts from defaults.
        allMaxCheck = false;
        prIdx = 0;
        value = 0;
        bIdx = 0;
        reward = E_SOULBOXREWARD.NONE;
        bIdx = 0;

		MainUI.Instance.objSoulPopup.DrawBox();
		Debug.Log("SetRewardPopup DrawBox");
	}

	IEnumerator SetActiveWait() {
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// A stored reward of NONE is replaced by a random roll. A soul reward for a character already
	/// at 30 is rerolled once. The reroll can only return soul rewards for characters below 30, so
	/// a capped character is not picked again. value is raised to at least 1.
	/// </summary>
	private void SetReward(int popuptype) {
		Debug.Log("SetReward popuptype:" + popuptype + " bIdx:" + bIdx);
		if (popuptype == 0)
			reward = (E_SOULBOXREWARD)DataMgr.Instance.GetSoulReward(bIdx);
		else if (popuptype == 1)
			reward = (E_SOULBOXREWARD)DataMgr.Instance.GetClearSoulBoxReward();
		else if (popuptype == 2)
			reward = SetRandomReward();

		Debug.Log("SetReward 1 reward:" + reward);
		if(reward == E_SOULBOXREWARD.NONE) {
			reward = SetRandomReward();
		}
		Debug.Log("SetReward 2 reward:" + reward);
		value = GetRewardValue(reward, bIdx, popuptype);
		Debug.Log("SetReward value:" + value);

		// SOUL_1 to SOUL_4 map to character indices 0 to 3.
		if(reward == E_SOULBOXREWARD.SOUL_1) {
			prIdx = 0;
		} else if(reward == E_SOULBOXREWARD.SOUL_2) {
			prIdx = 1;
		} else if(reward == E_SOULBOXREWARD.SOUL_3) {
			prIdx = 2;
		} else if(reward == E_SOULBOXREWARD.SOUL_4) {
			prIdx = 3;
		}

		Debug.Log("SetReward prIdx:" + prIdx);

		if(reward >= E_SOULBOXREWARD.SOUL_1 && DataMgr.Instance.GetPlayerSoulValue(prIdx) >= 30) {
			reward = SetRandomReward();
			value = GetRewardValue(reward, bIdx, popuptype);
			if(reward >= E_SOULBOXREWARD.SOUL_1)
				prIdx = reward - E_SOULBOXREWARD.SOUL_1;
			Debug.Log("SetReward GetPlayerSoulValue reward:" + reward + " value:" + value);
		}

		if(value < 1)
			value = 1;

	}

	/// <summary>
	/// Returns a base amount times the box's multiplier. The box info comes from the stored soul
	/// type of boxIdx for popupType 0, BOX_CLEAR for 1, and BOX_FREE for any other type. Gold is
	/// the stage-tier gold × 5 × multiplier. Point is GetPointValue × multiplier. Jewel is a random
	/// 20 to 30 (Random.Range excludes its int maximum) × multiplier. Soul rewards use the box's
	/// soul value directly.
	/// </summary>
	private double GetRewardValue(E_SOULBOXREWARD reward, int boxIdx, int popupType) {
		if(reward == E_SOULBOXREWARD.GOLD) {
			if(popupType == 0)
				return GetGoldValue() * 5 * DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(boxIdx)).GetGoldValue();
			else if(popupType == 1)
				return GetGoldValue() * 5 * DataMgr.Instance.GetSoulBoxInfo(E_SOULBOX.BOX_CLEAR).GetGoldValue();
			else
				return GetGoldValue() * 5 * DataMgr.Instance.GetSoulBoxInfo(E_SOULBOX.BOX_FREE).GetGoldValue();
		} else if (reward == E_SOULBOXREWARD.POINT) {
			if(popupType == 0)
				return GetPointValue() * DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(boxIdx)).GetPointValue();
			else if(popupType == 1)
				return GetPointValue() * DataMgr.Instance.GetSoulBoxInfo(E_SOULBOX.BOX_CLEAR).GetPointValue();
			else
				return GetPointValue() * DataMgr.Instance.GetSoulBoxInfo(E_SOULBOX.BOX_FREE).GetPointValue();
		} else if (reward == E_SOULBOXREWARD.JEWEL) {
			if(popupType == 0)
				return Random.Range(20, 31) * DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(boxIdx)).GetJewelValue();
			else if(popupType == 1)
				return Random.Range(20, 31) * DataMgr.Instance.GetSoulBoxInfo(E_SOULBOX.BOX_CLEAR).GetJewelValue();
			else
				return Random.Range(20, 31) * DataMgr.Instance.GetSoulBoxInfo(E_SOULBOX.BOX_FREE).GetJewelValue();
		} else {
			if(popupType == 0)
				return DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(boxIdx)).GetSoulValue();
			else if(popupType == 1)
				return DataMgr.Instance.GetSoulBoxInfo(E_SOULBOX.BOX_CLEAR).GetSoulValue();
			else
				return DataMgr.Instance.GetSoulBoxInfo(E_SOULBOX.BOX_FREE).GetSoulValue();
        }
	}

	/// <summary>
	/// Rolls 1 to 100: 1–40 gives gold (40%), 41–70 point (30%), 71–90 jewel (20%) and 91–100 a
	/// soul (10%).
	/// </summary>
	private E_SOULBOXREWARD SetRandomReward() {
		Debug.Log("SetRandomReward start!");
		int random = Random.Range(1, 101);
		Debug.Log("SetRandomReward random:" + random);

		if(random <= 40) {
			return E_SOULBOXREWARD.GOLD;
		} else if (random <= 70) {
			return E_SOULBOXREWARD.POINT;
		} else if (random <= 90) {
			return E_SOULBOXREWARD.JEWEL;
		} else if (random <= 100) {
			prList.Clear();
			int charIdx = 0;

			for(int i=0; i<4; i++) {
				if(DataMgr.Instance.GetPlayerSoulValue(i) < 30) {
					prList.Add(i);
				}
			}

			// When all four characters are at 30, rerolls 1 to 90 with the same gold, point and
			// jewel split.
			if(prList.Count < 1) {
				random = Random.Range(1, 91);
				if(random <= 40) {
					return E_SOULBOXREWARD.GOLD;
				} else if (random <= 70) {
					return E_SOULBOXREWARD.POINT;
				} else
					return E_SOULBOXREWARD.JEWEL;
			}

			// Picks uniformly among the characters still below 30.
			charIdx = prList[Random.Range(0, prList.Count)];
			if(charIdx == 0)
				return E_SOULBOXREWARD.SOUL_1;
			else if(charIdx == 1)
				return E_SOULBOXREWARD.SOUL_2;
			else if(charIdx == 2)
				return E_SOULBOXREWARD.SOUL_3;
			else if(charIdx == 3)
				return E_SOULBOXREWARD.SOUL_4;
		}
		return E_SOULBOXREWARD.GOLD;
	}

	/// <summary>
	/// Rounds the stage up to a multiple of 10 and uses that stage's clear gold. Stages 1–10 give
	/// 10, 11 gives 20 and 20 gives 20. Stage 0 also gives 10, because (0 - 1) / 10 truncates to 0.
	/// </summary>
	private double GetGoldValue() {
		int stage = DataMgr.Instance.GetStage();
		int tier = (stage - 1) / 10 + 1;
		int targetStage = tier * 10;

		return GameMgr.Instance.GetStageData(targetStage).GetClearGold();
	}

	/// <summary>
	/// Above stage 100 the revive point count is used; otherwise it is the stage number, so stage
	/// 45 gives 45.
	/// </summary>
	private double GetPointValue() {
		int stage = DataMgr.Instance.GetStage();

		if (stage > 100) {
			return (double)DataMgr.Instance.GetRevivePoint();
		} else
			return (double)stage;
	}

	/// <summary>
	/// Only plays the click sound.
	/// </summary>
	public void OnClick_OK() {
		SoundMgr.Instance.PlayEFT_OneShot("ButtonClick", 1, false);
	}
}
