/*
 * Announces a newly gained treasure and reports it. SetDisplay fills the labels and icon, sends a
 * tracking event, uploads a cloud save and updates achievements. The treasure-count achievements
 * use the total owned count, and one more achievement is unlocked according to the treasure's
 * class. Hiding the popup starts a tutorial step when exactly one treasure is owned.
 */
using UnityEngine;

public class TreasurePickPopup : MonoBehaviour
{
	public UILabel lbTitle;
	public UILabel lbContent1;
	public UILabel lbContent2;
	public UISprite spTreasureIocn;

	void Start ()
	{
	}
	
	void Update ()
	{
	}

	void OnEnable()
	{
		MainUI.Instance.SetPopup( gameObject );
		SoundMgr.Instance.PlayEFT("effect_10", 1 );
	}

	void OnDisable()
	{
		// 튜토리얼 실행
		if( 1 == DataMgr.Instance.GetTreasureExistCountAll() ) 
		{
			// Only a total of exactly one owned treasure leads to this tutorial step, and the
			// count is read at the moment the popup is hidden.
			MainUI.Instance.ShowTutorial( E_TUTORIAL.MAIN_3 );
		}
	}
	
	public void SetDisplay( TreasureInfo info )
	{
		lbTitle.text	= "宝物獲得";
		lbContent1.text	= info.GetName() + "を獲得しました。";
		lbContent2.text	= info.GetContent() + "\n[A6E446]" + info.GetContentClass();
		spTreasureIocn.spriteName 	= GameData.GetTreasureIconPath( info.GetClass(), (E_TREASURE)info.GetIdx() );

		FenvotroAnalytics.Instance.SendTracking ("Main", "Treasure", "Pick", 1);
		SendSaveData();
		
		// The same total is passed to each achievement along with its target of 5, 10 or 30.
		int treasureCount	= DataMgr.Instance.GetTreasureExistCountAll();
		FenvotroGameCenter.Instance.IncrementImmediateAchievement( "ACHIEVEMENT_ID_TREASURE_5", treasureCount, 5 );
		FenvotroGameCenter.Instance.IncrementImmediateAchievement( "ACHIEVEMENT_ID_TREASURE_10", treasureCount, 10 );
		FenvotroGameCenter.Instance.IncrementImmediateAchievement( "ACHIEVEMENT_ID_TREASURE_30", treasureCount, 30 );
		
		if ( GameMgr.PLAYER.WARRIOR == info.GetClass() )
			FenvotroGameCenter.Instance.UnlockAchievement("ACHIEVEMENT_ID_TREASURE_WARRIOR", 1, 1);
		else if ( GameMgr.PLAYER.ARCHER == info.GetClass() )
			FenvotroGameCenter.Instance.UnlockAchievement("ACHIEVEMENT_ID_TREASURE_ARCHER", 1, 1);
		else if ( GameMgr.PLAYER.MAGICIAN == info.GetClass() )
			FenvotroGameCenter.Instance.UnlockAchievement("ACHIEVEMENT_ID_TREASURE_MAGICIAN", 1, 1);
		else if ( GameMgr.PLAYER.PRIEST == info.GetClass() )
			FenvotroGameCenter.Instance.UnlockAchievement("ACHIEVEMENT_ID_TREASURE_PRIEST", 1, 1);
	}

	void SendSaveData()
	{
		// セーブデータの作成
		var jsonData = PrefsMgr.Instance.SaveCloudData();
		
		// The save data is built before these checks, so it is made even when nothing is sent. The
		// upload needs a signed-in player with a non-empty id.
		if ( !FenvotroGameCenter.Instance.IsSignedIn() )
			return;
		
		if ( FenvotroGameCenter.Instance.GetGameCenterId().Length == 0 )
			return;

		FenvotroHttp.Instance.SetHeader( FenvotroHttp.E_TYPE.POST, "https://save-server.example:5000/game/save" );
		// Posts the player id, the device email address, a save version of 1 and the save data
		// built above.
		FenvotroHttp.Instance.SetData("_userid", 	FenvotroGameCenter.Instance.GetGameCenterId() );
		FenvotroHttp.Instance.SetData("_email",		FenvotroNative.Instance.GetEmailAdress() );
		FenvotroHttp.Instance.SetData("_savever", 	"1");
		FenvotroHttp.Instance.SetData("_savedata",	jsonData);
		FenvotroHttp.Instance.Send( null,false );
	}
	
	public void OnClick_Close()
	{
		// Hiding the popup triggers OnDisable and its tutorial check.
		gameObject.SetActive( false );		
	}
}
