/*
 * Costume screen with four character tabs and two costume slot boxes. Awake builds the boxes and
 * selects tab 0. A tab click re-enables all tabs, disables the chosen one to mark it, moves the
 * selection marker and the particle to it, and has both boxes redraw for that character. OnEnable
 * refreshes the tab icons from each character's evolution state.
 */
using UnityEngine;

public class RaidCharCostume : MonoBehaviour
{
    public GameObject spBox;
    public GameObject boxPrefab;
    public UISprite spChoice;
 
    public GameObject objParticle;
    public ParticleSystem particleUpgrade;
    private RaidCharCostumeBox[] costumeBox = new RaidCharCostumeBox[2];
    public UIButton[] btnTab = new UIButton[4];
    public UISprite[] spEffect = new UISprite[5];

    void Awake()
    {
        CreateCostumeBox();
        Color normal = new Color(0.6f, 0.6f, 0.6f);
        for (int i = 0; i < btnTab.Length; i++)
        {
            // Unselected tabs stay grey; the selected tab is disabled, so its white disabledColor
            // makes it stand out.
            btnTab[i].defaultColor = normal;
            btnTab[i].hover = normal;
            btnTab[i].disabledColor = Color.white;
        }
    }

    void OnEnable()
    {
        RedrawCharIcon();
    }

    public void RedrawCharIcon() {
        for (int i = 0; i < btnTab.Length; i++)
        {
			btnTab[i].normalSprite = GameData.GetCharacterIconPath(i, DataMgr.Instance.GetPlayerEvol(i));
        }
    }

    private void CreateCostumeBox()
    {
        // Only as many positions are read as costumeBox has slots, which is two here.
        float[] posY = { 260.0f, 60.0f, -140.0f };
        for (int i = 0; i < costumeBox.Length; i++)
        {
            GameObject obj = NGUITools.AddChild(spBox.gameObject, boxPrefab);
            costumeBox[i] = obj.GetComponent<RaidCharCostumeBox>();
            costumeBox[i].transform.localPosition = new Vector3(0, posY[i], 0);
            // The slot index tells each box which costume entry of the chosen character it shows.
            costumeBox[i].SetIdx(i);
        }

        
        ChangeInfo(0);
    }

public void OnClick_Menu(string name)
    {
        int tab = 0;

        this.btnTab[0].enabled = true;
        this.btnTab[1].enabled = true;
        this.btnTab[2].enabled = true;
        this.btnTab[3].enabled = true;

        // A name that matches none of these leaves tab at 0, which selects the first character.
        if (name.Equals("Button-1")){
            tab = 0;
        } else if (name.Equals("Button-2")) {
            tab = 1;
        } else if (name.Equals("Button-3")) {
            tab = 2;
        } else if (name.Equals("Button-4")) {
            tab = 3;
        }
        ChangeInfo(tab);
    }

    

    private void ChangeInfo(int playerType)
    {
        
        this.btnTab[playerType].enabled = false;
        this.btnTab[playerType].SetState(UIButtonColor.State.Disabled, true);

        spChoice.transform.localPosition = new Vector3(spChoice.transform.localPosition.x, btnTab[playerType].transform.localPosition.y, 0f);
        objParticle.transform.localPosition = new Vector3(btnTab[playerType].transform.localPosition.x, btnTab[playerType].transform.localPosition.y, 0f);
        AllRedrawEquipBox(playerType);
    }
    /// <summary>
    /// The boxes also call this after a purchase or an equip change, so both slots show the new
    /// state.
    /// </summary>
    public void AllRedrawEquipBox(int selectNum)
    {
        costumeBox[0].SetRedrawBox(selectNum);
        costumeBox[1].SetRedrawBox(selectNum);
    }

}
