/*
 * Shows one of four package offers and runs the purchase flow for the two store-bought ones.
 * SetOnPackagePopup stores the type and fills the title, sprite and price labels. It then turns
 * off every pack object, enables the one for that type, and activates the popup. OnClick_Buy sends
 * types 1 and 2 to the jewel shop. For types 3 and 4 it records iBillType and asks for
 * confirmation. PackageAskCallback starts the store purchase, and buyCB reports the result. On
 * success, buyCB records ownership in DataMgr, reopens the package info popup and sends tracking.
 * SetOnPackagePopup must run before OnClick_Buy, since the buy path reads the stored type.
 */
using UnityEngine;

public class PackagePopup : MonoBehaviour {

	public UILabel      lbTitle;

	public UILabel      lbShop;

	public UILabel      lbPrice;

	public UISprite     spTitle;

	/// <summary>
	/// iPackType is set by SetOnPackagePopup and read by OnClick_Buy. iBillType keeps the package
	/// being bought from confirmation until buyCB clears it.
	/// </summary>
	int                 iPackType;
	int                 iBillType;

	public UIButton     btnBuy;

	public UILabel      lbBuy;

	public enum E_PACKAGETYPE
	{
		/// <summary>
		/// Values start at 1, so arrPackObj is indexed with value minus one.
		/// </summary>
		IDX_1 = 1,
		IDX_2 = 2,
		IDX_3 = 3,
		IDX_4 = 4
	}

	public GameObject[] arrPackObj;

	public void OnClick_Close()
	{
		this.gameObject.SetActive(false);
	}

	public void OnClick_Buy()
	{
		this.gameObject.SetActive(false);

		if ( iPackType.Equals ( 1 ) || iPackType.Equals ( 2 ) ) {
			MainUI.Instance.MoveShopMenu ( E_SHOP_TYPE.JEWEL );
		} else if ( iPackType.Equals ( 3 ) ) {
			iBillType = 3;
			PopupMgr.Instance.ShowMiniAlertPopup ( PopupType.TwoBtn, "成長パッケージ", "成長パッケージを購入しますか?", PackageAskCallback, null );
		} else if ( iPackType.Equals ( 4 ) ) {
			iBillType = 4;
			PopupMgr.Instance.ShowMiniAlertPopup ( PopupType.TwoBtn, "成長パッケージ2", "成長パッケージを購入しますか?", PackageAskCallback, null );
		}
	}

	public void SetOnPackagePopup ( int type )
	{
        iPackType = type;

        // For an int-backed enum, GetHashCode returns the underlying value, so this compares type
        // with 1.
        if (type.Equals(E_PACKAGETYPE.IDX_1.GetHashCode()))
        {
            lbTitle.text = "初心者パッケージ";
            spTitle.spriteName = "package_text_1";
            
            lbBuy.text = "SHOPへ";

			spTitle.MakePixelPerfect ();

            lbPrice.text = "3,000円";
            lbShop.gameObject.SetActive(true);
            
            SetPackObjectOff();
            // arrPackObj needs at least four entries; IDX_1 enables element 0.
            arrPackObj[type - 1].SetActive(true);
        }
        else if (type.Equals(E_PACKAGETYPE.IDX_2.GetHashCode()))
        {
            lbTitle.text = "中級者パッケージ";
            spTitle.spriteName = "package_text_2";
            
            lbBuy.text = "SHOPへ";

			spTitle.MakePixelPerfect ();
			
            lbPrice.text = "3,000円";
            lbShop.gameObject.SetActive(true);

            SetPackObjectOff();
            arrPackObj[type - 1].SetActive(true);

			// Type 2 also counts how often it has been shown and keeps the current revive count.
			// Both are saved to PlayerPrefs so they persist across sessions.
			MainUI.Instance.pack_Cnt ++;
			MainUI.Instance.pack_Revive = DataMgr.Instance.GetReviveCount ();
			
			PlayerPrefs.SetInt ( "Pack2PopupCnt", MainUI.Instance.pack_Cnt );
			PlayerPrefs.SetInt ( "Pack2PopupRevive", MainUI.Instance.pack_Revive );
        }
        else if (type.Equals(E_PACKAGETYPE.IDX_3.GetHashCode()))
        {
            lbTitle.text = "成長パッケージ";
            spTitle.spriteName = "package_text_3_android";
            
            lbPrice.text = "3,000円";
            lbBuy.text = "購入する";

			spTitle.MakePixelPerfect ();
            
            lbShop.gameObject.SetActive(false);

            SetPackObjectOff();
            arrPackObj[type - 1].SetActive(true);
        }
        else if (type.Equals(E_PACKAGETYPE.IDX_4.GetHashCode()))
        {
            lbTitle.text = "成長パッケージ2";
            spTitle.spriteName = "package_text_3_android";

            lbPrice.text = "3,000円";
			lbBuy.text = "購入する";
			
			spTitle.MakePixelPerfect ();
			
			lbShop.gameObject.SetActive(false);
            SetPackObjectOff();
            arrPackObj[type - 1].SetActive(true);
        }
        
        // A type outside 1–4 changes no labels or objects, but the popup still opens with its
        // previous contents.
        this.gameObject.SetActive(true);
	}

