/*
 * Shows the status icons above one player and keeps them laid out. Each change rebuilds iconList
 * from the active entries of iconObj, in array order, and places them in rows of five 16 units
 * apart. Stun, silence and chaos changes are also sent to the shared skill UI under the player's
 * id, and each icon's on-player effect is switched with it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class PlayUI : MonoBehaviour
{
    public TestPlayer myPlayer;

    //아이콘 관련
    public GameObject iconParent;
    /// <summary>
    /// Indexed by the SkillState value, so iconID and the loop counters below double as state
    /// numbers.
    /// </summary>
    public GameObject[] iconObj;

    //스킬 카운트 관련
    public GameObject skillCntParent;
    public GameObject skillCntBg;
    public UILabel skillCntLabel;
    public GameObject skillCntIcon;

    //hp관련
    public GameObject hpParent;
    public PlayerDieIcon dieIcon;
    public PlayerDieIcon dieIconRaid;

    //스킬 관련 UI
    public PlayerSkillSpeech skillSpeech;
    private Tweener skillAnim;


    //온 오프된 아이콘을 리스트에 담고 그 리스트로 아이콘 위치 리셋
    public List<GameObject> iconList = new List<GameObject>();
    /// <summary>
    /// Left end of the first row; the second row sits 16 units higher, at y 29.
    /// </summary>
    private Vector2 firstIconPos = new Vector2(-23, 13);

    //--------------------------------------------------------------------


    public void SetSkillStateIcon(int iconID, int onChk = 0){

        // onChk 0 hides the icon and its effect; any other value shows them.
        if (onChk == 0)
        {
            iconObj[iconID].SetActive(false);
            myPlayer.SetOffIconEff(iconID);

            // Only these three states are also shown for the player in the shared skill UI.
            if (iconID.Equals(PlayerSkillMgr.SkillState.STUN.GetHashCode())
                || iconID.Equals(PlayerSkillMgr.SkillState.SILENCE.GetHashCode())
                || iconID.Equals(PlayerSkillMgr.SkillState.CHAOS.GetHashCode()))
            {
                GameMgr.Instance.skillUI.SetOffSkillStateIcon(myPlayer.getId);
            }
        }
        else
        {
            iconObj[iconID].SetActive(true);
            myPlayer.SetOnIconEff(iconID);

            if (iconID.Equals(PlayerSkillMgr.SkillState.STUN.GetHashCode())
                || iconID.Equals(PlayerSkillMgr.SkillState.SILENCE.GetHashCode())
                || iconID.Equals(PlayerSkillMgr.SkillState.CHAOS.GetHashCode()))
            {
                GameMgr.Instance.skillUI.SetOnSkillStateIcon(myPlayer.getId, iconID);
            }
        }

        iconList.Clear();
        for(int i = 0; i < iconObj.Length; i++){
            if(iconObj[i].activeSelf){
                iconList.Add(iconObj[i]);
            }
        }
        // The first five active icons fill the lower row; later ones start again at the left on y
        // 29. The seventh icon (i = 6) lands at x = -23 + 16 = -7.
        for(int i = 0; i < iconList.Count; i++){
            if(i < 5){
                iconList[i].transform.localPosition = new Vector2(firstIconPos.x + i * 16, 13);
            }else{
                iconList[i].transform.localPosition = new Vector2(firstIconPos.x + (i - 5) * 16, 29);
            }
        }
    }

    public void SetAllDebuffSkillOff(){
        for (int i = 0; i < iconObj.Length; i++){

            // Only provoke, stun, silence, chaos and poison are cleared; other state icons stay
            // up.
            if (i.Equals(PlayerSkillMgr.SkillState.PROVOKE.GetHashCode())
                || i.Equals(PlayerSkillMgr.SkillState.STUN.GetHashCode())
                || i.Equals(PlayerSkillMgr.SkillState.SILENCE.GetHashCode())
                || i.Equals(PlayerSkillMgr.SkillState.CHAOS.GetHashCode())
                || i.Equals(PlayerSkillMgr.SkillState.POISON.GetHashCode()))
            {
                iconObj[i].SetActive(false);
            }
        }
        for (int i = 0; i < myPlayer.prIconEff.skillIconEff.Length; i++){

            if (i.Equals(PlayerSkillMgr.SkillState.PROVOKE.GetHashCode())
                || i.Equals(PlayerSkillMgr.SkillState.STUN.GetHashCode())
                || i.Equals(PlayerSkillMgr.SkillState.SILENCE.GetHashCode())
                || i.Equals(PlayerSkillMgr.SkillState.CHAOS.GetHashCode())
                || i.Equals(PlayerSkillMgr.SkillState.POISON.GetHashCode()))
            {
                myPlayer.prIconEff.skillIconEff[i].SetActive(false);
            }
        }

        GameMgr.Instance.skillUI.SetAllOffSkillStateIcon(myPlayer.getId);

        iconList.Clear();
        // The first icon still active after the clear gets its effect switched on again through
        // SetOnIconEff.
        bool stIconPos = true;
        for (int i = 0; i < iconObj.Length; i++)
        {

            if (iconObj[i].activeSelf)
            {
                iconList.Add(iconObj[i]);
                if (stIconPos)
                {
                    iconObj[i].SetActive(true);
                    myPlayer.SetOnIconEff(i);
                    stIconPos = false;
                }
            }
        }
        for (int i = 0; i < iconList.Count; i++)
        {
            if (i < 5)
            {
                iconList[i].transform.localPosition = new Vector2(firstIconPos.x + i * 16, 13);
            }
            else
            {
                iconList[i].transform.localPosition = new Vector2(firstIconPos.x + (i - 5) * 16, 29);
            }
        }
    }

    public void SetAllSkillStateIconOff(){
        // Hides every icon and effect; no layout is needed afterwards, since nothing is left
        // visible.
        for(int i = 0; i < iconObj.Length; i++){
            iconObj[i].SetActive(false);
        }
        for (int i = 0; i < myPlayer.prIconEff.skillIconEff.Length; i++)
        {
            myPlayer.prIconEff.skillIconEff[i].SetActive(false);
        }

        GameMgr.Instance.skillUI.SetAllOffSkillStateIcon(myPlayer.getId);

        iconList.Clear();
    }
}
