/*
 * Plays a comic one page at a time from Resources. ShowComic picks the comic, resets the page
 * counter and shows page 1. Each OnClick_Next shows the next page until the counter passes
 * GetComicMax, and then hides the popup. Outside menu mode, ShowComicCheck can skip a comic
 * entirely, and in menu mode two intros drop their last page.
 */
using UnityEngine;

public class ComicPopup : MonoBehaviour
{
	public  UITexture txComic;
	
	private bool      isMenu;
	
	private E_COMIC   _eComic;
	/// <summary>
	/// Holds the page to load next. NextComic loads page _num and then increments it, so while page
	/// k is showing, _num is k + 1.
	/// </summary>
	private int       _num = 1;

	public void ShowComic( E_COMIC comic, bool menu = false )
	{
		isMenu = menu;
		if( !menu )
		{
			// A true result means skip. Opening from the menu bypasses the check and always shows
			// the comic.
			if( ShowComicCheck( comic ) )
			{
				return;
			}
		}
		gameObject.SetActive( true );

		_num     = 1;
		_eComic  = comic;
		 
		NextComic();
	}

	private void NextComic()
	{
		txComic.mainTexture = Resources.Load( GetComicPath() ) as Texture;
		// Only the last BEGIN page keeps its texture's own size. Every other page is forced to
		// 1334 × 1334.
		if( _eComic.Equals( E_COMIC.BEGIN ) && _num == GetComicMax() )
		{
			txComic.MakePixelPerfect();
		}
		else
		{
			txComic.width  = 1334;
			txComic.height = 1334;
		}
		_num++;
	}

	public void OnClick_Next()
	{
		// For BOSS_500, which has 3 pages: ShowComic shows page 1, taps 1 and 2 show pages 2 and
		// 3, and tap 3 finds 4 > 3 and hides the popup.
		if( _num > GetComicMax() )
		{
			gameObject.SetActive( false );
		}
		else
		{
			NextComic();
		}
	}

	/// <summary>
	/// Page counts per comic. In menu mode INTRO_2 and INTRO_3 stop at 4, so their fifth page is
	/// skipped. Unlisted comics such as INTRO_1 return 0. Their first load still happens, and the
	/// first tap hides the popup.
	/// </summary>
	private int GetComicMax()
	{
		if( _eComic.Equals( E_COMIC.BEGIN ) )
		{
			return 7;
		}
		if( _eComic.Equals( E_COMIC.INTRO_2 ) )
		{
			int max = 5;
			if( isMenu )
			{
				max = 4;
			}
			return max;
		}
		if( _eComic.Equals( E_COMIC.INTRO_3 ) )
		{
			int max = 5;
			if( isMenu )
			{
				max = 4;
			}
			return max;
		}
		if( _eComic.Equals( E_COMIC.INTRO_4 ) )
		{
			return 4;
		}
		if( _eComic.Equals( E_COMIC.PET_1 ) )
		{
			return 1;
		}
		if( _eComic.Equals( E_COMIC.PET_2 ) )
		{
			return 1;
		}
		if( _eComic.Equals( E_COMIC.PET_3 ) )
		{
			return 1;
		}
		if( _eComic.Equals( E_COMIC.PET_4 ) )
		{
			return 1;
		}
		if( _eComic.Equals( E_COMIC.BOSS_500 ) )
		{
			return 3;
		}
		if( _eComic.Equals( E_COMIC.BOSS_1000 ) )
		{
			return 1;
		}
		if( _eComic.Equals( E_COMIC.REVIVE ) )
		{
			return 1;
		}
		if( _eComic.Equals( E_COMIC.PLAYGUIDE ) )
		{
			return 1;
		}
		if( _eComic.Equals( E_COMIC.PLAYGUIDE2 ) )
		{
			return 1;
		}
		if( _eComic.Equals( E_COMIC.POWERUP ) )
		{
			return 1;
		}
		if( _eComic.Equals( E_COMIC.RAID ) )
		{
			return 1;
		}
		return 0;
	}

