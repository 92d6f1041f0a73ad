/*
 * A single treasure cell in the encyclopedia grid. IllustratedPopup creates it and calls
 * SetDisplay with the treasure and itself, and clicking the icon sends the treasure back to that
 * popup for the detail panel and the selection marker.
 */
using UnityEngine;

public class IllustratedBox : MonoBehaviour {

	public UIButton btnIcon;
	public UIDragScrollView dragScrollView;
	
	private IllustratedPopup    parentPopup;
	private TreasureInfo        _info = null;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Re-tints on each reopen so ownership changes show. The null check in RedrawDisplay covers
	/// the first OnEnable, which can run before SetDisplay has set _info.
	/// </summary>
	void OnEnable() {
	  RedrawDisplay();
	}
	
	public void SetScrollView(UIScrollView view) {
	  dragScrollView.scrollView = view;
	}
	
	public void SetDisplay(TreasureInfo info, IllustratedPopup popup) {
	  _info = info;
	  parentPopup = popup;
	  
	  btnIcon.normalSprite = GameData.GetTreasureIconPath(_info.GetClass(), _info.GetId ());
	  
	  // Selects the warrior's first treasure automatically while the grid is built, so the detail
	  // panel starts with content.
	  if(info.GetClass() == GameMgr.PLAYER.WARRIOR && info.GetId() == E_TREASURE.IDX_1) {
	    OnClick_Icon();
	  }
	  
	  RedrawDisplay();
	}
	
	private void RedrawDisplay() {
      if(_info == null) return;
	  // Owned treasures are drawn white in every button state and unowned ones dark grey
	  // (50,50,50), so hover and press never reveal the unowned colour.
	  if(DataMgr.Instance.GetTreasure(_info.GetClass(), _info.GetId()).IsExist() == true) {
	     btnIcon.defaultColor = Color.white;
		 btnIcon.hover = Color.white;
		 btnIcon.pressed = Color.white;
		 btnIcon.disabledColor = Color.white;
		
	  }else{
	     btnIcon.defaultColor = new Color32(50,50,50,255);
		 btnIcon.hover = new Color32(50,50,50,255);
		 btnIcon.pressed = new Color32(50,50,50,255);
		 btnIcon.disabledColor = new Color32(50,50,50,255);
				
	  }
	}
	
	/// <summary>
	/// Requires SetDisplay to have run first, because parentPopup is only set there.
	/// </summary>
	public void OnClick_Icon() {
	  parentPopup.DrawTreasureInfo(_info);
	  parentPopup.SetSelect(transform.localPosition);
	}
	
}
