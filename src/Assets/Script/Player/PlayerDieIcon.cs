/*
 * Shows the icon pulsing between full and 0.9 scale in an endless yoyo loop. Hiding it kills the
 * loop and resets the scale.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerDieIcon : MonoBehaviour {

	private Tweener myAnimTween;

	public void SetOnActivePlay()
	{
		myAnimTween.Kill();
		transform.localScale = Vector2.one;
		gameObject.SetActive(true);
		myAnimTween = transform.DOScale(0.9f, 0.2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	}

	public void SetOffActivePlay()
	{
		gameObject.SetActive(false);
		myAnimTween.Kill();
		transform.localScale = Vector2.one;
	}

}
