/*
 * Fills a pet detail panel from one PetInfo: icon, description, a level or unlock-stage line, and
 * three skill rows. The skill arrays are indexed from 0 to 2, so each must hold at least three
 * elements. The two extra skill sprites are shown only for the squirrel pet. A level below 1 is
 * treated as a locked pet.
 */
using UnityEngine;

public class PetDetailPopup : MonoBehaviour
{
	public UISprite spIcon;
	public UISprite spLockIcon;
	public UILabel lbText;
	public UILabel lbLevel;

	public UISprite spSkillEx1;
	public UISprite spSkillEx2;

	public UISprite[] spSkillIcon;
	public UILabel[] lbSkillName;
	public UILabel[] lbSkillText;
	public UILabel[] lbSkillUnlock;
	public UISprite[] spSkillLock;

	private PetInfo _info;




	public void SetDisplay(PetInfo info)
	{
		_info = info;

		spIcon.spriteName = GameData.GetPetIconPath( (E_PET)info.getIdx() );
		lbText.text = info.getPetContent();

		if( info.getIdx().Equals(E_PET.SQUIRREL.GetHashCode()))
		{
			spSkillEx1.gameObject.SetActive(true);
			spSkillEx2.gameObject.SetActive(true);
		}
		else
		{
			spSkillEx1.gameObject.SetActive(false);
			spSkillEx2.gameObject.SetActive(false);
		}




		if(info.getLevel() < 1)
		{
			lbLevel.text = string.Format("[FAECC9]Stage [FFFFFF]{0} クリア", info.getUnlockStage());
			spLockIcon.gameObject.SetActive(true);
			// Places the lock icon 20 units left of the label's left edge, reading the label's
			// width after the new text is set. A 200-wide label gives x = -120.
			spLockIcon.transform.localPosition = new Vector2(-(lbLevel.localSize.x/2) + -20 , spLockIcon.transform.localPosition.y);
		}
		else
		{
			lbLevel.text = string.Format("[FAECC9]レベル [FFFFFF]{0}", info.getLevel() );
			spLockIcon.gameObject.SetActive(false);
		}

		for ( int i = 0; i < 3; i ++ )
		{
			spSkillIcon[i].spriteName = string.Format(GameData.GetPetSkillIconPath( (E_PET)info.getIdx() ), (i+1));

			lbSkillName[i].text = info.getSkillName( i );
			lbSkillUnlock[i].text = "レベル " + info.getSkillUnlock( i );

			// For the first skill of most pets, the skill text is formatted with the turn count as
			// {0} and the skill value as {1}. Orbit, warwolf, fairy and every later skill pass
			// only the value.
			if ( i < 1 )
			{
				if( info.getIdx().Equals(E_PET.ORBIT.GetHashCode())
				   || info.getIdx().Equals(E_PET.WARWOLF.GetHashCode())
				   || info.getIdx().Equals(E_PET.FAIRY.GetHashCode()))
				{
					lbSkillText[i].text = string.Format( info.getSkillContent(i), info.getSkillValue(i) );
				}
				else
				{
					lbSkillText[i].text = string.Format( info.getSkillContent(i), info.getTurn(), info.getSkillValue(i) );
				}
			}
			else
			{
				lbSkillText[i].text = string.Format( info.getSkillContent(i), info.getSkillValue(i) );
			}
			
			// A skill unlocks when the pet level reaches the skill's unlock level. Otherwise the
			// lock sprite and the required-level label stay visible.
			if ( info.getLevel() >= info.getSkillUnlock( i ) )
			{
				spSkillLock[i].gameObject.SetActive( false );
				lbSkillUnlock[i].gameObject.SetActive( false );
			}
			else
			{
				spSkillLock[i].gameObject.SetActive( true );
				lbSkillUnlock[i].gameObject.SetActive( true );
			}
		}
	}
}
