/*
 * Shows one of five help pages, picked by tab toggles named "Toggle-1" to "Toggle-5". Each
 * activation hides all five pages and then shows the matching one, so only one page is visible at
 * a time.
 */
using UnityEngine;

public class HelpPopup : MonoBehaviour {

	/// <summary>
	/// Needs all five slots filled, because HideHelpObject touches every index.
	/// </summary>
	public GameObject[]		    objHelpOpbject = new GameObject[5];					    
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnEnable() {
	  MainUI.Instance.SetPopup2(this.gameObject);
	}
	
	/// <summary>
	/// Deactivation events are ignored, since the newly activated tab does the hiding. An unknown
	/// name leaves every page hidden.
	/// </summary>
	public void OnClick_Menu(bool activate, string name){
	  if(activate == true) {
	      HideHelpObject ();
	      if (name.Equals ("Toggle-1")) {
			  objHelpOpbject [0].SetActive(true);
		  }else if (name.Equals ("Toggle-2")) {
			  objHelpOpbject [1].SetActive(true);
		  }else if (name.Equals ("Toggle-3")) {
			  objHelpOpbject [2].SetActive(true);
		  }
          else if (name.Equals ("Toggle-4")) {
			  objHelpOpbject [3].SetActive(true);
		  }
          else if (name.Equals ("Toggle-5")) {
			  objHelpOpbject [4].SetActive(true);
		  }
	  }
	}
	
	void HideHelpObject () {
	    objHelpOpbject[0].SetActive(false);
		objHelpOpbject[1].SetActive(false);
		objHelpOpbject[2].SetActive(false);
		objHelpOpbject[3].SetActive(false);
		objHelpOpbject[4].SetActive(false);
	}
	
	
}