	void SetPackObjectOff()
	{
		for ( int i = 0; i < arrPackObj.Length; i ++ ) {
			arrPackObj [ i ].SetActive ( false );
		}
	}
    
	void PackageAskCallback ()
	{
		PopupMgr.Instance.ShowNetworkPopup ();

		// Both branches request the same product id; iBillType only decides which package buyCB
		// grants.
		if ( iBillType.Equals ( 3 ) ) {
			FenvotroGameCenter.Instance.Purchase ( "stagepack", buyCB );
		} else if ( iBillType.Equals ( 4 ) ) {
			FenvotroGameCenter.Instance.Purchase ( "stagepack", buyCB );
		}
	}
    private void buyCB(FenvotroGameCenter.E_PURCHASE_RESULT result)
    {
		PopupMgr.Instance.HideNetworkPopup ();

		// Ownership is stored before OnPackInfoPopup runs. That way it reads the new value and
		// shows the row list instead of routing back here.
		if ( result == FenvotroGameCenter.E_PURCHASE_RESULT.SUCCESS ) {
			PopupMgr.Instance.ShowAlertPopup ( PopupType.OneBtn, PopupIcon.Default, "お知らせ", GetPackageName ( iBillType ), "アイテムの購入に成功しました。", null, null );

			if ( iBillType.Equals ( 3 ) ) {
				DataMgr.Instance.SetPackageStage3 ( 1, true );
				MainUI.Instance.objPackInfoPopup.OnPackInfoPopup ();
				this.gameObject.SetActive ( false );
			} else if ( iBillType.Equals ( 4 ) ) {
				DataMgr.Instance.SetPackageStage4 ( 1, true );
				MainUI.Instance.objPackInfoPopup.OnPackInfoPopup ();
				this.gameObject.SetActive ( false );
			}

			// The tracking label joins revive count and pack number; a revive count of 5 with pack
			// 3 gives "5 : Pack_3". It is sent only on success.
			FenvotroAnalytics.Instance.SendTracking ( "Main", "Package", DataMgr.Instance.GetReviveCount() + " : Pack_" + iBillType, 1 );
		} else if ( result == FenvotroGameCenter.E_PURCHASE_RESULT.FAIL ) {
			PopupMgr.Instance.ShowAlertPopup ( PopupType.OneBtn, PopupIcon.Default, "お知らせ", GetPackageName ( iBillType ), "アイテムの購入に失敗しました。", null, null );
		} else if ( result == FenvotroGameCenter.E_PURCHASE_RESULT.CANCEL ) {
			PopupMgr.Instance.ShowAlertPopup ( PopupType.OneBtn, PopupIcon.Default, "お知らせ", GetPackageName ( iBillType ), "アイテムの購入を取り消しました。", null, null );
		}

		// Cleared after every result, including failure and cancel, so a new purchase must pass
		// through OnClick_Buy again to set it.
		iBillType = 0;
	}
	
	/// <summary>
	/// Maps a package index to its title for alert headings; any value other than 1–4 yields an
	/// empty string.
	/// </summary>
	string GetPackageName ( int idx )
	{
		if ( idx.Equals ( 1 ) ) {
			return "初心者パッケージ";
		} else if ( idx.Equals ( 2 ) ) {
			return "中級者パッケージ";
		} else if ( idx.Equals ( 3 ) ) {
			return "成長パッケージ";
		} else if ( idx.Equals ( 4 ) ) {
			return "成長パッケージ2";
		}
		
		return string.Empty;
	}
}
