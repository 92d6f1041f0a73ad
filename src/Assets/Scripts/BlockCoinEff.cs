using UnityEngine;
using DG.Tweening;

// A matched coin block flying to the coin counter; the first coin of a match pays the gold for all of them.
public class BlockCoinEff : MonoBehaviour
{
	public UISprite mySprite;

	public bool firstChk;
	public int coinCnt;
	public float moveStartTime;

	public void SetMoveBlock()
	{
		// Index 4 is the coin sprite; BlockEff uses the hero's index instead.
		mySprite.spriteName = BlockMgr.Instance.getItemName[4];

		// This converts the counter's world position to local space: jump there, read
		// localPosition, then jump back.
		Vector3 startPos = transform.localPosition;
		transform.position = GameMgr.Instance.screenUI.bCoinCntLabel.transform.position;
		Vector3 endPos = transform.localPosition;
		transform.localPosition = startPos;

		gameObject.SetActive(true);
		transform.DOLocalMove(endPos, 0.3f / GameMgr.Instance.gameSpeed).SetEase(Ease.Linear).OnComplete(() => {
			gameObject.SetActive(false);
			// Only the flagged coin pays, and it clears its flag, so a reused pooled coin won't
			// pay again.
			if (firstChk)
			{
				firstChk = false;
				GameMgr.Instance.SetBlockGold(coinCnt);
				BlockMgr.Instance.SetWaveBlockCoinCount(coinCnt);
			}
		});
	}
}
