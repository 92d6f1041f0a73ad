/*
 * Drives one equipment card (weapon, defence or accessory) for a character. It shows the item's
 * name, level, value, star grade and upgrade price, and upgrades it by moving the owning player to
 * the next item entry. Weapon and defence upgrades spend points directly, using the same
 * accelerating hold loop as the character card. Accessory upgrades are priced in jewels and go
 * through a confirmation popup whose callback, UpgradeOk, does the spending. SetEquipInfo must run
 * before Update's timed redraws, and the save, analytics and achievement work happens only when a
 * save is requested after an upgrade.
 */
using UnityEngine;

public class CharacterEquipBox : MonoBehaviour
{
	public UILabel lbName;
	public UILabel lbLevel;
	public UILabel lbValue;
	public UILabel lbContent;

	public UILabel lbUpValue;
	public UILabel lbUpPrice;
	public UIButton btnUpgrade;
	public GameObject objMax;

	public UISprite spTypeIcon;

	public UISprite[] spStarB = new UISprite[5];
	public UISprite[] spStarS = new UISprite[5];

	public UISprite spIconBG;
	public UISprite spIcon;

	public UISprite spUpIcon;

	public GameObject objValue_1;
	public GameObject objValue_2;

	public UILabel lbValue_1;
	public UILabel lbValue_2;

	public GameObject objItemLabel;

	private ItemInfo _itemInfo;

	private float _fTime;

