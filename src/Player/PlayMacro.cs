/*
 * Toggles the automatic play setting when the button is clicked, updates the button sprite, and
 * moves the tutorial on if it is waiting at step 12.
 */
using UnityEngine;

public class PlayMacro : MonoBehaviour
{
    public GameObject macroBtn;
    public UISprite sprite;
    public UILabel label;
    public UILabel cntLabel;

    public GameObject popUp;
    public UILabel popUpLabel;

    public void OnClick_Macro()
    {
        GameMgr.Instance.macroChk = !GameMgr.Instance.macroChk;
        // The counter restarts at 1 when auto play is turned on and at 0 when it is turned off.
        GameMgr.Instance.macroCnt = GameMgr.Instance.macroChk ? 1 : 0;
        sprite.spriteName = GameMgr.Instance.macroChk ? "btn_auto_on" : "btn_auto_off";
        if (GameMgr.Instance.tutorialNum == 12) GameMgr.Instance.blockTuto.SetTutoStep(12, false);
    }
}
