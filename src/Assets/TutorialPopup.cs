/*
 * Drives a step-by-step tutorial overlay. StartTutorial runs each E_TUTORIAL only once, using a
 * PlayerPrefs flag, and starts at step 1. NextTutorial and OnClick_Black advance the step or close
 * the overlay. SetDisplay turns the current (_tuto, _num) pair into a highlight rectangle, a text
 * box and an arrow or finger, then places the four black textures around the rectangle.
 */
using UnityEngine;

public class TutorialPopup : MonoBehaviour
{
	public UITexture txBlackU;
	public UITexture txBlackD;
	public UITexture txBlackL;
	public UITexture txBlackR;
	public UISprite txTextBox;
	public UILabel lbTextBox;
	public UISprite spArrow;
	public UISprite spFinger;

	public TweenPosition tweenPosArrow;

	/// <summary>
	/// Together with _num, chooses the branch that SetDisplay draws.
	/// </summary>
	private E_TUTORIAL _tuto;
	private int _num = 1;

	public void StartTutorial(E_TUTORIAL tuto)
	{
		// The key joins "Tutorial" with the enum name. A missing key reads as 0, and the flag is
		// set before anything is shown, so the tutorial never repeats even if it is closed
		// part-way.
		if (PlayerPrefs.GetInt("Tutorial" + tuto) == 0)
		{
			PlayerPrefs.SetInt("Tutorial" + tuto, 1);

			// Hides the package popup so it does not sit over the overlay.
			MainUI.Instance.objPackagePopup.gameObject.SetActive(false);
			gameObject.SetActive(true);
			_tuto = tuto;
			_num = 1;
			SetDisplay();
		}
	}

	/// <summary>
	/// Returns true only when the overlay is visible and a step was advanced; when it is hidden,
	/// _num is left unchanged.
	/// </summary>
	public bool NextTutorial()
	{
		if (gameObject.activeSelf)
		{
			_num++;
			SetDisplay();
			return true;
		}
		else
		{
			return false;
		}
	}

