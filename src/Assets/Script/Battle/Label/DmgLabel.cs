/*
 * Drives a floating battle text label: damage or heal numbers with an optional type icon, combo
 * counts and a level-up notice. Start caches the UILabel, parks the object far above the view and
 * hides it. DmgText picks a bitmap font from GameMgr's fontMgr, animates the number with DOTween
 * and hides it when done. ComboText and LevelUpText only place and show the text.
 */
using UnityEngine;
using DG.Tweening;

public class DmgLabel : MonoBehaviour 
{
	public UISprite spEffect;

	private UILabel dmgLabel;
	private bool comboChk = false;

	void Start ()
	{
		dmgLabel = GetComponent<UILabel>();

		this.transform.localPosition = Vector2.up * 5000;

		this.gameObject.SetActive(false);
	}

	public enum E_DMG_TYPE
	{
		NORMAL = 0,		/* 일반 */
		CRITICAL,		/* 크리티컬 */
		COUNTER,		/* 반격 */
		DEFENCE,		/* 회피*/
	}

	public static string GetDmgTypeIconPath(E_DMG_TYPE idx)
	{
		switch (idx)
		{
			case E_DMG_TYPE.CRITICAL:	return "n_cri_img";
			case E_DMG_TYPE.COUNTER:	return "counter";
			case E_DMG_TYPE.DEFENCE:	return "replace";

			// NORMAL has no icon.
			default: return string.Empty;
		}
	}

	public void DmgText(Vector3 pos, double dmg, int type, E_DMG_TYPE e_type = E_DMG_TYPE.NORMAL)
	{
		// 회복 ,데미지, 크리티컬
		if (type == 1)
		{
			// Any other type value keeps the font set by the previous call.
			dmgLabel.bitmapFont = GameMgr.Instance.fontMgr.healFont;
		}
		else if (type == 2)
		{
			dmgLabel.bitmapFont = GameMgr.Instance.fontMgr.dmgFont;
		}
		else if (type == 3)
		{
			dmgLabel.bitmapFont = GameMgr.Instance.fontMgr.criFont;
		}

		this.transform.localScale = Vector2.one;

		// 일반 데미지면 보석 안뜸
		// 다른면 보석 뜨도록
		if (e_type == E_DMG_TYPE.NORMAL)
		{
			spEffect.gameObject.SetActive(false);
		}
		else 
		{
			// A CRITICAL e_type forces the critical font even if type chose a different one.
			if (e_type == E_DMG_TYPE.CRITICAL)
			{
				dmgLabel.bitmapFont = GameMgr.Instance.fontMgr.criFont;
			}

			spEffect.spriteName = GetDmgTypeIconPath(e_type);
			spEffect.gameObject.SetActive(true);
			spEffect.MakePixelPerfect();
		}

		this.transform.localPosition = pos;
		// Setting the colour to white also puts alpha back to 1 after the previous fade.
		dmgLabel.color = Color.white;
		// "#0" rounds to a whole number.
		dmgLabel.text = dmg.ToString("#0");

		// With int bounds the sideways drift is -130 to 129 units.
		float random = Random.Range(-130, 130);

        dmgLabel.gameObject.SetActive(true);
		// The 80-unit rise plays out and back over two 0.5 s loops. This matches the 1 s sideways
		// move, whose updates lower alpha by 0.025 each and whose completion hides the label.
		this.transform.DOLocalMoveY(this.transform.localPosition.y + 80f, 0.5f).SetLoops(2, LoopType.Yoyo);
		this.transform.DOLocalMoveX(this.transform.localPosition.x + random, 1f)
            .SetEase(Ease.Linear)
            .OnUpdate(() => { dmgLabel.alpha -= 0.025f; })
            .OnComplete(() => { dmgLabel.gameObject.SetActive(false); });
	}



	public void ComboText(Vector3 pos, int combo)
	{
		this.transform.position = pos;
		this.transform.localPosition = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y);
		dmgLabel.color = Color.red;
		dmgLabel.text = string.Format("{0} Combo", combo);

		comboChk = true;

        dmgLabel.gameObject.SetActive(true);
	}

	public void LevelUpText(Vector3 pos)
	{
		dmgLabel.bitmapFont = GameMgr.Instance.fontMgr.gameFont;
		this.transform.position = pos;
		// Places the text 130 local units above the given point. Unlike DmgText, no tween hides it
		// afterwards.
		this.transform.localPosition = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y + 130);
		this.transform.localScale = Vector2.one;
		dmgLabel.color = Color.yellow;
		dmgLabel.text = "Level Up!!";

		dmgLabel.gameObject.SetActive(true);
	}

}
