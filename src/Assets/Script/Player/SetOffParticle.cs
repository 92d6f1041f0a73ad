/*
 * Plays its particle system whenever enabled, then deactivates the object once playback ends, once
 * per activation.
 */
using UnityEngine;

public class SetOffParticle : MonoBehaviour {
	public ParticleSystem myParticle;
	private bool chk = false;

	// Update is called once per frame
	void Update () 
	{
		if(chk && !myParticle.isPlaying)
		{
			chk = false;
			gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		chk = true;
		myParticle.Play();
	}
}
