/*
 * One costume slot for the selected character. SetRedrawBox reads the costume list and the
 * player's ownership and equip state from DataMgr, then picks the button sprite and whether prices
 * show. A press either asks to buy or toggles equipping, then has the parent RaidCharCostume
 * redraw both slots. The equip state is one-based (slot index plus one), and 0 means nothing is
 * worn.
 */
using UnityEngine;

public class RaidCharCostumeBox : MonoBehaviour
{
    public UILabel lbName;
    public UISprite spCharIcon;
    public UILabel lbValue_1;
    public UILabel lbValue_2;
    public UISprite spIconBuy_1;
    public UISprite spIconBuy_2;
    public UILabel lbBuyValue_1;
    public UILabel lbBuyValue_2;
    public UIButton btnBuy;

    /// <summary>
    /// _idx is the slot position, set once by SetIdx. _prId is the character drawn last, and the
    /// buy and equip handlers act on it.
    /// </summary>
    private int _idx;
    private int _prId;

    public void SetIdx(int idx)
    {
        this._idx = idx;
    }
    
    public void SetRedrawBox(int playerType)
    {
        this._prId = playerType;

        // The box only appears when the character has a costume at this slot. For example, if the
        // character has one costume, slot 1 would need a count of 2, so it is hidden.
        if (DataMgr.Instance.GetCostumeData(playerType).Count >= _idx + 1)
        {
            base.gameObject.SetActive(true);

            this.lbName.text = DataMgr.Instance.GetCostumeData(playerType)[_idx].GetName();
			// The icon name is the character's costume path followed by the one-based slot number.
			this.spCharIcon.spriteName = GameData.GetCostumeIconPath(playerType) + (_idx + 1);
            this.lbValue_1.text = DataMgr.Instance.GetCostumeData(playerType)[this._idx].GetAtk().ToString() + "%";
            this.lbValue_2.text = DataMgr.Instance.GetCostumeData(playerType)[this._idx].GetHp().ToString()  + "%";
			this.lbBuyValue_1.text = MafUtils.ConvertNumberToString(DataMgr.Instance.GetCostumeData(playerType)[this._idx].GetRaidPoint());
			this.lbBuyValue_2.text = MafUtils.ConvertNumberToString(DataMgr.Instance.GetCostumeData(playerType)[this._idx].GetPoint());
            
            
            // A nonzero value means the costume is owned, so the prices are hidden and the button
            // offers to wear it.
            if (DataMgr.Instance.GetPlayerCostume(this._prId, this._idx) != 0)
            {
                this.btnBuy.normalSprite = "btn_wear";
                this.lbBuyValue_1.gameObject.SetActive(false);
                this.lbBuyValue_2.gameObject.SetActive(false);
                this.spIconBuy_1.gameObject.SetActive(false);
                this.spIconBuy_2.gameObject.SetActive(false);
            }
            else
            {
                this.btnBuy.normalSprite = "btn_raid_purchase";
                this.lbBuyValue_1.gameObject.SetActive(true);
                this.lbBuyValue_2.gameObject.SetActive(true);
                this.spIconBuy_1.gameObject.SetActive(true);
                this.spIconBuy_2.gameObject.SetActive(true);
            }

            // 장착중
            if (DataMgr.Instance.GetPlayerCostumeEquip(this._prId) == (this._idx + 1))
            {
                this.btnBuy.normalSprite = "btn_wear_ing";
                this.lbBuyValue_1.gameObject.SetActive(false);
                this.lbBuyValue_2.gameObject.SetActive(false);
                this.spIconBuy_1.gameObject.SetActive(false);
                this.spIconBuy_2.gameObject.SetActive(false);
            }
        }
        else
        {
            base.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Owned costumes toggle. Pressing the worn one stores 0 and takes it off; pressing another
    /// stores its one-based index and puts it on. Both DataMgr and the live player are updated.
    /// </summary>
    public void onClick_Buy()
    {
        // 구입안한 상태
        if (DataMgr.Instance.GetPlayerCostume(this._prId, this._idx) == 0)
        {            
            // The purchase waits for onBuy_Yes, which runs only if the confirm button is pressed.
            PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, this.lbName.text, "購入しますか? ", new ReturnFunc(onBuy_Yes), null);
			Debug.Log("購入ボタン");
        }
        else 
        {
            // 장착중인상태
            if (DataMgr.Instance.GetPlayerCostumeEquip(this._prId) == (this._idx + 1))
            {
                DataMgr.Instance.SetPlayerCostumeEquip(_prId, 0, true);
                GameMgr.Instance.GetPlayer()[_prId].SetPlayerCostume(0);
            }else 
            {
                DataMgr.Instance.SetPlayerCostumeEquip(_prId, (this._idx + 1), true);
                GameMgr.Instance.GetPlayer()[_prId].SetPlayerCostume(this._idx + 1);
            }
            MainUI.Instance.uiRaid.raidCostume.AllRedrawEquipBox(_prId);
        }
    }

    /// <summary>
    /// Both currencies must cover their prices. If they do, each is spent by passing a negative
    /// amount, the costume is marked owned with 1 and it is equipped at once. If not, the popup
    /// names whichever currency is short; for example, enough raid points but too few points
    /// reaches the last branch.
    /// </summary>
    void onBuy_Yes() {
        // 구입하는 상태
        if (DataMgr.Instance.GetRaidPoint() >= DataMgr.Instance.GetCostumeData(this._prId)[this._idx].GetRaidPoint() 
        && DataMgr.Instance.GetPoint() >= DataMgr.Instance.GetCostumeData(this._prId)[this._idx].GetPoint()) {
            DataMgr.Instance.SetRaidPoint(-DataMgr.Instance.GetCostumeData(this._prId)[this._idx].GetRaidPoint(),true);
			DataMgr.Instance.SetPoint(-DataMgr.Instance.GetCostumeData(this._prId)[this._idx].GetPoint(),true);

            DataMgr.Instance.SetPlayerCostume(_prId,this._idx,1,true);
            DataMgr.Instance.SetPlayerCostumeEquip(_prId, (this._idx + 1),true);
            GameMgr.Instance.GetPlayer()[_prId].SetPlayerCostume(this._idx + 1);
            MainUI.Instance.uiRaid.raidCostume.AllRedrawEquipBox(_prId);
        } else if (DataMgr.Instance.GetRaidPoint() < DataMgr.Instance.GetCostumeData(this._prId)[this._idx].GetRaidPoint() 
        && DataMgr.Instance.GetPoint() < DataMgr.Instance.GetCostumeData(this._prId)[this._idx].GetPoint()) {
            PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "魔界石とクリスタルが\n不足しています。", null, null);
        } else if (DataMgr.Instance.GetRaidPoint() < DataMgr.Instance.GetCostumeData(this._prId)[this._idx].GetRaidPoint()) {
            PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "魔界石が不足しています。", null, null);
        }  else {
            PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "クリスタルが不足しています。", null, null);
        }
    
    }

}
