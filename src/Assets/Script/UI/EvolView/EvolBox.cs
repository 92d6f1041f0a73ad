/*
 * Shows one evolution form of a character: its icon, its name colored by evolution type, its
 * attack and HP percentages, and a button whose state depends on how many evolution stones are
 * owned. SetEvolInfo fills everything and ends with DrawButton. OnClick_Buy equips the form
 * through DataMgr when enough stones are owned, then redraws the character screen and its
 * evolution popup.
 */
using UnityEngine;

public class EvolBox : MonoBehaviour
{
	public UISprite spIcon;
	public UILabel lbType;
	public UILabel lbAtk;
	public UILabel lbHp;
	public UIButton btnBuy;
	public UISprite spBtnIcon;
	public UILabel lbBtnCount;

	EvolInfo _info;





	public void SetEvolInfo( EvolInfo info )
	{
		_info = info;

		// Builds the sprite name from a 1-based character number and the evolution type. For
		// example, character type 0 with evolution type 2 gives "btn_tab_1_2".
		spIcon.spriteName = "btn_tab_" + ( info.GetCharacterType() + 1 )  +"_" + info.GetEvolType();
		lbType.text = info.GetName();
		lbAtk.text = info.GetAtk().ToString() + "%";
		lbHp.text = info.GetHp().ToString() + "%";

		SetButtonSpriteIcon( info.GetEvolType() );
		SetButtonCount();

		// Colors are set only for evolution types 0 to 5. Any other type keeps the label's current
		// color.
		if( info.GetEvolType() == 0 )
			SetNameColor( 193,185,167 );
		else if( info.GetEvolType() == 1 )
			SetNameColor( 18,193,0 );
		else if( info.GetEvolType() == 2 )
			SetNameColor( 13,138,255 );
		else if( info.GetEvolType() == 3 )
			SetNameColor( 255,49,49 );
		else if( info.GetEvolType() == 4 )
			SetNameColor( 255,192,0 );
		else if( info.GetEvolType() == 5 )
			SetNameColor( 205,52,255 );

		DrawButton();
	}



	public void OnClick_Buy()
	{
		
		// The stone count is checked again at click time instead of trusting the last drawn state.
		int nowCount = DataMgr.Instance.GetPlayerEvolStone( _info.GetCharacterType(), _info.GetEvolType() );
		int needCount = _info.GetNeed();

		if( nowCount >= needCount )
		{
			DataMgr.Instance.SetPlayerEvol( _info.GetCharacterType(), _info.GetEvolType(), true );
		}

		MainUI.Instance.uiCharacter.evolPopup.DrawEvolPopup();
		MainUI.Instance.uiCharacter.RedrawInfo();
	}
	
	
	
	
	/// <summary>
	/// Three states. With enough stones and this form already equipped, it shows "btn_wear_ing" and
	/// can't be clicked. With enough stones and a different form equipped, it shows "btn_wear" and
	/// can be clicked. Without enough stones, it shows "piece_lack" along with the stone icon and
	/// the owned/needed count.
	/// </summary>
	void DrawButton()
	{
		int nowCount = DataMgr.Instance.GetPlayerEvolStone( _info.GetCharacterType(), _info.GetEvolType() );
		int needCount = _info.GetNeed();
		
		if( nowCount >= needCount )
		{
			spBtnIcon.gameObject.SetActive(false);
			lbBtnCount.gameObject.SetActive(false);

			if( DataMgr.Instance.GetPlayerEvol( _info.GetCharacterType() ) == _info.GetEvolType() )
			{
				btnBuy.normalSprite = "btn_wear_ing";
				
				btnBuy.enabled = false;
				btnBuy.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				btnBuy.normalSprite = "btn_wear";

				btnBuy.enabled = true;
				btnBuy.GetComponent<BoxCollider>().enabled = true;
			}
		}
		else
		{
			btnBuy.normalSprite = "piece_lack";

			btnBuy.enabled = false;
			btnBuy.GetComponent<BoxCollider>().enabled = false;

			spBtnIcon.gameObject.SetActive(true);
			lbBtnCount.gameObject.SetActive(true);
		}
	}

	void SetButtonSpriteIcon(int evolType)
	{
		if(evolType == 0)
		{
			spBtnIcon.gameObject.SetActive(false);
		}
		
		spBtnIcon.spriteName = GameData.GetEvolBtnIconPath(evolType);
	}

	void SetButtonCount()
	{
		if( _info.GetEvolType() == 0 )
			lbBtnCount.gameObject.SetActive(false);

		lbBtnCount.text = DataMgr.Instance.GetPlayerEvolStone( _info.GetCharacterType(), _info.GetEvolType() ).ToString() + "/" + _info.GetNeed().ToString();
	}
	
	/// <summary>
	/// Takes color channels from 0 to 255 and scales them to Unity's 0 to 1 range. For example,
	/// (255, 192, 0) becomes about (1, 0.75, 0).
	/// </summary>
	void SetNameColor(float r, float g, float b)
	{
		r = r/255;
		g = g/255;
		b = b/255;

		lbType.color = new Color ( r, g, b );
	}
}
