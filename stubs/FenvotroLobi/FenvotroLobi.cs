// Stand-in for the FenvotroLobi plug-in (Lobi official community page): logs what it is asked.
using UnityEngine;

public static class FenvotroLobi
{
	public static void officialCommunityHandler()
	{
		Debug.Log("FenvotroLobi.officialCommunityHandler");
	}
}
