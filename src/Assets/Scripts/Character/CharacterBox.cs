/*
 * Drives one character's upgrade card. It shows the icon, level, attack, life and next-level
 * price, and spends gold to raise the level one step at a time or in a batch. SetPlayerInfo stores
 * the PlayerInfo that every other method reads, so it must run before Update's timed redraws reach
 * RedrawButton. Holding the upgrade button sets a flag through OnTouchBegan and OnTouchEnded. A
 * per-frame loop then levels up repeatedly and saves only on release. After three quick level-ups
 * it may reveal a second button that buys ten or more levels at once, sized by
 * RedrawFastLevelUpBtn.
 */
using UnityEngine;

public class CharacterBox : MonoBehaviour
{
	public UIButton btnChar;


	public UISprite spChar;
	public UILabel lbLevel;
	public UILabel lbAtk;
	public UILabel lbLife;
	public UILabel lbUpValue;
	public UILabel lbUpPrice;
	public UIButton btnUpgrade;
	public GameObject objMax;

	/// <summary>
	/// These widgets belong to the batch level-up button, which stays hidden until
	/// ShowFastLevelUpBtn activates it.
	/// </summary>
	public UILabel lbUpValue_2;
	public UILabel lbUpPrice_2;
	public UIButton btnUpgrade_2;
	public GameObject objMax_2;

	private PlayerInfo _playerInfo;

	/// <summary>
	/// Each single level-up sets _bFastUp and zeroes _fFastUpTime, which opens a 4 second window;
	/// _iUpCnt counts the level-ups made inside that window.
	/// </summary>
	private bool _bFastUp;
	private float _fFastUpTime;
	private int _iUpCnt;

	/// <summary>
	/// Accumulates frame time so the buttons are redrawn once a second and pick up gold changes
	/// made elsewhere.
	/// </summary>
	private float _fTime;

	void Awake() {

	}

	void OnEnable() {

		RedrawInfo();
		_bTouched = false;
	}


	void Update()
	{	
		_fTime += Time.deltaTime;
		if(_fTime >= 1f) {
			_fTime = 0;
			RedrawButton();
		}

		if(_bFastUp) {
			_fFastUpTime += Time.deltaTime;
		}

		// Every level-up zeroes _fFastUpTime, so the window closes only after 4 seconds with no
		// level-up; the count then restarts and the batch button is hidden.
		if(_fFastUpTime >= 4f) {
			_iUpCnt = 0;
			_fFastUpTime = 0;
			_bFastUp = false;
			HideFastLevelUpBtn();
		}
		UpgradeUpdate();
	}

	//업글버튼을 누르고 있으면 계속 업그레이드 된다.

	private bool _bTouched;
	private bool _bUpgrade;
	private float _fUpgradeTime;
	private float _fUpgradeTimeMax = 0.3f;
	/// <summary>
	/// While held, an upgrade fires each time the hold time reaches the interval, and each step
	/// shortens the interval by 0.05: 0.3, 0.25, 0.2, 0.15, 0.1, 0.05, then zero or less, after
	/// which every frame fires one upgrade.
	/// </summary>
	void UpgradeUpdate(){
		if(_bTouched){
			_bUpgrade = true;
			_fUpgradeTime += Time.deltaTime;
			if(_fUpgradeTimeMax <= _fUpgradeTime) {
				_fUpgradeTime = 0;
				_fUpgradeTimeMax -= 0.05f;
				Upgrade(false);
			}
		}else if(_bUpgrade){
			_bUpgrade = false;
			_fUpgradeTime = 0;
			_fUpgradeTimeMax = 0.3f;
			Upgrade(true);
		}
	}

	/// <summary>
	/// Does nothing until SetPlayerInfo has stored a PlayerInfo at least once.
	/// </summary>
	public void RedrawInfo() {
		if(_playerInfo == null) {
			return;
		}
		SetPlayerInfo(_playerInfo);
	}

	public void SetPlayerInfo(PlayerInfo info) {
		_playerInfo = info;

		
		// The icon depends on both the class index and that class's evolution stage held by
		// DataMgr.
		btnChar.normalSprite = GameData.GetCharacterIconPath(info.GetClassIdx(), DataMgr.Instance.GetPlayerEvol(info.GetClassIdx()));
		spChar.spriteName = GameData.GetCharacterIconPath(info.GetClassIdx(), DataMgr.Instance.GetPlayerEvol(info.GetClassIdx()));
		spChar.MakePixelPerfect();
		lbLevel.text = "[a18567]Lv.[f5d556]" + _playerInfo.GetLevel();
		lbAtk.text = FenvotroUtils.ConvertNumberToString(info.GetAtk(false));
		lbLife.text = FenvotroUtils.ConvertNumberToString(info.GetHp(false));
		lbUpPrice.text = FenvotroUtils.ConvertNumberToString(info.GetLevelUpPrice());
		lbUpValue.text = "レベル +1";
		
		RedrawButton();
	}

