/*
 * Confirms and carries out a revive, which resets the player's progress and grants a crystal point
 * reward, with an optional paid stage skip. SetDisplay fills the labels from DataMgr and GameMgr.
 * Each revive button opens a two-button confirm popup. Its callback checks jewels and then calls
 * StartRevive with either the normal reward or twice that reward. OnClick_ReItem toggles
 * reItemCheck, which both callbacks and StartRevive read to charge for the skip and to pick the
 * starting stage. StartRevive clears reItemCheck at the end, so the next revive starts unchecked.
 */
using UnityEngine;
using DG.Tweening;

public class RevivePopup : MonoBehaviour
{
	public UISprite	spIcon;
	public UILabel	lbTitle;
	public UILabel	lbContent;
	public UILabel lbStage;
	public UILabel lbGetPoint;	// 獲得クリスタル
	public UILabel lbReinforceGem;
	
	public UILabel	lbReItemPrice;
	public UILabel	lbReItemText;
	public UILabel	lbReItemStage;
	public UIButton btnReItem;
	/// <summary>
	/// Set by OnClick_ReItem and read by both revive callbacks and by StartRevive; while it is
	/// false, a revive restarts at stage 1.
	/// </summary>
	private bool	reItemCheck;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}

	void OnEnable()
	{
		MainUI.Instance.SetPopup( gameObject );
	}
	
	public void SetDisplay()
	{
		lbContent.text	= "転生の際、装備、宝物、肉、クリスタルを除いたすべての情報は\n初期化されますが、クリスタルを獲得することができます。\nGooglePlayServiceにログインした場合はサーバーに自動保存されます。";
		lbStage.text	= GameMgr.Instance.GetStageData( DataMgr.Instance.GetStage() ).GetName();
		lbGetPoint.text = FenvotroUtils.ConvertNumberToString( DataMgr.Instance.GetRevivePoint() );
		// Fixed at 300, the same jewel cost that ReinforceReviveCallback checks and charges.
		lbReinforceGem.text = "300";
		lbReItemPrice.text 	= FenvotroUtils.ConvertNumberToString( GetReviveItemPrice() );
		lbReItemText.text	= string.Format("チェックの際、転生するステージの {0}%をスキップ", DataMgr.Instance.GetReviveItemPer() );
		// Uses the same formula as itemStage in StartRevive, so the label shows the stage the skip
		// starts on; for example, stage 250 with a skip percent of 40 gives (int)(2.5 * 40) = 100.
		lbReItemStage.text	= string.Format ("(ステージ {0}で開始)", (int)( DataMgr.Instance.GetStage() / 100f * DataMgr.Instance.GetReviveItemPer() ) );	
	}

	// 続行システムの設定
	public void OnClick_ReItem()
	{
		reItemCheck	= !reItemCheck;
		if (reItemCheck)
		{
			btnReItem.normalSprite = "btn_check_on";
			PopupMgr.Instance.ShowToastPopup("この機能は肉を消費するので転生時に必ずご確認ください。", -125);
		}
		else
		{
			btnReItem.normalSprite = "btn_check_off";
		}
	}

	public void OnClick_Revive()
	{
		SoundMgr.Instance.PlayEFT("ButtonClick", 1);

		PopupMgr.Instance.ShowMiniAlertPopup (PopupType.TwoBtn, "転生", "本当に一般転生しますか?", ReviveCallback, null);
	}

	void ReviveCallback()
	{
		// Jewels are needed here only for the skip, so a normal revive without reItemCheck costs
		// nothing. The price is computed again at confirm time, so it follows the current stage.
		if ( reItemCheck && DataMgr.Instance.GetJewel() < GetReviveItemPrice() )
		{
			PopupMgr.Instance.ShowJewelPopup();
		}
		else
		{
			Repro.Track("Revive");
			FenvotroAnalytics.Instance.SendTracking( "Main", "Treasure", DataMgr.Instance.GetReviveCount() + " : Revive", 1 );
			StartRevive( DataMgr.Instance.GetRevivePoint() );
		}
	}
	
	public void OnClick_ReinforceRevive()
	{
		SoundMgr.Instance.PlayEFT("ButtonClick", 1);
		
		PopupMgr.Instance.ShowMiniAlertPopup (PopupType.TwoBtn, "転生", "本当に強化転生しますか?", ReinforceReviveCallback, null);
	}
	
	void ReinforceReviveCallback()
	{
		// The 300-jewel check runs first, then the check that also covers the skip price. Either
		// shortfall opens the jewel popup and changes nothing.
		if ( DataMgr.Instance.GetJewel() < 300 )
		{
			PopupMgr.Instance.ShowJewelPopup();
		}
		else if ( reItemCheck && DataMgr.Instance.GetJewel() < (300+GetReviveItemPrice()) )
		{
			PopupMgr.Instance.ShowJewelPopup();
		}
		else
		{
			Repro.Track("ReinforceRevive");
			FenvotroAnalytics.Instance.SendTracking( "Main", "Treasure", DataMgr.Instance.GetReviveCount() + " : ReinforceRevive", 1 );
			MainUI.Instance.SetConnectCheck();
			// The 300 jewels are charged here, passed as a negative amount. The skip price, if
			// checked, is charged inside StartRevive, so the total charged matches the second
			// check above.
			DataMgr.Instance.SetJewel( -300 );
			StartRevive( DataMgr.Instance.GetRevivePoint() * 2 );
		}
	}

	void StartRevive( long point )
	{
		SoundMgr.Instance.PlayEFT( "effect_11", 1 );

		// 次のクリア報酬を設定しステージを0に設定する
		DataMgr.Instance.SetPoint( point );
		DataMgr.Instance.InitGold();

		// 戦士
		for (int i=0; i<4; i++)
		{
			// Each of the four players goes back to level 1 with no experience and all three
			// skills at level 1.
			DataMgr.Instance.GetPlayer( i ).SetExp( 0 );
			DataMgr.Instance.GetPlayer( i ).SetLevel( 1 );
			DataMgr.Instance.GetPlayer( i ).GetSkill1().setLevel( 1 );
			DataMgr.Instance.GetPlayer( i ).GetSkill2().setLevel( 1 );
			DataMgr.Instance.GetPlayer( i ).GetSkill3().setLevel( 1 );
		}

		// アイテムシステム判定
		int itemStage	= 1;
		long clearPoint	= 0;
		long clearCash	= 0;
		long clearGold	= 0;
		if ( reItemCheck )
		{
			// The price and itemStage both read the stage before SetStage below changes it, so
			// these lines must stay ahead of that call.
			DataMgr.Instance.SetJewel( -GetReviveItemPrice() );
			itemStage 	= (int)( DataMgr.Instance.GetStage() / 100f * DataMgr.Instance.GetReviveItemPer() );
			DataMgr.Instance.InitPet3StageData( false );
			// Adds up the clear rewards of every stage below itemStage as if those stages had been
			// cleared; for example, itemStage 100 adds stages 1 to 99. With itemStage 1 or less,
			// nothing is added.
			for (int i=1; i<itemStage; i++)
			{
				clearPoint 	+= (long)GameMgr.Instance.GetStageData( i ).GetClearRebirth();
				clearCash	+= (long)GameMgr.Instance.GetStageData( i ).GetClearCash();
				clearGold	+= (long)GameMgr.Instance.GetStageData( i ).GetClearGold();
				
				// From stage 101 onward, the third pet adds two more point bonuses for each
				// skipped stage.
				if ( 100 < i)
				{
					clearPoint	+= GameMgr.Instance.pet[2].GetReviveItemPet3_Skill1( i );
					clearPoint	+= GameMgr.Instance.pet[2].GetReviveItemPet3_Skill3( i );
				}
			}
			DataMgr.Instance.SetJewel( clearCash );
			DataMgr.Instance.SetPoint( clearPoint );
			DataMgr.Instance.SetGold( clearGold );

			// A reward label is shown only for amounts above zero.
			if (0 < clearCash) EffectMgr.Instance.SetClearLabel( clearCash, (int)E_GOODS.JEWEL );
			if (0 < clearPoint) EffectMgr.Instance.SetClearLabel( clearPoint, (int)E_GOODS.POINT );
			if (0 < clearGold) EffectMgr.Instance.SetClearLabel( clearGold, (int)E_GOODS.GOLD );
		}
		PrefsMgr.Instance.SavePet3StageData();
		Debug.Log("現在のステージ = " + DataMgr.Instance.GetStage() + "  アイテムステージ = " + itemStage + "  クリスタル = " + clearPoint + "  肉 = " + clearCash + "  コイン = " + clearGold);

		// ゲーム情報をセーブ
		PrefsMgr.Instance.SaveGameData();
		PrefsMgr.Instance.SavePlayerData();

		DataMgr.Instance.SetReviveCount( DataMgr.Instance.GetReviveCount() + 1 );
		// The new stage is 1 without the skip, or itemStage with it.
		DataMgr.Instance.SetStage( itemStage );
		gameObject.SetActive( false );
		MainUI.Instance.OnClick_Back();
		MainUI.Instance.ShowReviveEffect();
		GameMgr.Instance.SetMaxChapterClear( 0 );
		GameMgr.Instance.InitPlayGame();

		// 게임센터 데이터 전송
		FenvotroGameCenter.Instance.UpdateLeaderBoardScore ("LEADERBOARD_ID_REVIVE", DataMgr.Instance.GetReviveCount() );
		// クエスト情報
		DataMgr.Instance.SetQuestValueAdd( E_QUEST_TYPE.REVIVE, 1 );
		DataMgr.Instance.SetQuestValueAdd( E_QUEST_TYPE.GET_POINT, point );

		// Each achievement call gets the new revive total along with its target count, from 1 up
		// to 500.
		int cnt	= DataMgr.Instance.GetReviveCount();
		FenvotroGameCenter.Instance.UnlockAchievement( "ACHIEVEMENT_ID_REVIVE_1", cnt, 1 );	
		FenvotroGameCenter.Instance.IncrementImmediateAchievement( "ACHIEVEMENT_ID_REVIVE_5", cnt, 5 );
		FenvotroGameCenter.Instance.IncrementImmediateAchievement( "ACHIEVEMENT_ID_REVIVE_10", cnt, 10 );
		FenvotroGameCenter.Instance.IncrementImmediateAchievement( "ACHIEVEMENT_ID_REVIVE_50", cnt, 50 );
		FenvotroGameCenter.Instance.IncrementImmediateAchievement( "ACHIEVEMENT_ID_REVIVE_100", cnt, 100 );
		FenvotroGameCenter.Instance.IncrementImmediateAchievement( "ACHIEVEMENT_ID_REVIVE_500", cnt, 500 );

		// Cleared so that the next revive starts without the skip and the checkbox sprite matches.
		reItemCheck = false;
		btnReItem.normalSprite = "btn_check_off";
	}
	
	/// <summary>
	/// Charges twice the summed clear cash of stages 1 to itemStage - 1, using the same itemStage
	/// formula as StartRevive. For example, if those stages give 10 cash each and itemStage is 4,
	/// the price is 3 * 10 * 2 = 60.
	/// </summary>
	int GetReviveItemPrice()
	{
		long price	= 0;
		int max 	= (int)( DataMgr.Instance.GetStage() / 100f * DataMgr.Instance.GetReviveItemPer() );
		for (int i=1; i<max; i++)
		{
			price 	+= (long)GameMgr.Instance.GetStageData( i ).GetClearCash();
		}
		return (int)price * 2;
	}
}
