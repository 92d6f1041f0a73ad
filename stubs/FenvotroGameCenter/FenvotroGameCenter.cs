// Stand-in for the FenvotroGameCenter plug-in (Google Play Games / Game Center sign-in, in-app billing, achievements, leaderboards).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FenvotroGameCenter : MonoBehaviour
{
	public enum E_PURCHASE_RESULT { SUCCESS, FAIL, CANCEL, CANCLE }
	public delegate void InappPurchaseCB(E_PURCHASE_RESULT result);

	// What Purchase answers: unpaid (FAIL) unless a test's own call sets it.
	public static E_PURCHASE_RESULT TestPurchaseResult = E_PURCHASE_RESULT.FAIL;

	static FenvotroGameCenter instance;
	public static FenvotroGameCenter Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("FenvotroGameCenter");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FenvotroGameCenter>();
			}
			return instance;
		}
	}

	// What the game asked, one line each (for tests).
	readonly List<string> purchases = new List<string>();
	readonly List<string> achievements = new List<string>();
	readonly List<string> leaderBoardScores = new List<string>();
	public IList<string> Purchases { get { return purchases.AsReadOnly(); } }
	public IList<string> Achievements { get { return achievements.AsReadOnly(); } }
	public IList<string> LeaderBoardScores { get { return leaderBoardScores.AsReadOnly(); } }

	string saveGooglePlayId = string.Empty;
	string saveGameCenterId = string.Empty;

	public bool IsSignedIn() { return true; }

	public string GetGameCenterId() { return Environment.GetEnvironmentVariable("PLAYER_ID") ?? "player1"; }

	public void ReLoginGameCenter() { Debug.Log("FenvotroGameCenter.ReLoginGameCenter"); }

	public string GetSaveGooglePlayId() { return saveGooglePlayId; }
	public string GetSaveGameCenterId() { return saveGameCenterId; }
	public void SetSaveGooglePlayId(string id) { saveGooglePlayId = id; }
	public void SetSaveGameCenterId(string id) { saveGameCenterId = id; }

	public void Purchase(string billCode, InappPurchaseCB callback)
	{
		E_PURCHASE_RESULT result = TestPurchaseResult;
		purchases.Add(billCode);
		Debug.Log("FenvotroGameCenter.Purchase " + billCode + " -> " + result);
		StartCoroutine(Answer(callback, result));
	}

	IEnumerator Answer(InappPurchaseCB callback, E_PURCHASE_RESULT result)
	{
		yield return null;
		callback(result);
	}

	void Record(List<string> list, string line)
	{
		list.Add(line);
		Debug.Log("FenvotroGameCenter." + line);
	}

	public void UnlockAchievement(string achievementId, int value, int maxValue) { Record(achievements, "UnlockAchievement " + achievementId + " " + value + "/" + maxValue); }
	public void IncrementAchievement(string achievementId, int value, int maxValue) { Record(achievements, "IncrementAchievement " + achievementId + " " + value + "/" + maxValue); }
	public void IncrementImmediateAchievement(string achievementId, int value, int maxValue) { Record(achievements, "IncrementImmediateAchievement " + achievementId + " " + value + "/" + maxValue); }
	public void UpdateLeaderBoardScore(string leaderBoardId, long score) { Record(leaderBoardScores, "UpdateLeaderBoardScore " + leaderBoardId + " " + score); }

	public void ShowAchievements() { Debug.Log("FenvotroGameCenter.ShowAchievements"); }
	public void ShowLeaderBoardAll() { Debug.Log("FenvotroGameCenter.ShowLeaderBoardAll"); }
}
