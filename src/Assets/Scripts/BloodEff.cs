/*
 * SetBloodEff writes the heal, resets the alpha, moves the label to the given position and tweens
 * it upward until it hides.
 */
using UnityEngine;
using DG.Tweening;

// The warrior's life-steal amount rising over him.
public class BloodEff : MonoBehaviour
{
	public UILabel myLabel;

	public void SetBloodEff(long heal, Vector3 pos)
	{
		myLabel.text = "+" + FenvotroUtils.ConvertNumberToString(heal);
		myLabel.alpha = 1f;
		transform.position = pos;
		gameObject.SetActive(true);

		// A higher game speed shortens the rise. Alpha drops 0.01 on each tween update, so the
		// fade depends on frame count.
		transform.DOLocalMoveY(transform.localPosition.y + 30f, 1f / GameMgr.Instance.gameSpeed).SetEase(Ease.Linear)
			.OnUpdate(() => { myLabel.alpha -= 0.01f; })
			.OnComplete(() => { gameObject.SetActive(false); });
	}
}
