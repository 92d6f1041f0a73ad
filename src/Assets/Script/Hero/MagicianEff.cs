/*
 * Public handlers for player slot 2 and its own animator: speed syncing, choosing skill or attack,
 * and playing two sounds.
 */
using UnityEngine;

public class MagicianEff : MonoBehaviour {
	public GameObject mySprite;
	public SpriteRenderer render;
	public Vector3 savePos;
	public Animator myAnims;

	// Use this for initialization
	void Start ()  
	{
		// Start and OnEnable both apply game speed, so the animator matches it on first use and
		// every reactivation.
		myAnims.speed = GameMgr.Instance.gameSpeed;
	}

	void OnEnable()
	{
		myAnims.speed = GameMgr.Instance.gameSpeed;
	}
	
	public void StartSkill3()
	{
		GameMgr.Instance.player[2].SetAnimSpeed(GameMgr.Instance.gameSpeed);
	}

	public void SetSkill3()
	{		
		GameMgr.Instance.player[2].myAnim.SetBool("IsIdle", false);
		GameMgr.Instance.player[2].myAnim.SetBool("IsWalk", false);
		
		// When skillChk is true the skill state is chosen, otherwise the attack state; the other
		// flag is cleared first so both never hold together.
		if(GameMgr.Instance.player[2].skillChk)//스킬 연출 중일경우
		{
			GameMgr.Instance.player[2].myAnim.SetBool("IsAttack", false);
			GameMgr.Instance.player[2].myAnim.SetBool("IsSkill", true);
		}
		else//공격일 경우
		{
			GameMgr.Instance.player[2].myAnim.SetBool("IsSkill", false);
			GameMgr.Instance.player[2].myAnim.SetBool("IsAttack", true);
		}
			
		// Restarts the current state at time zero.
		GameMgr.Instance.player[2].myAnim.ForceStateNormalizedTime(0f);
	}

	public void StartSkill3Sound()
	{
		// Each sound is played by name through SoundMgr.
		SoundMgr.Instance.PlayEFT_OneShot ("MagicSkillEff");
	}

	public void Skill3HitSound()
	{
		SoundMgr.Instance.PlayEFT_OneShot ("MagicSkill3Eff");
	}
}
