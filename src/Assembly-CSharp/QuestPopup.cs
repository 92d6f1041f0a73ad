using UnityEngine;
using System.Collections.Generic;

public class QuestPopup : MonoBehaviour {

	public GameObject questBox;
	public UITable table;

	private List<QuestBox> _listBox = new List<QuestBox>();

	// one box per quest kind, showing the kind's current level
	public void SetQuestBox()
	{
		for (int i = 0; i < DataMgr.Instance.arrQuest.Length; i++)
		{
			GameObject obj = NGUITools.AddChild(table.gameObject, questBox);
			QuestBox box = obj.GetComponent<QuestBox>();
			box.idx = i;
			_listBox.Add(box);
		}
		RedrawQuestBox();
	}

	public void OnQuestPopup()
	{
		gameObject.SetActive(true);
		RedrawQuestBox();
	}

	public void OnClick_Close()
	{
		gameObject.SetActive(false);
	}

	// receive every completed quest at once
	public void OnClick_AllClear()
	{
		for (int i = 0; i < _listBox.Count; i++)
		{
			if (_listBox[i].gameObject.activeSelf && _listBox[i].GetClearChk())
			{
				_listBox[i].OnQuestClearBtnAll();
			}
		}
		RedrawQuestBox();
		PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "クエスト", "クエスト報酬を受け取りました。", null, null);
	}

	// every frame: a claimed box shows its next level at once, so the same level cannot be claimed twice
	void Update()
	{
		RedrawQuestBox();
	}

	void RedrawQuestBox()
	{
		for (int i = 0; i < _listBox.Count; i++)
		{
			E_QUEST_TYPE type = (E_QUEST_TYPE)i;
			_listBox[i].SetInfo(DataMgr.Instance.GetQuest(type, DataMgr.Instance.GetQuestLevel(type)));
		}
		table.Reposition();
	}
}
