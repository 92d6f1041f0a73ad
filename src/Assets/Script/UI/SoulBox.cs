/*
 * Shows one soul box slot from DataMgr data. A type of 0 hides every control except the empty-box
 * label. Any other type shows the name, the time left or a done state, and the price. Clicking
 * opens the jewel purchase popup while time remains, and the reward popup once it has run out.
 */
using UnityEngine;

public class SoulBox : MonoBehaviour {
	public UISprite spTimeBg;
	public UILabel lbTime, lbNoneBox, lbName, lbPrice;
	public UISprite spBox;
	public UIButton btnOpen;

	private int boxIndex;
	private string soulType;
	private System.TimeSpan ts;

	public void SetInfo(int boxIdx) {
		boxIndex = boxIdx;
		// Only the XorEncrypt form of the box type is kept, and GetSoulType_E decodes it for the
		// name lookup below.
		soulType = FenvotroEncrypt.XorEncrypt(DataMgr.Instance.GetSoulType(boxIdx));

		// The sprite name comes from the raw type number, so type 2 gives "soulbox_2". Type 0
		// still sets "soulbox_0".
		spBox.spriteName = "soulbox_" + DataMgr.Instance.GetSoulType(boxIdx);

		if(DataMgr.Instance.GetSoulType(boxIdx) == 0) {
			lbNoneBox.gameObject.SetActive(true);

			spTimeBg.gameObject.SetActive(false);
			lbTime.gameObject.SetActive(false);
			lbPrice.gameObject.SetActive(false);
			btnOpen.gameObject.SetActive(false);
			lbName.gameObject.SetActive(false);
		} else {
			lbNoneBox.gameObject.SetActive(false);

			spTimeBg.gameObject.SetActive(true);
			btnOpen.gameObject.SetActive(true);
			lbTime.gameObject.SetActive(true);
			lbName.gameObject.SetActive(true);

			lbName.text = DataMgr.Instance.GetSoulBoxInfo(GetSoulType_E()).GetName();

			// When time is left above zero, the box is still locked, so the button shows the gem
			// sprite and the price for opening it early.
			if(DataMgr.Instance.GetSoulTime(boxIdx) > 0) {
				lbPrice.gameObject.SetActive(true);
				// The seconds are turned into a TimeSpan string, so 3725 shows as 01:02:05.
				lbTime.text = GetTime(DataMgr.Instance.GetSoulTime(boxIdx));
				lbTime.color = new Color(255/255f, 145/255f, 79/255f);

				btnOpen.normalSprite = "btn_soulbox_gem";
				lbPrice.text = DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(boxIdx)).GetPrice().ToString();
			} else {
				lbPrice.gameObject.SetActive(false);
				lbTime.text = "完了";
				lbTime.color = new Color(206/255f, 206/255f, 206/255f);

				btnOpen.normalSprite = "btn_soulbox_open";
			}
		}
	}

	public void OnClick_Open() {
		SoundMgr.Instance.PlayEFT_OneShot("ButtonClick", 1, false);
		// The time is read live from DataMgr and is not cached in SetInfo, so a timer that has
		// ended since the last refresh goes straight to the reward popup.
		if(DataMgr.Instance.GetSoulTime(boxIndex) > 0)
			MainUI.Instance.objSoulPopup.openBoxPopup.SetInfo(boxIndex);
		else
			MainUI.Instance.objSoulPopup.rewardPopup.SetRewardPopup(boxIndex);
	}

	private E_SOULBOX GetSoulType_E() {
		return (E_SOULBOX)FenvotroEncrypt.XorDecryptInt(soulType);
	}

	private int GetSoulType() {
		return FenvotroEncrypt.XorDecryptInt(soulType);
	}

	private string GetTime(int time) {

		ts = System.TimeSpan.FromSeconds(time);

		return ts.ToString();
	}
}
