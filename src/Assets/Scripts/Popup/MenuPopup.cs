/*
 * Drives the menu popup. It mirrors the music, effect and push settings into button sprites, and
 * each time it is enabled it fills the top labels with the sign-in ID, the game version and the
 * nickname. Each button click goes to a sound toggle, a sub-popup, a game-center view, an external
 * page or cloud save/load. Save and load first show a two-button confirmation. Its confirm
 * callback (SendSaveData or SendLoadData) sends a request through the shared FenvotroHttp
 * instance, and that instance hands the reply text to RecvSaveData or RecvLoadData. Guests are
 * identified by device UDID and other players by their game-center ID. A player who is not signed
 * in gets a re-login attempt and a notice instead of a request.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MenuPopup : MonoBehaviour
{
    public UIButton btnSound;

    public UIButton btnEffect;

    public UILabel lbGameCenterID;

    public UILabel lbGameVersion;

    public UILabel lbGameNickName;

    public UIButton btnPush;

    /// <summary>
    /// Twelve button objects animated by ViewAnimation, which indexes 0 through 11, so every slot
    /// must be filled.
    /// </summary>
    public GameObject[] objButton = new GameObject [ 12 ];

    public CouponPopup couponPopup;

    public HelpPopup helpPopup;

    public StoryPopup storyPopup;

    public AttendPopup attendPopup;

    public HelpPopup capturePopup;

	/// <summary>
	/// Sets the initial sprites from the stored settings. After that, each click handler updates
	/// its sprite and its setting together, so the two stay in step.
	/// </summary>
	void Awake ()
	{
		if ( SoundMgr.Instance.BGM == 1 ) {
			btnSound.normalSprite = "btn_s_bgm_on";
		} else {
			btnSound.normalSprite = "btn_s_bgm_off";
		}

		if ( SoundMgr.Instance.EFT == 1 ) {
			btnEffect.normalSprite = "btn_s_sound_on";
		} else {
			btnEffect.normalSprite = "btn_s_sound_off";
		}

		// A missing key reads as 0, which shows the "on" sprite; a stored 1 shows the "off"
		// sprite. OnClick_Push flips between these two values.
		if ( PlayerPrefs.GetInt ( "PushMsg", 0 ) == 0 ) {
			btnPush.normalSprite = "btn_s_push_on";
		} else {
			btnPush.normalSprite = "btn_s_push_off";
		}
	}

	/// <summary>
	/// Runs on every activation, so the labels are refreshed each time the popup opens, not only
	/// the first time.
	/// </summary>
	void OnEnable ()
	{
		SetTopInfo ();
		MainUI.Instance.SetPopup ( gameObject );
	}

	void SetTopInfo ()
	{
		if ( FenvotroGameCenter.Instance.IsSignedIn () ) {
			lbGameCenterID.text = "ID : " + FenvotroGameCenter.Instance.GetGameCenterId ();
		} else {
			lbGameCenterID.text = "ログインしていません。";
		}
		
		lbGameVersion.text = "ver " + FenvotroNative.Instance.GetGameVersion ();
		
		lbGameNickName.text = DataMgr.Instance.GetNickName ();
	}

	/// <summary>
	/// Scales the twelve buttons to 1 one after another: each tween lasts 0.25 s and starts 0.05 s
	/// after the previous one. The last tween therefore starts at 0.55 s and ends at 0.80 s.
	/// </summary>
	IEnumerator ViewAnimation ()
	{
		float aniTime = 0.25f;
		float delayTime = 0.05f;
		
		for ( int i=0; i<12; i++ ) {
			objButton [ i ].transform.DOScale ( 1, aniTime );
			yield return new WaitForSeconds ( delayTime );
		}
	}

	public void OnClick_Save ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
		
		// SendSaveData runs only if the confirm button is pressed. The other button has a null
		// callback and does nothing more.
		PopupMgr.Instance.ShowMiniAlertPopup ( PopupType.TwoBtn, "データセーブ", "＜ネット接続必須＞\nデータを保存します。\n既存のデータは上書きされます。\n機種変更の際などにご利用下さい。", SendSaveData, null );
	}

	public void OnClick_Load ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
		
		PopupMgr.Instance.ShowMiniAlertPopup ( PopupType.TwoBtn, "データロード", "＜ネット接続必須＞\nデータを読み込みます。\n前回セーブされたデータに\n上書きされますので\nご注意ください。", SendLoadData, null );
	}

	public void OnClick_Sound ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
    
		// Music is toggled in three places at once: the sprite, the stored BGM flag and actual
		// playback (pause or resume).
		if ( SoundMgr.Instance.BGM == 1 ) {
			btnSound.normalSprite = "btn_s_bgm_off";
			SoundMgr.Instance.BGM = 0;
            SoundMgr.Instance.PauseBGM();
		} else {
			btnSound.normalSprite = "btn_s_bgm_on";
			SoundMgr.Instance.BGM = 1;
            SoundMgr.Instance.ResumeBGM();
		}
	}

	public void OnClick_Effect ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
		
		// Unlike the music toggle, this changes only the flag and the sprite and touches no
		// playback.
		if ( SoundMgr.Instance.EFT == 1 ) {
			btnEffect.normalSprite = "btn_s_sound_off";
			SoundMgr.Instance.EFT = 0;
		} else {
			btnEffect.normalSprite = "btn_s_sound_on";
			SoundMgr.Instance.EFT = 1;
		}
	}

	public void OnClick_Coupon ()
	{
        SoundMgr.Instance.PlayEFT("ButtonClick", 1, false);
        couponPopup.gameObject.SetActive(true);
	}

	public void OnClick_Rank ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
		
		// A player who is not signed in gets a re-login attempt instead of the leaderboard.
		if ( !FenvotroGameCenter.Instance.IsSignedIn () ) {
			FenvotroGameCenter.Instance.ReLoginGameCenter ();
		} else {
			FenvotroGameCenter.Instance.ShowLeaderBoardAll ();
		}
	}

	public void OnClick_Achive ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
		
		if ( !FenvotroGameCenter.Instance.IsSignedIn () ) {
			FenvotroGameCenter.Instance.ReLoginGameCenter ();
		} else {
			FenvotroGameCenter.Instance.ShowAchievements ();
		}
	}

	public void OnClick_Recommend ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
		
        Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
	}

	public void OnClick_Facebook ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
		
		FenvotroShareSNS.Instance.OpenFacebookPage ( "YOUR_FACEBOOK_PAGE_ID" );
	}

	public void OnClick_Comic ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );

		storyPopup.gameObject.SetActive ( true );
	}

	public void OnClick_Lobi ()
	{
		FenvotroLobi.officialCommunityHandler ();
	}

	public void OnClick_Burn ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
		
		// The stored value is read after the toggle, so MenuBurn records the new visibility: 1
		// when spBurn is now shown, 0 when hidden.
		MainUI.Instance.spBurn.SetActive ( !MainUI.Instance.spBurn.activeSelf );

		if ( MainUI.Instance.spBurn.activeSelf ) {
			PlayerPrefs.SetInt ( "MenuBurn", 1 );
		} else {
			PlayerPrefs.SetInt ( "MenuBurn", 0 );
		}
	}

	public void OnClick_Tuto ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
        helpPopup.gameObject.SetActive(true);
	}

	public void OnClick_Capture ()
	{
        SoundMgr.Instance.PlayEFT("ButtonClick", 1, false);
        capturePopup.gameObject.SetActive(true);
	}
	
	public void OnClick_Error ()
	{
		SoundMgr.Instance.PlayEFT ( "ButtonClick", 1, false );
		
		// Builds a form address whose query entries carry the player's email, game-center ID,
		// device model and game version, then opens it externally.
		string urlString = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/viewform";
		urlString += "?entry.920174791=" + FenvotroNative.Instance.GetEmailAdress ();
		urlString += "&entry.1492270223=" + FenvotroGameCenter.Instance.GetGameCenterId ();
		urlString += "&entry.415221212=" + SystemInfo.deviceModel;
		urlString += "&entry.655451060=" + FenvotroNative.Instance.GetGameVersion ();
		
		Application.OpenURL ( urlString );
	}

	public void OnClick_Cafe ()
	{
		Application.OpenURL ( "https://www.youtube.com/watch?v=YOUR_VIDEO_ID" );
	}

	public void OnClick_Notice ()
	{
		MainUI.Instance.objNoticePopup.ShowNoticePopup ( true );
	}
    
    public void OnClick_Attend()
    {
        attendPopup.ShowMenuDailyPopup();
    }

	public void OnClick_Push ()
	{
		if ( PlayerPrefs.GetInt ( "PushMsg", 0 ) == 0 ) {
			PlayerPrefs.SetInt ( "PushMsg", 1 );
			btnPush.normalSprite = "btn_s_push_off";
		} else {
			PlayerPrefs.SetInt ( "PushMsg", 0 );
			btnPush.normalSprite = "btn_s_push_on";
		}
	}

	/// <summary>
	/// Serialises the local data first, then picks the user ID: device UDID for guests, game-center
	/// ID for everyone else. A non-guest who is not signed in, or whose game-center ID is empty,
	/// gets a re-login attempt and an alert, and no request is sent.
	/// </summary>
	void SendSaveData ()
	{
		string saveData = PrefsMgr.Instance.SaveCloudData ();
		
		if ( DataMgr.Instance.IsGuest () ) {
			// The network popup opened here is closed in RecvSaveData when the reply arrives.
			PopupMgr.Instance.ShowNetworkPopup ();
			FenvotroHttp.Instance.SetHeader ( FenvotroHttp.E_TYPE.POST, "https://game-server.example:5000/game/save" );
			FenvotroHttp.Instance.SetData ( "_userid", FenvotroNative.Instance.GetDeviceUdid () );
			FenvotroHttp.Instance.SetData ( "_email", FenvotroNative.Instance.GetEmailAdress () );
			FenvotroHttp.Instance.SetData ( "_savever", "1" );
			FenvotroHttp.Instance.SetData ( "_savedata", saveData );
			FenvotroHttp.Instance.Send ( RecvSaveData, true );
		} else {
			if ( !FenvotroGameCenter.Instance.IsSignedIn () ) {
				FenvotroGameCenter.Instance.ReLoginGameCenter ();
				PopupMgr.Instance.ShowAlertPopup ( PopupType.OneBtn, PopupIcon.Default, "お知らせ", "お知らせ", "ログインが必要です。 ログイン後にご利用ください。", null, null );
			} else if ( FenvotroGameCenter.Instance.GetGameCenterId ().Length == 0 ) {
				FenvotroGameCenter.Instance.ReLoginGameCenter ();
				PopupMgr.Instance.ShowAlertPopup ( PopupType.OneBtn, PopupIcon.Default, "お知らせ", "お知らせ", "ログインが必要です。 ログイン後にご利用ください。", null, null );
			} else {	
				PopupMgr.Instance.ShowNetworkPopup ();
				FenvotroHttp.Instance.SetHeader ( FenvotroHttp.E_TYPE.POST, "https://game-server.example:5000/game/save" );
				FenvotroHttp.Instance.SetData ( "_userid", FenvotroGameCenter.Instance.GetGameCenterId () );
				FenvotroHttp.Instance.SetData ( "_email", FenvotroNative.Instance.GetEmailAdress () );
				FenvotroHttp.Instance.SetData ( "_savever", "1" );
				FenvotroHttp.Instance.SetData ( "_savedata", saveData );
				FenvotroHttp.Instance.Send ( RecvSaveData, true );
			}
		}		
	}

	void SendLoadData ()
	{
		// Sends a GET request with the user ID and email added as two path segments after the load
		// endpoint. The ID follows the same guest and sign-in rules as SendSaveData.
		if ( DataMgr.Instance.IsGuest () ) {
			string url = "https://game-server.example:5000/game/v4/load";
			url += "/" + FenvotroNative.Instance.GetDeviceUdid ();
			url += "/" + FenvotroNative.Instance.GetEmailAdress ();
			
			PopupMgr.Instance.ShowNetworkPopup ();
			FenvotroHttp.Instance.SetHeader ( FenvotroHttp.E_TYPE.GET, url );
			FenvotroHttp.Instance.Send ( RecvLoadData, true );
		} else {
			if ( !FenvotroGameCenter.Instance.IsSignedIn () ) {
				FenvotroGameCenter.Instance.ReLoginGameCenter ();
				PopupMgr.Instance.ShowAlertPopup ( PopupType.OneBtn, PopupIcon.Default, "お知らせ", "お知らせ", "ログインが必要です。 ログイン後にご利用ください。", null, null );
			} else if ( FenvotroGameCenter.Instance.GetGameCenterId ().Length == 0 ) {
				FenvotroGameCenter.Instance.ReLoginGameCenter ();
				PopupMgr.Instance.ShowAlertPopup ( PopupType.OneBtn, PopupIcon.Default, "お知らせ", "お知らせ", "ログインが必要です。 ログイン後にご利用ください。", null, null );
			} else {
				string url = "https://game-server.example:5000/game/v4/load";
				url += "/" + FenvotroGameCenter.Instance.GetGameCenterId ();
				url += "/" + FenvotroNative.Instance.GetEmailAdress ();
				
				PopupMgr.Instance.ShowNetworkPopup ();
				FenvotroHttp.Instance.SetHeader ( FenvotroHttp.E_TYPE.GET, url );
				FenvotroHttp.Instance.Send ( RecvLoadData, true );
			}
		}
	}
	
	/// <summary>
	/// Always hides the network popup first. A reply that IsJsonData rejects produces no further
	/// message. Otherwise _success picks between the saved alert and the failure alert.
	/// </summary>
	void RecvSaveData ( string data )
	{
		PopupMgr.Instance.HideNetworkPopup ();
		
		if ( FenvotroJson.Instance.IsJsonData ( data ) ) {
			int savever = FenvotroJson.Instance.getInt ( "_savever" );
			bool success = FenvotroJson.Instance.getBool ( "_success" );
			
			if ( success ) {
				PopupMgr.Instance.ShowAlertPopup ( PopupType.OneBtn, PopupIcon.Default, "データ保存", "データが保存されました。", "データが保存されました。", null, null );
			} else {
				PopupMgr.Instance.ShowAlertPopup ( PopupType.OneBtn, PopupIcon.Default, "データ保存", "データの保存に失敗しました。 もう一度お試しください。", "データの保存に失敗しました。 もう一度お試しください。", null, null );
			}
		}
	}
	
	/// <summary>
	/// If the reply reports success, _savedata is passed to PrefsMgr.LoadCloudData and the scene at
	/// build index 1 is then loaded. Any other JSON reply shows the "no saved data" alert.
	/// </summary>
	void RecvLoadData ( string data )
	{
		PopupMgr.Instance.HideNetworkPopup ();
		
		if ( FenvotroJson.Instance.IsJsonData ( data ) ) {
			bool success = FenvotroJson.Instance.getBool ( "_success" );
			
			if ( success ) {
				int savever = FenvotroJson.Instance.getInt ( "_savever" );
				string savedata = FenvotroJson.Instance.getStr ( "_savedata" );
				
				PrefsMgr.Instance.LoadCloudData ( savedata );
				Application.LoadLevel ( 1 );
			} else {
				PopupMgr.Instance.ShowAlertPopup ( PopupType.OneBtn, PopupIcon.Default, "データの読込", "データの読み込みに失敗しました。", "保存されたデータがありません。 データ保存をした後にご利用ください。", null, null );
			}
		}
	}
    
    /// <summary>
    /// Compares the button name exactly against three fixed names, and each opens its own store
    /// page. Any other name does nothing.
    /// </summary>
    public void On_Click_Store(string name)
    {
        if(name.Equals("Button-A"))
            Application.OpenURL("market://details?id=com.example.gameone");
        else if(name.Equals("Button-B"))
            Application.OpenURL("market://details?id=com.example.gametwo");
        else if(name.Equals("Button-C"))
            Application.OpenURL("market://details?id=com.example.gamethree");
    }
}
