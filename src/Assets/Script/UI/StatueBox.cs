/*
 * One character row in the statue upgrade list. SetInfo stores the row's StatueInfo and character,
 * fills the labels and sets up the buy button. A purchase spends statue stones and rolls against
 * the info's percent: success raises the statue level by one and failure lowers it by one, and
 * each outcome shows a result popup. The statue popup is then asked to redraw.
 */
using UnityEngine;

public class StatueBox : MonoBehaviour {
    public UISprite spIcon;
    public UILabel lbLevel, lbPer, lbPrice;
    public UISprite spMax;
    public UIButton btnBuy;

    private StatueInfo _info;
    public int myPlayerType;

    private float drawTime;

    /// <summary>
    /// SetInfo must run before OnClick_Buy or RedrawButton, because both read _info.
    /// </summary>
    public void SetInfo(StatueInfo info, int prIDX) {
        _info = info;
        myPlayerType = prIDX;

        spIcon.spriteName = GameData.GetCharacterIconPath(prIDX, DataMgr.Instance.GetPlayerEvol(prIDX));
        lbLevel.text = string.Format("[a18567]+ [f5d556]{0}", DataMgr.Instance.GetPlayerStatue(prIDX));
        lbPer.text = info.GetStat().ToString() + "%";
        lbPrice.text = FenvotroUtils.ConvertNumberToString(info.GetPrice());

        RedrawButton();
    }

    public void OnClick_Buy() {
        if (DataMgr.Instance.GetStatueStone() >= _info.GetPrice()) {
            // The price is passed as a negative amount, so the stones are deducted before the
            // roll.
            DataMgr.Instance.SetStatueStone(-_info.GetPrice(), true);
            // A roll of 1 to 100 succeeds when it is at or below GetPercent. With percent 70,
            // rolls 1–70 succeed.
            int random = Random.Range(1, 101);
            Debug.Log("ランダム値 = " + random + "  強化パーセント = " + _info.GetPercent());
            if (random <= _info.GetPercent()) {
                DataMgr.Instance.SetPlayerStatueAdd(myPlayerType, 1, true);
				PopupMgr.Instance.ShowStatueUpPopup(true, myPlayerType);
			} else {
                DataMgr.Instance.SetPlayerStatueAdd(myPlayerType, -1, true);
				PopupMgr.Instance.ShowStatueUpPopup(false, myPlayerType);
			}
        } else {
            PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "購入失敗", "石像のかけらが不足しています。", null, null);
        }
        // Runs in every branch, including when there are not enough stones.
        MainUI.Instance.objStatuePopup.RedrawStatue();
    }

    private void RedrawButton() {
        // A level at or above the last index of arrStatue counts as max. The buy button is then
        // turned off without the Disabled color state.
        if (DataMgr.Instance.GetPlayerStatue(myPlayerType) >= DataMgr.Instance.arrStatue.Count - 1) {
            spMax.gameObject.SetActive(true);
            btnBuy.enabled = false;
            // Disabling the collider also blocks clicks on the button.
            btnBuy.GetComponent<BoxCollider>().enabled = false;
        } else {
            spMax.gameObject.SetActive(false);
            // Below max, the button works only while the stone count covers the price.
            if(DataMgr.Instance.GetStatueStone() < _info.GetPrice()) {
                btnBuy.enabled = false;
                btnBuy.GetComponent<BoxCollider>().enabled = false;
                btnBuy.SetState(UIButtonColor.State.Disabled, true);
            } else {
                btnBuy.enabled = true;
                btnBuy.GetComponent<BoxCollider>().enabled = true;
                btnBuy.SetState(UIButtonColor.State.Normal, true);
            }
        }
    }
}
