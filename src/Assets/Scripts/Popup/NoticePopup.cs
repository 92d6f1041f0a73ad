/*
 * Shows a notice popup whose text either comes from the server or is passed in directly. It stays
 * hidden when the player chose to hide it for today. That choice is stored as today's date string
 * under NoticeChk; automatic calls compare it with the current date string and skip on a match,
 * while a call from the menu button skips this check. Closing the popup shows any pending reward
 * alerts flagged on MainUI.
 */
using UnityEngine;

public class NoticePopup : MonoBehaviour
{
	public UILabel      lbText;

	public BoxCollider	collText;

	public UIButton		btnDontNotice;

	/// <summary>
	/// True after OnDontNoticeBtn has stored today's date; false after it has cleared the stored
	/// date.
	/// </summary>
	public bool chk = false;

	public void ShowNoticePopup ( bool menuBtn = false )
	{
		if ( menuBtn ) {
			SetUserData ();
		} else {
			string today = System.DateTime.Today.ToString ();
			string chkDate = SecurityPlayerPrefs.GetString ( "NoticeChk", string.Empty );
			
			if ( today.Equals ( chkDate ) ) {
				return;
			}
			
			SetUserData ();
		}
		
	}
	
	public void SetUserData ()
	{
		FenvotroHttp.Instance.SetHeader ( FenvotroHttp.E_TYPE.POST, "https://game-server.example:5000/noticelist" );
		FenvotroHttp.Instance.SetData ( "os", "and" );
		FenvotroHttp.Instance.Send ( SetText, true );
	}
    /// <summary>
    /// Acts only when the reply is JSON and _view is true. It then sets the text, sizes the
    /// collider to the label and shifts its center right by half the width and down by half the
    /// height. For example, a 200×100 label gives a center of (100, -50). Finally it shows the
    /// popup.
    /// </summary>
    public void SetText(string text)
    {
        if (FenvotroJson.Instance.IsJsonData(text))
        {
            if (FenvotroJson.Instance.getBool("_view"))
            {
                PopupMgr.Instance.HideNetworkPopup();
                lbText.text = FenvotroJson.Instance.getStr("_text");

                collText.size = lbText.localSize;
                collText.center = new Vector2(lbText.localSize.x * 0.5f, -(lbText.localSize.y * 0.5f));
                this.gameObject.SetActive(true);
            }
            
        }
    }
	public void SetNoticeText ( string commend )
	{
		
		lbText.text = commend;
		
		collText.size = lbText.localSize;
		collText.center = new Vector2 ( lbText.localSize.x * 0.5f, -(lbText.localSize.y * 0.5f) );
			
		string today = System.DateTime.Today.ToString ();
		string chkDate = SecurityPlayerPrefs.GetString ( "NoticeChk", string.Empty );
		
		if ( today.Equals ( chkDate ) ) {
			return;
		}

		// Even when the date check passes, the popup stays hidden while GameMgr.tutorialChk is
		// true.
		if(!GameMgr.Instance.tutorialChk)
			this.gameObject.SetActive ( true );
	}
	
	public void OnDontNoticeBtn ()
	{
		chk = !chk;
		
		string today = System.DateTime.Today.ToString ();
		
		if ( chk ) {
			btnDontNotice.normalSprite = "btn_check_on";
			SecurityPlayerPrefs.SetString ( "NoticeChk", today );
		} else {
			btnDontNotice.normalSprite = "btn_check_off";
			SecurityPlayerPrefs.SetString ( "NoticeChk", string.Empty );
		}
	}
    public void OnCafeBtn()
    {
        Application.OpenURL("http://cafe.naver.com/examplecafe");
    }
    
    /// <summary>
    /// Each flag is cleared right after its alert is shown, so each reward alert appears only once.
    /// If both flags are set, both alerts are shown.
    /// </summary>
    public void OnCloseBtn()
    {
        if (MainUI.Instance.outGoldChk)
        {
            PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Gold, "再接続報酬", "続く労働", MainUI.Instance.outGoldCommend, null, null);
            MainUI.Instance.outGoldChk = false;
        }
        if (MainUI.Instance.dailyChk)
        {
            PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", "月定額制報酬", MainUI.Instance.dailyCommend, null, null);
            MainUI.Instance.dailyChk = false;
        }
    }
}
