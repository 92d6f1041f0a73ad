/*
 * Shows a modal alert with a title, two lines of content, an icon and either one or two buttons,
 * then reports the player's choice back through callbacks the caller supplies. SetShowAlertPopup
 * fills the labels, stores both callbacks and lays out the buttons. Click_AlertOK and
 * Click_AlertCancel each hide the popup and notify PopupMgr before they run the matching stored
 * callback.
 */
using UnityEngine;

public class AlertPopup : MonoBehaviour
{
	public  UISprite    sprIcon;
	public  UILabel     labTitle;
	public  UILabel     labContent1;
	public  UILabel     labContent2;
	public  UIButton    btnOK;
	public  UIButton    btnCancel;
	
	private ReturnFunc  m_returnOK;
	private ReturnFunc  m_returnCancel;
	
	public void SetShowAlertPopup( PopupType type, PopupIcon icon, string title, string content1, string content2, ReturnFunc okFunc, ReturnFunc cancelFunc )
	{
		// A colour tag is added to the second content line only when that line is non-empty and
		// does not start with '['. Text that already begins with its own tag is left as it is, and
		// "Retry" becomes "[ECD68C]Retry".
		if( !string.IsNullOrEmpty( content2 ) && content2[0].Equals('[') == false )
		{
			content2 = content2.Insert(0, "[ECD68C]");
		}
		gameObject.SetActive( true );

		m_returnOK		= okFunc;
		m_returnCancel	= cancelFunc;

		labTitle.text		= title;
		labContent1.text	= content1;
		labContent2.text 	= content2;

		//アイコンの設定
		switch( icon )
		{
		case PopupIcon.Report:	sprIcon.spriteName	= "report_img";	break;
		case PopupIcon.Gold:	sprIcon.spriteName	= "reconnection_img";	break;
		// Any icon value other than Gold, including Report, falls back to the report sprite.
		default:				sprIcon.spriteName	= "report_img";	break;
		}

		sprIcon.MakePixelPerfect();

		// In the one-button layout OK is centred at x 0. In the two-button layout OK moves to x
		// 140 next to the visible cancel button and uses a different sprite.
		if( type == PopupType.OneBtn )
		{
			btnOK.gameObject.SetActive( true );
			btnOK.normalSprite =  "btn_ok_off";
			btnCancel.gameObject.SetActive( false );
			btnOK.transform.localPosition = new Vector3( 0, -240, 0 );
		}
		else
		{
			btnOK.gameObject.SetActive( true );
			btnOK.normalSprite =  "btn_yes";
			btnCancel.gameObject.SetActive( true );
			btnOK.transform.localPosition = new Vector3( 140, -240, 0 );
		}
		btnOK.GetComponentInChildren<UISprite>().MakePixelPerfect();
	}

	public void Click_AlertOK()
	{
		SoundMgr.Instance.PlayEFT( "ButtonClick", 1.0f, false );
		
		gameObject.SetActive( false );

		PopupMgr.Instance.HideAlertPopup();
		
		// Either callback may be null, and a null callback is simply skipped.
		if( m_returnOK != null )
		{
			m_returnOK();
		}
	}

	public void Click_AlertCancel()
	{
		SoundMgr.Instance.PlayEFT( "ButtonClick", 1.0f, false );

		gameObject.SetActive( false );

		PopupMgr.Instance.HideAlertPopup();

		if( m_returnCancel != null )
		{
			m_returnCancel();
		}
	}
}
