/*
 * Locks or unlocks one story comic button. SetUnlockCheck maps a comic kind to the stage that
 * unlocks it, from the character or pet data or a fixed boss stage, and passes it to SetLockCheck.
 * SetLockCheck compares that stage with the highest stage reached, then calls SetPetComicCheck,
 * which can still unlock a pet comic once the pet has a level above zero.
 */
using UnityEngine;

public class StoryButton : MonoBehaviour
{
	public BoxCollider coll;
	public GameObject objLock;
	public UILabel lbLock;

	public void SetLockCheck(int unlockStage, E_STORYCOMIC e_sComic = E_STORYCOMIC.E_CHAR_1)
	{
		// The check is strict: with unlockStage 500, a high stage of 500 stays locked and 501
		// unlocks.
		if (DataMgr.Instance.GetHighStage() > unlockStage)
		{
			objLock.SetActive(false);
			coll.enabled = true;
		}
		else
		{
			objLock.SetActive(true);
			// The collider is turned off along with the lock overlay so that a locked button
			// cannot be clicked.
			coll.enabled = false;
			lbLock.text = string.Format("Stage{0}\nクリア", unlockStage);
		}
		// This runs after the stage check, so an owned pet unlocks its comic even if the stage has
		// not been reached.
		SetPetComicCheck(e_sComic);
	}

	public void SetUnlockCheck(E_STORYCOMIC e_sComic)
	{
		// A value that matches no branch leaves the button's current lock state as it is.
		if (e_sComic.Equals(E_STORYCOMIC.E_CHAR_1))
		{
			SetLockCheck(DataMgr.Instance.GetPlayer(GameMgr.PLAYER.WARRIOR).GetStoryUnLockStage(), e_sComic);
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_CHAR_2))
		{
			SetLockCheck(DataMgr.Instance.GetPlayer(GameMgr.PLAYER.ARCHER).GetStoryUnLockStage(), e_sComic);
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_CHAR_3))
		{
			SetLockCheck(DataMgr.Instance.GetPlayer(GameMgr.PLAYER.MAGICIAN).GetStoryUnLockStage(), e_sComic);
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_CHAR_4))
		{
			SetLockCheck(DataMgr.Instance.GetPlayer(GameMgr.PLAYER.PRIEST).GetStoryUnLockStage(), e_sComic);
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_PET_1))
		{
			SetLockCheck(DataMgr.Instance.GetPet(E_PET.PET_1).getUnlockStage(), e_sComic);
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_PET_2))
		{
			SetLockCheck(DataMgr.Instance.GetPet(E_PET.PET_2).getUnlockStage(), e_sComic);
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_PET_3))
		{
			SetLockCheck(DataMgr.Instance.GetPet(E_PET.PET_3).getUnlockStage(), e_sComic);
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_PET_4))
		{
			SetLockCheck(DataMgr.Instance.GetPet(E_PET.PET_4).getUnlockStage(), e_sComic);
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_BOSS_500))
		{
			// Boss comics have fixed stages here instead of values read from data.
			SetLockCheck(500, e_sComic);
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_BOSS_1000))
		{
			SetLockCheck(1000, e_sComic);
		}
	}

	public void SetPetComicCheck(E_STORYCOMIC e_sComic)
	{
		// This can only unlock: a pet at level 0 keeps whatever state SetLockCheck set, and
		// non-pet comics are never changed here.
		if (e_sComic.Equals(E_STORYCOMIC.E_PET_1))
		{
			if (DataMgr.Instance.GetPet(E_PET.PET_1).getLevel() > 0)
			{
				objLock.SetActive(false);
				coll.enabled = true;
			}
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_PET_2))
		{
			if (DataMgr.Instance.GetPet(E_PET.PET_2).getLevel() > 0)
			{
				objLock.SetActive(false);
				coll.enabled = true;
			}
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_PET_3))
		{
			if (DataMgr.Instance.GetPet(E_PET.PET_3).getLevel() > 0)
			{
				objLock.SetActive(false);
				coll.enabled = true;
			}
		}
		else if (e_sComic.Equals(E_STORYCOMIC.E_PET_4))
		{
			if (DataMgr.Instance.GetPet(E_PET.PET_4).getLevel() > 0)
			{
				objLock.SetActive(false);
				coll.enabled = true;
			}
		}
	}
}
