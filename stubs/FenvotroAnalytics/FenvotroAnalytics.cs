// Stand-in for the FenvotroAnalytics plug-in (Google Analytics events): logs what it is asked.
using UnityEngine;

public class FenvotroAnalytics
{
	static FenvotroAnalytics instance;
	public static FenvotroAnalytics Instance { get { return instance ?? (instance = new FenvotroAnalytics()); } }

	public void SendTracking(string category, string action, string label, float value)
	{
		Debug.Log("FenvotroAnalytics.SendTracking " + category + " " + action + " " + label + " " + value);
	}
}
