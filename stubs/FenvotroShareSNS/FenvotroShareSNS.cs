// Stand-in for the FenvotroShareSNS plug-in (opens SNS pages): logs what it is asked.
using UnityEngine;

public class FenvotroShareSNS
{
	static FenvotroShareSNS instance;
	public static FenvotroShareSNS Instance { get { return instance ?? (instance = new FenvotroShareSNS()); } }

	public void OpenFacebookPage(string pageId)
	{
		Debug.Log("FenvotroShareSNS.OpenFacebookPage " + pageId);
	}
}
