/*
 * Builds four character boxes under spBox on Awake, one per player slot, then forwards redraws,
 * popups and pooled sprite effects to them.
 */
using UnityEngine;

public class CharacterUI : MonoBehaviour 
{
	public GameObject spBox;
	public GameObject characterBox;
	private CharacterBox[] charBox = new CharacterBox[4];

	public CharacterDetailPopup detailPopup;
	public CharacterEvolPopup evolPopup;

	public UISprite[] spEffect = new UISprite[5];

	void Awake () 
	{
		CreateCharacterBox();
	}

	void OnDisalbe() {
	}

	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	void CreateCharacterBox() {
		// These are the vertical offsets for the four boxes, from top to bottom; index i also
		// picks the player enum value cast from i.
		float[] y = new float[]{227f, 76f, -76f, -227f};
		for(int i=0; i<charBox.Length; i++) {
			GameObject obj = NGUITools.AddChild(spBox.gameObject, characterBox);
			charBox[i] = obj.GetComponent<CharacterBox>();
			charBox[i].SetPlayerInfo(DataMgr.Instance.GetPlayerData((GameMgr.PLAYER)i));
			charBox[i].transform.localPosition = new Vector3(0f, y[i], 0f);
		}
	}

	public void RedrawInfo() {
		// Only the first box is checked, because CreateCharacterBox fills all four in one loop.
		if(charBox[0] != null) {
			charBox[0].RedrawInfo();
			charBox[1].RedrawInfo();
			charBox[2].RedrawInfo();
			charBox[3].RedrawInfo();
		}
	}

	public void ShowDetailPopup(PlayerInfo info) {
		detailPopup.gameObject.SetActive(true);
		detailPopup.SetDisplay(info);

	}
	
	public void StartEffect(Vector3 pos) {
		// The five sprites act as a pool: the first inactive one is placed and its animation
		// restarted. If all are active, nothing plays.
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

	public void ShowEvolPopup(PlayerInfo info) {
		evolPopup.ShowEvolPopup(info);
	}
}
