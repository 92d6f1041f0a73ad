/*
 * Tweens a skill sprite with DOTween, with durations divided by game speed, then hides it.
 */
using UnityEngine;
using DG.Tweening;

public class SkillSpriteEff : MonoBehaviour {

	public UISprite mySprite;
	private Tweener myTween;

	public void SetAlpha()
	{
		// Kills the earlier tween before starting a new fade on the same colour.
		myTween.Kill();

		mySprite.color = Color.white;

		// At gameSpeed 2 the fade from opaque to clear takes 0.5 seconds.
		myTween = DOTween.ToAlpha(()=> mySprite.color, x=> mySprite.color = x, 0, 1f / GameMgr.Instance.gameSpeed).SetEase(Ease.Linear)
			.OnComplete(()=>{
			gameObject.SetActive(false);});
	}

	public void StartSkillSpriteEff(int slotNum)
	{
		// Moves to local origin in 0.3 s divided by game speed, then gives the sprite name to
		// skill slot slotNum.
		myTween = transform.DOLocalMove(Vector3.zero, 0.3f / GameMgr.Instance.gameSpeed).SetEase(Ease.Linear).OnComplete(()=>
		{																														  
			GameMgr.Instance.skillUI.slot[slotNum].OnSkillIcon(mySprite.spriteName);
			gameObject.SetActive(false);
		});
	}
}
