/*
 * Fills an evolution-stone popup for one player class and evolution type. The icon sprite name is
 * the class's icon prefix with evolType appended, and the label shows the stone name, the class it
 * is reserved for, and owned over needed stones. For example, 3 owned of 10 needed shows "3/10".
 */
using UnityEngine;

public class EvolStonePopup : MonoBehaviour {

	public UISprite spIcon;
	public UILabel lbLabel;
	
	public void SetPopupInfo(int prIdx, int evolType){
	  spIcon.spriteName = GameData.GetEvolPopupIconPath(prIdx) + evolType;
	  // The bracketed hex codes are NGUI colour tags for the lines that follow them. The player
	  // name is passed twice because it appears in two places.
	  lbLabel.text = string.Format("[f3d17e]{0} {1} かけら\n[84e42f]'[{2} 専用]'\n{3}/{4}",
	                   DataMgr.Instance.GetEvolData(prIdx, evolType).GetName(), GameData.GetPlayerName(prIdx), GameData.GetPlayerName(prIdx),
					   DataMgr.Instance.GetPlayerEvolStone(prIdx, evolType),
					   DataMgr.Instance.GetEvolData(prIdx, evolType).GetNeed());
	}
}
