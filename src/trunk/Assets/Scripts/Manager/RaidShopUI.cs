/*
 * Builds one shop entry per record in DataMgr.Instance.arrRaidShop once on Awake and lays them out
 * in the table, then redraws every built entry each time the panel is enabled again.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaidShopUI : MonoBehaviour {
	
	public UIButton btnTap;
	public UIScrollView scrollView;
	public UITable table;
	public UISprite spChoice;
	public GameObject objRaidShopBox;
	private List<RaidShopBox> _arrRaidShopBox = new List<RaidShopBox>();
	
	void Awake(){
		// Entries are created only here, so records added to the list after Awake get no entry.
		CreateBox();
	}
	
	void OnEnable(){
		if(_arrRaidShopBox.Count < 1){
			return;
		}
		
		for(int i = 0; i < _arrRaidShopBox.Count; i ++){
			_arrRaidShopBox[i].RedrawDisplay();
		}
	}	
	
	private void CreateBox(){
		for(int i = 0; i < DataMgr.Instance.arrRaidShop.Count; i ++){
			RaidShopBox box = NGUITools.AddChild(table.gameObject, objRaidShopBox).GetComponent<RaidShopBox>();
			_arrRaidShopBox.Add(box);
			box.SetInfo(DataMgr.Instance.arrRaidShop[i]);
		}
		table.Reposition();
	}
}
