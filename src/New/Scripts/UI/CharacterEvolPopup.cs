/*
 * Lists a character's evolution stages as rows cloned from the evolBox template into a scrolling
 * table. The first call builds one row per entry in DataMgr.GetEvol for the current class index.
 * Later calls reuse those rows and refill them for the new class, so the number of rows stays as
 * set by the first build.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterEvolPopup : MonoBehaviour
{
	public UISprite         spIcon;
	public EvolBox          evolBox;
	public UIScrollView     scrollView;
	public UITable          table;
	
	public int              popupType;
	
	private List<EvolBox>   boxList = new List<EvolBox>();
	
	public void ShowEvolPopup( PlayerInfo info )
	{
		popupType = info.GetClassIdx();

		// An empty boxList means the rows have not been built yet. CreateListBox fills them and
		// activates the popup itself.
		if( boxList.Count < 1 )
		{
			CreateListBox();
		}
		else
		{
			gameObject.SetActive( true );

			DrawEvolPopup();
		}
		
		// Only class indices 0 to 3 set the icon. Any other value keeps the previous sprite.
		switch( popupType )
		{
		case 0:	spIcon.spriteName = "piece_bong_2";		break;
		case 1:	spIcon.spriteName = "piece_bully_2";	break;
		case 2:	spIcon.spriteName = "piece_teacher_2";	break;
		case 3: spIcon.spriteName = "piece_healer_2";	break;
		}
	}
	
	private void CreateListBox()
	{
		int   max  = DataMgr.Instance.GetEvol( popupType ).Count;
		
		for( int i = 0; i < max; ++i )
		{
			EvolBox   box = NGUITools.AddChild( table.gameObject, evolBox.gameObject ).GetComponent<EvolBox>();
			
			boxList.Add( box );
			
			box.SetEvolInfo( DataMgr.Instance.GetEvolData( popupType, i ) );
		}

		gameObject.SetActive( true );
		
		// Runs after the popup is activated, so the table lays out the newly added rows.
		table.Reposition();
	}
	
	public void DrawEvolPopup()
	{
		for( int i = 0; i < boxList.Count; ++i )
		{
			boxList[i].SetEvolInfo( DataMgr.Instance.GetEvolData( popupType, i ) );
		}
		
		table.Reposition();
	}
}
