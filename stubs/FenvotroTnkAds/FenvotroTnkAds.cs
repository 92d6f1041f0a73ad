// Stand-in for the FenvotroTnkAds plug-in (Tnk offerwall): the list shows nothing and reports, on a later frame, that its ads were done for Point points.
using System.Collections;
using UnityEngine;

public class FenvotroTnkAds : MonoBehaviour
{
	// result 0: points earned (the caller treats 1 as "closed, nothing earned")
	public delegate void TnkAdsCB(int result, int point);

	// The points the offerwall reports (tests may change it).
	public static int Point = 10;

	static FenvotroTnkAds instance;
	public static FenvotroTnkAds Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("FenvotroTnkAds");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FenvotroTnkAds>();
			}
			return instance;
		}
	}

	public void ShowPopupList(string title, TnkAdsCB callback)
	{
		Debug.Log("FenvotroTnkAds.ShowPopupList " + title);
		StartCoroutine(Done(callback));
	}

	IEnumerator Done(TnkAdsCB callback)
	{
		yield return null;
		callback(0, Point);
	}
}
