/*
 * Public handlers for player slot 0: one syncs its animation speed to game speed, the other forces
 * the attack state.
 */
using UnityEngine;

public class BongsikEff : MonoBehaviour {

	public void BongsikSkill3()
	{
		GameMgr.Instance.player[0].SetAnimSpeed(GameMgr.Instance.gameSpeed);
	}

	public void SetSkill3()
	{
		GameMgr.Instance.player[0].myAnim.SetBool("IsIdle", false);
		GameMgr.Instance.player[0].myAnim.SetBool("IsWalk", false);
		GameMgr.Instance.player[0].myAnim.SetBool("IsSkill", false);
		GameMgr.Instance.player[0].myAnim.SetBool("IsAttack", true);
		// Restarts the current state at time zero so the attack begins from its first frame.
		GameMgr.Instance.player[0].myAnim.ForceStateNormalizedTime(0f);
		
	}

}
