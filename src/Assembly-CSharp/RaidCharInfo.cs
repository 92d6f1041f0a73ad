/*
 * Shows raid attack and HP for every character, one row per entry in GameMgr's player array. Awake
 * builds the rows 120 units apart, starting at y 120, then 0, -120 and so on. Each enable
 * refreshes their values and icons from DataMgr.
 */
using UnityEngine;

public class RaidCharInfo : MonoBehaviour
{
    public GameObject objInfoBox;
    public GameObject objBg;
    public RaidCharInfoBox[] arrCharInfoBox;

    void Awake()
    {
        CreateCharInfoBox();
        
    }

    void OnEnable()
    {
        SetRedrawInfo();
    }

    private void CreateCharInfoBox() {
        
        this.arrCharInfoBox = new RaidCharInfoBox[GameMgr.Instance.player.Length];
        
        float posY = 120f;

        for (int i = 0; i < GameMgr.Instance.player.Length; i++) {
            this.arrCharInfoBox[i] = NGUITools.AddChild(objBg, objInfoBox).GetComponent<RaidCharInfoBox>();        
            this.arrCharInfoBox[i].transform.localPosition = Vector2.up * posY;
            posY -= 120f;
            // This placeholder icon is replaced by the evolution-based icon as soon as
            // SetRedrawInfo runs below.
            this.arrCharInfoBox[i].spPlayerIcon.spriteName = "btn_tab_" + (i+1) + "_on";
        }
        SetRedrawInfo();
    }
    public void SetRedrawInfo() {
        for (int i = 0; i < GameMgr.Instance.player.Length; i++) {
            this.arrCharInfoBox[i].lbAtk.text = MafUtils.ConvertNumberToString(DataMgr.Instance.GetPlayer(i).GetRaidAtk()) ;
            this.arrCharInfoBox[i].lbHp.text = MafUtils.ConvertNumberToString(DataMgr.Instance.GetPlayer(i).GetRaidHp());
            this.arrCharInfoBox[i].spPlayerIcon.spriteName = GameData.GetCharacterIconPath(i, DataMgr.Instance.GetPlayerEvol(i));
        }
    }
}
