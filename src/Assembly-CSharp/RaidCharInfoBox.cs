/*
 * Displays a character's attack and HP as text formatted by MafUtils.ConvertNumberToString, and
 * leaves spPlayerIcon unchanged.
 */
using UnityEngine;

public class RaidCharInfoBox : MonoBehaviour {

    public UISprite spPlayerIcon;
    public UILabel lbAtk;
    public UILabel lbHp;

    public void SetInfo(long atk, long hp) {
        this.lbAtk.text = MafUtils.ConvertNumberToString(atk);
        this.lbHp.text = MafUtils.ConvertNumberToString(hp);
    }

}
