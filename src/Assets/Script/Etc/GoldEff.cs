/*
 * Fades a sprite each frame, hides it at zero alpha, and restores full alpha when disabled.
 */
using UnityEngine;

public class GoldEff : MonoBehaviour {

	public SpriteRenderer myRender;
	public float alphaSpeed = 3f;

	// Update is called once per frame
	void Update () 
	{
		// Colour is forced to white; with alphaSpeed 3, full opacity lasts about a third of a
		// second.
		myRender.color = new Color(1,1,1, myRender.color.a - (Time.deltaTime * alphaSpeed));
		
		if(myRender.color.a<=0)
		{
			myRender.gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		myRender.color = new Color(1,1,1, 1f);
	}
}
