/*
 * Builds and controls the equipment screen. It holds three equipment cards for one selected
 * character and four character tabs. Awake creates the cards once and shows the first character.
 * Tab clicks swap all three cards to the chosen character's weapon, defence and accessory. The
 * cards call back into StartEffect and StartUpgradeEffect for visual feedback, and into
 * AllRedrawEquipBox after a confirmed accessory upgrade.
 */
using UnityEngine;

public class CharacterEquipUI : MonoBehaviour
{

	public GameObject spBox;
	public GameObject boxPrefab;
	private CharacterEquipBox[] equipBox = new CharacterEquipBox[3];
	public UISprite spChoice;

	public UIButton[] btnTab = new UIButton[4];

	public GameObject objParticle;
	public ParticleSystem particleUpgrade;

	public UISprite[] spEffect = new UISprite[5];

	void Awake()
	{
		CreateEquipBox();
		// Unselected tabs are greyed. The selected tab is put into the Disabled state, whose
		// colour is white, so it stands out at full colour.
		Color color = new Color(0.6f, 0.6f, 0.6f);
		for(int i=0; i<btnTab.Length; i++) {
			btnTab[i].defaultColor = color;
			btnTab[i].hover = color;
			btnTab[i].disabledColor = Color.white;
		}
	}

	public void RedrawCharIcon() {
		for(int i=0; i<btnTab.Length; i++) {
			btnTab[i].normalSprite = GameData.GetCharacterIconPath(i, DataMgr.Instance.GetPlayerEvol(i));
		}
	}
	
	void OnEnable() {
		MainUI.Instance.NextTutorial();
		RedrawCharIcon();
	}

	void CreateEquipBox() {
		// Fixed vertical slots for the three cards, top to bottom: weapon, defence, accessory,
		// matching the order used in ChangeInfo.
		float[] y = new float[]{260f, 60f, -140f};
		for(int i=0; i<equipBox.Length; i++) {
			GameObject obj = NGUITools.AddChild(spBox.gameObject, boxPrefab);
			equipBox[i] = obj.GetComponent<CharacterEquipBox>();
			equipBox[i].transform.localPosition = new Vector3(0f, y[i], 0f);
			// Only the last card, the accessory, uses the two-value layout and a jewel price icon.
			if(i + 1 == equipBox.Length) {
				equipBox[i].objValue_1.SetActive(false);
				equipBox[i].objValue_2.SetActive(true);
				equipBox[i].spUpIcon.spriteName = GameData.GetGoodsPath(E_GOODS.JEWEL);
			}
		}
		ChangeInfo(0);
	}

	public void OnClick_Menu(string name) {
		int playerIdx = 0;
		// Every tab is re-enabled before ChangeInfo disables the chosen one; an unknown name falls
		// back to the first character.
		btnTab[0].enabled = true;
		btnTab[1].enabled = true;
		btnTab[2].enabled = true;
		btnTab[3].enabled = true;
		if(name.Equals("Button-1")) {
			playerIdx = 0;
		} else if(name.Equals("Button-2")) {
			playerIdx = 1;
		} else if(name.Equals("Button-3")) {
			playerIdx = 2;
		} else if(name.Equals("Button-4")) {
			playerIdx = 3;
		}
		ChangeInfo(playerIdx);
	}

	private void ChangeInfo(int playerIdx) {
		equipBox[0].SetEquipInfo(DataMgr.Instance.GetPlayer(playerIdx).GetWeapon());
		equipBox[1].SetEquipInfo(DataMgr.Instance.GetPlayer(playerIdx).GetDefence());
		equipBox[2].SetEquipInfo(DataMgr.Instance.GetPlayer(playerIdx).GetAccessory());
		btnTab[playerIdx].enabled = false;
		btnTab[playerIdx].SetState(UIButtonColor.State.Disabled, true);
		// The selection sprite and the particle both move to the chosen tab's position.
		spChoice.transform.localPosition = new Vector3(spChoice.transform.localPosition.x, btnTab[playerIdx].transform.localPosition.y, 0);
		objParticle.transform.localPosition = new Vector3(btnTab[playerIdx].transform.localPosition.x, btnTab[playerIdx].transform.localPosition.y, 0);
	}

	public void StartUpgradeEffect(Vector3 pos) {
		particleUpgrade.gameObject.SetActive(true);
		particleUpgrade.transform.localPosition = pos;
		particleUpgrade.Play();
		
	}
	
	public void StartEffect(Vector3 pos) {
		// Uses the first inactive sprite of the five-slot pool; if all five are active, no effect
		// is shown.
		for(int i=0; i<5; i++) {
			if(spEffect[i].gameObject.activeSelf == false) {
				spEffect[i].gameObject.SetActive(true);
				spEffect[i].transform.localPosition = pos;
				spEffect[i].GetComponent<FenvotroSpriteAnimation>().ResetToBeginning();
				spEffect[i].GetComponent<FenvotroSpriteAnimation>().Play();
				break;
			}
		}
	}
	
	public void AllRedrawEquipBox() {
		equipBox[0].RedrawInfo();
		equipBox[1].RedrawInfo();
		equipBox[2].RedrawInfo();
	}
}
