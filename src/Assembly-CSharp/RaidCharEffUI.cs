/*
 * Particle effect screen with four character tabs and three effect slot boxes. Tab handling works
 * like the costume screen, except ChangeInfo passes the selected character's three particle
 * settings straight to the boxes. The screen also owns one upgrade particle and a pool of five
 * sprite animations that callers start at a given position.
 */
using UnityEngine;

public class RaidCharEffUI : MonoBehaviour
{
    public GameObject spBox;
    public GameObject boxPrefab;
    public RaidParticleDetail detailPopup;
    public UISprite spChoice;
 
    public GameObject objParticle;
    public ParticleSystem particleUpgrade;
    private RaidCharEffBox[] effBox = new RaidCharEffBox[3];
    public UIButton[] btnTab = new UIButton[4];
    public UISprite[] spEffect = new UISprite[5];

    void Awake()
    {
        CreateParticleBox();
        Color normal = new Color(0.6f, 0.6f, 0.6f);
        for (int i = 0; i < btnTab.Length; i++)
        {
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

    private void CreateParticleBox()
    {
        float[] posY = { 260.0f, 60.0f, -140.0f };
        for (int i = 0; i < effBox.Length; i++)
        {
            GameObject obj = NGUITools.AddChild(spBox.gameObject, boxPrefab);
            effBox[i] = obj.GetComponent<RaidCharEffBox>();
            // Unlike the costume boxes, these boxes get their character and slot later through
            // SetParticleInfo, not when they are created.
            effBox[i].transform.localPosition = new Vector3(0, posY[i], 0);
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

        // A name that matches none of these falls back to the first character.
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
        // Each box receives one particle value, the character and its slot number, from 0 to 2.
        this.effBox[0].SetParticleInfo(DataMgr.Instance.GetPlayer(playerType).GetParticle_1(), playerType, 0);
        this.effBox[1].SetParticleInfo(DataMgr.Instance.GetPlayer(playerType).GetParticle_2(), playerType, 1);
        this.effBox[2].SetParticleInfo(DataMgr.Instance.GetPlayer(playerType).GetParticle_3(), playerType, 2);

        this.btnTab[playerType].enabled = false;
        this.btnTab[playerType].SetState(UIButtonColor.State.Disabled, true);

        this.spChoice.transform.localPosition = new Vector3(this.spChoice.transform.localPosition.x, this.btnTab[playerType].transform.localPosition.y, 0f);
        this.objParticle.transform.localPosition = new Vector3(this.btnTab[playerType].transform.localPosition.x, this.btnTab[playerType].transform.localPosition.y, 0f);
    }
    /// <summary>
    /// Reuses the one particle object by moving it to pos and restarting it.
    /// </summary>
    public void StartUpgradeEffect(Vector3 pos) {
        this.particleUpgrade.gameObject.SetActive(true);
        this.particleUpgrade.transform.localPosition = pos;
        this.particleUpgrade.Play();
    }
    public void StartEffect(Vector3 pos) {
        // Takes the first inactive sprite from the pool; if all five are playing, the call does
        // nothing. The loop count is fixed at 5, so spEffect needs at least five entries.
        for (int i = 0; i < 5; i++) {
            if (!this.spEffect[i].gameObject.activeSelf)
            {
                spEffect[i].gameObject.SetActive(true);
                spEffect[i].transform.localPosition = pos;
                spEffect[i].GetComponent<MafSpriteAnimation>().ResetToBeginning();
                spEffect[i].GetComponent<MafSpriteAnimation>().Play();
                break;
            }
        }
    }
    /// <summary>
    /// Redraws the three boxes with their current settings without selecting a tab again.
    /// </summary>
    public void AllRedrawEquipBox() {
        this.effBox[0].SetRedrawBox();
        this.effBox[1].SetRedrawBox();
        this.effBox[2].SetRedrawBox();
    }
}
