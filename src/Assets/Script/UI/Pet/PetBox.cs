/*
 * Shows one pet in the pet list and handles buying it or raising its level with jewels. SetPetInfo
 * picks between a locked layout (level below 1: unlock stage and "buy now") and an owned layout
 * (current level and "+1 level"). Both layouts then call RedrawButton, which Update also calls
 * every second. OnClick_Buy asks for confirmation through a two-button popup and passes BuyOk.
 * BuyOk takes the jewels, raises the level, updates the pet object in GameMgr, saves pet data and
 * redraws the row.
 */
using UnityEngine;

public class PetBox : MonoBehaviour
{
	public UISprite spLock;
	public UISprite spArrow;

	public UILabel lbUpValue;
	public UILabel lbPrice;
	public UILabel lbLevel;
	public UILabel lbText;

	public UIButton btnPetIcon;
	public UIButton btnUpgrade;

	
	public GameObject btnMax;


	public UIDragScrollView dragScrollView1;
	public UIDragScrollView dragScrollView2;


	private PetInfo _petInfo;

	private float _fTime;



	void Update()
	{
		_fTime += Time.deltaTime;
		if(_fTime >= 1f)
		{
			_fTime = 0f;
			RedrawButton();
		}
	}


	public void SetScrollView( UIScrollView view )
	{
		// Both drag areas are pointed at the list's scroll view, so dragging on either one scrolls
		// the list.
		dragScrollView1.scrollView = view;
		dragScrollView2.scrollView = view;
	}


	public void SetPetInfo( PetInfo info )
	{
		_petInfo = info;

		// A level below 1 means the pet is not owned yet.
		if(info.getLevel() < 1)
		{
			spArrow.gameObject.SetActive(false);

			btnMax.gameObject.SetActive(false);

			spLock.gameObject.SetActive(true);

			lbLevel.text = string.Format("[FAECC9]Stage [FFFFFF]{0} クリア", info.getUnlockStage());
			// Puts the lock icon to the left of the centered level label. For example, a label 200
			// wide puts the lock at x = -120.
			spLock.transform.localPosition = new Vector2(-(lbLevel.localSize.x/2) + -20 , 0);
			lbPrice.text = info.getPrice().ToString();

			// The content texts for these three pets take only the skill value. The others take
			// the turn count first, then the skill value.
			if(info.getIdx().Equals(E_PET.ORBIT.GetHashCode())
			   || info.getIdx().Equals(E_PET.WARWOLF.GetHashCode())
			   || info.getIdx().Equals(E_PET.FAIRY.GetHashCode()))
			{
				lbText.text = string.Format(info.getContent(), info.getSkillValue(0));
			}
			else
			{
				lbText.text = string.Format(info.getContent(), info.getTurn(), info.getSkillValue(0));
			}

			lbUpValue.text = "今すぐ購入";
			lbUpValue.transform.localPosition = new Vector2(0, 20);
			lbPrice.transform.localPosition = new Vector2(6, lbPrice.transform.localPosition.y);
			btnPetIcon.normalSprite = GameData.GetPetIconPath((E_PET)info.getIdx());

			RedrawButton();
		}
		else
		{
			spArrow.gameObject.SetActive(true);

			btnMax.gameObject.SetActive(false);

			spLock.gameObject.SetActive(false);
			
			lbLevel.text = string.Format("[FAECC9]レベル [FFFFFF]{0}", info.getLevel());

			lbPrice.text = info.getPrice().ToString();


			if(info.getIdx().Equals(E_PET.ORBIT.GetHashCode())
			   || info.getIdx().Equals(E_PET.WARWOLF.GetHashCode())
			   || info.getIdx().Equals(E_PET.FAIRY.GetHashCode()))
			{
				lbText.text = string.Format(info.getContent(), info.getSkillValue(0));
			}
			else
			{
				lbText.text = string.Format(info.getContent(), info.getTurn(), info.getSkillValue(0));
			}

			lbUpValue.text = "レベル + 1";
			lbUpValue.transform.localPosition = new Vector2(16, 20);
			lbPrice.transform.localPosition = new Vector2(16, lbPrice.transform.localPosition.y);
			btnPetIcon.normalSprite = GameData.GetPetIconPath((E_PET)info.getIdx());

			RedrawButton();
		}
	}

	

