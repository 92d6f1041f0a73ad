/*
 * Public handlers for player slot 3: one syncs animation speed to game speed, the other resets its
 * flags into attack.
 */
using UnityEngine;

public class PriestEff : MonoBehaviour {

	public void StartSkill3()
	{
		GameMgr.Instance.player[3].SetAnimSpeed(GameMgr.Instance.gameSpeed);
	}

	public void SetSkill3()
	{		
		GameMgr.Instance.player[3].myAnim.SetBool("IsIdle", false);
		GameMgr.Instance.player[3].myAnim.SetBool("IsWalk", false);
		GameMgr.Instance.player[3].myAnim.SetBool("IsSkill", false);
		// Here the clip time is reset before IsAttack is set, unlike the slot 0 and 2 handlers.
		GameMgr.Instance.player[3].myAnim.ForceStateNormalizedTime(0f);
		
		GameMgr.Instance.player[3].myAnim.SetBool("IsAttack", true);
	}
}
