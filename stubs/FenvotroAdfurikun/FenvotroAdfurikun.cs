// Stand-in for the FenvotroAdfurikun plug-in (Adfurikun rewarded movie ads): an ad is there (unless a test says none), shows nothing, reports it watched on a later frame.
using System.Collections;
using UnityEngine;

public class FenvotroAdfurikun : MonoBehaviour
{
	public delegate void MovieRewardCB(int result);

	static FenvotroAdfurikun instance;
	public static FenvotroAdfurikun Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("FenvotroAdfurikun");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FenvotroAdfurikun>();
			}
			return instance;
		}
	}

	public void InitializeSdk() { Debug.Log("FenvotroAdfurikun.InitializeSdk"); }

	// Whether an ad is there: yes unless a test's own call says none.
	public static bool TestAvailable = true;

	public bool IsAvailable() { return TestAvailable; }

	// result 1: the movie was watched to the end
	public void ShowMovieReword(MovieRewardCB callback)
	{
		Debug.Log("FenvotroAdfurikun.ShowMovieReword");
		StartCoroutine(Watched(callback));
	}

	IEnumerator Watched(MovieRewardCB callback)
	{
		yield return null;
		callback(1);
	}
}
