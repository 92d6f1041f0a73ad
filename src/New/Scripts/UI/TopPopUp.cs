using UnityEngine;

/// <summary>
/// Only holds the clear label and sprite. Start and Update do nothing.
/// </summary>
public class TopPopUp : MonoBehaviour {
	
	public  UILabel   clearLabel;
	public  UISprite  clearSprite;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
