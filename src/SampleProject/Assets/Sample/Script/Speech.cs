/*
 * Shows random speech bubbles in a loop: OnSpeech picks a line and its speaker from
 * GameMgr.Instance.speechJs, puts the bubble above that player and starts StartSpeech, which
 * scales it in, waits, scales out and calls OnSpeech again until stopped.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using DG.Tweening;


public class Speech : MonoBehaviour {

	public UILabel label;

	/// <summary>
	/// Grows every frame and is never reset here; OffSpeech only logs it.
	/// </summary>
	float dispTime = 0f;
	string dispSpeech = "";

	public float setWaitTime = 5f;
	public float SpeechWaitTime = 1.25f;

	void Update(){
		this.dispTime += Time.deltaTime;
	}

	public void OnSpeech(){
		this.transform.localScale = Vector2.zero;
		// Integer Random.Range excludes its upper bound, so index 0 is never picked; with Count 3,
		// speechIdx is 1 or 2.
		int speechIdx = Random.Range(1, GameMgr.Instance.speechJs.Count);
		int playerIdx = GameMgr.Instance.speechJs[speechIdx]["Char"].AsInt;
		this.label.text = GameMgr.Instance.speechJs[speechIdx]["Content"];
		Debug.Log("OnSpeech!! " + this.label.text);

		this.dispSpeech = this.label.text;

		this.transform.parent = GameMgr.Instance.player[playerIdx].transform;
		this.transform.localPosition = Vector3.up*160f;

		this.gameObject.SetActive(true);
		// Stopping first keeps only one StartSpeech loop running when OnSpeech is called again.
		this.StopCoroutine("StartSpeech");
		this.StartCoroutine("StartSpeech");
	}

	public void OffSpeech(){
		this.StopCoroutine("StartSpeech");
		Debug.Log("Speech[" + dispSpeech + "] Time[" + dispTime + "]");
		this.gameObject.SetActive(false);
	}

	 IEnumerator StartSpeech() {
		this.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);

		yield return new WaitForSeconds(setWaitTime);
		this.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.3f);
		this.OnSpeech();
	}

	public IEnumerator OffSpeechDelayed(float delaySeconds){
		yield return new WaitForSeconds(delaySeconds);
		StopCoroutine("StartSpeech");
		this.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack);
		yield return new WaitForSeconds(0.3f);
		this.gameObject.SetActive(false);
	}
}
