/*
 * Builds three CharacterSkillBox rows and four character tabs, and fills the rows with the chosen
 * character's three skills. Awake makes the rows and shows character 0. After that, OnClick_Menu
 * maps a tab's name to a character index for ChangeInfo. StartEffect plays a purchase effect using
 * one of five effect sprites kept ready for reuse.
 */
using UnityEngine;

public class CharacterSkillUI : MonoBehaviour
{
	public GameObject spBox;
	public GameObject boxPrefab;

	public UISprite spChoice;

	public GameObject objParticle;

	/// <summary>
	/// Filled by CreateSkillBox in Awake. ChangeInfo must not run before that.
	/// </summary>
	private CharacterSkillBox[] skillBox = new CharacterSkillBox[3];

	public UIButton[] btnTab = new UIButton[4];

	public UISprite[] spEffect = new UISprite[5];


	void Awake()
	{
		CreateSkillBox();



		// Tabs that are not selected are tinted grey. The selected tab is put in the Disabled
		// state, whose color is white, so it stands out.
		Color col = new Color(0.6f, 0.6f, 0.6f);
		for (int i = 0; i < btnTab.Length; ++ i)
		{
			btnTab[i].defaultColor = col;
			btnTab[i].hover = col;
			btnTab[i].disabledColor = Color.white;
		}
	}

	public void RedrawCharIcon()
	{
		for(int i=0; i< btnTab.Length; i++)
		{
			btnTab[i].normalSprite = GameData.GetCharacterIconPath(i, DataMgr.Instance.GetPlayerEvol(i));
		}
	}

	void OnEnable()
	{
		RedrawCharIcon();
	}

	void CreateSkillBox()
	{
		// Local Y positions for the three rows, from top to bottom.
		float[] posY = { 260, 60 , -140 };

		for ( int i = 0; i < 3; i ++ )
		{
			GameObject obj = NGUITools.AddChild( spBox.gameObject, boxPrefab );
			skillBox[i] = obj.GetComponent< CharacterSkillBox >( );

			skillBox[i].transform.localPosition = new Vector3( 0f, posY[i], 0f );
		}

		ChangeInfo(0);
		RedrawCharIcon();
	}




	/// <summary>
	/// All four tabs are turned back on before ChangeInfo turns off the chosen one. Any name that
	/// does not match falls back to character 0.
	/// </summary>
	public void OnClick_Menu(string name)
	{
		int idx = 0;

		btnTab[0].enabled = true;
		btnTab[1].enabled = true;
		btnTab[2].enabled = true;
		btnTab[3].enabled = true;


		if (name.Equals("Button-1"))
		{
			idx = 0;
		}
		else if (name.Equals("Button-2"))
		{
			idx = 1;
		}
		else if (name.Equals("Button-3"))
		{
			idx = 2;
		}
		else if (name.Equals("Button-4"))
		{
			idx = 3;
		}



		ChangeInfo( idx );
	}

	public void ChangeInfo( int playerIdx )
	{
		skillBox[0].SetSkillInfo( DataMgr.Instance.GetPlayer( playerIdx ).GetSkill1( ) );
		skillBox[1].SetSkillInfo( DataMgr.Instance.GetPlayer( playerIdx ).GetSkill2( ) );
		skillBox[2].SetSkillInfo( DataMgr.Instance.GetPlayer( playerIdx ).GetSkill3( ) );


		btnTab[playerIdx].enabled = false;
		btnTab[playerIdx].SetState( UIButtonColor.State.Disabled, true );


		// The choice marker keeps its X and moves to the tab's Y. The particle moves to the tab's
		// X and Y.
		spChoice.transform.localPosition = new Vector3(spChoice.transform.localPosition.x, btnTab[playerIdx].transform.localPosition.y, 0);
		objParticle.transform.localPosition = new Vector3(btnTab[playerIdx].transform.localPosition.x, btnTab[playerIdx].transform.localPosition.y, 0);
	}



	/// <summary>
	/// Uses the first effect sprite that is not active. If all five are active, nothing is played.
	/// </summary>
	public void StartEffect( Vector3 pos )
	{
		for ( int i = 0; i < 5; i ++ )
		{
			if ( !spEffect[i].gameObject.activeSelf )
			{
				spEffect[i].gameObject.SetActive( true );
				spEffect[i].transform.localPosition = pos;
				spEffect[i].GetComponent<FenvotroSpriteAnimation>().ResetToBeginning();
				spEffect[i].GetComponent<FenvotroSpriteAnimation>().Play();

				break;
			}
		}
	}
}
