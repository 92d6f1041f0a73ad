// Stand-in for the FenvotroUnityAds plug-in (Unity Ads rewarded video): an ad is there (unless a test says none), shows nothing, reports it watched on a later frame.
using System.Collections;
using UnityEngine;

public class FenvotroUnityAds : MonoBehaviour
{
	public delegate void UnityAdsCB(int result);

	static FenvotroUnityAds instance;
	public static FenvotroUnityAds Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("FenvotroUnityAds");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FenvotroUnityAds>();
			}
			return instance;
		}
	}

	// Whether an ad is there: yes unless a test's own call says none.
	public static bool TestAvailable = true;

	public bool IsUnityAdsAvailable() { return TestAvailable; }

	// result 1: the video was watched to the end
	public void ShowUnityAds(UnityAdsCB callback)
	{
		Debug.Log("FenvotroUnityAds.ShowUnityAds");
		StartCoroutine(Watched(callback));
	}

	IEnumerator Watched(UnityAdsCB callback)
	{
		yield return null;
		callback(1);
	}
}
