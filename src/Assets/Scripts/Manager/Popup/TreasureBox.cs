/*
 * Shows one treasure row and levels it up with points, repeating the upgrade while the button is
 * held. OnTouchBegan and OnTouchEnded set _bTouched, and each frame Update runs UpgradeUpdate.
 * That method upgrades without saving while the button is held, then does a final saving upgrade
 * on release. Update also redraws the button once a second so it follows the point balance, and
 * the sell button hands the treasure to the treasure UI's sell popup.
 */
using UnityEngine;

public class TreasureBox : MonoBehaviour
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

	TreasureInfo _info;
	float _fTime;
	/// <summary>
	/// True while the upgrade button is held; cleared on release, and by Upgrade when the treasure
	/// is at max level or unaffordable.
	/// </summary>
	bool _bTouched;
	/// <summary>
	/// Records that a hold happened, so the first frame after release does the final saving
	/// upgrade.
	/// </summary>
	bool _bUpgrade;
	float _fUpgradeTime;
	/// <summary>
	/// Interval between repeated upgrades while held; it shrinks by 0.05 after each upgrade and
	/// goes back to 0.3 on release.
	/// </summary>
	float _fUpgradeTimeMax	= 0.3f;
	
	void Start ()
	{
	}

	void OnEnable() 
	{
		// RedrawDisplay returns early when no treasure has been set, so enabling the row before
		// SetDisplay draws nothing.
		RedrawDisplay();
		_bTouched	= false;
	}

	void Update ()
	{
		_fTime += Time.deltaTime;
		if( _fTime >= 1f ) 
		{
			_fTime = 0;
			RedrawButton();
		}

		UpgradeUpdate();
	}
	
	void UpgradeUpdate()
	{
		if ( _bTouched )
		{
			_bUpgrade		= true;
			_fUpgradeTime 	+= Time.deltaTime;
			// Repeats speed up: upgrades fire after 0.3, 0.25, 0.2, 0.15, 0.1 and 0.05 seconds,
			// after which the interval is about zero and an upgrade fires every frame.
			if (_fUpgradeTimeMax <= _fUpgradeTime)
			{
				_fUpgradeTime		= 0;
				_fUpgradeTimeMax	-= 0.05f;
				
				Upgrade( false );
			}
		}
		else if ( _bUpgrade )
		{
			_bUpgrade		= false;
			_fUpgradeTime 	= 0;
			_fUpgradeTimeMax = 0.3f;
			// Release adds one more upgrade that also saves and tracks, so a tap shorter than 0.3
			// seconds upgrades exactly once. If the hold was stopped by max level or a lack of
			// points, this call only saves.
			Upgrade( true );
		}
	}

	public void SetScrollView( UIScrollView view )
	{
		dragScrollView1.scrollView = view;
		dragScrollView3.scrollView = view;
	}
	
	public void SetDisplay( TreasureInfo info )
	{
		_info = info;

		// icon
		spIcon.spriteName	= GameData.GetTreasureIconPath( info.GetClass(), (E_TREASURE)info.GetIdx() );

		RedrawDisplay();
	}

	public void RedrawDisplay()
	{
		if (_info == null) return;

		lbName.text	= "[F8E4AC]" + _info.GetName() + " [F5DA38]Lv." + _info.GetLevel();
		lbInfo.text	= _info.GetContent();
		lbUpgradePrice.text	= FenvotroUtils.ConvertNumberToString( _info.GetPrice() );
		lbUpgradeValue.text = "+" + FenvotroUtils.ConvertNumberToString( _info.GetUpgradeValue() ) + "%";

		RedrawButton();
	}

	void RedrawButton()
	{
		// 最大レベル
		if( _info.isMaxLevel() ) 
		{
			objMax.gameObject.SetActive( true );
			btnUpgrade.GetComponent<BoxCollider>().enabled = false;
		}
		else 
		{
			objMax.gameObject.SetActive( false );
			
			// 購入不可能
			if( _info.GetPrice() > DataMgr.Instance.GetPoint() ) 
			{
				// The collider is turned off while the price exceeds the current points, so the
				// button cannot be pressed.
				btnUpgrade.GetComponent<BoxCollider>().enabled = false;
				btnUpgrade.normalSprite = "btn_t_strengthen";
			}
			else
			{
				btnUpgrade.GetComponent<BoxCollider>().enabled = true;
				btnUpgrade.normalSprite = "btn_t_purchase";
			}
		}
	}
	
	public void OnClick_Sell()
	{
		SoundMgr.Instance.PlayEFT("ButtonClick", 1 );

		MainUI.Instance.uiTreasure.ShowSellPopup( _info );
	}
	
	public void OnTouchBegan()
	{
		_bTouched = true;
	}
	
	public void OnTouchEnded()
	{
		_bTouched = false;
		SoundMgr.Instance.PlayEFT("ButtonClick", 1 );
	}

	void Upgrade( bool save )
	{
		// 최고 레벨.
		if( _info.isMaxLevel() ) 
		{
			_bTouched = false;
		}
		else
		{
			long price = _info.GetPrice();
			if( price > DataMgr.Instance.GetPoint() ) 
			{
				_bTouched = false;
			}
			else
			{
				_info.SetLevel( _info.GetLevel() + 1 );
				// The points spent are added to the treasure's buy point total before they are
				// taken from the balance.
				_info.SetBuyPoint( _info.GetBuyPoint() + price );
				DataMgr.Instance.SetPoint( -price );
				RedrawDisplay();

				// effect
				MainUI.Instance.uiTreasure.StartEffect( (int)_info.GetClass(), new Vector3( this.transform.localPosition.x + btnIcon.transform.localPosition.x, this.transform.localPosition.y + btnIcon.transform.localPosition.y, 0 ) );
			}
		}

		// 저장...
		if (save == true) 
		{
			PrefsMgr.Instance.SaveTreasureData();
			FenvotroAnalytics.Instance.SendTracking( "Main", "Treasure", "Upgrade", 1 );
		}
	}
}