	private void SetDisplay()
	{
		// Stay zero and empty when no branch matches the current step, as with MAIN_1 at step 3.
		Vector3 txPos = new Vector3(0.0f, 0.0f, 0.0f);
		Vector2 txSize = new Vector2(0.0f, 0.0f);
		string txTextStr = string.Empty;
		Vector3 txTextPos = new Vector3(0.0f, 0.0f, 0.0f);
		bool isIPhoneX = false;


		// Matches only this exact 1125x2436 resolution; the isIPhoneX flag raises txPos for
		// MAIN_5, MAIN_6 and MAIN_7.
		if ((Screen.width == 1125) && (Screen.height == 2436))
		{
			isIPhoneX = true;
		}


		// Both pointers are hidden first; each step turns on the one it needs.
		spArrow.gameObject.SetActive(false);
		spFinger.gameObject.SetActive(false);


		if (_tuto == E_TUTORIAL.MAIN_1)
		{
			if (_num == 1)
			{
				// Step 1 of MAIN_1, MAIN_2 and MAIN_4 calls OnClick_Back before the main button is
				// highlighted.
				MainUI.Instance.OnClick_Back();
				txPos = new Vector3(62.0f, -619.0f, 0.0f);
				txSize = new Vector2(114.0f, 84.0f);
				txTextStr = "おー！転生できるようになったで！\nお宝ボタンをタップしてみて！";
				txTextPos = new Vector3(100.0f, -520.0f, 0.0f);
				spArrow.gameObject.SetActive(true);
				spArrow.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				tweenPosArrow.from = new Vector3(-50.0f, -619.0f, 0.0f);
				// The arrow tween slides 100 units to the right: from x -50 to x 50 at y -619.
				tweenPosArrow.to = new Vector3(tweenPosArrow.from.x + 100.0f, tweenPosArrow.from.y, 0.0f);
			}
			else if (_num == 2)
			{
				txPos		= new Vector3(244f, -14f, 0f);
				txSize		= new Vector2(184f, 106f);
				txTextStr	= "転生ってのは大量のクリスタルをもらう必殺技\n武器とかコスプレとかもったままニューゲームや！\n詳しくはカントニーから聞いて！";
				txTextPos	= new Vector3(130f, 95f, 0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(-76f, 24f, 0f); //rebirth
			}
		}
		else if (_tuto == E_TUTORIAL.MAIN_2)
		{
			if (_num == 1)
			{
				MainUI.Instance.OnClick_Back();
				txPos = new Vector3(62.0f, -619.0f, 0.0f);
				txSize = new Vector2(114.0f, 84.0f);
				txTextStr = "いえーい！お宝ガチャが引ける！\nお宝ボタンをタップしてみて！";
				txTextPos = new Vector3(100.0f, -520.0f, 0.0f);
				spArrow.gameObject.SetActive(true);
				spArrow.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				tweenPosArrow.from = new Vector3(-50.0f, -619.0f, 0.0f);
				tweenPosArrow.to = new Vector3(tweenPosArrow.from.x + 100.0f, tweenPosArrow.from.y, 0.0f);
			}
			else if (_num == 2)
			{
				txPos		= new Vector3(24f, -14f, 0f);
				txSize		= new Vector2(184f, 106f);
				txTextStr	= "お宝はもってるだけで攻撃力とかアップしてくれるんや！\n転生でクリスタルを大量に集めて宝物にかえよう！";
				txTextPos	= new Vector3(130f, 95f, 0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(334f, 20f, 0f); //package
			}
			else if (_num == 3)
			{
				txPos		= new Vector3(-62.0f, -619.0f, 0f);
				txSize		= new Vector2(114.0f, 84.0f);
				txTextStr	= "そや、クリスタルは装備にも使うで！\n装備ボタンをタップしてみて。";
				txTextPos	= new Vector3(-50.0f, -520.0f, 0.0f);
				spArrow.gameObject.SetActive(true);
				spArrow.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				tweenPosArrow.from = new Vector3(-200.0f, -619.0f, 0.0f);
				tweenPosArrow.to = new Vector3(tweenPosArrow.from.x + 100.0f, tweenPosArrow.from.y, 0.0f);
			}
			else if (_num == 4)
			{
				txPos		= new Vector3(74f, -146f, 0f);
				txSize		= new Vector2(558f, 402f);
				txTextStr	= "装備は攻撃力、体力を爆発的に成長させる。\n特に序盤では宝物より効率は高いのを覚えといて！";
				txTextPos	= new Vector3(-45f, 130f, 0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(124f, 44f, 0f); //high
			}
		}
		else if (_tuto == E_TUTORIAL.MAIN_3)
		{
			if (_num == 1)
			{
				txPos		= new Vector3(-148f, -150f, 0f);
				txSize		= new Vector2(80f, 80f);
				txTextStr =	"獲得したお宝が気に入らなかったら\nクリスタルに売却することもできるで！";
				txTextPos	= new Vector3(-24f, -48f, 0f);
				spArrow.gameObject.SetActive(true);
				spArrow.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				tweenPosArrow.from = new Vector3(-300.0f, -143.0f, 0.0f);
				tweenPosArrow.to = new Vector3(tweenPosArrow.from.x + 100.0f, tweenPosArrow.from.y, 0.0f);
			}
			else if (_num == 2)
			{
				txPos = new Vector3(230f, -480f, 0f);
				txSize = new Vector2(184f, 78f);
				txTextStr = "ノーマル売却やと、消費したクリスタルの\n半分が戻ってくるねん。";
				txTextPos = new Vector3(128f, -390f, 0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(10f, -465f, 0f); //normal
			}
			else if (_num == 3)
			{
				txPos = new Vector3(0f, -480f, 0f);
				txSize = new Vector2(184f, 78f);
				txTextStr = "完全売却の場合は、100%戻ってくるけど、、、\n肉を消費するので、よく考えてな。";
				txTextPos = new Vector3(-100f, -390f, 0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(-218f, -465f, 0f); //perfect
			}
		}
		else if (_tuto == E_TUTORIAL.MAIN_4)
		{
			if (_num == 1)
			{
				MainUI.Instance.OnClick_Back();
				txPos		= new Vector3(59f, 640f, 0f);
				txSize		= new Vector2(160f, 60f);
				txTextStr	= "ボス討伐ボーナスでクリスタルがもらえたので\n装備を購入してみよう！";
				txTextPos	= new Vector3(51f, 552f, 0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(216f, 492f, 0f); //getcash
			}
			else if (_num == 2)
			{
				txPos		= new Vector3(-62.0f, -619.0f, 0f);
				txSize		= new Vector2(114.0f, 84.0f);
				txTextStr	= "装備ボタンをタップしてみて！";
				txTextPos	= new Vector3(-50.0f, -520.0f, 0.0f);
				spArrow.gameObject.SetActive(true);
				spArrow.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
				tweenPosArrow.from = new Vector3(-200.0f, -619.0f, 0.0f);
				tweenPosArrow.to = new Vector3(tweenPosArrow.from.x + 100.0f, tweenPosArrow.from.y, 0.0f);
			}
			else if (_num == 3)
			{
				txPos		= new Vector3(74f, -146f, 0f);
				txSize		= new Vector2(558f, 402f);
				txTextStr	= "クリスタルを使って装備レベルアップするねん。\n装備は転生してもそのまま。詳しくはあとで。";
				txTextPos	= new Vector3(-45f, 130f, 0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(230f, 69f, 0f); //levelup
			}
		}
		else if (_tuto == E_TUTORIAL.MAIN_5)
		{
			{
				// MAIN_5 does not check _num, so every step shows this same content.
				txPos		= new Vector3(-350f, 593f, 0f);
				if (isIPhoneX)
				{
					txPos = new Vector3(-350f, 710f, 0f);
				}
				txSize		= new Vector2(300f, 50f);
				txTextStr	= "10面クリア報酬でカプサイシンもらえた！\n30分間速度が倍になるねん！ショップでも売ってるで。";
				txTextPos	= new Vector3(-25.0f, 505f, 0.0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(290f, 446f, 0f); //submenu_capsaisin
			}
		}
		else if (_tuto == E_TUTORIAL.MAIN_6)
		{
			{
				txPos		= new Vector3(-350f, 593f, 0f);
				if (isIPhoneX)
				{
					txPos = new Vector3(-350f, 710f, 0f);
				}
				txSize		= new Vector2(300f, 50f);
				txTextStr	= "20面クリア報酬で黄金の豚の貯金箱もらえた！\n30分間獲得コインが倍になる！ショップでも売ってるで。";
				txTextPos	= new Vector3(-25.0f, 505f, 0.0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(245f, 423f, 0f); //submenu_piggybank
			}
		}
		else if (_tuto == E_TUTORIAL.MAIN_7)
		{
			if (_num == 1)
			{
				// The highlight follows the raid button's current x position.
				txPos = new Vector3(MainUI.Instance.btnRaid.transform.localPosition.x, 575.0f, 0f);
				if (isIPhoneX)
				{
					txPos = new Vector3(MainUI.Instance.btnRaid.transform.localPosition.x, 660.0f, 0f);
				}
				txSize		= new Vector2(114.0f, 84.0f);
				txTextStr	= "でたーーー！魔界探検モード！";
				txTextPos	= new Vector3(80.0f, 580.0f, 0.0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(190f, 510f, 0f); //raid
			}
			else if (_num == 2)
			{
				txPos = new Vector3(MainUI.Instance.btnRaid.transform.localPosition.x, 575.0f, 0f);
				if (isIPhoneX)
				{
					txPos = new Vector3(MainUI.Instance.btnRaid.transform.localPosition.x, 660.0f, 0f);
				}
				txSize		= new Vector2(114.0f, 84.0f);
				txTextStr	= "手動でボスを討伐するエリアや。\nオーラとかはここでしか入手できへんで！";
				txTextPos	= new Vector3(80.0f, 480.0f, 0.0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(295f, 413f, 0f); //karasu
			}
		}
		else if (_tuto == E_TUTORIAL.MAIN_8)
		{
			if (_num == 1)
			{
				txPos		= new Vector3(200f, 300f, 0f);
				txSize		= new Vector2(120f, 120f);
				txTextStr	= "この子の名前はチエ。チエとの出会いの話ちょっと聞いてやで!";
				txTextPos	= new Vector3(80.0f, 580.0f, 0.0f);
				spFinger.gameObject.SetActive(true);
				spFinger.transform.localPosition = new Vector3(190f, 510f, 0f); //raid
			}
		}


		// Frames the highlight, shown for MAIN_1 step 1 with centre (62, -619) and size (114, 84):
		// top edge at y -577, left edge at x 5, right edge at x 119. The bottom piece's y depends
		// only on the height, so it sits at -84.
		txBlackU.transform.localPosition = new Vector3(0.0f, txPos.y + txSize.y / 2.0f, 0.0f);
		txBlackD.transform.localPosition = new Vector3(0.0f, 0 - txSize.y, 0.0f);
		txBlackL.transform.localPosition = new Vector3(txPos.x - txSize.x / 2.0f, 0.0f, 0.0f);
		txBlackR.transform.localPosition = new Vector3(txPos.x + txSize.x / 2.0f, 0.0f, 0.0f);
		// The side pieces take the highlight's height: 84 in that example.
		txBlackL.height = (int)txSize.y;
		txBlackR.height = (int)txSize.y;


		Debug.Log("tutorial_text: " + txTextStr);


		lbTextBox.text = txTextStr;
		// The box is sized after the text is assigned, to 110% of the label's width and 150% of
		// its height: a 200x40 label gives a 220x60 box.
		txTextBox.width = (int)(lbTextBox.width * 1.1);
		txTextBox.height = (int)(lbTextBox.height * 1.5);
		txTextBox.transform.localPosition = txTextPos;
	}

	public void OnClick_Black()
	{
		// On these steps a tap on the overlay moves to the next step instead of closing it.
		if ((_tuto == E_TUTORIAL.MAIN_2 && _num == 2) ||	// package 
			(_tuto == E_TUTORIAL.MAIN_3 && _num == 2) ||	// normalselled 
			(_tuto == E_TUTORIAL.MAIN_4 && _num == 1) ||	// getcash 
			(_tuto == E_TUTORIAL.MAIN_7 && _num == 1))
		{
			NextTutorial();
			return;
		}

		// Closing the last MAIN_1 or MAIN_7 step opens the matching comic.
		if (_tuto.Equals(E_TUTORIAL.MAIN_1) && _num == 2)
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.REVIVE, false);
		}
		if (_tuto.Equals(E_TUTORIAL.MAIN_7) && _num == 2)
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.RAID, false);
		}

		// Any other tap hides the overlay and leaves _tuto and _num as they are.
		gameObject.SetActive(false);
	}
}
