/*
 * Sells one treasure for points, either normally or fully for a jewel fee. SetDisplay stores the
 * treasure and shows its normal sale points and the fee. Each button opens a confirm popup whose
 * callback calls Sell with GetSellPoint(false) or GetSellPoint(true). Sell grants the points,
 * resets the treasure and closes the gap it leaves in its class's buy order. It then refreshes the
 * list, saves and plays the sale effect.
 */
using UnityEngine;

public class TreasureSellPopup : MonoBehaviour
{
	public UISprite spIcon;
	
	public UILabel lbTitle;
	public UILabel lbContent;
	public UILabel lbLevel;
	public UILabel lbGetPrice;
	public UILabel lbReinforceGem;
	
	TreasureInfo	_info;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	void OnEnable()
	{
		// Opening the popup also advances the tutorial.
		MainUI.Instance.NextTutorial();
		MainUI.Instance.SetPopup( gameObject );
	}

	public void SetDisplay( TreasureInfo info )
	{
		_info 				= info;
		lbTitle.text		= "宝物売却";
		lbContent.text		= "宝物、" + info.GetName() + "\nを売却しますか? ";
		lbLevel.text		= info.GetLevel().ToString();
		lbGetPrice.text		= FenvotroUtils.ConvertNumberToString( info.GetSellPoint( false ) );
		lbReinforceGem.text	= FenvotroUtils.ConvertNumberToString( _info.GetSellReinforceJewel() );
		
		spIcon.spriteName	= GameData.GetTreasureIconPath( info.GetClass(), (E_TREASURE)info.GetIdx() );
	}
	
	public void OnClick_Sell()
	{
		SoundMgr.Instance.PlayEFT("ButtonClick", 1 );
		
		PopupMgr.Instance.ShowMiniAlertPopup (PopupType.TwoBtn, "売却", "本当にノーマル売却しますか?", SellCallback, null);
	}
	
	public void OnClick_ReinforceSell()
	{
		SoundMgr.Instance.PlayEFT("ButtonClick", 1 );
		
		PopupMgr.Instance.ShowMiniAlertPopup (PopupType.TwoBtn, "売却", "本当に完全売却しますか?", ReinforceSellCallback, null);
	}

	void SellCallback()
	{
		FenvotroAnalytics.Instance.SendTracking( "Main", "Treasure", "Sell", 1 );
		Sell( _info.GetSellPoint(false) );
	}

	void ReinforceSellCallback()
	{
		// A full sale needs the fee in jewels; otherwise the jewel popup opens and nothing is
		// sold.
		if ( DataMgr.Instance.GetJewel() < _info.GetSellReinforceJewel() )
		{
			PopupMgr.Instance.ShowJewelPopup();
		}
		else
		{
			FenvotroAnalytics.Instance.SendTracking( "Main", "Treasure", "ReinforceSell", 1 );
			DataMgr.Instance.SetJewel( -_info.GetSellReinforceJewel() );
			Sell( _info.GetSellPoint(true) );
		}
	}

	void Sell( long point )
	{
		SoundMgr.Instance.PlayEFT( "effect_12", 1 );

		DataMgr.Instance.SetPoint( point );
		// The buy order is read before it is reset, since the loop below needs it.
		int buyOrder	= _info.GetBuyOrder();
		_info.SetLevel( 0 );
		_info.SetBuyPoint( 0 );
		_info.SetBuyOrder( 0 );
		
		// 같은 그룹의 구매 순서 조정
		for (int i=0; i<DataMgr.Instance.arrTreasure[ (int)_info.GetClass() ].Count; i++)
		{
			TreasureInfo info	= DataMgr.Instance.arrTreasure[ (int)_info.GetClass() ][ i ];
			// Later purchases move up by one. With orders 1, 2 and 3, selling order 2 leaves 1 and
			// 2, and the sold entry, now 0, is not moved.
			if ( buyOrder < info.GetBuyOrder() )
			{
				info.SetBuyOrder( info.GetBuyOrder() - 1 );
			}
		}
		
		// UI Refresh
		MainUI.Instance.uiTreasure.ChangeList( (int)_info.GetClass() );
		PrefsMgr.Instance.SaveTreasureData();
		gameObject.SetActive( false );
		
		MainUI.Instance.uiTreasure.sellEffect.StartEffect( _info );	

		// クエスト情報を初期化する
		DataMgr.Instance.SetInitQuestValue();
	}
}
