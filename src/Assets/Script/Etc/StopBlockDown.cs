/*
 * Pauses block descent with two sound effects, or resumes it, through BlockMgr.
 */
using UnityEngine;

public class StopBlockDown : MonoBehaviour {
	public void BlockDownPause()
	{
		BlockMgr.Instance.StopBlocksDown();
		SoundMgr.Instance.PlayEFT_OneShot("Skill3EffBG");
		SoundMgr.Instance.PlayEFT_OneShot("Skill3_1EffBG", 0.3f);
	
	}

	public void BlockDownStart()
	{
		BlockMgr.Instance.StartBlocksDown();
	}
}
