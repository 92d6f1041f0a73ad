/*
 * Shows the story comic menu. Each time it is enabled, every button's lock state is refreshed. A
 * click is routed by button name to the matching comic in the main UI's comic popup.
 */
using UnityEngine;

public class StoryPopup : MonoBehaviour
{
	public StoryButton[] btnStory;

	private void OnEnable()
	{
		SetUnlockStoryCheck();
	}

	private void SetUnlockStoryCheck()
	{
		for (int i = 0; i < btnStory.Length; i++)
		{
			// The array index is cast straight to E_STORYCOMIC, so the buttons must be ordered in
			// the array the same way as that enum.
			btnStory[i].SetUnlockCheck((E_STORYCOMIC)i);
		}
	}

	public void On_Click_Story(string name)
	{
		// A name that matches none of these strings opens no comic.
		if (name.Equals("Button-Story_1"))
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.BEGIN, true);	// START
		}
		else if (name.Equals("Button-Story_2"))
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.INTRO_2, true);	// 戦士
		}
		else if (name.Equals("Button-Story_3"))
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.INTRO_3, true);	// 弓兵
		}
		else if (name.Equals("Button-Story_4"))
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.INTRO_4, true);	// 魔術士
		}
		else if (name.Equals("Button-Pet_1"))
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_1, true);	// PET_1
		}
		else if (name.Equals("Button-Pet_2"))
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_2, true);	// PET_2
		}
		else if (name.Equals("Button-Pet_3"))
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_3, true);	// PET_3
		}
		else if (name.Equals("Button-Pet_4"))
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_4, true);	// PET_4
		}
		else if (name.Equals("Button-Boss_500"))
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.BOSS_500, true);// 周辺
		}
		else if (name.Equals("Button-Boss_1000"))
		{
			MainUI.Instance.objComicPopup.ShowComic(E_COMIC.BOSS_1000, true);// 魔王
		}
	}
}
