/*
 * Shows the ranking popup. SetMyRankInfoData fills the player's own rank and score labels for all
 * four tabs, and ChangeList fills a shared pool of RankBox rows from the DataMgr array of the
 * chosen tab. A row is created only when a tab needs more rows than the pool holds, and surplus
 * rows are hidden rather than destroyed, so switching tabs reuses them. The selected tab stays in
 * _selectTab, so ShowRankPopup reopens on the last tab viewed.
 */
using UnityEngine;
using System.Collections.Generic;

// The ranking: tabs 0 stage total, 1 stage high, 2 revive, 3 raid (the order of SetMyRankInfoData).
public class RankPopup : MonoBehaviour {

	public GameObject rankBox;
	public UITable table;
	public UIButton[] btnTab = new UIButton[4];
	/// <summary>
	/// Indexed by tab; SetMyRankInfoData writes indices 0 to 3, so both label arrays need four
	/// entries.
	/// </summary>
	public UILabel[] lbMyRank = new UILabel[4];
	public UILabel[] lbMyScore = new UILabel[4];

	private int _selectTab = 0;
	private List<RankBox> _listBox = new List<RankBox>();

	public void SetMyRankInfoData(int stageTotalRank, int stageTotalScore, int stageHighRank, int stageHighScore,
	                              int reviveRank, int reviveScore, int raidRank, int raidScore)
	{
		// Regroups the interleaved arguments into tab order, so rank[i] and score[i] belong to tab
		// i.
		int[] rank = { stageTotalRank, stageHighRank, reviveRank, raidRank };
		int[] score = { stageTotalScore, stageHighScore, reviveScore, raidScore };
		for (int i = 0; i < 4; i++)
		{
			lbMyRank[i].text = rank[i].ToString();
			lbMyScore[i].text = score[i].ToString();
		}
	}

	public void ShowRankPopup()
	{
		gameObject.SetActive(true);
		ChangeList(_selectTab);
	}

	public void OnClick_Close()
	{
		gameObject.SetActive(false);
	}

	public void OnClick_Menu(string name)
	{
		SoundMgr.Instance.PlayEFT("effect_02", 1, false);
		// A button name that matches none of the four falls back to tab 0.
		int tab = 0;

		if (name.Equals("Button-1"))
			tab = 0;
		else if (name.Equals("Button-2"))
			tab = 1;
		else if (name.Equals("Button-3"))
			tab = 2;
		else if (name.Equals("Button-4"))
			tab = 3;

		ChangeList(tab);
	}

	void ChangeList(int tab)
	{
		_selectTab = tab;

		// Tab 0, and any tab not matched below, reads the stage total array.
		RankInfo[] arrRank = DataMgr.Instance.stageTotalRank;
		if (tab == 1)
			arrRank = DataMgr.Instance.stageHighRank;
		else if (tab == 2)
			arrRank = DataMgr.Instance.reviveRank;
		else if (tab == 3)
			arrRank = DataMgr.Instance.raidRank;

		// the rows the ranking answer filled (an empty row has rank 0)
		int count = 0;
		// Example: ranks 1, 2, 3, 0, 0 give a count of 3; the scan stops at the first rank of 0,
		// so rows after it are ignored even if they are filled.
		while (count < arrRank.Length && arrRank[count].rank > 0)
			count++;

		// The pool only grows: with 5 rows pooled and a count of 8, three rows are added; with a
		// count of 3, none are added.
		for (int i = _listBox.Count; i < count; i++)
		{
			GameObject obj = NGUITools.AddChild(table.gameObject, rankBox);
			_listBox.Add(obj.GetComponent<RankBox>());
		}
		for (int i = 0; i < _listBox.Count; i++)
		{
			// Rows at or past count stay in the pool but are hidden, ready for a longer tab.
			_listBox[i].gameObject.SetActive(i < count);
			if (i < count)
			{
				_listBox[i].SetInfoRank(arrRank[i].rank, arrRank[i].name, arrRank[i].score, tab);
			}
		}
		// Lays out the table again after rows were shown or hidden.
		table.Reposition();

		for (int i = 0; i < btnTab.Length; i++)
		{
			btnTab[i].enabled = true;
		}
		// Every tab is re-enabled above, then only the chosen one is disabled, so it shows the
		// disabled state and cannot be clicked again; tab must be below btnTab.Length.
		btnTab[tab].enabled = false;
		btnTab[tab].SetState(UIButtonColor.State.Disabled, true);
	}
}
