/*
 * Runs a tap-driven block tutorial made of steps 1 to 13, each shown by the panel tutoStep[step -
 * 1]. When SetTutoStep opens a step, it sets up board blocks, touch blockers, skill slots and the
 * looping pointer arrow for that step. When it closes a step, it stops the arrow, increments
 * GameMgr.tutorialNum and saves the new value to PlayerPrefs. Update watches for a mouse or touch
 * release on whichever panel is showing, then closes that step and usually opens the next one.
 * Some panels need several taps first, for extra text or comic cuts. Closing step 12 schedules
 * step 13, and closing step 13 marks the tutorial finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BlockTuto : MonoBehaviour
{
	/// <summary>
	/// Entry i is the panel for step i + 1, so SetTutoStep and Update need at least 13 entries.
	/// </summary>
	public GameObject[] tutoStep;

	public UISprite tutoArrow;

	public GameObject menuFade;

	public GameObject blockTouch;

	public GameObject skillTouch;

	public GameObject topUiTouch;

	private Tweener arrowTweener;

	public GameObject step8Mask;

	public GameObject step3Finger;

	public GameObject step8Finger;

	public GameObject step2Text2;

	public GameObject step3Text2;

	public GameObject step6Text2;

	public GameObject[] step8Text;

	/// <summary>
	/// Counts the taps made on the step 8 panel. Each tap reveals the next entry of step8Text until
	/// every entry is shown.
	/// </summary>
	private int step8TextCnt;

	public GameObject[] step7Cut;

	private int step7Cnt;

	/// <summary>
	/// The panels are checked from the highest index to the lowest. A tap that opens step n + 1
	/// activates a panel already checked in this frame, so the same release cannot also advance the
	/// newly opened step.
	/// </summary>
	private void Update()
	{
		if (tutoStep[12].activeSelf)
		{
			// Closing step 13 finishes the tutorial, and the play guide comic is then shown on
			// top.
			if (Input.GetMouseButtonUp(0))
			{
				SetTutoStep(13, false);
				MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PLAYGUIDE);
			}
		}
		if (tutoStep[10].activeSelf)
		{
			if (Input.GetMouseButtonUp(0))
			{
				SetTutoStep(11, false);
			}
		}
		if (tutoStep[7].activeSelf)
		{
			if (Input.GetMouseButtonUp(0))
			{
				// Tap 1 shows text 0 and moves the finger, and tap 2 shows text 1 and moves it
				// again. Tap 3 shows text 2, swaps the finger for the mask, points the arrow down
				// at block [2,2] and hands the board to tutorial mode 8. After that, taps only
				// raise the counter.
				if (step8TextCnt < step8Text.Length)
				{
					step8Text[step8TextCnt].SetActive(true);
					if (step8TextCnt.Equals(0))
					{
						step8Finger.transform.localPosition = new Vector2(-20f, 19f);
					}
					else if (step8TextCnt.Equals(1))
					{
						step8Finger.transform.localPosition = new Vector2(154f, -86f);
					}
					else if (step8TextCnt.Equals(2))
					{
						step8Finger.SetActive(false);
						step8Mask.SetActive(true);
						SetTutoArrow(1, Board.Instance.blocks[2, 2].transform.position);
						blockTouch.SetActive(false);
						Board.Instance.TutorialBlock(8);
					}
				}
				step8TextCnt++;
			}
		}
		if (tutoStep[6].activeSelf)
		{
			// With three cuts: tap 1 hides cut 0 and shows cut 1. Tap 2 shows cut 2, the last one,
			// which reshuffles the board, restores a 10 s hint time and ends tutorial blocking.
			// Tap 3 makes step7Cnt 3 and closes step 7.
			if (Input.GetMouseButtonUp(0) && step7Cut[step7Cnt].activeSelf)
			{
				step7Cut[step7Cnt].SetActive(false);
				step7Cnt++;
				if (step7Cnt >= step7Cut.Length)
				{
					SetTutoStep(7, false);
				}
				else
				{
					step7Cut[step7Cnt].SetActive(true);
					if (step7Cnt == step7Cut.Length - 1)
					{
						BlockMgr.Instance.NoMatchChangeBlocks();
						BlockMgr.Instance.hintTime = 10f;
						GameMgr.Instance.tutorialBlock = false;
						blockTouch.SetActive(false);
						skillTouch.SetActive(false);
					}
				}
			}
		}
		if (tutoStep[5].activeSelf)
		{
			if (Input.GetMouseButtonUp(0))
			{
				// This step takes two taps. The first tap reveals the second text and moves the
				// finger. The second tap finds that text already active, so it closes step 6 and
				// opens step 7.
				if (step6Text2.activeSelf)
				{
					SetTutoStep(6, false);
					SetTutoStep(7, true);
				}
				step6Text2.SetActive(true);
				tutoStep[5].transform.Find("Finger").transform.localPosition = new Vector2(58f, 396f);
			}
		}
		if (tutoStep[4].activeSelf)
		{
			if (Input.GetMouseButtonUp(0))
			{
				SetTutoStep(5, false);
				SetTutoStep(6, true);
			}
		}
		if (tutoStep[2].activeSelf)
		{
			// Taps are ignored until the second text of step 3 is active.
			if (Input.GetMouseButtonUp(0) && step3Text2.activeSelf)
			{
				step3Finger.SetActive(false);
				SetTutoStep(3, false);
				SetTutoStep(4, true);
			}
		}
		if (tutoStep[1].activeSelf && Input.GetMouseButtonUp(0))
		{
			// This uses the same two-tap pattern as step 6, so the second tap moves from step 2 to
			// step 3.
			if (step2Text2.activeSelf)
			{
				SetTutoStep(2, false);
				SetTutoStep(3, true);
			}
			step2Text2.SetActive(true);
			tutoStep[1].transform.Find("Finger").transform.localPosition = new Vector2(220f, 366f);
		}
	}

	/// <summary>
	/// Based on the code, UDLR 0 rotates 90° and drifts up, 1 rotates -90° and drifts down, 2
	/// mirrors X and drifts left, and 3 drifts right. The target is computed after the arrow is
	/// placed at pos, so it moves 100 units from that spot on each one-second loop. Any other value
	/// leaves the arrow and arrowTweener untouched.
	/// </summary>
	public void SetTutoArrow(int UDLR, Vector3 pos)
	{
		if (UDLR.Equals(0))
		{
			InitArrow();
			tutoArrow.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
			tutoArrow.transform.position = pos;
			tutoArrow.gameObject.SetActive(true);
			arrowTweener = tutoArrow.transform.DOLocalMoveY(tutoArrow.transform.localPosition.y + 100f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).OnStepComplete(delegate
			{
				tutoArrow.alpha = 1f;
			})
				.OnUpdate(delegate
				{
					// The fade depends on frame count: after 40 updates, since 40 × 0.025 = 1, the
					// arrow reaches zero alpha, and it snaps back to 1 each time a loop restarts.
					tutoArrow.alpha -= 0.025f;
				});
		}
		else if (UDLR.Equals(1))
		{
			InitArrow();
			tutoArrow.transform.localRotation = Quaternion.Euler(0f, 0f, -90f);
			tutoArrow.transform.position = pos;
			tutoArrow.gameObject.SetActive(true);
			arrowTweener = tutoArrow.transform.DOLocalMoveY(tutoArrow.transform.localPosition.y - 100f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).OnStepComplete(delegate
			{
				tutoArrow.alpha = 1f;
			})
				.OnUpdate(delegate
				{
					tutoArrow.alpha -= 0.025f;
				});
		}
		else if (UDLR.Equals(2))
		{
			InitArrow();
			tutoArrow.transform.localScale = new Vector3(-1f, 1f, 1f);
			tutoArrow.transform.position = pos;
			tutoArrow.gameObject.SetActive(true);
			arrowTweener = tutoArrow.transform.DOLocalMoveX(tutoArrow.transform.localPosition.x - 100f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).OnStepComplete(delegate
			{
				tutoArrow.alpha = 1f;
			})
				.OnUpdate(delegate
				{
					tutoArrow.alpha -= 0.025f;
				});
		}
		else if (UDLR.Equals(3))
		{
			InitArrow();
			tutoArrow.transform.localScale = Vector3.one;
			tutoArrow.transform.position = pos;
			tutoArrow.gameObject.SetActive(true);
			arrowTweener = tutoArrow.transform.DOLocalMoveX(tutoArrow.transform.localPosition.x + 100f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).OnStepComplete(delegate
			{
				tutoArrow.alpha = 1f;
			})
				.OnUpdate(delegate
				{
					tutoArrow.alpha -= 0.025f;
				});
		}
	}

	/// <summary>
	/// Clears the mirror from direction 2 and the rotation from directions 0 and 1, so nothing
	/// carries over from the previous arrow.
	/// </summary>
	private void InitArrow()
	{
		tutoArrow.alpha = 1f;
		tutoArrow.transform.localScale = Vector3.one;
		tutoArrow.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
	}

	/// <summary>
	/// step is 1-based. With chk false the method closes that step and returns without doing any
	/// step setup. With chk true it runs the setup for that step.
	/// </summary>
	public void SetTutoStep(int step, bool chk)
	{
		tutoStep[step - 1].SetActive(chk);
		if (!chk)
		{
			arrowTweener.Kill();
			tutoArrow.gameObject.SetActive(false);
			GameMgr.Instance.tutorialNum++;
			PlayerPrefs.SetInt("TutorialBlock", GameMgr.Instance.tutorialNum);
			if (step.Equals(12))
			{
				// Step 13 opens 0.3 s later through a coroutine started by name.
				StartCoroutine("TutorialStep13");
			}
			else if (step.Equals(13))
			{
				// 9999 overwrites the counter that was just incremented, marking the tutorial as
				// finished.
				GameMgr.Instance.tutorialNum = 9999;
				PlayerPrefs.SetInt("TutorialBlock", GameMgr.Instance.tutorialNum);
				GameMgr.Instance.blockTuto.gameObject.SetActive(false);
			}
			return;
		}
		// Step 6 has no branch here, so opening it only activates its panel.
		var tutoArrowPos = Vector3.zero;
		if (step.Equals(1))
		{
			tutoArrowPos = Board.Instance.blocks[3, 4].transform.position;
			SetTutoArrow(3, tutoArrowPos);
			blockTouch.SetActive(false);
		}
		else if (step.Equals(2))
		{
			blockTouch.SetActive(true);
		}
		else if (step.Equals(3))
		{
			blockTouch.SetActive(true);
			skillTouch.SetActive(false);
		}
		else if (step.Equals(4))
		{
			blockTouch.SetActive(false);
			skillTouch.SetActive(true);
			Board.Instance.TutorialBlock(4);
			tutoArrowPos = Board.Instance.blocks[3, 4].transform.position;
			SetTutoArrow(1, tutoArrowPos);
		}
		else if (step.Equals(5))
		{
			blockTouch.SetActive(true);
		}
		else if (step.Equals(7))
		{
			Board.Instance.TutorialBlock(7);
		}
		else if (step.Equals(8))
		{
			skillTouch.SetActive(true);
			blockTouch.SetActive(true);
			Board.Instance.TutorialBlock(0);
			// Step 8 reinitialises every skill slot that reports itself open.
			for (var i = 0; i < GameMgr.Instance.skillUI.slot.Length; i++)
			{
				if (GameMgr.Instance.skillUI.slot[i].SlotOpenCheck())
				{
					GameMgr.Instance.skillUI.slot[i].SetSkillSlotInit();
				}
			}
		}
		else if (step.Equals(9))
		{
			Board.Instance.TutorialBlock(9);
			tutoArrowPos = Board.Instance.blocks[3, 4].transform.position;
			SetTutoArrow(1, tutoArrowPos);
			blockTouch.SetActive(false);
		}
		else if (step.Equals(10))
		{
			Board.Instance.TutorialBlock(10);
			tutoArrowPos = Board.Instance.blocks[3, 4].transform.position;
			SetTutoArrow(1, tutoArrowPos);
			blockTouch.SetActive(false);
		}
		else if (step.Equals(11))
		{
			skillTouch.SetActive(false);
			blockTouch.SetActive(false);
			BlockMgr.Instance.NoMatchChangeBlocks();
			BlockMgr.Instance.hintTime = 10f;
			GameMgr.Instance.tutorialBlock = false;
		}
		else if (step.Equals(12))
		{
			skillTouch.SetActive(true);
			blockTouch.SetActive(true);
			GameMgr.Instance.screenUI.macro.gameObject.SetActive(true);
			GameMgr.Instance.screenUI.macro.macroBtn.GetComponent<Collider>().enabled = true;
			GameMgr.Instance.screenUI.macro.sprite.alpha = 1f;
		}
		else if (step.Equals(13))
		{
			menuFade.SetActive(false);
			MainUI.Instance.objPackage.SetActive(true);
		}
	}

	/// <summary>
	/// Waits 0.3 s after step 12 closes, then opens step 13.
	/// </summary>
	private IEnumerator TutorialStep13()
	{
		yield return new WaitForSeconds(0.3f);
		SetTutoStep(13, true);
		yield return null;
	}
}
