/*
 * Replays two sprite animations at a random horizontal position after a random pause each time the
 * main animation stops.
 */
using UnityEngine;

public class Chapter4_BG3Eff : MonoBehaviour {
	public UI2DSpriteAnimation myAnim;
	public UI2DSpriteAnimation myChildAnim;
	private float initTime = 0f;
	private float waitTime = 0f;
	private bool initTimeChk = false;
	// Use this for initialization
	void Start ()  
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(myAnim.isPlaying==false)
		{
			if(initTimeChk)
			{
				initTime = Time.time;
				initTimeChk = false;
				// The integer overload gives a whole-second pause from 1 to 9.
				waitTime = Random.Range(1, 10);
			}
			if(waitTime<Time.time - initTime)
			{
				// The integer overload gives an x from -277 to 277.
				transform.localPosition = new Vector3( Random.Range(-277, 278),  transform.localPosition.y);
				myAnim.Play();
				myChildAnim.Play();
				initTimeChk = true;
			}
			
		}
	}
}