	void RedrawButton()
	{
		// At max level the max marker is shown and the button can't be touched. Below max, the
		// collider is on only when the player has at least the price in jewels.
		if (_petInfo.getLevel() >= _petInfo.getMaxLevel())
		{
			btnMax.gameObject.SetActive( true );
			btnUpgrade.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			btnMax.gameObject.SetActive( false );
			btnUpgrade.GetComponent<BoxCollider>().enabled = true;

			if ( DataMgr.Instance.GetJewel() >= _petInfo.getPrice() )
			{
				btnUpgrade.GetComponent<BoxCollider>().enabled = true;
				btnUpgrade.normalSprite = "btn_purchase";
			}
			else
			{
				btnUpgrade.GetComponent<BoxCollider>().enabled = false;
				btnUpgrade.normalSprite = "btn_strengthen";
			}
		}
	}
	



	public void RedrawInfo()
	{
		if ( _petInfo == null ) return;
		
		SetPetInfo( _petInfo );
	}




	/// <summary>
	/// Checks the jewel balance again, because the popup may be confirmed after the balance has
	/// changed.
	/// </summary>
	private void BuyOk()
	{
		int price = _petInfo.getPrice();


		if( DataMgr.Instance.GetJewel() >= price )
		{
			DataMgr.Instance.SetJewel(-price, true);
			// The level is raised on the pet fetched from DataMgr by index, while the checks below
			// read _petInfo.
			DataMgr.Instance.GetPet(_petInfo.getIdx()).LevelUp();

			// Level 1 right after leveling up means this was the first purchase. The matching
			// GameMgr pet is marked bought, and four of the five pets also get a comic.
			if( _petInfo.getLevel() == 1 )
			{
				// The GameMgr pet array is zero-based and pet indices start at 1, so one is
				// subtracted.
				GameMgr.Instance.pet[_petInfo.getIdx()-1].SetBuyPet();
				
				if(_petInfo.getIdx().Equals((int)E_PET.DRAGON))
				{
					MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_1, false);
				}
				else if(_petInfo.getIdx().Equals((int)E_PET.SQUIRREL))
				{
					MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_2, false);
				}
				else if(_petInfo.getIdx().Equals((int)E_PET.ORBIT))
				{
					MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_3, false);
				}
				else if(_petInfo.getIdx().Equals((int)E_PET.WARWOLF))
				{
					MainUI.Instance.objComicPopup.ShowComic(E_COMIC.PET_4, false);
				}
			}
			
			GameMgr.Instance.pet[_petInfo.getIdx() -1].TurnCheck();
			
			PrefsMgr.Instance.SavePetData();
			
			RedrawInfo();
			
			// Applies the current game speed again after the pet change.
			GameMgr.Instance.SetGameSpeed( GameMgr.Instance.gameSpeed );

			FenvotroAnalytics.Instance.SendTracking("Main", "Pet", GetPet_EName(_petInfo.getIdx()), 1);
		}
	}
	
	
	
	public void OnClick_Detail()
	{
		MainUI.Instance.uiPet.ShowDetailPopup( _petInfo );
	}

	public void OnClick_Buy()
	{
		PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, _petInfo.getName() ,"購入しますか?", BuyOk, null);
	}
	
	
	/// <summary>
	/// Gives the English name used in analytics tracking. An unknown index gives an empty string.
	/// </summary>
	string GetPet_EName(int pet_Idx)
	{
		if( pet_Idx.Equals( E_PET.DRAGON.GetHashCode() ) )
		{
			return "Dragon";
		}
		else if( pet_Idx.Equals( E_PET.SQUIRREL.GetHashCode() ) )
		{
			return "Squirrel";
		}
		else if( pet_Idx.Equals( E_PET.ORBIT.GetHashCode() ) )
		{
			return "Orbit";
		}
		else if( pet_Idx.Equals( E_PET.WARWOLF.GetHashCode() ) )
		{
			return "Warwolf";
		}
		else if( pet_Idx.Equals( E_PET.FAIRY.GetHashCode() ) )
		{
			return "Fairy";
		}
		
		return string.Empty;
	}
}
