using UnityEngine;

public class MenuAdsBtnMgr : MonoBehaviour {
	public UIButton adsBtn_A;
    public UIButton adsBtn_B;
    public UIButton adsBtn_C;

    // Use this for initialization
	void Start () {
    }
}
