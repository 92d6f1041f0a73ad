/*
 * Drives one entry in the shop list. SetDisplay binds a ShopInfo and fills the icon, title,
 * content and price, then RedrawDisplay and RedrawButton refresh cooldowns and the buy button from
 * DataMgr state, again about once a second from Update. OnBuy routes a tap by shop type and then
 * by entry id to one of three paths: rewarded video ads, an in-app purchase through
 * FenvotroGameCenter, or a confirmation popup that spends jewels. Ad rewards arrive through
 * callbacks that start coroutines by name. Purchase results come back to buyCB, which grants
 * jewels, package contents, bonus speed time and limited-offer flags, and for the daily and
 * limited offers also posts to the game server. All paths share the single _shopInfo field, so
 * SetDisplay has to run before any redraw or buy handler.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ShopBox : MonoBehaviour 
{
	public UISprite 			sprIcon;

	public UILabel 				lbTitle;
	public UILabel 				lbContent;	
	public UISprite 			sprBuyIcon;
	public UILabel 				lbBuyPrice;
    public UILabel 				lbBuyText;
	public UIButton 			btnBuy;
	public UIButton 			btnBuy2;
	/// <summary>
	/// SetScrollView points both drag areas at the list's scroll view, so dragging on either area
	/// scrolls the list.
	/// </summary>
	public UIDragScrollView 	dragScrollView1;
	public UIDragScrollView 	dragScrollView2;
    /// <summary>
    /// Shown only for ITEM_PIECE when every evolution stone requirement is met; see
    /// SetButtonSprite.
    /// </summary>
    public UISprite             spMax;

    /// <summary>
    /// Entry bound by SetDisplay; while null, RedrawDisplay returns early.
    /// </summary>
    private ShopInfo        	_shopInfo       = null;
	/// <summary>
	/// Seconds accumulated since the last periodic redraw in Update.
	/// </summary>
	private float        		_fTime			= 0f;
	private void Start() { }
	
	private void OnEnable() 
	{
		// Starting at 1.0 makes the first Update after enabling pass the threshold at once, so the
		// button is refreshed on the next frame instead of a second later.
		_fTime = 1.0f;
		RedrawDisplay ();
	}

	private void Update()
	{
		// At a deltaTime of about 0.016 the threshold is reached after roughly 60 frames.
		// Resetting to 0 rather than subtracting drops the overshoot, so redraws run at most once
		// per second.
		_fTime += Time.deltaTime;
		if (_fTime >= 1.0f) {
			_fTime = 0f;
			RedrawDisplay ();
			RedrawButton ();
		}
	}

	public void SetScrollView(UIScrollView view)
	{
		dragScrollView1.scrollView = view;
		dragScrollView2.scrollView = view;
	}

	private void RedrawDisplay()
	{
		if (_shopInfo == null) {
			return;
		}
		// For ad entries the price label doubles as an mm:ss countdown. A delay of 125 gives
		// 125/60 = 2 and 125%60 = 5, shown as 02:05 in the smaller font. The UIButton stays
		// disabled until the delay reaches 0 and the play glyph returns.
		if(_shopInfo.getId() == E_SHOP.ADS_GOLD){
			if(DataMgr.Instance.GetAdsGoldDelay() > 0){
				lbBuyPrice.text = ( DataMgr.Instance.GetAdsGoldDelay() / 60 ).ToString ("D2")+":"+(DataMgr.Instance.GetAdsGoldDelay() % 60).ToString ("D2");
				lbBuyPrice.fontSize = 24;
				btnBuy.enabled = false;
			}
			else{
				lbBuyPrice.text = "▶";
				lbBuyPrice.fontSize = 40;
				btnBuy.enabled = true;
			}
		}
		else if(_shopInfo.getId() == E_SHOP.ADS_JEWEL){
			if(DataMgr.Instance.GetAdsJewelDelay() > 0){
				lbBuyPrice.text = ( DataMgr.Instance.GetAdsJewelDelay() / 60 ).ToString ("D2")+":"+(DataMgr.Instance.GetAdsJewelDelay() % 60).ToString ("D2");
				lbBuyPrice.fontSize = 24;
				btnBuy.enabled = false;
			}
			else{
				lbBuyPrice.text = "▶";
				lbBuyPrice.fontSize = 40;
				btnBuy.enabled = true;
			}
		}
		else if(_shopInfo.getId() == E_SHOP.ITEM_REVIVE_1){
            if(DataMgr.Instance.GetAdsReviveDelay() > 0){
                lbBuyPrice.text = ( DataMgr.Instance.GetAdsReviveDelay() / 60 ).ToString ("D2")+":"+(DataMgr.Instance.GetAdsReviveDelay() % 60).ToString ("D2");
				lbBuyPrice.fontSize = 24;
				btnBuy.enabled = false;
			}
			else{
				lbBuyPrice.text = "▶";
				lbBuyPrice.fontSize = 40;
				btnBuy.enabled = true;
			}
		}
        else if(_shopInfo.getId() == E_SHOP.ITEM_ADS_SPEED){
            if(DataMgr.Instance.GetAdsReviveDelay() > 0)
            {
                lbBuyPrice.text = ( DataMgr.Instance.GetAdsReviveDelay() / 60 ).ToString ("D2")+":"+(DataMgr.Instance.GetAdsReviveDelay() % 60).ToString ("D2");
                lbBuyPrice.fontSize = 24;
                btnBuy.enabled = false;
            }
            else{
                lbBuyPrice.text = "▶";
                lbBuyPrice.fontSize = 40;
                btnBuy.enabled = true;
            }
        }
        else if(_shopInfo.getId()==E_SHOP.DAILYJEWEL) {
            if (DataMgr.Instance.GetDailyJewel() > 1)
            {
                lbBuyText.text = "残り日数";
                lbBuyPrice.text = string.Format("{0} 日",DataMgr.Instance.GetDailyJewel()-1);
                lbBuyPrice.fontSize = 24;
                btnBuy.enabled = false;
            }
            else if (DataMgr.Instance.GetDailyJewel() < 0)
            {
                lbBuyText.text = "確認中";
                lbBuyPrice.text = System.String.Empty;
                lbBuyPrice.fontSize = 24;
                btnBuy.enabled = false;
            }
            else
            {
                lbBuyText.text = "購入する";
                lbBuyPrice.text = _shopInfo.getPrice() + "円";
                lbBuyPrice.fontSize = 24;
                btnBuy.enabled = true;
            }
        }
        // Content is refreshed on every call for every entry, not only in the branches above.
        lbContent.text = _shopInfo.getContent();
	}

	public void SetDisplay(ShopInfo info)
	{
		// Completed package entries deactivate their own GameObject, which also stops Update;
		// binding still continues below.
		if( info.getId() == E_SHOP.PACKAGE_1 && DataMgr.Instance.GetPackageStage()==1)
			this.gameObject.SetActive (false);
		if( info.getId() == E_SHOP.PACKAGE_2 && DataMgr.Instance.GetPackageStage2()==1)
			this.gameObject.SetActive (false);
		_shopInfo = info;
		// ADS_JEWEL_FREE skips all setup and the immediate redraw, keeping the prefab's labels and
		// sprites; any later change comes from the periodic redraws.
		if (info.getId() != E_SHOP.ADS_JEWEL_FREE) {
            sprIcon.spriteName 				= GameData.GetShopIconPath( info.getId() );
            // Resizes the icon widget to the new sprite's native size, since icons differ per
            // entry.
            sprIcon.MakePixelPerfect();

			sprBuyIcon.spriteName 			= GameData.GetGoodsPath( info.getPriceType() );
			lbTitle.text 					= info.getName();
			lbContent.text 					= info.getContent();

			// Real-money entries show the price with a yen suffix and the label centered
			// horizontally. The daily offer's collider starts disabled, and RedrawButton
			// re-enables it when the offer is available.
			if( info.GetShopType() == E_SHOP_TYPE.JEWEL )
			{
				lbBuyPrice.transform.localPosition = new Vector3 (0, lbBuyPrice.transform.localPosition.y, 0);
				lbBuyPrice.text = info.getPrice()+"円";
			    if(info.getId() == E_SHOP.DAILYJEWEL)
			    {
			        btnBuy.GetComponent<BoxCollider>().enabled = false;
			    }
			}
			else if( info.getId() == E_SHOP.ADS_GOLD || info.getId() == E_SHOP.ADS_JEWEL 
					|| info.getId() == E_SHOP.ITEM_REVIVE_1 || info.getId() == E_SHOP.ITEM_ADS_SPEED)
			{
				lbBuyPrice.transform.localPosition = new Vector3 (0, lbBuyPrice.transform.localPosition.y, 0);
				// RedrawDisplay, called a few lines below, overwrites this text with the countdown
				// or the play glyph for these four ids.
				lbBuyPrice.text = FenvotroUtils.ConvertNumberToString(info.getPrice());
				lbBuyText.text = "広告を見る";
			}
			else
			{
				lbBuyPrice.text = info.getPrice().ToString();
			}

			// Both redraws run immediately, so the entry is correct before the first Update tick.
			RedrawDisplay ();
			RedrawButton ();
		}
	}

	/// <summary>
	/// Chooses the button state by currency. For GOLD, JEWEL and POINT, the entry is purchasable
	/// when the price is at most the balance: price 500 with 500 gold passes, with 499 it does not.
	/// NONE-priced entries use offer-specific rules. Reads _shopInfo without a null check, so it
	/// relies on SetDisplay having run.
	/// </summary>
	private void RedrawButton()
    {
		if( _shopInfo.getPriceType() == E_GOODS.GOLD )
		{
			if( _shopInfo.getPrice() > DataMgr.Instance.GetGold() )
			{
				SetButtonSprite( false );
			}
			else
			{
				SetButtonSprite( true );
			}
		}
		else if( _shopInfo.getPriceType() == E_GOODS.JEWEL )
		{
			if( _shopInfo.getPrice() > DataMgr.Instance.GetJewel() )
			{
				SetButtonSprite( false );
			}
			else
			{
				SetButtonSprite( true );
			}
		}
		else if( _shopInfo.getPriceType() == E_GOODS.POINT )
		{
			if( _shopInfo.getPrice() > DataMgr.Instance.GetPoint() )
			{
				SetButtonSprite( false );
			}
			else
			{
				SetButtonSprite( true );
			}
		}
		else if( _shopInfo.getPriceType() == E_GOODS.NONE )
		{
			// The daily offer is purchasable only while its counter is 1 or less, matching the
			// text RedrawDisplay shows.
			if(_shopInfo.getId() == E_SHOP.DAILYJEWEL)
		    {
		        if(DataMgr.Instance.GetDailyJewel() > 1)
		        {
		            SetButtonSprite(false);
		        }
                else
                {
                    SetButtonSprite(true);
                }
		    }
            else if (_shopInfo.getId() == E_SHOP.LIMIT_JEWEL1)
            {
                SetLimitBtnSprite(0);
            }
            else if (_shopInfo.getId() == E_SHOP.LIMIT_JEWEL2)
            {
                SetLimitBtnSprite(1);
            }
            else if (_shopInfo.getId() == E_SHOP.LIMIT_JEWEL3)
            {
                SetLimitBtnSprite(2);
            }
            else if (_shopInfo.getId() == E_SHOP.LIMIT_JEWEL4)
            {
                SetLimitBtnSprite(3);
            }
            else if (_shopInfo.getId() == E_SHOP.LIMIT_JEWEL5)
            {
                SetLimitBtnSprite(4);
            }
            else if (_shopInfo.getId() == E_SHOP.LIMIT_JEWEL6)
            {
                SetLimitBtnSprite(5);
            }
		}
		else if( _shopInfo.getId().Equals(E_SHOP.ADS_JEWEL_FREE) )
		{
			btnBuy.normalSprite = "btn_free_advertise";
		}
		else
		{
			btnBuy.normalSprite = "btn_free";
		}

	}

	/// <summary>
	/// Sets both clickability, through the BoxCollider, and the normal sprite. chk true shows the
	/// purchase sprite; false shows the other sprite while the collider blocks taps.
	/// </summary>
	private void SetButtonSprite( bool chk )
    {
        // chkMax starts true, and any stone below its requirement across the four groups clears
        // it. If it stays true, the max marker shows, the collider is disabled, and the chk
        // argument is ignored by returning early.
        if (_shopInfo.getId() == E_SHOP.ITEM_PIECE)
        {
            bool chkMax = true;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < DataMgr.Instance.arrEvol[i].Count; j++)
                {
                    if (DataMgr.Instance.GetPlayerEvolStone(i, j) < DataMgr.Instance.GetEvolData(i, j).GetNeed())
                        chkMax = false;
                }
            }
            if (chkMax == true)
            {
                spMax.gameObject.SetActive(true);
                btnBuy.GetComponent<BoxCollider>().enabled = false;
                return;
            }
            else
                spMax.gameObject.SetActive(false);
        }
		btnBuy.GetComponent<BoxCollider>().enabled = chk;
		if( chk )
		{
			btnBuy.normalSprite = "btn_purchase";
		}
		else
		{
			btnBuy.normalSprite = "btn_strengthen";
		}			
	}

    private void SetLimitBtnSprite(int limitID)
    {
        // A slot value of 0 means not yet bought. SetLimitJewel writes 1 after a successful
        // purchase, which then disables the button.
        var canBuy = (DataMgr.Instance.GetLimitJewel(limitID) == 0);
        SetButtonSprite(canBuy);
    }
    //指定ショップボタン
	public void OnBuy()
	{
		SoundMgr.Instance.PlayEFT("ButtonClick");
		// Shop type is tested before entry id, so the id branches below run only for entries whose
		// type is not ETC, JEWEL or GOLD. Inside ETC, only the gold and jewel ad entries react to
		// taps.
		if( _shopInfo.GetShopType() == E_SHOP_TYPE.ETC )
		{
			if(_shopInfo.getId() == E_SHOP.ADS_GOLD){
				// Taps during the cooldown are ignored without feedback.
				if(DataMgr.Instance.GetAdsGoldDelay() > 0){
					return;
				}
				Repro.Track ("ads gold click");
				// The network popup is shown first. It is hidden either by the fallback below when
				// no provider is available, or by the reward callback. Adfurikun is tried before
				// Unity Ads.
				PopupMgr.Instance.ShowNetworkPopup();
				if (FenvotroAdfurikun.Instance.IsAvailable()) {
					FenvotroAdfurikun.Instance.ShowMovieReword (GoldAdsCB);
				} else if (FenvotroUnityAds.Instance.IsUnityAdsAvailable ()) {
					FenvotroUnityAds.Instance.ShowUnityAds (GoldAdsCB);
				} else {
					PopupMgr.Instance.HideNetworkPopup();
				}
			}
			else if(_shopInfo.getId() == E_SHOP.ADS_JEWEL){
				if(DataMgr.Instance.GetAdsJewelDelay() > 0){
					return;
				}
				Repro.Track ("ads niku click");
				PopupMgr.Instance.ShowNetworkPopup();
				if (FenvotroAdfurikun.Instance.IsAvailable()) {
					FenvotroAdfurikun.Instance.ShowMovieReword (JewelAdsCB);
				} else if (FenvotroUnityAds.Instance.IsUnityAdsAvailable ()) {
					FenvotroUnityAds.Instance.ShowUnityAds (JewelAdsCB);
				} else {
					PopupMgr.Instance.HideNetworkPopup();
				}
			}
		}
		else if( _shopInfo.GetShopType() == E_SHOP_TYPE.JEWEL )
		{
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, _shopInfo.getName(), "購入しますか?", JewelAskCallback, null );
		}
		else if( _shopInfo.GetShopType() == E_SHOP_TYPE.GOLD )
		{
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, _shopInfo.getName(), "購入しますか?", GoldAskCallback, null );
		}
		else if( _shopInfo.getId() == E_SHOP.ITEM_REVIVE_1 )
		{
			// The revive-target check runs before the cooldown check, so the notice appears even
			// during cooldown.
			if(GameMgr.Instance.PlayerReviveItemChk() == false){
				PopupMgr.Instance.ShowMiniAlertPopup( PopupType.OneBtn, "お知らせ", "復活させるキャラクターが\nありません。", null, null );
				return;
			}
			if(DataMgr.Instance.GetAdsReviveDelay() > 0){
				return;
			}
			PopupMgr.Instance.ShowNetworkPopup();
			Repro.Track ("ads revive click");
            if (FenvotroAdfurikun.Instance.IsAvailable())
            {
                FenvotroAdfurikun.Instance.ShowMovieReword(ReviveAdsCB);
            }
            else if (FenvotroUnityAds.Instance.IsUnityAdsAvailable())
            {
                FenvotroUnityAds.Instance.ShowUnityAds(ReviveAdsCB);
            }
            else
            {
                PopupMgr.Instance.HideNetworkPopup();
            }
		}
		else if( _shopInfo.getId() == E_SHOP.ITEM_ADS_SPEED )
		{
			// An active speed buff blocks this ad, so the ad reward is not added onto a running
			// buff. This entry also waits on the revive delay.
			if(DataMgr.Instance.GetTimeBuffSpeed() > 0){
				PopupMgr.Instance.ShowMiniAlertPopup( PopupType.OneBtn, "お知らせ", "スピードアイテムを既に使用中です。", null, null );
				return;
			}
			if(DataMgr.Instance.GetAdsReviveDelay() > 0){
				return;
			}
			PopupMgr.Instance.ShowNetworkPopup();
            if (FenvotroAdfurikun.Instance.IsAvailable())
            {
                FenvotroAdfurikun.Instance.ShowMovieReword(SpeedAdsCB);
            }
            else if (FenvotroUnityAds.Instance.IsUnityAdsAvailable())
            {
                FenvotroUnityAds.Instance.ShowUnityAds(SpeedAdsCB);
            }
            else
            {
                PopupMgr.Instance.HideNetworkPopup();
            }
		}
		else if( _shopInfo.getId() == E_SHOP.ITEM_REVIVE_2 )
		{
			PopupMgr.Instance.ShowMiniAlertPopup( PopupType.TwoBtn, _shopInfo.getName(), "購入しますか?", ReviveAskCallback, null );
		}
		else
		{
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, _shopInfo.getName(), "購入しますか?", ItemAskCallback, null );
		}
	}

	private void ReviveAskCallback()
	{
		// Re-checked at confirmation time, as the game state may have changed while the popup was
		// open.
		if(GameMgr.Instance.PlayerReviveItemChk() == false){
			PopupMgr.Instance.ShowMiniAlertPopup( PopupType.OneBtn, "お知らせ", "復活させるキャラクターが\nありません。", null, null );
			return;
		}
		// If the price is above the balance, the jewel shop popup opens instead. Otherwise
		// SetJewel receives the negated price, so it applies a change rather than setting a total.
		if( _shopInfo.getPrice() > DataMgr.Instance.GetJewel() )
		{
			PopupMgr.Instance.ShowJewelPopup();
		}
		else
		{
			DataMgr.Instance.SetJewel( -_shopInfo.getPrice() );
			GameMgr.Instance.PlayerReviveItem(100.0f);
			FenvotroAnalytics.Instance.SendTracking("Main", "Shop", DataMgr.Instance.GetReviveCount()+" : "+_shopInfo.getId(), 1.0f);
        }
	}
	
	/// <summary>
	/// Real-money path: records the billing code with Repro, then hands it to FenvotroGameCenter.
	/// The network popup stays up until buyCB hides it.
	/// </summary>
	private void JewelAskCallback()
	{
		PopupMgr.Instance.ShowNetworkPopup();
		string eventStr = "in-app purchases.";
		Dictionary<string, string> properties = new Dictionary<string, string>();
		properties.Add("billcode", _shopInfo.getBillcode());
		Repro.TrackWithProperties(eventStr, properties);
		FenvotroGameCenter.Instance.Purchase( _shopInfo.getBillcode(), buyCB );
	}

	private void GoldAskCallback()
	{
		// Gold entries are paid from the jewel balance and grant getCount gold.
		if( _shopInfo.getPrice() > DataMgr.Instance.GetJewel() )
		{
			PopupMgr.Instance.ShowJewelPopup();
		}
		else
		{
			DataMgr.Instance.SetJewel( -_shopInfo.getPrice() );
			DataMgr.Instance.SetGold( _shopInfo.getCount(), true );
			FenvotroAnalytics.Instance.SendTracking("Main", "Shop", DataMgr.Instance.GetReviveCount()+" : "+_shopInfo.getId(), 1.0f);
		}
	}

	private void ItemAskCallback()
	{
		if( _shopInfo.getPrice() > DataMgr.Instance.GetJewel() )
		{
			PopupMgr.Instance.ShowJewelPopup();
		}
		else
		{
			DataMgr.Instance.SetJewel( -_shopInfo.getPrice() );
			SoundMgr.Instance.PlayEFT("effect_09");
			// Buff entries add getCount, truncated to int, onto the remaining buff value, so
			// repeated purchases extend it. ITEM_PIECE instead calls SetPlayerEvolStoneBuy.
			if (_shopInfo.getId() == E_SHOP.ITEM_GOLD_BUFF)
			{
				DataMgr.Instance.SetTimeBuffGold((DataMgr.Instance.GetTimeBuffGold() + (int)_shopInfo.getCount())   );
			}
			else if (_shopInfo.getId() == E_SHOP.ITEM_SPEED_BUFF) 
			{
				DataMgr.Instance.SetTimeBuffSpeed((DataMgr.Instance.GetTimeBuffSpeed() + (int)_shopInfo.getCount())  );
			}
			else if (_shopInfo.getId() == E_SHOP.ITEM_ATTACK_BUFF) 
            {
				DataMgr.Instance.SetTimeBuffAtk((DataMgr.Instance.GetTimeBuffAtk() + (int)_shopInfo.getCount())  );
			}
            else if (_shopInfo.getId() == E_SHOP.ITEM_PIECE)
            {
                DataMgr.Instance.SetPlayerEvolStoneBuy(false);
            }
            FenvotroAnalytics.Instance.SendTracking("Main", "Shop", DataMgr.Instance.GetReviveCount()+" : "+_shopInfo.getId(), 1.0f);
        }
	}

	private void buyCB( FenvotroGameCenter.E_PURCHASE_RESULT result )
	{
		PopupMgr.Instance.HideNetworkPopup();
		// For the daily offer, jewels come from the server response in SetBuyDailyJewel. Every
		// other success adds getCount jewels locally and shows a success popup.
		if( result == FenvotroGameCenter.E_PURCHASE_RESULT.SUCCESS )
		{
		    if (_shopInfo.getId() == E_SHOP.DAILYJEWEL)
		    {
                SendBuyDailyJewel();
		    }
		    else
		    {
		        PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", _shopInfo.getName(),
		            "アイテム購入に成功しました。", null, null);
		        DataMgr.Instance.SetJewel((long)_shopInfo.getCount());
		    }

            // Packages grant fixed extras and set a stage flag that makes SetDisplay hide the
            // entry on later binds. The entry is also hidden now and the shop table rebuilt.
            if( _shopInfo.getId() == E_SHOP.PACKAGE_1 )//スターターパック
			{
				DataMgr.Instance.SetPoint( 2000 );
				DataMgr.Instance.SetPackageStage( 1 );
				this.gameObject.SetActive (false);
				MainUI.Instance.uiShop.RedrawSelectTable();
			}
			else if( _shopInfo.getId() == E_SHOP.PACKAGE_2 )//チャレンジパック
			{
				DataMgr.Instance.SetPoint( 30000 );
				DataMgr.Instance.SetTimeBuffSpeed((DataMgr.Instance.GetTimeBuffSpeed() + 10800)  );
				DataMgr.Instance.SetTimeBuffGold((DataMgr.Instance.GetTimeBuffGold() + 10800)  );
				DataMgr.Instance.SetTimeBuffAtk((DataMgr.Instance.GetTimeBuffAtk() + 10800)  );
				DataMgr.Instance.SetPackageStage2(1);
				this.gameObject.SetActive (false);
				MainUI.Instance.uiShop.RedrawSelectTable();
			}

            // Both helpers are called for every successful purchase and act only on matching ids;
            // SetLimitJewel also ends with RedrawButton.
            SetJewelBonusItem(_shopInfo.getId());

            SetLimitJewel(_shopInfo.getId());
            FenvotroAnalytics.Instance.SendTracking("Main", "Shop", DataMgr.Instance.GetReviveCount()+" : "+_shopInfo.getId(), 1.0f);
        }
		else if( result == FenvotroGameCenter.E_PURCHASE_RESULT.FAIL )
		{
			PopupMgr.Instance.ShowAlertPopup( PopupType.OneBtn, PopupIcon.Default, "お知らせ", _shopInfo.getName(), "アイテム購入に失敗しました。", null, null );
		}
		else if( result == FenvotroGameCenter.E_PURCHASE_RESULT.CANCLE )
		{
			PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", _shopInfo.getName(), "アイテム購入を取り消しました。", null, null);
		}
    }

    /// <summary>
    /// Unlike the other ad rewards, this one runs at once without a coroutine, and it sets the
    /// revive delay that OnBuy checks for this entry.
    /// </summary>
    private void SpeedAdsCB(int result){
		PopupMgr.Instance.HideNetworkPopup();
		DataMgr.Instance.SetTimeBuffSpeed(DataMgr.Instance.GetTimeBuffSpeed() + (int)_shopInfo.getCount());
		DataMgr.Instance.SetAdsReviveDelay(1200);
	}

	private void ReviveAdsCB(int result){
		// StartCoroutine by string needs the name to match the method exactly; renaming
		// ReviveAdsCBCoroutine without this string means the reward is never granted.
		StartCoroutine("ReviveAdsCBCoroutine", result);
	}

	private IEnumerator ReviveAdsCBCoroutine( int result )
	{
		// Half-second wait before hiding the network popup and granting the reward.
		yield return new WaitForSeconds(0.5f);
		PopupMgr.Instance.HideNetworkPopup();
		GameMgr.Instance.PlayerReviveItem(30.0f);
		DataMgr.Instance.SetAdsReviveDelay(1200);
		// The IDX_6 treasure value, when positive, is added to the attack buff after each revive,
		// jewel or gold ad reward.
		int time = (int)DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_6).GetValue();
		if (time > 0) {
			DataMgr.Instance.SetTimeBuffAtk((DataMgr.Instance.GetTimeBuffAtk()+time));
		}
        FenvotroAnalytics.Instance.SendTracking("Main", "Shop", DataMgr.Instance.GetReviveCount()+" : "+_shopInfo.getId(), 1.0f);
	}

	private void JewelAdsCB( int result ){
		StartCoroutine("JewelAdsCBCoroutine", result);
	}

	private IEnumerator JewelAdsCBCoroutine( int result )
	{
		yield return new WaitForSeconds(0.5f);
		PopupMgr.Instance.HideNetworkPopup();
		// The int overload of Range excludes the upper bound, so the reward is 20 to 30 inclusive.
		var getJewel = UnityEngine.Random.Range(20, 31);
		DataMgr.Instance.SetJewel( getJewel );
		DataMgr.Instance.SetAdsJewelDelay(1200);
		int time = (int)DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_6).GetValue();
		if (time > 0) {
			DataMgr.Instance.SetTimeBuffAtk((DataMgr.Instance.GetTimeBuffAtk()+time)  );
		}
        PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "広告視聴報酬として\n肉 "+getJewel+"個を獲得しました！", null, null);
        FenvotroAnalytics.Instance.SendTracking("Main", "Shop", DataMgr.Instance.GetReviveCount()+" : "+_shopInfo.getId(), 1.0f);
	}

	private void GoldAdsCB( int result ){
		StartCoroutine("GoldAdsCBCoroutine", result);
	}

	private IEnumerator GoldAdsCBCoroutine( int result )
	{
		yield return new WaitForSeconds(0.5f);
		PopupMgr.Instance.HideNetworkPopup();
		// The gold ad reward is the entry's getCount; the popup shows it through
		// ConvertNumberToString.
		var getGold = _shopInfo.getCount();
		DataMgr.Instance.SetGold( getGold, true );
		DataMgr.Instance.SetAdsGoldDelay(1200);
		int time = (int)DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_6).GetValue();
		if (time > 0) {
			DataMgr.Instance.SetTimeBuffAtk((DataMgr.Instance.GetTimeBuffAtk()+time));
		}
        PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn,"お知らせ", "広告視聴報酬として\nコイン "+FenvotroUtils.ConvertNumberToString(getGold)+"個を獲得しました！", null, null );
        FenvotroAnalytics.Instance.SendTracking("Main", "Shop", DataMgr.Instance.GetReviveCount()+" : "+_shopInfo.getId(), 1.0f);
	}


	/// <summary>
	/// Callback for the offer-wall list opened by OnBuyFree1. Result 1 grants nothing; any other
	/// value adds point jewels.
	/// </summary>
	private void TnkAdsCB(int result, int point)
	{
		PopupMgr.Instance.HideNetworkPopup();
		// 一度ポップアップを閉じて読み込みに失敗した
		if(result == 1){
			return;
		}
		// ポイント獲得
		else{
			DataMgr.Instance.SetJewel(point);
			PopupMgr.Instance.ShowAlertPopup( PopupType.OneBtn, PopupIcon.Default, "お知らせ", "広告視聴報酬", "広告視聴報酬として肉 "+point+"個が報酬として支給されました。", null, null );
		}
	}


	public void OnBuyFree1()
	{
		FenvotroTnkAds.Instance.ShowPopupList("無料肉充電所", TnkAdsCB);
	}

	public void OnBuyFree2()
	{
	}

    /// <summary>
    /// 肉をショップで購入した際のボーナス報酬（スピードUP)
    /// </summary>
    private void SetJewelBonusItem(E_SHOP e_shop)
    {
        // Bonus speed time grows with the jewel tier, from 1800 for JEWEL1 to 86400 for JEWEL6,
        // and is added onto any remaining speed buff.
        if (e_shop.Equals(E_SHOP.JEWEL1))
            DataMgr.Instance.SetTimeBuffSpeed((DataMgr.Instance.GetTimeBuffSpeed() + 1800));
        else if (e_shop.Equals(E_SHOP.JEWEL2))
            DataMgr.Instance.SetTimeBuffSpeed((DataMgr.Instance.GetTimeBuffSpeed() + 3600));
        else if (e_shop.Equals(E_SHOP.JEWEL3))
            DataMgr.Instance.SetTimeBuffSpeed((DataMgr.Instance.GetTimeBuffSpeed() + 7200));
        else if (e_shop.Equals(E_SHOP.JEWEL4))
            DataMgr.Instance.SetTimeBuffSpeed((DataMgr.Instance.GetTimeBuffSpeed() + 21600));
        else if (e_shop.Equals(E_SHOP.JEWEL5))
            DataMgr.Instance.SetTimeBuffSpeed((DataMgr.Instance.GetTimeBuffSpeed() + 43200));
        else if (e_shop.Equals(E_SHOP.JEWEL6))
            DataMgr.Instance.SetTimeBuffSpeed((DataMgr.Instance.GetTimeBuffSpeed() + 86400));
    }

    /// <summary>
    /// 期間限定肉
    /// </summary>
    private void SetLimitJewel(E_SHOP e_shop)
    {
        // Each tier n writes 1 to slot n-1 and posts type n to the server; for example,
        // LIMIT_JEWEL3 sets slot 2 and sends type 3. Local state is set before the request.
        if (e_shop.Equals(E_SHOP.LIMIT_JEWEL1))
        {
            DataMgr.Instance.SetLimitJewel(0,1);
            MainUI.Instance.uiShop.RedrawSelectTable();
            SendBuyLimitJewel(1);
        }
        else if (e_shop.Equals(E_SHOP.LIMIT_JEWEL2))
        {
            DataMgr.Instance.SetLimitJewel(1, 1);
            MainUI.Instance.uiShop.RedrawSelectTable();
            SendBuyLimitJewel(2);
        }
        else if (e_shop.Equals(E_SHOP.LIMIT_JEWEL3))
        {
            DataMgr.Instance.SetLimitJewel(2, 1);
            MainUI.Instance.uiShop.RedrawSelectTable();
            SendBuyLimitJewel(3);
        }
        else if (e_shop.Equals(E_SHOP.LIMIT_JEWEL4))
        {
            DataMgr.Instance.SetLimitJewel(3, 1);
            MainUI.Instance.uiShop.RedrawSelectTable();
            SendBuyLimitJewel(4);
        }
        else if (e_shop.Equals(E_SHOP.LIMIT_JEWEL5))
        {
            DataMgr.Instance.SetLimitJewel(4, 1);
            MainUI.Instance.uiShop.RedrawSelectTable();
            SendBuyLimitJewel(5);
        }
        else if (e_shop.Equals(E_SHOP.LIMIT_JEWEL6))
        {
            DataMgr.Instance.SetLimitJewel(5, 1);
            MainUI.Instance.uiShop.RedrawSelectTable();
            SendBuyLimitJewel(6);
        }
        RedrawButton();
    }

    /// <summary>
    /// 期間限定肉のサーバー送信
    /// </summary>
    private void SendBuyLimitJewel(int limitID)
    {
        // SetBuyLimitJewel hides the network popup when the response arrives; a valid JSON
        // response is only logged.
        PopupMgr.Instance.ShowNetworkPopup();

        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/buymonthlygem");
        FenvotroHttp.Instance.SetData("type",limitID);
        FenvotroHttp.Instance.Send(SetBuyLimitJewel, true);
    }

    private void SetBuyLimitJewel(string text)
    {
        PopupMgr.Instance.HideNetworkPopup();
        if (FenvotroJson.Instance.IsJsonData(text) == true)
        {
             Debug.Log("LimitJewel Success!!");
        }
    }

    /// <summary>
    /// The daily offer's grant happens only after this request, once SetBuyDailyJewel reads the
    /// result and count from the response.
    /// </summary>
    private void SendBuyDailyJewel()
    {
        PopupMgr.Instance.ShowNetworkPopup();

        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/buydailygem");
        FenvotroHttp.Instance.Send(SetBuyDailyJewel, true);
    }
    private void SetBuyDailyJewel(string text)
    {
        PopupMgr.Instance.HideNetworkPopup();
        if (FenvotroJson.Instance.IsJsonData(text))
        {
            // _result 0 reports failure. _result 1 adds _count jewels, starts the 30-day counter
            // that RedrawDisplay shows as 29 remaining days, saves, and redraws. Other values, or
            // a non-JSON response, show nothing.
            if (FenvotroJson.Instance.getInt("_result").Equals(0))
            {
                PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", _shopInfo.getName(),
                    "アイテム購入に失敗しました。", null, null);
            }
            else if (FenvotroJson.Instance.getInt("_result").Equals(1))
            {
                PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", _shopInfo.getName(),
                    "アイテム購入に成功しました。", null, null);
                DataMgr.Instance.SetJewel(FenvotroJson.Instance.getLong("_count"));
                DataMgr.Instance.SetDailyJewel(30);
                GameMgr.Instance.SendSaveData();
                RedrawButton();
                RedrawDisplay();
            }

        }
    }
}
