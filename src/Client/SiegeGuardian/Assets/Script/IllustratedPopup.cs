/*
 * Treasure encyclopedia popup. On Awake it builds one IllustratedBox per entry of the treasure
 * book, and on each enable it refreshes the owned counts per group. Selecting a box shows that
 * treasure in the detail panel, where plus and minus buttons change its level. Holding a button
 * repeats the step faster and faster, driven from Update through the touch flags.
 */
using UnityEngine;

public class IllustratedPopup : MonoBehaviour {
	
	public UILabel[] 			lbCount = new UILabel[5];
	public UILabel[]			lbName = new UILabel[5];
    
	public UILabel				lbTotalCount;
	public UISprite             spTreasureIcon;
	public UILabel              lbTreasureName;
	public UILabel				lbTreasureType;
	public UILabel              lbTreasureInfo;
	public UILabel              lbTreasureLevel;	
	
	public UIScrollView   		uiScroll;
	public UIGrid        		uiGrid;
	public GameObject        	illustreateBox;
	
	public UISprite             spSelect;
	
	private TreasureInfo        _info = null;
	
	/// <summary>
	/// Current wait before the next repeated step. It starts at 0.5 s and drops by 0.05 s after
	/// each step (0.5, 0.45, 0.4, …), and is reset on release.
	/// </summary>
	private float         		_fUpgradeTimeMax = 0.5f;
	private float         		_fUpgradeTime = 0;
	private bool                _bTouched = false;
	/// <summary>
	/// Marks that a press has been seen, so releasing triggers one final step.
	/// </summary>
	private bool         		_bUpgrade = false;
	private bool         		_bPlus = true;
	
	// Use this for initialization
	void Awake () {
	  CreateGridView();
	}
	
	// Update is called once per frame
	void Update () {
		UpgradeUpdate();
	}
	
	/// <summary>
	/// A quick tap under 0.5 s makes no step while held, but the release branch then steps once, so
	/// a tap changes the level by exactly one. A hold of about 1 s steps once at 0.5 s, again at
	/// 0.95 s, and once more on release.
	/// </summary>
	private void UpgradeUpdate() {
	  if(_bTouched == true){ 
		   _bUpgrade = true;
		   _fUpgradeTime += Time.deltaTime;
		   if(_fUpgradeTimeMax <= _fUpgradeTime) {
			   _fUpgradeTime = 0;
			   _fUpgradeTimeMax -= 0.05f;
			   Upgrade();			 
		   }	
	   }else{
		   if(_bUpgrade == true){ 
			   _bUpgrade = false;
			   _fUpgradeTime = 0;
			   _fUpgradeTimeMax = 0.5f;
			   Upgrade();
		   }
	   }
	}
	
	void OnEnable() {
	   SetDisplay();
	}
	
	void CreateGridView() {
		IllustratedBox illustrateBoxScript = null;
		for(int i=0; i<DataMgr.Instance.arrTreasureBook.Count; ++i) {
		   GameObject tempBox = NGUITools.AddChild (uiGrid.gameObject, illustreateBox);
		   illustrateBoxScript = tempBox.GetComponent<IllustratedBox>();
		   illustrateBoxScript.SetScrollView(uiScroll);
		   illustrateBoxScript.SetDisplay(DataMgr.Instance.arrTreasureBook[i], this);
		}		
		
		uiGrid.Reposition ();		
	
	}
	
	/// <summary>
	/// Index 0 is the shared ("ALL") group and indices 1 to 4 are the classes 0 to 3. The total is
	/// the sum of all five groups.
	/// </summary>
	void SetDisplay() {
	  int warriorCount = DataMgr.Instance.GetTreasureExistCount(GameMgr.PLAYER.WARRIOR);
	  int archerCount = DataMgr.Instance.GetTreasureExistCount(GameMgr.PLAYER.ARCHER);
	  int magicianCount = DataMgr.Instance.GetTreasureExistCount(GameMgr.PLAYER.MAGICIAN);
	  int priestCount = DataMgr.Instance.GetTreasureExistCount(GameMgr.PLAYER.PRIEST);
	  int allCount = DataMgr.Instance.GetTreasureExistCount(GameMgr.PLAYER.ALL);
	  
	  
	  lbTotalCount.text = string.Empty + (warriorCount+archerCount+magicianCount+priestCount+allCount);
	  
	  
	  lbCount[0].text = string.Empty + allCount;	  
	  lbCount[1].text = string.Empty + warriorCount;
      lbCount[2].text = string.Empty + archerCount;;
      lbCount[3].text = string.Empty + magicianCount;
      lbCount[4].text = string.Empty + priestCount;
      
		lbName[0].text = "共用";
		lbName[1].text = GameData.GetPlayerName (0);
		lbName[2].text = GameData.GetPlayerName (1);
		lbName[3].text = GameData.GetPlayerName (2);
		lbName[4].text = GameData.GetPlayerName (3);

	}
	
	public void DrawTreasureInfo(TreasureInfo info) {
	  _info = info;
	  
	  spTreasureIcon.spriteName = GameData.GetTreasureIconPath(_info.GetClass(), _info.GetId());
	  lbTreasureName.text = _info.GetName();
	  lbTreasureType.text = _info.GetContentClass();
	  lbTreasureInfo.text = _info.GetContent();
	  lbTreasureLevel.text = "Lv." + _info.GetLevel();
	}
	
	public void OnClick_Plus() {
	  // Level is capped by isMaxLevel here and floored at 1 in OnClick_Minus. Both need a treasure
	  // to have been selected first.
	  if(_info.isMaxLevel() == true) return;
	  _info.SetLevel(_info.GetLevel() + 1);
	  
	  DrawTreasureInfo(_info);
	}
	
	public void OnClick_Minus() {
	  if(_info.GetLevel() <= 1) return;
	  
	  _info.SetLevel(_info.GetLevel() - 1);
	  Debug.Log ("Minus touch: Lv." + _info.GetLevel());
	  DrawTreasureInfo(_info);
	}
	
	/// <summary>
	/// Box positions are local to the grid, so the grid's own offset is added to place the
	/// highlight over the box.
	/// </summary>
	public void SetSelect(Vector3 pos) {
	  spSelect.transform.localPosition = uiGrid.gameObject.transform.localPosition;
	  spSelect.transform.localPosition += pos;
	}
	
	public void OnTouchBeganPlus(){
		_bTouched = true;
		_bPlus = true;
	}
	
	public void OnTouchBeganMinus(){
		_bTouched = true;
		_bPlus = false;
	}
	
	/// <summary>
	/// Only clears the flag. The final step and the timer reset happen in the next UpgradeUpdate.
	/// </summary>
	public void OnTouchEnded(){
		_bTouched = false;
		SoundMgr.Instance.PlayEFT("ButtonClick", 1.0f, false);		 
	}
	
	void Upgrade(){
		if(_bPlus){
			OnClick_Plus();
		}else{
			OnClick_Minus();
		}
	}
}