	private void RedrawButton() {
		if(_playerInfo.IsMaxLevel()) {
			objMax.gameObject.SetActive(true);
			objMax_2.gameObject.SetActive(true);
			btnUpgrade.GetComponent<BoxCollider>().enabled = false;
			btnUpgrade_2.GetComponent<BoxCollider>().enabled = false;
		} else {
			objMax.gameObject.SetActive(false);
			objMax_2.gameObject.SetActive(false);

			// The single-level button is clickable only while current gold covers the next level's
			// price.
			if(_playerInfo.GetLevelUpPrice() > DataMgr.Instance.GetGold()) {
				btnUpgrade.GetComponent<BoxCollider>().enabled = false;
				btnUpgrade.normalSprite = "btn_strengthen";
			} else {
				btnUpgrade.GetComponent<BoxCollider>().enabled = true;
				btnUpgrade.normalSprite = "btn_purchase";
			}

			// The batch button is re-evaluated only while visible; the call also rewrites its
			// price and level labels.
			if(btnUpgrade_2.gameObject.activeSelf){
				if(RedrawFastLevelUpBtn() > 9) {
					btnUpgrade_2.GetComponent<BoxCollider>().enabled = true;
					btnUpgrade_2.normalSprite = "btn_purchase_much";
				} else {
					btnUpgrade_2.GetComponent<BoxCollider>().enabled = false;
					btnUpgrade_2.normalSprite = "btn_strengthen";
				}
			}
		}
	}

	public void OnClick_FastLevelUp() {
		if(_playerInfo.IsMaxLevel()) {
			return;
		}
		// The first call returns the summed price of the offered levels and the second the level
		// count. Both read the same gold value, so they describe the same batch.
		double price = RedrawFastLevelUpBtn(true);
		double levels = RedrawFastLevelUpBtn();
		if(DataMgr.Instance.GetGold() < price) {
			return;
		}

		// A negative amount spends gold.
		DataMgr.Instance.SetGold(-price, true);
		_playerInfo.SetLevelUp((int)levels);
		RedrawInfo();
		DataMgr.Instance.QuestAllPlayerLevel();
		DataMgr.Instance.QuestPlayerStat(_playerInfo.GetClass());
		PrefsMgr.Instance.SavePlayerData();
	}
	
	public void OnClick_Detail() {
		MainUI.Instance.uiCharacter.ShowDetailPopup(_playerInfo);
	}

	public void OnTouchBegan() {
		_bTouched = true;
	}

	public void OnTouchEnded() {
		_bTouched = false;
		SoundMgr.Instance.PlayEFT("ButtonClick", 1f, false);
	}

	private void Upgrade(bool save) {
		if(_playerInfo.IsMaxLevel()) {
			// Clearing the touch flag ends a hold. The next UpgradeUpdate then takes its release
			// branch and calls Upgrade(true), which performs the save.
			_bTouched = false;
		} else {
			double price = _playerInfo.GetLevelUpPrice();
			if(DataMgr.Instance.GetGold() < price) {
				_bTouched = false;
			} else {
				DataMgr.Instance.SetGold(-price, true);
				_playerInfo.LevelUp();
				MainUI.Instance.uiCharacter.StartEffect(new Vector3(transform.localPosition.x + btnChar.transform.localPosition.x, transform.localPosition.y + btnChar.transform.localPosition.y, 0));

				_bFastUp = true;
				_fFastUpTime = 0;
				_iUpCnt++;
				// The third level-up inside one 4 second window is the first that can reveal the
				// batch button.
				if(_iUpCnt > 2) {
					ShowFastLevelUpBtn();
				}

				RedrawInfo();
			}
		}

		// Steps during a hold pass false, so saving and the quest updates happen once, on release.
		if(save) {
			PrefsMgr.Instance.SavePlayerData();
			DataMgr.Instance.QuestAllPlayerLevel();
			DataMgr.Instance.QuestPlayerStat(_playerInfo.GetClass());
		}
	}

	private void ShowFastLevelUpBtn() {
		// Shown only when more than nine levels are reported for the batch.
		if(RedrawFastLevelUpBtn() > 9 && btnUpgrade_2.gameObject.activeSelf == false) {
			btnUpgrade_2.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Sums level prices from the current level upward, offering at least 10 levels (fewer only
	/// near max level) and at most 100. Example with gold for 12 levels: 12 rounds succeed, and the
	/// 13th exceeds gold with cnt above 9, so its price is removed; the label reads +12 and 12 is
	/// returned. With gold for 5 levels the loop still runs to cnt 10, so the label offers 10
	/// levels at their full price, while 5 is returned.
	/// </summary>
	private double RedrawFastLevelUpBtn(bool priceReturn = false) {
		int cnt = 0;
		int success = 0;
		int level = _playerInfo.GetLevel();
		
		double price = _playerInfo.GetLevelPrice(level);
		for(int i = level; i < _playerInfo.GetMaxLevel(); i++) {
			if(DataMgr.Instance.GetGold() < price) {
				if(cnt > 9) {
					// Removes the price of the level just added, leaving the total for exactly cnt
					// levels.
					price -= _playerInfo.GetLevelPrice(level);
					break;
				}
			}
			if(DataMgr.Instance.GetGold() >= price) {
				success++;
			}
			cnt++;
			if(cnt > 99 || level + 1 >= _playerInfo.GetMaxLevel()) break;
			level++;
			price += _playerInfo.GetLevelPrice(level);
		}

		lbUpPrice_2.text = FenvotroUtils.ConvertNumberToString(price);
		lbUpValue_2.text = string.Format("レベル +{0}", cnt);

		if(priceReturn) {
			return price;
		}

		// Below ten affordable levels the affordable count is returned, so callers comparing with
		// 9 keep the batch button off.
		if(success < 10) {
			return success;
		} else {
			return cnt;
		}
	}

	private void HideFastLevelUpBtn() {
		btnUpgrade_2.gameObject.SetActive(false);
	}

	public void OnClick_Evol() {
		MainUI.Instance.uiCharacter.ShowEvolPopup(_playerInfo);
	}

}