	void OnEnable() {
		RedrawInfo();
		_bTouched = false;
	}

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		_fTime += Time.deltaTime;
		if(_fTime >= 1f) {
			_fTime = 0;
			RedrawButton();
		}
		UpgradeUpdate();
	}

	//업글버튼을 누르고 있으면 계속 업그레이드 된다.
	
	private bool _bTouched;
	private bool _bUpgrade;
	private float _fUpgradeTime;
	private float _fUpgradeTimeMax = 0.3f;
	/// <summary>
	/// Marks that an upgrade happened since the last save, so the save block in Upgrade runs at
	/// most once per hold.
	/// </summary>
	private bool _bUpgraded;
	/// <summary>
	/// Same hold behaviour as the character card: the interval shrinks from 0.3 by 0.05 per step,
	/// and release triggers Upgrade(true).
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

	public void RedrawInfo() {
		if(_itemInfo == null) {
			return;
		}
		SetEquipInfo(_itemInfo);
	}

	public void SetEquipInfo(ItemInfo info) {
		_itemInfo = info;

		spIcon.spriteName = GameData.GetItemIconPath(info.GetClass(), info.GetItemType(), info.GetImage());
	
		lbName.text = info.GetName();
		lbLevel.text = "[FAECC9]レベル [FFFFFF]" + info.GetLevel();
		lbContent.text = info.getContent();

		lbUpValue.text = "強化";
		lbUpPrice.text = FenvotroUtils.ConvertNumberToString(info.getPrice());
		// Accessories show two percentage values in their own labels; other items show one plain
		// value.
		if(info.GetItemType().Equals(E_ITEM.ACCESSORY)) {
			lbValue_1.text = FenvotroUtils.ConvertNumberToString(info.getValue()) + "%";
			lbValue_2.text = FenvotroUtils.ConvertNumberToString(info.getValue2()) + "%";
		} else {
			lbValue.text = FenvotroUtils.ConvertNumberToString(info.getValue());
		}

		if(info.GetItemType() == E_ITEM.WEAPON) {
			spTypeIcon.spriteName = "icon_attack";
		} else {
			spTypeIcon.spriteName = "icon_hp";
		}



		// Stars start 20 units right of the name label's end and are spaced 20 apart.
		float px = lbName.transform.localPosition.x + lbName.width + 20f;
		float py = lbName.transform.localPosition.y;
		// Image index splits into big and small stars; for example 7 gives one big star followed
		// by two small ones.
		int cnt = info.GetImage() / 5;
		int remainder = info.GetImage() % 5;

		// All stars are hidden first, so a lower grade leaves no stale stars from the previous
		// item.
		for(int i=0; i<5; i++) {
			spStarB[i].gameObject.SetActive(false);
			spStarS[i].gameObject.SetActive(false);
		}

		for(int i=0; i<cnt; i++) {
			spStarB[i].gameObject.SetActive(true);
			spStarB[i].transform.localPosition = new Vector3(px, py, 0);
			px += 20f;
		}
		for(int i=0; i<remainder; i++) {
			spStarS[i].gameObject.SetActive(true);
			spStarS[i].transform.localPosition = new Vector3(px, py, 0);
			px += 20f;
		}

		RedrawButton();
	}

	private void RedrawButton() {
		if(_itemInfo.IsMaxLevel()) {
			objMax.gameObject.SetActive(true);
			btnUpgrade.GetComponent<BoxCollider>().enabled = false;
		} else {
			objMax.gameObject.SetActive(false);

			// Accessories are checked against jewels; weapons and defence against points.
			if(_itemInfo.GetItemType().Equals(E_ITEM.ACCESSORY)) {
				if(_itemInfo.getPrice() > DataMgr.Instance.GetJewel()) {
					btnUpgrade.GetComponent<BoxCollider>().enabled = false;
					btnUpgrade.normalSprite = "btn_strengthen";
				} else {
					btnUpgrade.GetComponent<BoxCollider>().enabled = true;
					btnUpgrade.normalSprite = "btn_purchase";
				}
			} else {
				if(_itemInfo.getPrice() > DataMgr.Instance.GetPoint()) {
					btnUpgrade.GetComponent<BoxCollider>().enabled = false;
					btnUpgrade.normalSprite = "btn_strengthen";
				} else {
					btnUpgrade.GetComponent<BoxCollider>().enabled = true;
					btnUpgrade.normalSprite = "btn_purchase";
				}
			}
		}
	}
	
	public void OnTouchBegan() {
		_bTouched = true;
	}
	
	public void OnTouchEnded() {
		_bTouched = false;
		SoundMgr.Instance.PlayEFT("ButtonClick", 1f, false);
	}

	private void Upgrade(bool save) {
		if(_itemInfo.IsMaxLevel()) {
			_bTouched = false;
		} else {
			long price = _itemInfo.getPrice();
			if(_itemInfo.GetItemType().Equals(E_ITEM.ACCESSORY)) {
				if(DataMgr.Instance.GetJewel() < price) {
					_bTouched = false;
				} else {
					// No jewels are spent here; UpgradeOk spends them if the player confirms.
					PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, "お知らせ", "購入しますか?", new ReturnFunc(UpgradeOk), null);
					// one confirm a press: the hold stops here
					_bTouched = false;
					_bUpgraded = true;
				}
			} else if(DataMgr.Instance.GetPoint() < price) {
				_bTouched = false;
			} else {
				DataMgr.Instance.SetPoint(-price, true);
				_bUpgraded = true;

				SoundMgr.Instance.PlayEFT("effect_03", 1f, false);
				MainUI.Instance.uiEquip.StartEffect(this.transform.localPosition + spIconBG.transform.localPosition);
				
				// The level is read before the item is replaced, so the extra effect marks an
				// upgrade made from level 10.
				if(_itemInfo.GetLevel() == 10) {
					SoundMgr.Instance.PlayEFT("effect_12", 1f, false);
					MainUI.Instance.uiEquip.StartUpgradeEffect(this.transform.localPosition + spIconBG.transform.localPosition);
				}
				
				// Upgrading replaces the item: the owning player's slot index moves to the next
				// entry and the card switches to that entry.
				if(_itemInfo.GetItemType() == E_ITEM.WEAPON) {
					DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).SetWeaponIdx(_itemInfo.GetIdx() + 1);
					_itemInfo = DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).GetWeapon();
				} else if(_itemInfo.GetItemType() == E_ITEM.DEFENCE) {
					DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).SetDefenceIdx(_itemInfo.GetIdx() + 1);
					_itemInfo = DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).GetDefence();
					
				} else {
					DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).SetAccessoryIdx(_itemInfo.GetIdx() + 1);
					_itemInfo = DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).GetAccessory();
					
				}
				
				RedrawInfo();
			}
		}
		
		// Runs only when save is requested and an upgrade happened. Sends one tracking event named
		// by slot and class, unlocks the highest grade achievement that the image index reaches
		// (10, 5 or 2), and sets the quest flag.
		if(save && _bUpgraded) {
			_bUpgraded = false;
			PrefsMgr.Instance.SavePlayerData();

			if(_itemInfo.GetItemType() == E_ITEM.WEAPON) {
				FenvotroAnalytics.Instance.SendTracking("Main", "Equip", "Weapon_" + _itemInfo.GetClass(), 1);
			} else if(_itemInfo.GetItemType() == E_ITEM.DEFENCE) {
				FenvotroAnalytics.Instance.SendTracking("Main", "Equip", "Defence_" + _itemInfo.GetClass(), 1);
			} else {
				FenvotroAnalytics.Instance.SendTracking("Main", "Equip", "Accessory_" + _itemInfo.GetClass(), 1);
			}

			if(_itemInfo.GetImage() >= 10) {
				FenvotroGameCenter.Instance.UnlockAchievement("ACHIEVEMENT_ID_EQUIP_GRADE_10", 1, 1);
			} else if(_itemInfo.GetImage() >= 5) {
				FenvotroGameCenter.Instance.UnlockAchievement("ACHIEVEMENT_ID_EQUIP_GRADE_5", 1, 1);
			} else if(_itemInfo.GetImage() >= 2) {
				FenvotroGameCenter.Instance.UnlockAchievement("ACHIEVEMENT_ID_EQUIP_GRADE_2", 1, 1);
			}

			DataMgr.Instance.SetInitQuestValue(true);
		}
	}

	/// <summary>
	/// Confirmation callback for the accessory popup. It spends the jewel price, plays the same
	/// effects and advances the accessory slot.
	/// </summary>
	private void UpgradeOk() {
		long price = _itemInfo.getPrice();

		DataMgr.Instance.SetJewel(-price, true);
		
		SoundMgr.Instance.PlayEFT("effect_03", 1f, false);
		MainUI.Instance.uiEquip.StartEffect(this.transform.localPosition + spIconBG.transform.localPosition);
		
		if(_itemInfo.GetLevel() == 10) {
			SoundMgr.Instance.PlayEFT("effect_12", 1f, false);
			MainUI.Instance.uiEquip.StartUpgradeEffect(this.transform.localPosition + spIconBG.transform.localPosition);
		}
		
		if(_itemInfo.GetItemType() == E_ITEM.WEAPON) {
			DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).SetWeaponIdx(_itemInfo.GetIdx() + 1);
			_itemInfo = DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).GetWeapon();
		} else if(_itemInfo.GetItemType() == E_ITEM.DEFENCE) {
			DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).SetDefenceIdx(_itemInfo.GetIdx() + 1);
			_itemInfo = DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).GetDefence();
			
		} else {
			DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).SetAccessoryIdx(_itemInfo.GetIdx() + 1);
			_itemInfo = DataMgr.Instance.GetPlayer(_itemInfo.GetClass()).GetAccessory();
			
		}

		// All three cards are redrawn because the jewel balance changed.
		MainUI.Instance.uiEquip.AllRedrawEquipBox();
		
		PrefsMgr.Instance.SavePlayerData();
	}
}
