/*
 * Shows one character skill in a row (icon, name, level, description and upgrade price) and lets
 * the player buy levels with gold. SetSkillInfo fills the labels and then calls RedrawButton,
 * which Update also calls once a second so the button follows changes in gold. Holding the button
 * sets _bTouched, and UpgradeUpdate then buys levels over and over, each time after a shorter
 * wait. Letting go resets the timer and runs Upgrade once more with saving turned on.
 */
using UnityEngine;
using DG.Tweening;

public class CharacterSkillBox : MonoBehaviour
{
	public UISprite spIcon;
	public UILabel lbName;
	public UILabel lbLevel;

	public UILabel lbContent;
	public UILabel lbUpValue;
	public UILabel lbUpPrice;

	public UIButton btnUpgrade;

	public GameObject objMax;



	private SkillInfo _skillInfo;


	/// <summary>
	/// Counts up to one second between button redraws.
	/// </summary>
	private float _fTime;

	private bool _bTouched;
	private bool _bUpgrade;
	/// <summary>
	/// Time held since the last repeated purchase, checked against _fUpgradeTimeMax.
	/// </summary>
	private float _fUpgradeTime;
	private float _fUpgradeTimeMax = 0.3f;



	void OnEnable()
	{
		RedrawInfo();
		_bTouched = false;
	}
	void Start()
	{
		
	}

	void Update()
	{
		_fTime += Time.deltaTime;
		if (_fTime >= 1f)
		{
			_fTime = 0f;

			RedrawButton();
		}


		UpgradeUpdate();
	}


	/// <summary>
	/// Repeat purchase while held: the first buy comes after 0.3 s, the next after another 0.25 s,
	/// then 0.2 s, because each buy cuts the interval by 0.05. On release the interval goes back to
	/// 0.3 s.
	/// </summary>
	void UpgradeUpdate()
	{
		if (_bTouched)
		{
			_bUpgrade = true;
			_fUpgradeTime += Time.deltaTime;

			if (_fUpgradeTimeMax <= _fUpgradeTime)
			{
				_fUpgradeTime = 0f;
				_fUpgradeTimeMax -= 0.05f;

				Upgrade();
			}
		}
		else
		{
			if (_bUpgrade)
			{
				_bUpgrade = false;
				_fUpgradeTime = 0f;
				_fUpgradeTimeMax = 0.3f;

				Upgrade(true);
			}
		}
	}


	public void RedrawInfo()
	{
		if ( _skillInfo == null ) return;

		SetSkillInfo( _skillInfo );
	}



	public void SetSkillInfo( SkillInfo info )
	{
		_skillInfo = info;

		spIcon.spriteName = GameData.GetSkillIconPath( info.getId() );

		lbName.text = info.getName();

		int skillLevel = info.getLevel();

		// For these skill ids the shown level adds a value from DataMgr multiplied by 100 and cut
		// to an int. For example, 0.05 adds 5. The stored level stays the same.
		if (info.getId() == E_SKILL.IDX_5 
			|| info.getId() == E_SKILL.IDX_7
			|| info.getId() == E_SKILL.IDX_6)
		{
			skillLevel += (int)(DataMgr.Instance.GetParticleValue(1, _skillInfo.getClass(), 2) * 100f);

		}
		else if (info.getId() == E_SKILL.IDX_9
			|| info.getId() == E_SKILL.IDX_11
			|| info.getId() == E_SKILL.IDX_10)
		{
			skillLevel += (int)(DataMgr.Instance.GetParticleValue(1, _skillInfo.getClass(), 3) * 100f);
		}


		lbLevel.text = "[FAECC9]レベル [FFFFFF]" + skillLevel;
		lbContent.text = info.getExplanation();

		lbUpPrice.text = FenvotroUtils.ConvertNumberToString( info.getPrice() );
		lbUpValue.text = FenvotroUtils.ConvertNumberToString( ( long ) info.getUpValue( ) );

		RedrawButton();
	}



	void RedrawButton()
	{
		// A max-level skill shows the max marker and turns off the collider, so it can't be
		// touched.
		if (_skillInfo.IsMaxLevel())
		{
			objMax.gameObject.SetActive( true );
			btnUpgrade.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			objMax.gameObject.SetActive( false );

			if ( _skillInfo.getPrice() > DataMgr.Instance.GetGold() )
			{
				btnUpgrade.GetComponent<BoxCollider>().enabled = false;
				btnUpgrade.normalSprite = "btn_strengthen";
			}
			else
			{
				btnUpgrade.GetComponent<BoxCollider>().enabled = true;
				btnUpgrade.normalSprite = "btn_purchase";
			}
		}

	}






	public void OnTouchBegan()
	{
		_bTouched = true;
	}

	public void OnTouchEnded()
	{
		_bTouched = false;

		SoundMgr.Instance.PlayEFT("ButtonClick", 1f, false);
	}



	/// <summary>
	/// Clears _bTouched when the skill is at max level or gold runs short, which ends the held
	/// repeat. Player data is saved only when save is true, so repeated buys while held are not
	/// saved until release.
	/// </summary>
	void Upgrade(bool save = false)
	{
		if (_skillInfo.IsMaxLevel())
		{
			_bTouched = false;
		}
		else
		{
			long price = _skillInfo.getPrice();
			if (DataMgr.Instance.GetGold() < price)
			{
				_bTouched = false;
			}
			else
			{
				// The price is passed as a negative amount, so gold goes down.
				DataMgr.Instance.SetGold(-price, true);

				_skillInfo.setLevel(_skillInfo.getLevel() + 1);



				RedrawInfo();
				MainUI.Instance.uiSkill.StartEffect( transform.localPosition + spIcon.transform.localPosition );
			}
		}

		if (save)
			PrefsMgr.Instance.SavePlayerData();
	}
}
