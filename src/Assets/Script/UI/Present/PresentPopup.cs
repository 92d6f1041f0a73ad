/*
 * Shows the player's gift list and lets each gift be claimed. CreatePresentList rebuilds empty
 * rows under the grid, and the caller then fills each row through _SetListInfo by its position.
 * RedrawPresent takes 60 seconds off every gift and drops any gift whose time reaches zero or
 * less. A claim posts the gift's idx; on a reply with success 1, RecvPushData pays the gift
 * through SetReward and removes its row. Every removal repositions the grid and rewrites MainUI's
 * gift count, and _sendBox holds the claimed row between the send and the reply.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresentPopup : MonoBehaviour {

	public GameObject presentBox;
	public UIGrid grid;

	private List<PresentBox> _listBox = new List<PresentBox>();
	private PresentBox _sendBox;

	public void OnPresentPopup()
	{
		gameObject.SetActive(true);
		grid.Reposition();
	}

	public void OnClick_Close()
	{
		gameObject.SetActive(false);
	}

	// the gift list from /giftlist: count boxes, then _SetListInfo for each
	public void CreatePresentList(int count)
	{
		// Old rows are destroyed first so that loading the list again does not stack new rows on
		// top of the old ones.
		for (int i = 0; i < _listBox.Count; i++)
		{
			Destroy(_listBox[i].gameObject);
		}
		_listBox.Clear();

		for (int i = 0; i < count; i++)
		{
			// The new rows stay blank until _SetListInfo fills them, but the count label already
			// shows the new total.
			GameObject obj = NGUITools.AddChild(grid.gameObject, presentBox);
			_listBox.Add(obj.GetComponent<PresentBox>());
		}
		RedrawCount();
	}

	public void _SetListInfo(int i, int idx, string title, int type, int count, int second)
	{
		// Each call adds a new PresentInfo component, so i must be below the count that was passed
		// to CreatePresentList.
		PresentInfo info = _listBox[i].gameObject.AddComponent<PresentInfo>();
		info.SetPresentInfo(idx, type, second, count, title, title);
		_listBox[i].SetInfo(info);
	}

	// every 60 s (MainUI): one minute less on each gift, expired gifts go
	public void RedrawPresent()
	{
		for (int i = 0; i < _listBox.Count; i++)
		{
			PresentInfo info = _listBox[i].presentInfo;
			info.SetPresentInfo(info.GetIdx(), info.GetType(), info.GetTime() - 60, info.GetValue(), info.GetTitle(), info.GetText());
			if (info.GetTime() <= 0)
			{
				RemoveBox(_listBox[i]);
				// RemoveBox takes the row out of _listBox, so the next row moves into slot i and
				// must be checked again. Example: with rows of 30 and 200 seconds, the first drops
				// to -30 and is removed, i returns to 0, and the second row, now at index 0, drops
				// to 140.
				i--;
			}
			else
			{
				_listBox[i].SetInfo(info);
			}
		}
	}

	public void SendPushData(PresentBox box)
	{
		// Only one claim is tracked at a time; a second press before the reply arrives replaces
		// _sendBox.
		_sendBox = box;
		PopupMgr.Instance.ShowNetworkPopup();

		FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/recvgift");
		FenvotroHttp.Instance.SetData("idx", box.presentInfo.GetIdx());
		FenvotroHttp.Instance.Send(RecvPushData, true);
	}

	void RecvPushData(string data)
	{
		PopupMgr.Instance.HideNetworkPopup();

		if (FenvotroJson.Instance.IsJsonData(data) && FenvotroJson.Instance.getInt("success") == 1)
		{
			PresentInfo info = _sendBox.presentInfo;
			// The reward comes from the row kept at send time, not from the server reply.
			SetReward(info.GetType_E(), info.GetValue());
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "プレゼント", info.GetText() + "\nを受け取りました。", null, null);
			RemoveBox(_sendBox);
		}
		else
		{
			PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "プレゼントを受け取ることができません。", null, null);
		}
	}

	// pays a gift (also a raid quest reward) by its kind; timed kinds are minutes
	public static void SetReward(E_PRESENT_TYPE type, int value)
	{
		switch (type)
		{
		case E_PRESENT_TYPE.GOLD:		DataMgr.Instance.SetGold(value, true);	break;
		case E_PRESENT_TYPE.JEWEL:		DataMgr.Instance.SetJewel(value, true);	break;
		case E_PRESENT_TYPE.POINT:		DataMgr.Instance.SetPoint(value, true);	break;
		case E_PRESENT_TYPE.RAIDPOINT:	DataMgr.Instance.SetRaidPoint(value, true);	break;
		// The value is in minutes and is turned into seconds, so 30 adds 1800 to the current buff;
		// a type with no case pays nothing.
		case E_PRESENT_TYPE.GAMESPEED:	DataMgr.Instance.SetTimeBuffSpeed(DataMgr.Instance.GetTimeBuffSpeed() + (value * 60), true);	break;
		case E_PRESENT_TYPE.GOLDBUFF:	DataMgr.Instance.SetTimeBuffGold(DataMgr.Instance.GetTimeBuffGold() + (value * 60), true);	break;
		case E_PRESENT_TYPE.ATKBUFF:	DataMgr.Instance.SetTimeBuffAtk(DataMgr.Instance.GetTimeBuffAtk() + (value * 60), true);	break;
		}
	}

	void RemoveBox(PresentBox box)
	{
		// The row leaves the list before RedrawCount runs, so the label shows the count without
		// it.
		_listBox.Remove(box);
		box.gameObject.SetActive(false);
		Destroy(box.gameObject);
		grid.Reposition();
		RedrawCount();
	}

	void RedrawCount()
	{
		MainUI.Instance.lbPresentCnt.text = _listBox.Count.ToString();
	}
}
