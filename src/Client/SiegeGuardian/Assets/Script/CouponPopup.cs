/*
 * Runs the coupon-entry popup: an on-screen keypad builds the code in a label, OK validates it
 * locally and then posts it to a coupon server, and the reply grants currency. The flow goes
 * RequestCoupon, which checks length and the local used list, then the SendCoupon coroutine, which
 * posts the encrypted code plus an encrypted timestamp, then RecvCoupon. couponValid is shared
 * between SendCoupon and RecvCoupon, and the reply is accepted only if it echoes that exact string
 * back, so it must not change while a request is in flight.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CouponPopup : MonoBehaviour {

	public UILabel lbCouponText;
	
	/// <summary>
	/// Timestamp of the latest request, kept so RecvCoupon can compare it with the server's
	/// "_valid" echo.
	/// </summary>
	string couponValid = string.Empty;	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable() {
		MainUI.Instance.SetPopup2 (this.gameObject);
	}
	
	/// <summary>
	/// Key names other than "Back" are appended as typed, so the key object's name is the character
	/// entered. "Back" on an empty label does nothing.
	/// </summary>
	public void OnKeyClick(string name) {		
		if(name.Equals("Back")) {
		  if(lbCouponText.text.Length > 0) {
		     lbCouponText.text = lbCouponText.text.Substring(0, lbCouponText.text.Length-1);		     		  
		  }
		}else{
		   lbCouponText.text += name;
		}
	}
	
	public void OnOkClick() {
		RequestCoupon();
	}
	
	
	
	/// <summary>
	/// Rejects codes shorter than 4 characters and codes already recorded on the device before any
	/// network call. Either rejection returns without showing the network popup.
	/// </summary>
	void RequestCoupon() {
	  string txtCoupon = lbCouponText.text;
	  
	  if(txtCoupon.Length < 4) {
	    PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", 
		                                 "クーポンは4文字以上で入力してください。", 
		                                 "クーポンは4文字以上で入力してください。",
		                                  null, null);
		return;
	  }
	  
	  
	  if(DataMgr.Instance.IsCouponUsed(txtCoupon) == true) {
	       PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", "エラー", 
		                                                 "このクーポンは既に使用したか存在しないクーポンです。", null, null);
	    return;
	  }
	  PopupMgr.Instance.ShowNetworkPopup ();
	  
	  StartCoroutine("SendCoupon", txtCoupon);
	   
	}
	
	/// <summary>
	/// couponValid is built as second,minute,hour,day,month,year with no zero padding. For example,
	/// at second 9, minute 5, hour 14 it starts with "9,5,14,".
	/// </summary>
	IEnumerator SendCoupon(string coupon) {
	   couponValid = string.Empty;
	   couponValid += DateTime.Now.Second + ",";
	   couponValid += DateTime.Now.Minute + ",";
	   couponValid += DateTime.Now.Hour + ",";
	   couponValid += DateTime.Now.Day + ",";
	   couponValid += DateTime.Now.Month + ",";
	   couponValid += DateTime.Now.Year;
	   
	   WWWForm form = new WWWForm ();
	   form.AddField ("coupon", FenvotroEncrypt.AesEncrypt_CBC (coupon));
	   form.AddField ("valid", FenvotroEncrypt.AesEncrypt_CBC (couponValid));
	   
	   WWW www = new WWW ("http://coupon-api.example/inapp/game/coupon_receive.php", form);
	   yield return www;
	   
	   PopupMgr.Instance.HideNetworkPopup();	   
		
	   if (www.error == null) {
			RecvCoupon (www.text);
	   }else{
	       PopupMgr.Instance.HideNetworkPopup();		
  	       PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", "サーバ通信エラー", 
		                                                    "サーバとの通信に失敗しました。 もう一度お試しください。", null, null);	   
	   }
	   	
	}
	
	/// <summary>
	/// The reply is decrypted before parsing. A reply that is not JSON, has "_received" false, or
	/// has a "_valid" that differs from couponValid all end up on the rejection message.
	/// </summary>
	void RecvCoupon(string data) {
	   data = FenvotroEncrypt.AesDecrypt_CBC(data);
	   
	   bool bReceived = false;
	   
	   int type = 0;
	   int count = 0;
	   string code = string.Empty;
	   string valid = string.Empty;
	   
	   if(FenvotroJson.Instance.IsJsonData(data)) {
	     bReceived  = FenvotroJson.Instance.getBool("_received"); 
		 
		 if(bReceived == true){
		   type 		= FenvotroJson.Instance.getInt("_type");
		   count 		= FenvotroJson.Instance.getInt("_count");
		   code 		= FenvotroJson.Instance.getStr("_code");	
		   valid 		= FenvotroJson.Instance.getStr("_valid");
		   
		   if(!valid.Equals(couponValid)){
		     bReceived = false;
		     count = 0;
		   }
		 }
		 		 
	   }
	   	
	   string oneBtnAlertMsg = string.Empty;
	   if(bReceived == true) {
	     // Stores the code the server returned, not the typed text, and saves it so IsCouponUsed
	     // can see it later.
	     DataMgr.Instance.arrCouponData.Add(code);
		 PrefsMgr.Instance.SaveCouponData();
		   
		 oneBtnAlertMsg = GameData.GetGoodsName(type) + "を " + count + "個獲得しました。";
		 // Type 1 adds gold, 2 adds jewels and 3 adds points. Any other type still shows the
		 // reward message but grants nothing.
		 if(type == 1) {
		    DataMgr.Instance.SetGold(count, true);
		 }else if(type == 2) {
		    DataMgr.Instance.SetJewel(count, true);
		 }else if(type == 3) {
		    DataMgr.Instance.SetPoint(count, true);
		 }
	   }else{
	     oneBtnAlertMsg = "[" + lbCouponText.text + "]\nこのクーポンはすでに使用したか存在しないクーポンです。";
	   }
	   PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default,"お知らせ", "クーポン",
		                                                       oneBtnAlertMsg, null, null);
	   		                                                                                                                                                                                                                                                                                     		 
	   // The input is cleared only after the rejection message has quoted it.
	   lbCouponText.text = string.Empty;
	}

	
}
