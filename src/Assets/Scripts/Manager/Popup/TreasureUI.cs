/*
 * Builds the revive treasure rows once in Awake and rebuilds the owned-treasure rows on every
 * ChangeList. ChangeList stores the tab, enables every tab button except the chosen one, and
 * refreshes the two price labels. OnClick_Pick charges crystals for a random unowned treasure from
 * groups 0 to 4. It sets that treasure to level 1 with the next buy order in its group, saves,
 * shows the pick popup and switches to that group's tab. Selling, rebirth and the book are popups
 * that this class only opens.
 */
using UnityEngine;
using System.Collections.Generic;

// The treasure tab: the owned treasures of one group (tabs 0-3 the heroes, 4 all, as DataMgr.arrTreasure),
// the revive treasures (tab 5), drawing a new treasure with crystals, rebirth and the treasure book.
public class TreasureUI : MonoBehaviour
{
	public UIButton[] btnTab = new UIButton[6];
	public UITable table;
	public UITable reviveTable;
	public GameObject treasureBox;
	public GameObject reviveTreasureBox;
	public UILabel lbPickPrice;
	public UILabel lbRevivePoint;
	public GameObject[] upgradeEff = new GameObject[5];

	public TreasurePickPopup pickPopup;
	public TreasureSellPopup sellPopup;
	public RevivePopup revivePopup;
	public TreasureSellEffect sellEffect;
	public IllustratedPopup illustratedPopup;

	// a new treasure costs this many crystals times (treasures owned + 1)
	const long PICK_PRICE = 100;

	/// <summary>
	/// Only ChangeList sets this.
	/// </summary>
	private int _selectTab = 0;
	private List<TreasureBox> _listBox = new List<TreasureBox>();
	private List<ReviveTreasureBox> _listReviveBox = new List<ReviveTreasureBox>();

	void Awake()
	{
		// The revive rows are built only once, so their number follows arrReviveTreasure as it was
		// at Awake.
		for (int i = 0; i < DataMgr.Instance.arrReviveTreasure.Count; i++)
		{
			GameObject obj = NGUITools.AddChild(reviveTable.gameObject, reviveTreasureBox);
			ReviveTreasureBox box = obj.GetComponent<ReviveTreasureBox>();
			box.SetDisplay(DataMgr.Instance.arrReviveTreasure[i]);
			_listReviveBox.Add(box);
		}
		reviveTable.Reposition();

		ChangeList(0);
	}

	// the revive crystals follow the stage, and the guide that asked for the treasure button goes on
	void OnEnable()
	{
		RedrawButtonLabel();
		MainUI.Instance.NextTutorial();
	}

	public void OnClick_Menu(string name)
	{
		SoundMgr.Instance.PlayEFT("effect_02", 1, false);
		int tab = 0;

		// A button name that matches none of these falls back to tab 0.
		if (name.Equals("Button-1"))
			tab = 0;
		else if (name.Equals("Button-2"))
			tab = 1;
		else if (name.Equals("Button-3"))
			tab = 2;
		else if (name.Equals("Button-4"))
			tab = 3;
		else if (name.Equals("Button-5"))
			tab = 4;
		else if (name.Equals("Button-6"))
			tab = 5;

		ChangeList(tab);
	}

	public void ChangeList(int tab)
	{
		_selectTab = tab;

		// Each row is deactivated before Destroy so it disappears at once, because Destroy only
		// takes effect after the current frame.
		for (int i = 0; i < _listBox.Count; i++)
		{
			_listBox[i].gameObject.SetActive(false);
			Destroy(_listBox[i].gameObject);
		}
		_listBox.Clear();

		// Tab 5 builds no rows, but the old rows are still cleared so that only the revive table
		// is shown.
		if (tab < 5)
		{
			// owned treasures in the order they were bought
			List<TreasureInfo> list = DataMgr.Instance.arrTreasure[tab].FindAll(x => x.GetLevel() > 0);
			list.Sort((a, b) => a.GetBuyOrder().CompareTo(b.GetBuyOrder()));
			for (int i = 0; i < list.Count; i++)
			{
				GameObject obj = NGUITools.AddChild(table.gameObject, treasureBox);
				TreasureBox box = obj.GetComponent<TreasureBox>();
				box.SetDisplay(list[i]);
				_listBox.Add(box);
			}
			table.Reposition();
		}
		table.gameObject.SetActive(tab < 5);
		reviveTable.gameObject.SetActive(tab == 5);

		for (int i = 0; i < btnTab.Length; i++)
		{
			// All buttons are re-enabled first, so the earlier tab becomes clickable again and
			// only the chosen tab appears disabled.
			btnTab[i].enabled = true;
		}
		btnTab[tab].enabled = false;
		btnTab[tab].SetState(UIButtonColor.State.Disabled, true);
		RedrawButtonLabel();
	}

