using UnityEngine;
using DG.Tweening;

// A matched block's icon (or a fired skill slot) flying to its hero; on arrival the hero gets that attack.
public class BlockEff : MonoBehaviour
{
	public UISprite mySprite;

	public bool setAtkChk;
	public int playerId;
	public int atkID;
	public bool buffChk;
	public int skillNum;
	public float moveStartTime;

	public void SetMoveBlock()
	{
		TestPlayer player = GameMgr.Instance.player[playerId];
		// The sprite index is the hero's index.
		mySprite.spriteName = BlockMgr.Instance.getItemName[playerId];

		// Same local-space trick as the coin, aimed at the hero.
		Vector3 startPos = transform.localPosition;
		transform.position = player.transform.position;
		Vector3 endPos = transform.localPosition;
		transform.localPosition = startPos;

		gameObject.SetActive(true);
		transform.DOLocalMove(endPos, 0.3f / GameMgr.Instance.gameSpeed).SetEase(Ease.Linear).OnComplete(() => {
			gameObject.SetActive(false);
			// Cleared before the attack is added; setAtkChk is true only while the icon is in
			// flight.
			setAtkChk = false;
			if (buffChk)
				player.buffAttackCnt(atkID);
			else
				player.AddAttackCnt(atkID);
		});
	}
}
