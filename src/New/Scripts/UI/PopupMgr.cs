/*
 * A scene-wide entry point for the game's popups. Awake stores the component in the static
 * Instance, and callers go through it to show or hide an alert, a smaller alert, a stop lock, the
 * network popup, a fading toast, the close popup and the statue popup. Most calls either toggle
 * the active state of an Inspector-assigned object or pass their arguments on to
 * AlertPopup.SetShowAlertPopup, so every field must be assigned in the scene. Only the toast keeps
 * state of its own: a tween with the id "ToastPopup" fades its label and hides it, and each new
 * toast first kills the previous fade.
 */
using UnityEngine;
using DG.Tweening;

public class PopupMgr : MonoBehaviour
{
	/// <summary>
	/// Null until Awake has run on the scene's PopupMgr; a second PopupMgr's Awake would replace
	/// it.
	/// </summary>
	public static PopupMgr Instance { get { return _instance; } }
	private static PopupMgr _instance;

	public AlertPopup alertPopup;
	public AlertPopup miniAlertPopup;	// a second AlertPopup: title, one content line, no icon
	public AlertPopup stopPopup;		// a third AlertPopup without buttons: the lock until the game restarts
	public GameObject networkPopup;
	public GameObject toastPopup;
	public UILabel lbToast;
	public ClosePopup closePopup;
	public StatueUpPopup statueUpPopup;

	void Awake()
	{
		_instance = this;
	}

	public void ShowAlertPopup( PopupType type, PopupIcon icon, string title, string content1, string content2, ReturnFunc okFunc, ReturnFunc cancelFunc )
	{
		alertPopup.SetShowAlertPopup( type, icon, title, content1, content2, okFunc, cancelFunc );
	}

	public void HideAlertPopup()
	{
		alertPopup.gameObject.SetActive( false );
	}

	public bool isAlertPopup()
	{
		// activeSelf is the object's own flag, so it reads true even while a parent object is
		// inactive.
		return alertPopup.gameObject.activeSelf;
	}

	public void ShowMiniAlertPopup( PopupType type, string title, string content, ReturnFunc okFunc, ReturnFunc cancelFunc )
	{
		// The second content line is always empty here, so only the title and one content line
		// reach the mini popup.
		miniAlertPopup.SetShowAlertPopup( type, PopupIcon.Default, title, content, string.Empty, okFunc, cancelFunc );
	}

	public void HideMiniAlertPopup()
	{
		miniAlertPopup.gameObject.SetActive( false );
	}

	public bool isMiniAlertPopup()
	{
		return miniAlertPopup.gameObject.activeSelf;
	}

	public void ShowNetworkPopup()
	{
		networkPopup.SetActive( true );
	}

	public void HideNetworkPopup()
	{
		networkPopup.SetActive( false );
	}

	public void ShowToastPopup( string message, int posY = 0 )
	{
		// Stops the previous toast's fade by its id before the label is reused; without this, an
		// older fade's OnComplete could hide the new toast early.
		DOTween.Kill( "ToastPopup" );
		lbToast.text = message;
		// Restores full opacity, because a finished fade leaves the label at alpha 0.
		lbToast.alpha = 1f;
		// Vector3.up * posY also resets x and z to 0, so the toast sits at the parent's origin,
		// raised by posY.
		toastPopup.transform.localPosition = Vector3.up * posY;
		toastPopup.SetActive( true );
		// Keeps the text fully visible for 2 seconds, then fades alpha to 0 over 0.5 seconds and
		// deactivates the toast; the id links this tween to the Kill above.
		DOTween.ToAlpha( () => lbToast.color, x => lbToast.color = x, 0f, 0.5f ).SetDelay( 2f ).SetId( "ToastPopup" ).OnComplete( () => {
			toastPopup.SetActive( false );
		});
	}

	public void ShowJewelPopup()
	{
		// A two-button prompt whose OK callback opens the jewel shop; cancel passes no callback.
		ShowMiniAlertPopup( PopupType.TwoBtn, "お知らせ", "肉が不足しています。\nショップに移動しますか?", MoveJewelShop, null );
	}

	void MoveJewelShop()
	{
		MainUI.Instance.MoveShopMenu( E_SHOP_TYPE.JEWEL );
	}

	public void ShowStopPopup( string title, string content1, string content2 )
	{
		stopPopup.SetShowAlertPopup( PopupType.OneBtn, PopupIcon.Report, title, content1, content2, null, null );
		// OK is hidden only after SetShowAlertPopup has set up the popup, so that call's setup
		// comes first.
		stopPopup.btnOK.gameObject.SetActive( false );
	}

	public void ShowClosePopup()
	{
		closePopup.gameObject.SetActive( true );
	}

	public void HideClosePopup()
	{
		closePopup.gameObject.SetActive( false );
	}

	public bool isClosePopup()
	{
		return closePopup.gameObject.activeSelf;
	}

	public void ShowStatueUpPopup( bool isUp, int playerType )
	{
		// The popup is activated before SetPopupInfo, so its info is set while it is already
		// active.
		statueUpPopup.gameObject.SetActive( true );
		statueUpPopup.SetPopupInfo( isUp, playerType );
	}
}
