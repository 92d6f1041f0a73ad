/*
 * Builds three shop tabs when the object wakes and then shows the first one. Each tab's ShopBox
 * rows come from DataMgr's shop list, filtered by shop type plus a few ETC entries picked by idx.
 * OnClick_Menu turns a button name into a tab index and passes it to ChangeList, which shows only
 * that tab's table and moves the choice sprite. _arrShop is a scratch list that is refilled for
 * each tab.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ShopUI : MonoBehaviour {
	public UISprite spChoice;
	public GameObject shopBox, freeBox;
	private int _selectTab = 0;
	public UIButton[] btnTab = new UIButton[3];
	public UITable[] shopTable = new UITable[5];
	public UIScrollView[] shopScroll = new UIScrollView[5];
	private List<ShopInfo> _arrShop = new List<ShopInfo>();

	void Awake() {
		CreateTableView();
		ChangeList(0);
	}

    private void CreateTableView() {
        // Tab index i maps to ITEM, GOLD and JEWEL, and the same i selects shopTable[i] and
        // shopScroll[i], so only the first three table and scroll slots are filled.
        for (int i = 0; i < 3; i++) {
            E_SHOP_TYPE type = (E_SHOP_TYPE)0;
            if (i == 0)
                type = E_SHOP_TYPE.ITEM;
            else if (i == 1)
                type = E_SHOP_TYPE.GOLD;
            else if (i == 2)
                type = E_SHOP_TYPE.JEWEL;

            // Cleared on each pass so the list holds only the current tab's entries.
            _arrShop.Clear();
            for (int j = 0; j < DataMgr.Instance.arrShop.Count; j++) {
                if (type == DataMgr.Instance.arrShop[j].GetShopType()) {
                    _arrShop.Add(DataMgr.Instance.arrShop[j]);
                }
                // ETC entries join a tab by idx: idx 1 goes to gold and idx 2 goes to jewel. idx 3
                // is inserted at the front of jewel only when GetInspect() equals 0.
                if (DataMgr.Instance.arrShop[j].GetShopType() == E_SHOP_TYPE.ETC) {
					if(type == E_SHOP_TYPE.GOLD && DataMgr.Instance.arrShop[j].getIdx() == 1) {
						_arrShop.Add(DataMgr.Instance.arrShop[j]);
					}
					else if (type == E_SHOP_TYPE.JEWEL && DataMgr.Instance.arrShop[j].getIdx() == 2) {
						_arrShop.Add(DataMgr.Instance.arrShop[j]);
					}
					else if(type == E_SHOP_TYPE.JEWEL && DataMgr.Instance.arrShop[j].getIdx() == 3) {
						if(DataMgr.Instance.GetInspect().Equals(0)) {
							_arrShop.Insert(0, DataMgr.Instance.arrShop[j]);
						}
					}
                }
            }

            for (int j = 0; j < _arrShop.Count; j++) {
                // Any jewel-list entry with idx 3 gets no box, including the ETC entry inserted at
                // the front.
                if (type == E_SHOP_TYPE.JEWEL && _arrShop[j].getIdx() == 3)
                {
                    continue;
                }
                // Instantiates the shopBox prefab as a child of this tab's table.
                GameObject obj = NGUITools.AddChild(shopTable[i].gameObject, shopBox);
                ShopBox shop = obj.GetComponent<ShopBox>();
                obj.GetComponent<ShopBox>().SetDisplay(_arrShop[j]);
                shop.SetDisplay(_arrShop[j]);
                shop.SetScrollView(shopScroll[i]);
            }
        }
    }

	public void OnClick_Menu(string name) {
		SoundMgr.Instance.PlayEFT("effect_02", 1, false);
		// Any name other than the three buttons falls back to tab 0.
		int tab = 0;

		if(name.Equals("Button-1"))
			tab = 0;
		else if(name.Equals("Button-2"))
			tab = 1;
		else if(name.Equals("Button-3"))
			tab = 2;

		ChangeList(tab);
	}

	/// <summary>
	/// The tab must be 0 to 2. Every button is re-enabled and every table hidden first, so exactly
	/// one table is visible and only its button is disabled.
	/// </summary>
	void ChangeList(int tab) {
		_selectTab = tab;
		for (int i = 0; i < 3; i++) {
			btnTab[i].enabled = true;
			shopTable[i].gameObject.SetActive(false);
		}
		btnTab[tab].enabled = false;
        btnTab[tab].SetState(UIButtonColor.State.Disabled, true);
        shopTable[tab].gameObject.SetActive(true);
		// Keeps the choice sprite's x and takes the selected button's y.
		spChoice.transform.localPosition = new Vector3(spChoice.transform.localPosition.x, btnTab[tab].transform.localPosition.y, 0);
	}
	
	/// <summary>
	/// Repositions only the table that is currently visible.
	/// </summary>
	public void RedrawSelectTable() {
		shopTable[_selectTab].Reposition();
	}
}
