/*
 * Groups references to NGUI labels and sprites, scene objects and sprite renderers for a game
 * screen; with no methods here, any change to these elements is made by code holding this
 * component.
 */
using UnityEngine;
using DG.Tweening;
using TweenParms = DG.Tweening.TweenParams;
/// <summary>
/// Public MonoBehaviour fields are serialized, so each reference is assigned in the Unity Inspector
/// and stays null until set.
/// </summary>
public class ScreenUI : MonoBehaviour{

	public UILabel stageLabel;
	public UILabel mobCntLabel;
	public GameObject bossHpObj;
	public UISprite bossHpBar;
	public UISprite bossHpBar2;
	public GameObject startStageAlarm;
	public GameObject hitObj;
	public UISprite hitBg;
	public UILabel hitText;
	public UILabel healTurnLabel;
	public PlayMacro macro;
	public GameObject testSprite;
	public UILabel testLabel;
	public UILabel testLabel2;
	public UILabel _StageLabel;
	/// <summary>
	/// Unlike the UISprite fields, this is a SpriteRenderer, which NGUI panels do not draw.
	/// </summary>
	public SpriteRenderer mobFade;
	public UISprite gameoverFade;
	public SpriteRenderer allGameFade;
	public UILabel bCoinCntLabel;
	public UILabel bCoinCntLabel2;
	public GameObject speedBtn;
	public UISprite speedSprite;
}
