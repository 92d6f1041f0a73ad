/*
 * Runs one row of the particle shop: it displays a RaidParticleInfo and performs its purchase,
 * passive purchase, equip and unequip actions. The info's buy value drives the buttons: 0 shows
 * the purchase button, 1 shows equip with the passive purchase open, and 2 shows equip with the
 * passive applied. Purchases check and deduct raid points in DataMgr and save through PrefsMgr.
 * Equipping writes the item's index into the player's slot and tells EffectMgr, and the preview is
 * built under the detail popup's objParticle and kept in its exParticle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RaidParticleListBox : MonoBehaviour
{
	public UILabel lbTitle;
	public UILabel lbContent;
	public UIButton btnIcon;
	public UIButton btnBuy;
	public UISprite spBtnIcon;
	public UILabel lbBtnPrice;
	public UIButton btnPassiveBuy;
	public UILabel lbBtnPassivePrive;
	public UIDragScrollView scroll;
	/// <summary>
	/// Set by SetBoxInfo; SetRedraw, the button logic and every click handler read it, so
	/// SetBoxInfo must run first.
	/// </summary>
	RaidParticleInfo _Info;
	/// <summary>
	/// Chooses what On_Click_Buy does: 0 purchase, 1 equip, 2 unequip. Set only by SetRedrawButton.
	/// </summary>
	int btnType = 0;

	public void SetBoxInfo(RaidParticleInfo info)
	{
		this._Info = info;

		lbTitle.text = info.GetName();
		lbContent.text = info.GetContent();
		btnIcon.normalSprite = GameData.GetParticleIconPath(info.GetItemType(), info.GetImage());
		lbBtnPrice.text = MafUtils.ConvertNumberToString(info.GetPrice());
		SetRedrawButton();
	}

	/// <summary>
	/// Repeats SetBoxInfo with the stored info so the row reflects state changed elsewhere.
	/// </summary>
	public void SetRedraw()
	{
		lbTitle.text = _Info.GetName();
		lbContent.text = _Info.GetContent();
		btnIcon.normalSprite = GameData.GetParticleIconPath(_Info.GetItemType(), _Info.GetImage());
		lbBtnPrice.text = MafUtils.ConvertNumberToString(_Info.GetPrice());
		SetRedrawButton();
	}

	/// <summary>
	/// State 0 and 2 disable both the button and its collider, so it ignores clicks; only state 1
	/// shows the passive price and accepts a click.
	/// </summary>
	void SetPassiveBtnCheck(int buyState)
	{
		if(buyState.Equals(0))
		{
			btnPassiveBuy.enabled = false;
			btnPassiveBuy.GetComponent<BoxCollider>().enabled = false;
			lbBtnPassivePrive.gameObject.SetActive(false);
			btnPassiveBuy.normalSprite = "btn_passive_lock";
        }
		else if (buyState.Equals(1))
		{
			btnPassiveBuy.enabled = true;
			btnPassiveBuy.GetComponent<BoxCollider>().enabled = true;
			lbBtnPassivePrive.gameObject.SetActive(true);
			btnPassiveBuy.normalSprite = "btn_passive_purchase";
			lbBtnPassivePrive.text = MafUtils.ConvertNumberToString(_Info.GetPassivePrice());
		}
		else if (buyState.Equals(2))
		{
			btnPassiveBuy.enabled = false;
			btnPassiveBuy.GetComponent<BoxCollider>().enabled = false;
			lbBtnPassivePrive.gameObject.SetActive(false);
			btnPassiveBuy.normalSprite = "btn_passive_apply";
		}
	}

	#region OnClickList
	/// <summary>
	/// Rebuilds both buttons from the buy state. A bought item whose index equals the player's
	/// equipped index for the item's slot becomes an unequip button and rebuilds the preview, so
	/// redrawing all rows leaves the preview on the equipped item.
	/// </summary>
	public void SetRedrawButton()
	{
		if (_Info.GetBuy().Equals(0))
		{
			btnBuy.normalSprite = "btn_raid_purchase";
			spBtnIcon.gameObject.SetActive(true);
			lbBtnPrice.gameObject.SetActive(true);
			this.btnType = 0;
			btnBuy.enabled = true;
			SetPassiveBtnCheck(0);
		}
		else
		{
			spBtnIcon.gameObject.SetActive(false);
			lbBtnPrice.gameObject.SetActive(false);
			this.btnType = 1;
			btnBuy.enabled = true;
			btnBuy.normalSprite = "btn_wear";

			if (_Info.GetBuy() == 1)
			{
				SetPassiveBtnCheck(1);
			}
			else if (_Info.GetBuy() == 2)
			{
				SetPassiveBtnCheck(2);
			}

			if (this._Info.GetItemType().Equals(E_PARTICLEITEM.ONE))
			{
				if (DataMgr.Instance.GetPlayer(this._Info.GetClass()).GetParticleIdx_1() == this._Info.GetIdx())
				{
					btnBuy.normalSprite = "btn_wear_ing";
					this.btnType = 2;
					this.On_Click_Icon();
				}
			}
			else if (this._Info.GetItemType().Equals(E_PARTICLEITEM.GROUND))
			{
				if (DataMgr.Instance.GetPlayer(_Info.GetClass()).GetParticleIdx_2() == _Info.GetIdx())
				{
					btnBuy.normalSprite = "btn_wear_ing";
					this.btnType = 2;
					this.On_Click_Icon();
				}
			}
			else if (this._Info.GetItemType().Equals(E_PARTICLEITEM.BOTTOM))
			{
				if (DataMgr.Instance.GetPlayer(this._Info.GetClass()).GetParticleIdx_3() == this._Info.GetIdx())
				{
					btnBuy.normalSprite = "btn_wear_ing";
					this.btnType = 2;
					this.On_Click_Icon();
				}
			}
		}
	}

	/// <summary>
	/// Destroys any existing preview first, so the popup holds at most one. Image numbers are
	/// 1-based: an item with image 3 uses prefab element 2 of its slot's array.
	/// </summary>
	public void On_Click_Icon()
	{
		RaidParticleDetail detail = MainUI.Instance.uiRaid.raidCharEffUI.detailPopup;

		if (detail.exParticle != null)
		{
			Destroy(detail.exParticle);
			detail.exParticle = null;
		}

		int prefabIndex = this._Info.GetImage() - 1;

		if (this._Info.GetItemType().Equals(E_PARTICLEITEM.ONE))
		{
			detail.exParticle = NGUITools.AddChild(detail.objParticle, EffectMgr.Instance.objRaidPar_1[prefabIndex]);
		}
		else if (this._Info.GetItemType().Equals(E_PARTICLEITEM.GROUND))
		{
			detail.exParticle = NGUITools.AddChild(detail.objParticle, EffectMgr.Instance.objRaidPar_2[prefabIndex]);
		}
		else if (this._Info.GetItemType().Equals(E_PARTICLEITEM.BOTTOM))
		{
			detail.exParticle = NGUITools.AddChild(detail.objParticle, EffectMgr.Instance.objRaidPar_3[prefabIndex]);
		}

		detail.exParticle.GetComponent<LV0_RQChanger>().enabled = false;

		Renderer particleRenderer = detail.exParticle.GetComponent<ParticleSystem>().GetComponent<Renderer>();
		// The default order is 551. Ground items and bottom item image 4 use 548, and the first
		// child uses 552, so the child draws above its parent.
		particleRenderer.sortingOrder = 551;

		if (this._Info.GetItemType().Equals(E_PARTICLEITEM.BOTTOM) && this._Info.GetImage() == 4)
		{
			particleRenderer.sortingOrder = 548;
		}

		if (this._Info.GetItemType().Equals(E_PARTICLEITEM.GROUND))
		{
			particleRenderer.sortingOrder = 548;
		}

		if (detail.exParticle.transform.childCount > 0)
		{
			Transform child = detail.exParticle.transform.GetChild(0);
			child.GetComponent<LV0_RQChanger>().enabled = false;
			child.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 552;
		}
	}

	/// <summary>
	/// A purchase goes through a two-button confirmation whose confirm action is BuyCB; equip and
	/// unequip act at once.
	/// </summary>
	public void On_Click_Buy()
	{
		if (this.btnType.Equals(0))
		{
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, this._Info.GetName(), "本当に購入しますか？", BuyCB, null);
		}
		else if (this.btnType.Equals(1))
		{
			this.SetParticleOn();
		}
		else if (this.btnType.Equals(2))
		{
			this.SetParticleOff();
		}
	}

	public void On_Click_PassiveBuy()
	{
		PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, _Info.GetName() + " 適用", "本当に購入しますか？", PassiveBuyCB, null);
	}

	/// <summary>
	/// Points are checked again at confirm time; when short, a notice is shown and nothing changes.
	/// Otherwise the price is passed as a negative amount, so 500 points and a price of 300 leave
	/// 200, and the state becomes 2.
	/// </summary>
	void PassiveBuyCB()
	{
		if (DataMgr.Instance.GetRaidPoint() < _Info.GetPassivePrice())
		{
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "魔界石が不足しています。", null, null);
			return;
		}

		DataMgr.Instance.SetRaidPoint(-_Info.GetPassivePrice(), true);
		_Info.SetBuy(2);
		SetRedrawButton();
		PrefsMgr.Instance.SaveParticleData();
	}

	/// <summary>
	/// A purchase moves the state to 1 and equips the item at once.
	/// </summary>
	void BuyCB()
	{
		if (DataMgr.Instance.GetRaidPoint() < _Info.GetPrice())
		{
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "魔界石が不足しています。", null, null);
			return;
		}

		DataMgr.Instance.SetRaidPoint(-_Info.GetPrice(), true);
		_Info.SetBuy(1);
		SetParticleOn();
		PrefsMgr.Instance.SaveParticleData();
	}
	#endregion

	#region SetParticle
	/// <summary>
	/// Stores the item in its slot and sends its image to EffectMgr, redraws the popup rows and the
	/// equip boxes, then shows this item's preview before saving player data.
	/// </summary>
	void SetParticleOn()
	{
		if (this._Info.GetItemType().Equals(E_PARTICLEITEM.ONE))
		{
			DataMgr.Instance.GetPlayer(this._Info.GetClass()).SetParticleIdx_1(this._Info.GetIdx());
			EffectMgr.Instance.SetRaidParticle_1((int)this._Info.GetClass(), this._Info.GetImage());
		}
		else if (this._Info.GetItemType().Equals(E_PARTICLEITEM.GROUND))
		{
			DataMgr.Instance.GetPlayer(this._Info.GetClass()).SetParticleIdx_2(this._Info.GetIdx());
			EffectMgr.Instance.SetRaidParticle_2((int)this._Info.GetClass(), this._Info.GetImage());
		}
		else if (this._Info.GetItemType().Equals(E_PARTICLEITEM.BOTTOM))
		{
			DataMgr.Instance.GetPlayer(this._Info.GetClass()).SetParticleIdx_3(this._Info.GetIdx());
			EffectMgr.Instance.SetRaidParticle_3((int)this._Info.GetClass(), this._Info.GetImage());
		}

		MainUI.Instance.uiRaid.raidCharEffUI.detailPopup.SetRedrawBox();
		MainUI.Instance.uiRaid.raidCharEffUI.AllRedrawEquipBox();
		On_Click_Icon();
		PrefsMgr.Instance.SavePlayerData();
	}

	/// <summary>
	/// Writes 0 to the slot and to EffectMgr, redraws, removes the preview and saves player data.
	/// </summary>
	void SetParticleOff()
	{
		if (this._Info.GetItemType().Equals(E_PARTICLEITEM.ONE))
		{
			DataMgr.Instance.GetPlayer(this._Info.GetClass()).SetParticleIdx_1(0);
			EffectMgr.Instance.SetRaidParticle_1((int)this._Info.GetClass(), 0);
		}
		else if (this._Info.GetItemType().Equals(E_PARTICLEITEM.GROUND))
		{
			DataMgr.Instance.GetPlayer(this._Info.GetClass()).SetParticleIdx_2(0);
			EffectMgr.Instance.SetRaidParticle_2((int)this._Info.GetClass(), 0);
		}
		else if (this._Info.GetItemType().Equals(E_PARTICLEITEM.BOTTOM))
		{
			DataMgr.Instance.GetPlayer(this._Info.GetClass()).SetParticleIdx_3(0);
			EffectMgr.Instance.SetRaidParticle_3((int)this._Info.GetClass(), 0);
		}

		MainUI.Instance.uiRaid.raidCharEffUI.detailPopup.SetRedrawBox();
		MainUI.Instance.uiRaid.raidCharEffUI.AllRedrawEquipBox();
		Destroy(MainUI.Instance.uiRaid.raidCharEffUI.detailPopup.exParticle);
		MainUI.Instance.uiRaid.raidCharEffUI.detailPopup.exParticle = null;
		PrefsMgr.Instance.SavePlayerData();
	}
	#endregion
}
