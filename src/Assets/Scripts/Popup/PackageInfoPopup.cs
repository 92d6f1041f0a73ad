/*
 * Builds two stacked lists of PackBox rows from one prefab (seven rows for package 3, five for
 * package 4) and, when opened, decides which list to show. OnPackInfoPopup reads ownership and
 * progress from DataMgr. If a package is not yet owned, it hands control to the purchase popup
 * through MainUI. Otherwise it shows the matching list. RedrawPack refreshes every row in both
 * lists, and the create methods call it after building their rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackageInfoPopup : MonoBehaviour {

    public UILabel          lbTitle;

    public UISprite         spLine;

    public GameObject		objPackBox;

    public GameObject		objPack3BoxParent;
    public GameObject       objPack4BoxParent;

    public List<PackBox>	listPack3Box = new List<PackBox>();
    public List<PackBox>	listPack4Box = new List<PackBox>();

    /// <summary>
    /// pack3Name and pack3Jewel are parallel arrays read by row index in OnCreatePack3Box, so each
    /// must keep at least seven entries.
    /// </summary>
    string[] pack3Name = { "購入用の肉獲得", "Stage 100 クリア", "Stage 200 クリア", "Stage 300 クリア", "Stage 400 クリア", "Stage 500 クリア", "Stage 600 クリア" };
    string[] pack3Jewel = { "3,600", "500", "1,000", "1,500", "2,000", "3,000", "4,000" };

    /// <summary>
    /// Parallel to the five rows built in OnCreatePack4Box, read by the same index.
    /// </summary>
    string[] pack4Name = { "購入用の肉獲得", "Stage 700 クリア", "Stage 800 クリア", "Stage 900 クリア", "Stage 1000 クリア" };
    string[] pack4Jewel = { "3,600", "1,800", "2,400", "3,300", "4,500" };
    
    void Awake()
    {
        // Both lists are built once at Awake, so the rows already exist while their parents are
        // still hidden.
        OnCreatePack3Box();
        OnCreatePack4Box();
    }

	public void OnPackInfoPopup ()
	{

        // Zero means package 3 is not owned; buyCB in PackagePopup stores 1 on purchase.
        if (DataMgr.Instance.GetPackageStage3() == 0)
        {
            MainUI.Instance.ShowPackagePopup(PackagePopup.E_PACKAGETYPE.IDX_3);
            return;
        }
		
        bool canChk = false;
		// canChk becomes true if any pack-3 entry is still 0. Only when every entry is nonzero, or
		// the array is empty, does the flow move on to package 4.
		for ( int i = 0; i < DataMgr.Instance.arrPack3Data.Length; i ++ ) {

			if ( DataMgr.Instance.arrPack3Data[i] == 0 ) {
				canChk = true;
				break;
			}
		}

        if (canChk)
        {
            lbTitle.text = "成長パッケージ";
            spLine.height = 476;
            this.gameObject.SetActive(true);
            RedrawPack();

            objPack3BoxParent.SetActive(true);
            objPack4BoxParent.SetActive(false);
        }
        else
        {
            if (DataMgr.Instance.GetPackageStage4() == 0)
            {
                MainUI.Instance.ShowPackagePopup(PackagePopup.E_PACKAGETYPE.IDX_4);
            }
            else
            {
                lbTitle.text = "成長パッケージ2";
                spLine.height = 450;

                this.gameObject.SetActive(true);
                RedrawPack();
                objPack3BoxParent.SetActive(false);
                objPack4BoxParent.SetActive(true);
            }
		}
	}
   
    public void OnCreatePack3Box()
    {
		// Rows step down by 80 from y=240: 240, 160, …, and the seventh row (i=6) sits at 240 −
		// 6·80 = −240.
		float contentY = 240;
		
		listPack3Box.Clear ();
		
		for ( int i = 0; i < 7; i ++ ) {
			
			GameObject childObject = NGUITools.AddChild ( objPack3BoxParent, objPackBox );
			PackBox pack = childObject.GetComponent < PackBox > ();
			pack.transform.localPosition = Vector2.up * contentY;
			
			listPack3Box.Add ( pack );
			
			contentY -= 80;
			
			// The last row hides its separator line.
			if ( i == 6 ) {
				pack.spLine.gameObject.SetActive ( false );
			}
			
			pack.SetIdx( i );
            pack.SetInfo(pack3Name[i], pack3Jewel[i], 3);
		}
		
        RedrawPack();
	}

    public void OnCreatePack4Box()
    {
		// Taller rows step down by 110 from y=220: 220, 110, 0, −110, −220.
		float content4Y = 220;
		
		listPack4Box.Clear ();
		
		for ( int i = 0; i < 5; i ++ ) {
			
			GameObject childObject = NGUITools.AddChild ( objPack4BoxParent, objPackBox );
			PackBox pack = childObject.GetComponent < PackBox > ();
			pack.transform.localPosition = Vector2.up * content4Y;
			
			listPack4Box.Add ( pack );
			
			content4Y -= 110;
			
			if ( i == 4 ) {
				pack.spLine.gameObject.SetActive ( false );
			}
			
			pack.SetIdx( i );
            pack.SetInfo(pack4Name[i], pack4Jewel[i], 4);
		}
		
        RedrawPack();
	}

    /// <summary>
    /// Redraws rows in both lists whichever parent is active; an empty list is simply skipped.
    /// </summary>
    public void RedrawPack()
    {
		for ( int i = 0; i < listPack3Box.Count; i ++ ) {
			listPack3Box [ i ].SetRedraw ();
		}
		
		for ( int i = 0; i < listPack4Box.Count; i ++ ) {
			listPack4Box [ i ].SetRedraw ();
		}
	}
}
