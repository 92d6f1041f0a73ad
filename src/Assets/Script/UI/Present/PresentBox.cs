/*
 * One entry in the present list. SetInfo fills the labels from a PresentInfo and keeps a reference
 * to it. OnPresentOkBtn passes this box to the present popup's SendPushData.
 */
using UnityEngine;

public class PresentBox : MonoBehaviour {

	public UISprite iconSp;
	public UILabel titleLb;
	public UILabel textLb;
	public UILabel timeLb;
	public UILabel valueLb;

	public PresentInfo presentInfo;
	public UIDragScrollView scroll;

	public void SetInfo(PresentInfo info)
	{
		this.presentInfo = info;
		iconSp.spriteName = GameData.GetPresentIconPath(info.GetType_E());
		titleLb.text = info.GetTitle();
		textLb.text = info.GetText();
		timeLb.text = GetPresentTimeStr(info.GetTime());

		// Types below 4 and raid points show as formatted counts. All other types show the value
		// with a minutes suffix.
		if(info.GetType() < 4
		   || info.GetType() == E_PRESENT_TYPE.RAIDPOINT.GetHashCode())
		{
			valueLb.text = FenvotroUtils.ConvertNumberToString(info.GetValue());
		}
		else
		{
			valueLb.text = string.Format("{0}分", info.GetValue());
		}
	}

	public void OnPresentOkBtn()
	{
		MainUI.Instance.objPresentPopup.SendPushData(this);
	}

	/// <summary>
	/// time is in seconds and divisions truncate. 3599 gives 59 minutes, 30 gives 0, and 90000
	/// gives 1 day 1 hour.
	/// </summary>
	public string GetPresentTimeStr(int time)
	{
		if(time < (60 * 60))
		{
			return string.Format("残り{0}分", time/60);
		}
		else if(time < (60 * 60 * 24))
		{
			return string.Format("残り{0}時間", time/60/60);
		}
		else
		{
			int day = time/60/60/24;
			int hour = (time/60/60)%24;
			return string.Format("残り{0}日 {1}時間", day, hour);
		}
	}
}
