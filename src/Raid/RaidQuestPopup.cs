/*
 * Boxes are built from DataMgr's raid quest list under the table, redrawn when the popup opens,
 * and checked together by SetRaidQuestClearCheck. Until CreateRaidQuestBox has run, _listBox is
 * empty, so nothing shows and nothing is paid.
 */
using UnityEngine;
using System.Collections.Generic;

// The raid quests: one box per step of the raid quest table; a step reached is paid at once (SetRaidQuestClearCheck).
public class RaidQuestPopup : MonoBehaviour
{
	public GameObject raidQuestBox;
	public UITable table;

	private List<RaidQuestBox> _listBox = new List<RaidQuestBox>();

	/// <summary>
	/// Call this once: each call adds another full set of boxes to the table and to _listBox.
	/// </summary>
	public void CreateRaidQuestBox()
	{
		for (int i = 0; i < DataMgr.Instance.arrRaidQuestInfo.Count; i++)
		{
			GameObject obj = NGUITools.AddChild(table.gameObject, raidQuestBox);
			RaidQuestBox box = obj.GetComponent<RaidQuestBox>();
			box.SetInfo(DataMgr.Instance.arrRaidQuestInfo[i]);
			_listBox.Add(box);
		}
		table.Reposition();
	}

	public void OnRaidQuestPopup()
	{
		gameObject.SetActive(true);
		for (int i = 0; i < _listBox.Count; i++)
		{
			_listBox[i].RedrawBox();
		}
	}

	public void OnClick_Close()
	{
		gameObject.SetActive(false);
	}

	public void SetRaidQuestClearCheck()
	{
		for (int i = 0; i < _listBox.Count; i++)
		{
			RaidQuestInfo info = _listBox[i].raidQuestInfo;
			// A box that passes is paid, its level is recorded and an alert is shown in this same
			// pass, and then every box is redrawn.
			if (_listBox[i].ClearCheck())
			{
				PresentPopup.SetReward((E_PRESENT_TYPE)info.GetRewardType(), info.GetRewardValue());
				DataMgr.Instance.SetRaidQuestLevel((E_RAIDQUEST_TYPE)info.GetQuestType(), info.GetIdx(), true);
				PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "魔界クエスト", info.GetTitle() + "\n報酬を受け取りました。", null, null);
			}
			_listBox[i].RedrawBox();
		}
	}
}