	private string GetComicPath()
	{
		string path = string.Empty;
		// Multi-page comics append _num to the path. Single-page comics use a fixed name.
		if( _eComic == E_COMIC.BEGIN )
		{
			path = "Comic/comic_" + _num;
		}
		else if( _eComic.Equals( E_COMIC.INTRO_2 ) )
		{
			path = "Comic/comic_bully_" + _num;
		}
		else if( _eComic.Equals( E_COMIC.INTRO_3 ) )
		{
			path = "Comic/comic_teacher_" + _num;
		}
		else if( _eComic.Equals( E_COMIC.INTRO_4 ) )
		{
			path = "Comic/comic_healer_" + _num;
		}
		else if( _eComic.Equals( E_COMIC.PET_1 ) )
		{
			path = "Comic/comic_pet_1";
		}
		else if( _eComic.Equals( E_COMIC.PET_2 ) )
		{
			path = "Comic/comic_pet_2";
		}
		else if( _eComic.Equals( E_COMIC.PET_3 ) )
		{
			path = "Comic/comic_pet_3";
		}
		else if( _eComic.Equals( E_COMIC.PET_4 ) )
		{
			path = "Comic/comic_pet_4";
		}
		else if( _eComic.Equals( E_COMIC.BOSS_500 ) )
		{
			path = "Comic/comic_500_" + _num;
		}
		else if( _eComic.Equals( E_COMIC.BOSS_1000 ) )
		{
			path = "Comic/comic_1000";
		}
		else if( _eComic.Equals( E_COMIC.REVIVE ) )
		{
			path = "Comic/comic_tensei";
		}
		else if( _eComic.Equals( E_COMIC.PLAYGUIDE ) )
		{
			path = "Comic/comic_playguide";
		}
		else if( _eComic.Equals( E_COMIC.PLAYGUIDE2 ) )
		{
			path = "Comic/comic_playguide2";
		}
		else if( _eComic.Equals( E_COMIC.POWERUP ) )
		{
			path = "Comic/comic_powerup";
		}
		else if( _eComic.Equals( E_COMIC.RAID ) )
		{
			path = "Comic/comic_raid";
		}
		return path;
	}

	/// <summary>
	/// Returns true when the comic should be skipped. BEGIN and INTRO_1 are skipped while
	/// tutorialChk is false. Character intros are skipped once the high stage exceeds that player's
	/// story unlock stage. Boss comics are skipped above 500 or 1000, so a high stage of exactly
	/// 500 still shows BOSS_500. All other comics are not skipped.
	/// </summary>
	public bool ShowComicCheck( E_COMIC comic )
	{
		if( comic.Equals( E_COMIC.BEGIN ) || comic.Equals( E_COMIC.INTRO_1 ) )
		{
			return !GameMgr.Instance.tutorialChk;
		}
		else if( comic.Equals( E_COMIC.INTRO_2 ) )
		{
			if( DataMgr.Instance.GetHighStage() > DataMgr.Instance.GetPlayer( GameMgr.PLAYER.ARCHER ).GetStoryUnLockStage() )
			{
				return true;
			}
		}
		else if( comic.Equals( E_COMIC.INTRO_3 ) )
		{
			if( DataMgr.Instance.GetHighStage() > DataMgr.Instance.GetPlayer( GameMgr.PLAYER.MAGICIAN ).GetStoryUnLockStage() )
			{
				return true;
			}
		}
		else if( comic.Equals( E_COMIC.INTRO_4 ) )
		{
			// Logs the high stage next to the priest's unlock stage, the two values compared on
			// the next line.
			Debug.Log( "最高ステージ = " + DataMgr.Instance.GetHighStage() + "  ロックステージ = " + DataMgr.Instance.GetPlayer( GameMgr.PLAYER.PRIEST ).GetStoryUnLockStage() );
			if( DataMgr.Instance.GetHighStage() > DataMgr.Instance.GetPlayer( GameMgr.PLAYER.PRIEST ).GetStoryUnLockStage() )
			{
				return true;
			}
		}
		else if( comic.Equals( E_COMIC.BOSS_500 ) )
		{
			if( DataMgr.Instance.GetHighStage() > 500 )
			{
				return true;
			}
		}
		else if( comic.Equals( E_COMIC.BOSS_1000 ) )
		{
			if( DataMgr.Instance.GetHighStage() > 1000 )
			{
				return true;
			}
		}
		return false;
	}
}
