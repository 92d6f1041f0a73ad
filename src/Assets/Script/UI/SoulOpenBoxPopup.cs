/*
 * Confirms opening a soul box early. SetInfo shows the popup with the box's sprite, name and
 * price. OnClick_Yes spends the jewels and opens the reward popup, or shows the jewel popup when
 * the balance is too low.
 */
using UnityEngine;

public class SoulOpenBoxPopup : MonoBehaviour {
	public UISprite spBox;
	public UILabel lbBoxName, lbPrice;

	/// <summary>
	/// SetInfo sets this, and OnClick_Yes reads it, so SetInfo must run first.
	/// </summary>
	private int bIdx;

	public void SetInfo(int boxIdx) {
		this.gameObject.SetActive(true);
		bIdx = boxIdx;
		spBox.spriteName = "soulbox_" + DataMgr.Instance.GetSoulType(boxIdx);
		lbBoxName.text = DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(boxIdx)).GetName();
		lbPrice.text = DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(boxIdx)).GetPrice().ToString();
	}

	public void OnClick_Yes() {
		SoundMgr.Instance.PlayEFT_OneShot("ButtonClick", 1, false);
		// A balance equal to the price is enough, so 50 jewels buys a 50-jewel box. SetJewel
		// receives the price negated.
		if(DataMgr.Instance.GetJewel() >= DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(bIdx)).GetPrice()) {
			DataMgr.Instance.SetJewel(-DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(bIdx)).GetPrice(), true);
			MainUI.Instance.objSoulPopup.rewardPopup.SetRewardPopup(bIdx);
		} else {
			PopupMgr.Instance.ShowJewelPopup();
		}
    }
}
