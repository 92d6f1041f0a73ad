/*
 * Builds the scrollable pet list, with one PetBox row for each pet in DataMgr, and opens the
 * detail popup for a pet. RedrawPetBox refreshes every row from its stored PetInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetUI : MonoBehaviour
{
	public GameObject spBox;
	public GameObject petBox;

	public PetDetailPopup detailPopup;

	public UIScrollView scrollView;
	public UITable table;


	private List< PetBox > _PetBox = new List< PetBox >( );

	public UISprite[] spEffect = new UISprite[5];



	void Awake()
	{
		CreatePetBox();
	}

	void Start()
	{
		
	}

	void Update()
	{
		
	}



	public void ShowDetailPopup( PetInfo info )
	{
		detailPopup.gameObject.SetActive( true );
		detailPopup.SetDisplay( info );
	}




	void CreatePetBox()
	{
		// Rows are filled with GetPet(i + 1) because pet indices start at 1. Every row shares the
		// list's scroll view.
		for ( int i = 0; i < DataMgr.Instance.arrPet.Count; i ++ )
		{
			GameObject obj = NGUITools.AddChild( table.gameObject, petBox );
			_PetBox.Add( obj.GetComponent< PetBox >( ) );

			_PetBox[i].SetPetInfo( DataMgr.Instance.GetPet( i+1 ));
			_PetBox[i].SetScrollView( scrollView );
		}
		
		// Lays out the table only after all rows have been added.
		table.Reposition();
	}



	public void RedrawPetBox()
	{
		for ( int i = 0; i < _PetBox.Count; i ++ )
		{
			_PetBox[i].RedrawInfo();
		}
	}
}
