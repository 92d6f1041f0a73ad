using UnityEngine;
using System.Collections;
using System.Globalization;

// The game's HTTP client: SetHeader starts a request, SetData adds form fields, Send posts it through WWW
// and hands the answer text to the callback on the frame loop.
public class FenvotroHttp : MonoBehaviour {

	public enum E_TYPE { POST, GET }
	public delegate void ReturnCB(string data);

	static FenvotroHttp instance;
	public static FenvotroHttp Instance {
		get {
			// Created on first use and kept across scene loads.
			if (instance == null) {
				GameObject go = new GameObject("FenvotroHttp");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FenvotroHttp>();
			}
			return instance;
		}
	}

	E_TYPE type;
	string url;
	WWWForm form;
	bool hasUserId;

	/// <summary>
	/// There is one shared request. A SetHeader before Send drops the fields of the pending
	/// request.
	/// </summary>
	public void SetHeader(E_TYPE type, string url) {
		this.type = type;
		this.url = url;
		form = new WWWForm();
		hasUserId = false;
	}

	public void SetData(string key, string value) {
		form.AddField(key, value);
		// A userid set here stops Send from adding the Game Center id.
		if (key == "userid") hasUserId = true;
	}

	public void SetData(string key, int value) { SetData(key, value.ToString(CultureInfo.InvariantCulture)); }
	public void SetData(string key, long value) { SetData(key, value.ToString(CultureInfo.InvariantCulture)); }
	/// <summary>
	/// "R" round-trips the double, and InvariantCulture keeps "." as the decimal mark on any
	/// locale.
	/// </summary>
	public void SetData(string key, double value) { SetData(key, value.ToString("R", CultureInfo.InvariantCulture)); }

	// showErrorPopup: tell the player when the server cannot be reached (the raid's background checks pass false).
	// The callback always runs; after a failure it gets the error text, which is not JSON.
	public void Send(ReturnCB callback = null, bool showErrorPopup = false) {
		WWW www;
		if (type == E_TYPE.POST) {
			// the player's identity: the callers send none for most paths
			if (!hasUserId) form.AddField("userid", FenvotroGameCenter.Instance.GetGameCenterId());
			form.AddField("udid", FenvotroNative.Instance.GetDeviceUdid());
			form.AddField("version", FenvotroNative.Instance.GetGameVersion());
			www = new WWW(url, form);
		} else {
			// GET sends no form, so SetData fields, userid, udid and version are not sent.
			www = new WWW(url);
		}
		// url and callback are captured now, so a later SetHeader does not change this request.
		StartCoroutine(Receive(www, url, callback, showErrorPopup));
	}

	IEnumerator Receive(WWW www, string url, ReturnCB callback, bool showErrorPopup) {
		yield return www;

		string data = www.text;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log("FenvotroHttp " + url + " : " + www.error);
			data = www.error;
			if (showErrorPopup) {
				// The network popup is closed before the error alert shows.
				PopupMgr.Instance.HideNetworkPopup();
				PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", "サーバ通信エラー",
				                                 "サーバとの通信に失敗しました。 もう一度お試しください。", null, null);
			}
		}
		// Disposed before the callback, which only receives the text read above.
		www.Dispose();
		if (callback != null) callback(data);
	}
}
