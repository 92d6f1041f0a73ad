/*
 * Shows one character's icon at its evolution, its soul icon and its soul percentage. The label is
 * tinted one color at 30 or more and another below 30, which is the same soul cap SoulRewardPopup
 * clamps to.
 */
using UnityEngine;

public class SoulCharBox : MonoBehaviour {
	public UISprite spChar;
	public UISprite spCharSoul;
	public UILabel lbValue;
	
	public void SetInfo(int charIdx) {
		spChar.spriteName = GameData.GetCharacterIconPath(charIdx, DataMgr.Instance.GetPlayerEvol(charIdx));
		spCharSoul.spriteName = GameData.GetCharSoulIconPath(charIdx);
		lbValue.text = string.Format("{0}%", DataMgr.Instance.GetPlayerSoulValue(charIdx));

		if(DataMgr.Instance.GetPlayerSoulValue(charIdx) >= 30) {
			lbValue.color = new Color(175/255f, 85/255f, 255/255f);
        } else {
			lbValue.color = new Color(41/255f, 222/255f, 255/255f);
        }
	}
}
