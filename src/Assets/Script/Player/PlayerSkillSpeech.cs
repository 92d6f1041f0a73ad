/*
 * Shows a skill speech bubble for five seconds divided by game speed, then shrinks it vertically
 * and hides it. Each new call restarts the coroutine by name, so the text updates and the timer
 * starts over.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayerSkillSpeech : MonoBehaviour
{
	public Tweener myTweener;
	public UILabel label;
	public UISprite mySprite;
	
	private string skillText;
		
	public void SetOnSkillSpeech(string text)
	{
		skillText = text;
		StopCoroutine("StartSkillSpeech");
		if(!gameObject.activeSelf)
		{
			// Vector3.right means zero height, so the opening DOScaleY grows the bubble from flat.
			transform.localScale = Vector3.right;
			gameObject.SetActive(true);
		}
		StartCoroutine("StartSkillSpeech");
	}
	
	public void SetOffSkillSpeech()
	{
		StopCoroutine("StartSkillSpeech");
		myTweener.Kill();
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Stops the timer and the tween whenever the object is disabled from elsewhere.
	/// </summary>
	void OnDisable()
	{
		StopCoroutine("StartSkillSpeech");
		myTweener.Kill();
		gameObject.SetActive(false);
	}
	
	IEnumerator StartSkillSpeech()
	{
		if(gameObject.activeSelf)
		{
			label.text = skillText;
			gameObject.SetActive(true);
			myTweener.Kill();
			myTweener = transform.DOScaleY(1f, 0.1f / GameMgr.Instance.gameSpeed).SetEase(Ease.Linear);
		}
		else
		{
			myTweener.Kill();
			transform.localScale = Vector3.right;
			label.text = skillText;
			gameObject.SetActive(true);
		}
		
		// At gameSpeed 2 the bubble stays for 2.5 s, and each scale tween lasts 0.05 s.
		yield return new WaitForSeconds(5f / GameMgr.Instance.gameSpeed);
		
		myTweener = transform.DOScaleY(0, 0.1f / GameMgr.Instance.gameSpeed).SetEase(Ease.Linear).OnComplete(()=> {SetOffSkillSpeech();});
		
		yield return null;
	}

}
