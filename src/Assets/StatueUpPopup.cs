/*
 * Fills in the result popup after a statue upgrade attempt. SetPopupInfo picks the success or
 * failure panel and the title sprite, then SetStatueInfo fills the before-and-after labels. Each
 * value is read from DataMgr at call time, so the popup should be shown after the stored statue
 * level has already changed.
 */
using UnityEngine;

public class StatueUpPopup : MonoBehaviour
{
	public UISprite spTitle;//title_success, title_fail
	public UISprite spIcon; //strawberry, orange, grape, apple
	public UILabel lbLevelText;	//強化度 数値
	public UILabel lbStatText;	// ％
	public UILabel lbLevel;
	public UILabel lbStat;	// ％
	public GameObject p_Success;
	public GameObject p_Failed;

	public void SetPopupInfo(bool success, int prIdx)
	{
		// Both panels are hidden first so that only the one for this result stays visible when the
		// popup is reused.
		p_Success.gameObject.SetActive(false);
		p_Failed.gameObject.SetActive(false);

		if (success)
		{
			spTitle.spriteName = "t_statue_success";
			// The icon depends on the total level over all statues, not on the prIdx statue alone.
			spIcon.spriteName = GameData.GetStatueIconPath(DataMgr.Instance.GetPlayerStatueTotalLevel());
			p_Success.gameObject.SetActive(true);
		}
		else
		{
			spTitle.spriteName = "t_statue_fail";
			spIcon.spriteName = GameData.GetStatueIconPath(DataMgr.Instance.GetPlayerStatueTotalLevel());
			p_Failed.gameObject.SetActive(true);
		}
		// The labels are filled last, reading the level that is stored after the attempt.
		SetStatueInfo(success, prIdx);
	}

	private void SetStatueInfo(bool suc, int prIdx)
	{
		if (suc)
		{
			//骨董品 成功前
			lbLevelText.text = string.Format("強化度 {0}", DataMgr.Instance.GetPlayerStatue(prIdx) - 1);
			lbStatText.text = string.Format("ステータス {0}%", DataMgr.Instance.GetStatueData(DataMgr.Instance.GetPlayerStatue(prIdx) - 1).GetStat());
			//骨董品後
			lbLevel.text = string.Format("強化度 {0}", DataMgr.Instance.GetPlayerStatue(prIdx));
			lbStat.text = string.Format("{0}%", DataMgr.Instance.GetStatueData(DataMgr.Instance.GetPlayerStatue(prIdx)).GetStat());
		}
		else
		{
			//骨董品　失敗前
			lbLevelText.text = string.Format("強化度 {0}", DataMgr.Instance.GetPlayerStatue(prIdx) + 1);
			lbStatText.text = string.Format("ステータス {0}%", DataMgr.Instance.GetStatueData(DataMgr.Instance.GetPlayerStatue(prIdx) + 1).GetStat());
			//骨董品後
			lbLevel.text = string.Format("{0}", DataMgr.Instance.GetPlayerStatue(prIdx));
			lbStat.text = string.Format("{0}%", DataMgr.Instance.GetStatueData(DataMgr.Instance.GetPlayerStatue(prIdx)).GetStat());
		}
	}
}
