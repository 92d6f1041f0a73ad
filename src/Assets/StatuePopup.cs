/*
 * Shows the statue popup: a header with icon, stone count and total percent, and four StatueBox
 * rows under a UITable. The first show creates the rows; later shows redraw them. While the object
 * is active, Update redraws everything about once per second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StatuePopup : MonoBehaviour
{
	public GameObject statueBox;
	public UISprite spStatueIcon; //strawberry, orange, grape, apple
	public UILabel lbStatueValue; //骨董品 数値
	public UILabel lbStatuePer;	//強化 %
	public UIButton btnEx; // 骨董品属性説明
	public UITable table;
	public GameObject popupEx;	//骨董品じゃ足りない時、骨董品属性説明

	public UIButton btnTest;	//test

	/// <summary>
	/// Seconds since the last redraw; reset to zero each time it passes one second.
	/// </summary>
	private float time = 0f;

	private List<StatueBox> listBox = new List<StatueBox>();

	public void ShowStatuePopup()
	{
		// An empty list means the boxes have not been created yet.
		if (listBox.Count < 1)
		{
			CreateStatueBox();
		}
		else
		{
			gameObject.SetActive(true);
			RedrawStatue();
		}
	}

	private void Update()
	{
		time += Time.deltaTime;
		if (time > 1f)
		{
			RedrawStatue();
			time = 0f;
		}
	}

	private void CreateStatueBox()
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject gObj = NGUITools.AddChild(table.gameObject, statueBox.gameObject);
			StatueBox box = gObj.GetComponent<StatueBox>();
			listBox.Add(box);
			box.SetInfo(DataMgr.Instance.GetStatueData(DataMgr.Instance.GetPlayerStatue(i)), i);
		}
		gameObject.SetActive(true);
		RedrawStatue();
		// Runs after all four children are added, so the table lays them out together.
		table.Reposition();
	}

	public void RedrawStatue()
	{
		
		//骨董品アイコン
		spStatueIcon.spriteName = GameData.GetStatueIconPath(DataMgr.Instance.GetPlayerStatueTotalLevel());
		//骨董品数量（値段）
		lbStatueValue.text = FenvotroUtils.ConvertNumberToString(DataMgr.Instance.GetStatueStone());
		//骨董品　（％）
		lbStatuePer.text = DataMgr.Instance.GetPlayerStatueTotalStat() + "%";

		// Indexes four entries, so it depends on CreateStatueBox having filled the list first.
		for (int i = 0; i < 4; i++)
		{
			listBox[i].SetInfo(DataMgr.Instance.GetStatueData(DataMgr.Instance.GetPlayerStatue(i)), i);
		}
	}

	public void OnClick_Ex()
	{
		popupEx.gameObject.SetActive(true);
	}

	public void OnClick_Test()
	{
	}
}