	public void RedrawTableView()
	{
		for (int i = 0; i < _listBox.Count; i++)
		{
			_listBox[i].RedrawDisplay();
		}
		for (int i = 0; i < _listReviveBox.Count; i++)
		{
			_listReviveBox[i].RedrawDisplay();
		}
	}

	public void RedrawButtonLabel()
	{
		lbPickPrice.text = FenvotroUtils.ConvertNumberToString(GetPickPrice());
		lbRevivePoint.text = FenvotroUtils.ConvertNumberToString(DataMgr.Instance.GetRevivePoint());
	}

	long GetPickPrice()
	{
		// Example: with 3 treasures owned, the next one costs 100 * (3 + 1) = 400.
		return PICK_PRICE * (DataMgr.Instance.GetTreasureExistCountAll() + 1);
	}

	// draw one treasure not owned yet, of any group
	public void OnClick_Pick()
	{
		SoundMgr.Instance.PlayEFT("ButtonClick", 1);

		List<TreasureInfo> list = new List<TreasureInfo>();
		// Only groups 0 to 4 are drawn, so revive treasures never come from a pick.
		for (int i = 0; i < 5; i++)
		{
			list.AddRange(DataMgr.Instance.arrTreasure[i].FindAll(x => x.GetLevel() == 0));
		}
		// Ownership is checked before the price, so a full collection shows its own message even
		// when crystals are short.
		if (list.Count == 0)
		{
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "宝物", "すべての宝物を獲得しました。", null, null);
			return;
		}

		long price = GetPickPrice();
		if (DataMgr.Instance.GetPoint() < price)
		{
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "宝物", "クリスタルが不足しています。", null, null);
			return;
		}

		TreasureInfo info = list[Random.Range(0, list.Count)];
		int order = 0;
		// The buy order comes from the drawn treasure's group, not from the tab on screen. With
		// orders 1, 2 and 0 in that group, the new treasure gets 3 and sorts last there.
		List<TreasureInfo> group = DataMgr.Instance.arrTreasure[(int)info.GetClass()];
		for (int i = 0; i < group.Count; i++)
		{
			if (group[i].GetBuyOrder() > order) order = group[i].GetBuyOrder();
		}

		DataMgr.Instance.SetPoint(-price);
		info.SetLevel(1);
		info.SetBuyOrder(order + 1);
		// The price is stored so that a later sale returns half of it, or all of it for jewels.
		info.SetBuyPoint(price);
		// Saving runs after level, order and buy point are all set, so the three are stored
		// together.
		PrefsMgr.Instance.SaveTreasureData();

		pickPopup.gameObject.SetActive(true);
		pickPopup.SetDisplay(info);

		// Switching to the treasure's own group tab makes the new row visible.
		ChangeList((int)info.GetClass());
	}

	public void ShowSellPopup(TreasureInfo info)
	{
		sellPopup.gameObject.SetActive(true);
		sellPopup.SetDisplay(info);
	}

	public void OnClick_Revive()
	{
		SoundMgr.Instance.PlayEFT("ButtonClick", 1);

		revivePopup.gameObject.SetActive(true);
		revivePopup.SetDisplay();
	}

	// opens and closes the treasure book
	public void OnClick_Illustrated()
	{
		SoundMgr.Instance.PlayEFT("ButtonClick", 1);

		// Each press flips the book's visibility.
		illustratedPopup.gameObject.SetActive(!illustratedPopup.gameObject.activeSelf);
	}

	public void StartEffect(int type, Vector3 pos)
	{
		upgradeEff[type].transform.localPosition = pos;
		// The effect is turned off before being turned on, so an effect that is already active
		// still gets a fresh enable.
		upgradeEff[type].SetActive(false);
		upgradeEff[type].SetActive(true);
	}
}
