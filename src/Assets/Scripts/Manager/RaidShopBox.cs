/*
 * Drives one raid shop entry, from display to purchase. SetInfo binds a RaidShopInfo and draws it,
 * and RedrawDisplay sets the buy button's label, sprite and clickability from the DataMgr
 * counters. OnBuy asks for confirmation, then JewelAskCallback tracks the request and starts a
 * store purchase keyed by the item's billcode, with buyCB receiving the outcome. The daily item is
 * granted only when the server replies with success to the daily request. Weekly tiers are
 * credited locally at once, flagged as bought, and then reported to the server.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaidShopBox : MonoBehaviour {

    public UISprite spIcon;
    public UILabel lbTitle;
    public UILabel lbContent;
    public UIButton btnBuy;
    public UILabel lbBtnBuy;
    public UILabel lbBtnPrice;
    /// <summary>
    /// Set only by SetInfo; RedrawDisplay returns early while it is null, but the purchase path
    /// reads it directly, so SetInfo must run before OnBuy.
    /// </summary>
    public RaidShopInfo _info;
	
	public void SetInfo(RaidShopInfo info){
		_info = info;
		spIcon.spriteName = GameData.GetRaidShopIconPath(info.GetE_Idx());
		lbTitle.text = info.GetName();
		lbContent.text = info.GetContent();
        RedrawDisplay();
	}
	
	public void OnBuy(){
		SoundMgr.Instance.PlayEFT("ButtonClick");
		// JewelAskCallback runs only from the confirming button; no callback is passed for the
		// other one.
		PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, _info.GetName(),"本当に購入しますか？", new ReturnFunc(JewelAskCallback), null);
	}
	
	private void JewelAskCallback(){
		string tempStr = "in-app purchases.";
		Dictionary<string,string> properties = new Dictionary<string, string>();
		// The same billcode is sent as the tracked property and as the product passed to Purchase.
		properties.Add("billcode", _info.getBillcode());
		Repro.TrackWithProperties(tempStr, properties);
		// Stays visible until buyCB hides it.
		PopupMgr.Instance.ShowNetworkPopup();
		FenvotroGameCenter.Instance.Purchase(_info.getBillcode(), new FenvotroGameCenter.InappPurchaseCB(buyCB));
    }
	
	private void buyCB(FenvotroGameCenter.E_PURCHASE_RESULT result){
		// Hidden for every result; a result other than SUCCESS, FAIL or CANCEL does nothing beyond
		// this.
		PopupMgr.Instance.HideNetworkPopup();
		if(result == FenvotroGameCenter.E_PURCHASE_RESULT.SUCCESS){
            // The daily item is not granted here but in SetBuyDailyRaidPoint after the server
            // replies; other items are credited below with GetValue before the server is told.
            if(_info.GetE_Idx() == E_RAIDSHOP.RAIDPOINT_DAILY)
            {
                SendBuyDailyRaidPoint();
            }
            else
            {
                PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ",
                    _info.GetName(), "アイテムの購入に成功しました。", null, null);
                DataMgr.Instance.SetRaidPoint(_info.GetValue(), true);
                BuyRaidPointCheck();
            }            
			// Label joins the revive count and item index, e.g. count 3 and index 5 give "3 : 5";
			// sent on success for both the daily and the other items.
			FenvotroAnalytics.Instance.SendTracking("Main","RaidShop", DataMgr.Instance.GetReviveCount()
				+" : "+_info.GetIdx(), 1);
		}else if(result == FenvotroGameCenter.E_PURCHASE_RESULT.FAIL){
            PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ",
                _info.GetName(), "アイテムの購入に失敗しました。", null, null);
		}else if(result == FenvotroGameCenter.E_PURCHASE_RESULT.CANCEL){
            PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ",
               _info.GetName(), "アイテム購入を取り消しました。", null, null);
		}
	}

    /// <summary>
    /// Maps RAIDPOINT1..4 to shop slots 0..3 and to server types 1..4 (slot plus one); the slot is
    /// set to 1 so SetRaidPointBtnSprite disables the button. Other kinds only redraw.
    /// </summary>
    private void BuyRaidPointCheck()
    {
        if (_info.GetE_Idx() == E_RAIDSHOP.RAIDPOINT1)
        {
            DataMgr.Instance.SetRaidPointShop(0, 1);
            SendBuyRaidPoint(1);
        }
        else if (_info.GetE_Idx() == E_RAIDSHOP.RAIDPOINT2)
        {
            DataMgr.Instance.SetRaidPointShop(1, 1);
            SendBuyRaidPoint(2);
        }
        else if (_info.GetE_Idx() == E_RAIDSHOP.RAIDPOINT3)
        {
            DataMgr.Instance.SetRaidPointShop(2, 1);
            SendBuyRaidPoint(3);
        }
        else if (_info.GetE_Idx() == E_RAIDSHOP.RAIDPOINT4)
        {
            DataMgr.Instance.SetRaidPointShop(3, 1);
            SendBuyRaidPoint(4);
        }
        RedrawDisplay();
    }

    private void SendBuyRaidPoint(int idx)
    {
        PopupMgr.Instance.ShowNetworkPopup();
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/buyweeklycrystal");
        FenvotroHttp.Instance.SetData("type", idx);
        FenvotroHttp.Instance.Send(new FenvotroHttp.ReturnCB(SetBuyRaidPoint));
    }

    private void SetBuyRaidPoint(string text)
    {
        PopupMgr.Instance.HideNetworkPopup();
        // Only logs on a JSON reply; the local credit and slot flag were already applied before
        // sending, so nothing here undoes them.
        if (FenvotroJson.Instance.IsJsonData(text))
        {
            Debug.Log("RaidPoint Success!!");
        }
    }

    private void SendBuyDailyRaidPoint()
    {
        PopupMgr.Instance.ShowNetworkPopup();
        // Unlike the weekly request, no data field is sent.
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/buydailycrystal");        
        FenvotroHttp.Instance.Send(new FenvotroHttp.ReturnCB(SetBuyDailyRaidPoint));
    }

    private void SetBuyDailyRaidPoint(string text)
    {
        PopupMgr.Instance.HideNetworkPopup();
        if (FenvotroJson.Instance.IsJsonData(text))
        {
            // _result 0 reports failure and 1 grants the item; any other value shows nothing.
            if (FenvotroJson.Instance.getInt("_result").Equals(0))
            {
                PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ",
                    _info.GetName(), "アイテムの購入に失敗しました。", null, null);
            }
            else if (FenvotroJson.Instance.getInt("_result").Equals(1))
            {
                PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ",
                    _info.GetName(), "アイテムの購入に成功しました。", null, null);
                // The granted amount comes from the server's _count, not from the item's own
                // value.
                DataMgr.Instance.SetRaidPoint(FenvotroJson.Instance.getLong("_count"), true);
                // Starts the countdown read by RedrawDisplay: 30 shows "29 日" remaining and keeps
                // the button disabled.
                DataMgr.Instance.SetDailyRaidPoint(30);
                GameMgr.Instance.SendSaveData();
                RedrawDisplay();
            }
        }
    }

    /// <summary>
    /// For the daily item, GetDailyRaidPoint picks a state: above 1 shows value minus 1 days (2
    /// gives "1 日") and disables; below 0 shows a pending label and disables; 0 or 1 allows buying.
    /// Weekly tiers only toggle sprite and collider by their slot flag.
    /// </summary>
    public void RedrawDisplay()
    {
        if (_info == null)
        {
            return;
        }
        lbBtnPrice.text = _info.GetPrice(); 
        if (_info.GetE_Idx() == E_RAIDSHOP.RAIDPOINT_DAILY)
        {
            if (DataMgr.Instance.GetDailyRaidPoint() > 1)
            {
                lbBtnBuy.text = "残日数";
                lbBtnPrice.text = string.Format("{0} 日", DataMgr.Instance.GetDailyRaidPoint() -1);
                lbBtnPrice.fontSize = 24;
                btnBuy.enabled = false;
                SetButtonSprite(false);
            }
            else if (DataMgr.Instance.GetDailyRaidPoint() < 0)
            {
                lbBtnBuy.text = "確認中";
                lbBtnPrice.text = string.Empty;
                lbBtnPrice.fontSize = 24;
                btnBuy.enabled = false;
                SetButtonSprite(false);
            }
            else
            {
                lbBtnBuy.text = "購入する";
                lbBtnPrice.text = _info.GetPrice();
                lbBtnPrice.fontSize = 24;
                btnBuy.enabled = true;
                SetButtonSprite(true);
            }
        }
        else if (_info.GetE_Idx() == E_RAIDSHOP.RAIDPOINT1)
        {
            SetRaidPointBtnSprite(0);
        }
        else if (_info.GetE_Idx() == E_RAIDSHOP.RAIDPOINT2)
        {
            SetRaidPointBtnSprite(1);
        }
        else if (_info.GetE_Idx() == E_RAIDSHOP.RAIDPOINT3)
        {
            SetRaidPointBtnSprite(2);
        }
        else if (_info.GetE_Idx() == E_RAIDSHOP.RAIDPOINT4)
        {
            SetRaidPointBtnSprite(3);
        }
        lbContent.text = _info.GetContent();
    }
    
    /// <summary>
    /// True turns the BoxCollider on with the purchase sprite; false turns it off with the other
    /// sprite, so the button stops receiving clicks.
    /// </summary>
    private void SetButtonSprite(bool chk)
    {
        if(chk)
        {
            btnBuy.GetComponent<BoxCollider>().enabled = chk;
            btnBuy.normalSprite = "btn_purchase";
        }
        else
        {
            btnBuy.GetComponent<BoxCollider>().enabled = chk;
            btnBuy.normalSprite = "btn_strengthen"; 
        }
    }

    private void SetRaidPointBtnSprite(int raidPointID)
    {
        // A slot value of 0 means not yet bought; any other value, such as the 1 from
        // BuyRaidPointCheck, disables the button.
        if (DataMgr.Instance.GetRaidPointShop(raidPointID) == 0)
        {
            SetButtonSprite(true);
        }
        else
        {
            SetButtonSprite(false);
        }
    }
}
