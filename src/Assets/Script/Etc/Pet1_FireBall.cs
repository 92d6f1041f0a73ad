/*
 * Flies a fire ball from startObj's position to targetPos and then hides it. SetMoveBlock restores
 * the particle size and starts the tween. When the tween finishes, the particles shrink to zero,
 * the hit effect spawns, the first pet's skill hits target, and the object deactivates 0.3 s
 * later.
 */
using UnityEngine;
using DG.Tweening;

public class Pet1_FireBall : MonoBehaviour {

	public ParticleSystem particle;
	private float startSize = 0f;

	public bool allTarget = false;
	public GameObject startObj;

	public Vector3 targetPos;

	public TestMonster target;

	void Start()
	{
		if(particle!=null)
			startSize = particle.startSize;

	}


	public void SetMoveBlock()
	{
		if(particle!=null){
			// Covers a call made before Start has run, so the real size is captured rather than
			// zero.
			if(startSize == 0){
				startSize = particle.startSize;
			}
			particle.startSize = startSize;
		}

		 transform.position = startObj.transform.position;

		gameObject.SetActive(true);

		MoveFireBall();
	}
	

	public void MoveFireBall()
	{
		transform.DOLocalMove(targetPos, 0.3f / GameMgr.Instance.gameSpeed).SetEase(Ease.OutQuad).OnComplete(()=> {
			SetOffParticle();
			});
	}

	void SetOffParticle()
	{
		if(particle!=null)
			particle.startSize = 0;

		EffectMgr.Instance.SetPet1_Hit(targetPos);
		GameMgr.Instance.pet[0].SetPet1_Skill(target);

		Invoke("SetOffGameObject", 0.3f);
	}


	void SetOffGameObject()
	{
		gameObject.SetActive(false);
	}
}
