// Stand-in for the Repro analytics SDK: logs what it is asked.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Repro
{
	public static void Track(string eventName)
	{
		Debug.Log("Repro.Track " + eventName);
	}

	public static void TrackWithProperties(string eventName, Dictionary<string, string> properties)
	{
		Debug.Log("Repro.TrackWithProperties " + eventName + " " + string.Join(",", properties.Select(p => p.Key + "=" + p.Value)));
	}
}
