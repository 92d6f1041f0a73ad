/*
 * Shows one revive treasure row, charges jewels to raise its level, and keeps the upgrade button
 * in step with the jewel balance. SetDisplay stores the ReviveTreasureInfo and draws it, and
 * Update redraws the button once a second. OnClick_Upgrade asks for confirmation, then
 * UpgradeCallback pays, raises the level, saves and refreshes the treasure UI.
 */
using UnityEngine;

public class ReviveTreasureBox : MonoBehaviour
{
	public UIButton btnIcon;
	public UISprite spIcon;
	public UILabel lbName;
	public UILabel lbInfo;
	public UILabel lbUpgradeValue;
	public UILabel lbUpgradePrice;
	public UIButton btnUpgrade;
	public GameObject objMax;
	
	public UIDragScrollView dragScrollView1;
	public UIDragScrollView dragScrollView3;

	/// <summary>
	/// Set by SetDisplay; the redraw methods read it, so SetDisplay must run before them.
	/// </summary>
	ReviveTreasureInfo _info;
	/// <summary>
	/// Seconds since the last button redraw, reset to zero once it reaches one.
	/// </summary>
	float _fTime;

	void Start ()
	{
	}
	
	void Update ()
	{
		// 1초	 마다
		_fTime += Time.deltaTime;
		if( _fTime >= 1f ) 
		{
			_fTime = 0;
			RedrawButton();
		}
	}	
	
	public void SetScrollView( UIScrollView view )
	{
		dragScrollView1.scrollView = view;
		dragScrollView3.scrollView = view;
	}
	
	public void SetDisplay( ReviveTreasureInfo info )
	{
		_info = info;

		// icon
		spIcon.spriteName	= GameData.GetReviveTreasureIconPath( info.GetId() );

		RedrawDisplay();
	}

	public void RedrawDisplay()
	{
		lbName.text	= "[F8E4AC]" + _info.GetName() + " [F5DA38]Lv." + _info.GetLevel();
		lbInfo.text	= _info.GetContent();
		lbUpgradePrice.text	= FenvotroUtils.ConvertNumberToString( _info.GetPrice() );
		lbUpgradeValue.text = "+" + FenvotroUtils.ConvertNumberToString( (long)_info.GetUpgradeValue() ) + "%";

		RedrawButton();
	}

	/// <summary>
	/// At max level the max marker shows and the button is off; otherwise the button is on only
	/// when the price does not exceed the current jewels.
	/// </summary>
	void RedrawButton()
	{
		// 最大レベル
		if( _info.IsMaxLevel() ) 
		{
			objMax.gameObject.SetActive( true );
			btnUpgrade.enabled = false;
		}
		else 
		{			
			objMax.gameObject.SetActive( false );

			// 購入不可能
			if( _info.GetPrice() > DataMgr.Instance.GetJewel() ) 
			{
				btnUpgrade.enabled = false;
				btnUpgrade.normalSprite = "btn_strengthen";
			}
			else
			{
				btnUpgrade.enabled = true;
				btnUpgrade.normalSprite = "btn_purchase";
			}
		}
	}
	
	public void OnClick_Upgrade()
	{
		SoundMgr.Instance.PlayEFT("ButtonClick", 1 );

		// 최고 레벨.
		if( _info.IsMaxLevel() ) return;

		// 購入
		PopupMgr.Instance.ShowMiniAlertPopup (PopupType.TwoBtn, _info.GetName(), "購入しますか?", UpgradeCallback, null);
	}

	void UpgradeCallback()
	{
		// Jewels are checked again here because the balance can change while the confirm popup is
		// open.
		long price	= _info.GetPrice();
		if( DataMgr.Instance.GetJewel() < price ) 
		{
			PopupMgr.Instance.ShowJewelPopup();
		}
		else
		{
			// The price is paid as a negative jewel amount, then the level rises by one and the
			// row redraws before the data is saved.
			DataMgr.Instance.SetJewel( -price );
			_info.SetLevel( _info.GetLevel() + 1 );
			RedrawDisplay();

			// 저장...
			PrefsMgr.Instance.SaveReviveTreasureData();
			
			// effect
			MainUI.Instance.uiTreasure.StartEffect( 4, new Vector3( this.transform.localPosition.x + btnIcon.transform.localPosition.x, this.transform.localPosition.y + btnIcon.transform.localPosition.y, 0 ) );
			// The first two treasure ids redraw the treasure button labels and the third redraws
			// the table view; any other id refreshes nothing more.
			if( E_REVIVE_TREASURE.IDX_1 == _info.GetId() )
			{
				MainUI.Instance.uiTreasure.RedrawButtonLabel();
			}
			else if( E_REVIVE_TREASURE.IDX_2 == _info.GetId() )
			{
				MainUI.Instance.uiTreasure.RedrawButtonLabel();
			}
			else if( E_REVIVE_TREASURE.IDX_3 == _info.GetId() )
			{
				MainUI.Instance.uiTreasure.RedrawTableView();
			}

			FenvotroAnalytics.Instance.SendTracking( "Main", "Treasure", "ReviveFunction_" + _info.GetIdx(), 1 );
		}
	}
}
