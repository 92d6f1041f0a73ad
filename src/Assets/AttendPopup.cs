/*
 * Runs the daily attendance check and shows its calendar of reward boxes. ShowMenuDailyPopup shows
 * the network popup and posts the attend request; the SetAttendCheck callback hides that popup,
 * parses the JSON reply and stores the day count in MainUI.Instance.dailyAttend. A success code of
 * 1 also grants that day's reward and shows an alert; when the reply is JSON, ShowDailyPopup then
 * runs on both paths. ShowDailyPopup creates the boxes once, redraws them against the stored count
 * and activates the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttendPopup : MonoBehaviour
{
	public GameObject attendBox;
	public GameObject boxParent;

	/// <summary>
	/// Filled once by CreateBox; while it is not empty, later calls create no more boxes.
	/// </summary>
	private List<AttendBox> listAttendBox = new List<AttendBox>();

	public void ShowDailyPopup()
	{
		CreateBox();
		SetRedrawBox();
		gameObject.SetActive(true);
	}

	public void ShowMenuDailyPopup()
	{
		SetStartAttendCheck();
	}

	public void CreateBox()
	{
		// Only the first call builds boxes; later calls reuse them, and SetRedrawBox refreshes
		// them.
		if (listAttendBox.Count < 1)
		{
			float lengthX = -309f;
			float lengthY = 182f;
			float distX = 103f;
			float distY = 136f;
			for (int i = 0; i < DataMgr.Instance.arrDaily.Count; i++)
			{
				GameObject gObj = NGUITools.AddChild(boxParent, attendBox);
				AttendBox box = gObj.GetComponent<AttendBox>();
				listAttendBox.Add(box);
				// Lays the boxes out in rows of seven: for i = 9, column 2 and row 1 give x = -309
				// + 206 = -103 and y = 182 - 136 = 46.
				box.transform.localPosition = new Vector2(lengthX + (i % 7) * distX, lengthY - (i / 7) * distY);
				box.SetDailyInfo(DataMgr.Instance.GetDaily(i), MainUI.Instance.dailyAttend);
			}
		}
	}

	public void SetRedrawBox()
	{
		for (int i = 0; i < listAttendBox.Count; i++)
		{
			listAttendBox[i].RedrawInfo(MainUI.Instance.dailyAttend);
		}
	}

	//출석체크 소켓보내기
	private void SetStartAttendCheck()
	{
		PopupMgr.Instance.ShowNetworkPopup();
		FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST,
												"https://game-server.example:5000/game/attend");
		FenvotroHttp.Instance.Send(SetAttendCheck, true);
	}

	//출석체크 소켓받기
	private void SetAttendCheck(string data)
	{
		PopupMgr.Instance.HideNetworkPopup();

		if (FenvotroJson.Instance.IsJsonData(data))
		{
			//받기 성공:1, attend:몇일째 출석인지
			int successCode			= FenvotroJson.Instance.getInt("success");
			// The attend count is 1-based and also picks the reward entry below.
			int attendCode			= FenvotroJson.Instance.getInt("attend");
			//출석체크 몇일인지 저장
			MainUI.Instance.dailyAttend	= attendCode;

			Debug.Log(data);

			// Uses daily entry attendCode - 1, so an attend count of 3 reads entry 2.
			if (successCode == 1)
			{
				//받은 출석체크보상-id
				int value = DataMgr.Instance.GetDaily(attendCode - 1).GetValue();
				//받은 출석체크보상-타입
				int valueType = DataMgr.Instance.GetDaily(attendCode - 1).GetValueType();
				string rewardText = string.Empty;
				// speed
				if (valueType.Equals(0))
				{
					// The amount is in minutes, matching the 分 label, and is added to the current
					// buff as seconds: 30 adds 1800.
					DataMgr.Instance.SetTimeBuffSpeed(DataMgr.Instance.GetTimeBuffSpeed() + value * 60, true); //speed
					rewardText = "速度上昇 : " + value + " 分";
				}
				// atk
				else if (valueType.Equals(1))
				{
					DataMgr.Instance.SetTimeBuffAtk(DataMgr.Instance.GetTimeBuffAtk() + value * 60, true); //atk
					rewardText = "攻撃力上昇 : " + value + " 分";
				}
				// coin
				else if (valueType.Equals(2))
				{
					DataMgr.Instance.SetPoint(value, true);
					rewardText = "クリスタル : " + value + " 個";
				}
				// cash
				else if (valueType.Equals(3))
				{
					DataMgr.Instance.SetJewel(value, true);
					rewardText = "肉 : " + value + " 個";
				}
				// raidkey
				else if (valueType.Equals(4))
				{
					DataMgr.Instance.SetRaidPoint(value, true);
					rewardText = "魔界石 : " + value + " 個";
				}

				PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "ログインボーナス", attendCode + "日目\nログイン報酬を受け取りました。\n" + rewardText, null, null);
				ShowDailyPopup();
			}
			else
			{
				// When success is not 1, the popup still opens with the count stored above; a
				// reply that is not JSON shows nothing.
				ShowDailyPopup();
			}
		}
	}
}
