/*
 * Drives the main play screen's heads-up display as a scene singleton: it lays out the top and
 * bottom bars for the screen shape, refreshes currency labels each frame, counts down buff, ad and
 * soul-box timers once per second, and routes menu, top-bar and Escape input to panels and popups.
 * At startup it runs a chain of server requests, each reply handler starting the next: notice,
 * offline reward, gifts, daily reward, attendance. Periodic checks and raid, ranking and nickname
 * requests use the same shared HTTP and JSON helpers. Offline progress is converted into gold,
 * crystals and skipped stages when the app starts or resumes, and local notifications are
 * scheduled on quit.
 */
using UnityEngine;
using System;

using DG.Tweening;


/// <summary>
/// Assigns Instance in Awake, so other scripts can reach it from their own Start; most work here
/// reads and writes the DataMgr and GameMgr singletons rather than holding its own game state.
/// </summary>
public class MainUI : MonoBehaviour {
	//--------------------------------------------------------------------------------------
	public static MainUI Instance { get { return _instance; } }
	/// <summary>
	/// Backing field for Instance; it holds whichever MainUI ran Awake last.
	/// </summary>
	private static MainUI _instance;
	
	
    /// <summary>
    /// Scene references wired in the editor; many of these are repositioned in Start from
    /// ScreenSize, so their editor positions matter only until then.
    /// </summary>
    public GameObject objBotUI;
	public GameObject objTopUI;
	
	public GameObject objStage;
	public GameObject objNavi;
	public GameObject objPoint;
	public GameObject objJewel;
	public GameObject objGold;
	public GameObject objRaidPoint;
	public GameObject objMenu;
    public GameObject objPresent;
    public GameObject objQuest;
    public GameObject objPackage;
    public GameObject objRaidQuest;
    
    public GameObject objRank;
    public GameObject objStatue;
    public GameObject objSoulBox;
    
    /// <summary>
    /// Alternate menu and stage objects used only when isIphoneX is set; Start swaps them in for
    /// objMenu and objStage.
    /// </summary>
    public GameObject objMenu_x;
    public GameObject objStage_x;

    /// <summary>
    /// Indexed in the order OnClick_Menu assigns: 0 character, 1 skill, 2 equip, 3 treasure, 4
    /// shop, 5 pet. uiEnable touches all six slots, so every slot must be assigned.
    /// </summary>
    public UIButton[] btnBottom = new UIButton[6];
	public UIButton btnRaid;
	
    public UILabel lbPresentCnt;
    public UILabel lbQuestCnt;
	public UILabel lbStage;
    public UILabel lbStage_x;
	public UILabel lbJewel;
	public UILabel lbGold;
	public UILabel lbPoint;
	public UILabel lbRaidPoint;
	public UISprite spNaviBg;
	public UISprite spNaviIcon;
	
	/// <summary>
	/// Only indices 0 to 2 are used by RedrawBuffUI, with 0 speed, 1 gold and 2 attack.
	/// </summary>
	public UISprite[] spBuff = new UISprite[5];
	public UILabel[] lbBuff = new UILabel[5];
	
	/// <summary>
	/// Drop notices are moved under this table while visible and back under dropTextParent when
	/// hidden, so the table lays out only the active ones.
	/// </summary>
	public UITable dropTable;
	public GameObject dropTextParent;
	public GameObject dropTextObj;
	/// <summary>
	/// Replaced in Start with six fresh instances; slot i belongs to the E_DROPITEM value i.
	/// </summary>
	public DropText[] dropText;
	
	public CharacterUI uiCharacter;
	public CharacterSkillUI uiSkill;
    public CharacterEquipUI uiEquip;
	public TreasureUI uiTreasure;
	public PetUI uiPet;
	public ShopUI uiShop;
	public RaidUI uiRaid;
	
	public MenuPopup objMenuPopup;
	public TutorialPopup objTutoPopup;
	public ComicPopup objComicPopup;
	public PackagePopup objPackagePopup;
	public ReviveEffect objReviveEffect;
    public PresentPopup objPresentPopup;
    public QuestPopup objQuestPopup;
    public NoticePopup objNoticePopup;
    public PackageInfoPopup objPackInfoPopup;
    public RaidQuestPopup objRaidQuestPopup;
    public AttendPopup objAttendPopup;
    public ComeBackPopup objComeBackPopup;
    public NickNamePopup objNickNamePopup;
    public RankPopup objRankPopup;
    public StatuePopup objStatuePopup;
    public SoulPopup objSoulPopup;
    
	public GameObject objBackBG;
	public UIButton btnBack;
    
    public GameObject spBurn;
    
    /// <summary>
    /// Both are loaded from PlayerPrefs in Start and gate the second package popup in ChangeStage:
    /// it needs pack_Cnt under 5 and pack_Revive different from the current revive count, so the
    /// default -99 never blocks it.
    /// </summary>
    public int pack_Cnt = 0;
    public int pack_Revive = -99;
    public bool outGoldChk = false;
    public string outGoldCommend = string.Empty;
    /// <summary>
    /// dailyChk marks a daily-reward message that is still waiting to be shown; dailyConnectChk is
    /// set when either daily counter from the server is above 1.
    /// </summary>
    public bool dailyChk = false;
    public bool dailyConnectChk = false;
    public string dailyCommend = string.Empty;

	/// <summary>
	/// Set true in Awake and not cleared anywhere in this class.
	/// </summary>
	private bool _bMainActivate = false;
	public bool IsMainActivate() { return _bMainActivate; }

	/// <summary>
	/// Slot for the popup that Escape should close; IsPopup is false when the slot is empty or the
	/// registered object is inactive.
	/// </summary>
	private GameObject objPopup = null;
	public void SetPopup(GameObject obj) { objPopup = obj; }
	public GameObject GetPopup() { return objPopup; }
	public bool IsPopup() { if (objPopup == null) return false; else return objPopup.activeSelf; }

	/// <summary>
	/// Second popup slot; Escape checks it before objPopup, so it is meant for a popup layered
	/// above the first.
	/// </summary>
	private GameObject objPopup2 = null;
	public void SetPopup2(GameObject obj) { objPopup2 = obj; }
	public GameObject GetPopup2() { return objPopup2; }
	public bool IsPopup2() { if (objPopup2 == null) return false; else return objPopup2.activeSelf; }
	
	/// <summary>
	/// Raid button state read by OnClick_TopMenu: 0 starts the raid check, 1 returns to the stage,
	/// 2 asks to stop. SetStageMenu, SetRaidMenu and SetRaidPlayMenu set 0, 1 and 2.
	/// </summary>
	public int raidBtnNum;
    public int dailyAttend;
    
    
    
	//--------------------------------------------------------------------------------------
	private Tweener[] twItemDrop;

    /// <summary>
    /// Found by child name in Start; the soul-box alarm toggles these two.
    /// </summary>
    private UISprite spSoulBoxBubble;
    private UILabel lbSoulBoxCnt;
    
    /// <summary>
    /// True only for an exact 1125 by 2436 pixel screen; it selects the alternate layout in Start,
    /// RedrawStageLabel, RedrawBuffUI and the raid menu switches.
    /// </summary>
    private bool isIphoneX = false;
    
    private float first_y = 0.0f;
    /// <summary>
    /// Virtual UI size computed in Start; half its width is the offset used to pin objects to the
    /// left or right edge.
    /// </summary>
    public Vector2 ScreenSize;
    
    /// <summary>
    /// Last values written to the labels; starting at -1 makes the first Update refresh them, and
    /// afterwards a label is rewritten only when its value changes.
    /// </summary>
    private long _saveJewel = -1L;
    private double _saveGold = -1.0;
    private double _savePoint = -1.0;
    private long _saveRaidPoint = -1L;
    
	// Use this for initialization
	private void Awake() {
		// Set here rather than in Start so other components can use Instance during their own
		// Start.
		_instance = this;
		_bMainActivate = true;
	}
	
	/// <summary>
	/// Lays out the HUD, creates the drop notices and starts the startup request chain; it assumes
	/// the Instance was set in Awake and that DataMgr is already loaded.
	/// </summary>
	private void Start() {
        // Design height for the normal layout; the width follows the screen's aspect ratio.
        float defaultYsize = 1334.0f;
        
        if(Screen.width == 1125 && Screen.height == 2436) {
            isIphoneX = true;
        }
        
        // Alternate layout: taller design height, top bar raised to y 780, the _x menu and stage
        // objects swapped in, and icon rows placed lower.
        if(isIphoneX) {
            defaultYsize = 1624.0f;
            objTopUI.transform.localPosition = new Vector3(0.0f, 780.0f, 0.0f);
            
            // For a 1125 by 2436 screen the ratio is about 0.4618, so xSize is about 1624 times
            // 0.4618, roughly 750.
            float ratio = ((float)Screen.width / (float)Screen.height);
            float xSize = defaultYsize * ratio;
            ScreenSize = new Vector2(xSize, defaultYsize);
            
            objMenu.SetActive(false);
            objMenu_x.SetActive(true);
            objStage.SetActive(false);
            objStage_x.SetActive(true);
            // Pins the stage label 10 units in from the left edge.
            objStage_x.transform.localPosition = new Vector3(-ScreenSize.x / 2.0f + 10.0f, -2.0f, 0.0f);
            
            // The navi panel starts where the stage label sits, so SetChangeNavi can swap the two
            // in place.
            objNavi.transform.localPosition = objStage.transform.localPosition;
            objMenu_x.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 85.0f, -5.0f, 0.0f);
            
            // Right-aligned row: with a width near 750, x is about -125 for gold, 40 for point and
            // 195 for jewel.
            objGold.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 500.0f, -65.0f, 0.0f);
            objPoint.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 335.0f, -65.0f, 0.0f);
            objJewel.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - (45.0f * 4.0f), -65.0f, 0.0f);
            
            // Raid button, then the icon row stepping left by 80 units: present, quest, rank,
            // statue, soul box.
            btnRaid.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - (45.0f * 1.0f), -120.0f, 0.0f);
            objPresent.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 130.0f, -130.0f, 0.0f);
            objQuest.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 210.0f, -130.0f, 0.0f);
            objRank.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 290.0f, -130.0f, 0.0f);
            objStatue.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 370.0f, -130.0f, 0.0f);
            objSoulBox.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 450.0f, -130.0f, 0.0f);
            
            // Package button pinned to the left edge, lower than in the normal layout.
            objPackage.transform.localPosition = new Vector3(-ScreenSize.x / 2.0f, -550.0f, 0.0f);
            objRaidQuest.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 120.0f, -130.0f, 0.0f);
            objRaidPoint.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - (45.0f * 2.0f), -550.0f, 0.0f);
            
            dropTextParent.transform.localPosition = new Vector3(ScreenSize.x / 2.0f, -203.0f, 0.0f);
        }
        else {
            // Example: a 1080 by 1920 screen gives ratio 0.5625 and a width of 1334 times 0.5625,
            // about 750.4, so the right edge sits near x 375.
            float ratio = ((float)Screen.width / (float)Screen.height);
            float xSize = defaultYsize * ratio;
            ScreenSize = new Vector2(xSize, defaultYsize);
            
            // Stage label pinned to the left edge; the navi panel copies that spot.
            objStage.transform.localPosition = new Vector3(- ScreenSize.x / 2.0f, 0.0f, 0.0f);
            objNavi.transform.localPosition = objStage.transform.localPosition;
            
            // Currency items step 160 units in from the right edge: with width 750, gold -105,
            // point 55, jewel 215, and the menu at 335.
            objGold.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - (160.0f * 3.0f), 0.0f, 0.0f);
            objPoint.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - (160.0f * 2.0f), 0.0f, 0.0f);
            objJewel.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - (160.0f * 1.0f), 0.0f, 0.0f);
            objMenu.transform.localPosition =  new Vector3(ScreenSize.x / 2.0f - (160.0f / 4.0f), 0.0f, 0.0f);
            
            btnRaid.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - (45.0f * 1.0f), -65.0f, 0.0f);
            objPresent.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 130.0f, -65.0f, 0.0f);
            objQuest.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 210.0f, -65.0f, 0.0f);
            objRank.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 290.0f, -65.0f, 0.0f);
            objStatue.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 370.0f, -65.0f, 0.0f);
            objSoulBox.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 450.0f, -65.0f, 0.0f);
            
            objPackage.transform.localPosition = new Vector3(-ScreenSize.x / 2.0f, -400.0f, 0.0f);
            objRaidQuest.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 120.0f, -65.0f, 0.0f);
            objRaidPoint.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - (45.0f * 2.0f), -410.0f, 0.0f);
            
            // Anchors the drop notices at the right edge; each notice starts shifted right by half
            // its width.
            dropTextParent.transform.localPosition = new Vector3(ScreenSize.x / 2.0f, -123.0f, 0.0f);
        }
        
        Debug.Log("***** 実ピクセル: " + Screen.width + "//" + Screen.height);
        Debug.Log("***** スクリーン: " + ScreenSize.x + "//" + ScreenSize.y);
        
        // Six slots, one per E_DROPITEM value; twItemDrop keeps the running tween per slot so a
        // new notice can cancel it.
        dropText	= new DropText[6];
		twItemDrop = new Tweener[dropText.Length];
        
        // Both lookups use fixed child names; renaming either child in the prefab breaks Start
        // here.
        spSoulBoxBubble = objSoulBox.transform.Find("Sprite-New").GetComponent<UISprite>();
        lbSoulBoxCnt = spSoulBoxBubble.transform.Find("Label-Cnt").GetComponent<UILabel>();
        
		// Each notice is parented under dropTextParent, offset right by half its background width
		// and hidden until SetDropItemAlarm shows it.
		for( int i = 0; i < dropText.Length; i++ ) {
			dropText[i] = NGUITools.AddChild( dropTextParent, dropTextObj ).GetComponent<DropText>();
			dropText[i].transform.localPosition = Vector2.right * (dropText[i].spBG.localSize.x / 2.0f);
			dropText[i].gameObject.SetActive(false);
		}
        
        // Restores the counters that gate the second package popup in ChangeStage.
        pack_Cnt = PlayerPrefs.GetInt("Pack2PopupCnt", 0);
        pack_Revive = PlayerPrefs.GetInt("Pack2PopupRevive", -99);
        
        // Builds the quest and raid quest entries before any reply handler in the startup chain
        // can update them.
        Instance.objQuestPopup.SetQuestBox();
        Instance.objRaidQuestPopup.CreateRaidQuestBox();
        
        // Starts the startup chain: notice, then offline reward and gifts, then daily reward, then
        // attendance.
        SetStartNoticeData();
        
        // Removes pending local notifications, which OnApplicationQuit registers.
        FenvotroNative.Instance.UnRegisterLocalNotification();
        
        // Sets the package button visibility and the menu marker from saved state, then the raid
        // button lock sprite.
        Pack3_BtnCheck();
        if(PlayerPrefs.GetInt("MenuBurn", 0) == 1) {
            spBurn.SetActive(true);
        }
        
        RedrawRaidBtn();
	}

	// Update is called once per frame
	private float _fTime = 0.0f;
	/// <summary>
	/// Per frame: refreshes changed currency labels, handles Escape, fires the one-second schedules
	/// and advances the longer timers in Update_Time.
	/// </summary>
	private void Update () {
        // Each getter is called twice, once to compare and once to store; the label text is
        // formatted only when the value changed.
        if(_saveJewel != DataMgr.Instance.GetJewel()) {
            _saveJewel = DataMgr.Instance.GetJewel();
            lbJewel.text = FenvotroUtils.ConvertNumberToString(_saveJewel);
        }
        if(_saveGold != DataMgr.Instance.GetGold()) {
            _saveGold = DataMgr.Instance.GetGold();
            lbGold.text = FenvotroUtils.ConvertNumberToString(_saveGold);
        }
        if(_savePoint != DataMgr.Instance.GetPoint()) {
            _savePoint = DataMgr.Instance.GetPoint();
            lbPoint.text = FenvotroUtils.ConvertNumberToString(_savePoint);
        }
        
        // Raid points count up or down on screen rather than jumping: the label tweens from the
        // previously shown value to the new one over one second.
        if(_saveRaidPoint != DataMgr.Instance.GetRaidPoint()) {
            // loadNumber is captured by the tween's getter, setter and update lambdas, so the
            // counter lives in this local rather than in a field.
            long loadNumber = _saveRaidPoint;
            _saveRaidPoint = DataMgr.Instance.GetRaidPoint();

            // Kills any counting tween still running for this label, so two tweens do not write
            // the label in turn; the new one uses the label as its id.
            DOTween.Kill(lbRaidPoint);
            DOTween.To(() => {
                return loadNumber;
            }, x => {
                loadNumber = x;
            }, _saveRaidPoint, 1.0f).SetId(lbRaidPoint).OnUpdate(()=> {
                lbRaidPoint.text = FenvotroUtils.ConvertNumberToString(loadNumber);
            }).OnComplete(()=> {
                lbRaidPoint.text = FenvotroUtils.ConvertNumberToString(_saveRaidPoint);
            });
        }
        
        // Escape closes at most one thing per press, in a fixed priority from the top layer down;
        // with nothing open it asks whether to close the game.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            
            // While the tutorial is up, Escape only toggles the close prompt and does nothing
            // else.
            if(objTutoPopup.gameObject.activeSelf) {
                if(PopupMgr.Instance.isClosePopup()) {
                    PopupMgr.Instance.HideClosePopup();
                }
                else {
                    PopupMgr.Instance.ShowClosePopup();
                }
                return;
            }
            
            // Order matters: alerts first, then the two registered popup slots, then the
            // full-screen panels, then the close prompt, then the remaining popups.
            if(PopupMgr.Instance.isAlertPopup()) {
                PopupMgr.Instance.HideAlertPopup();
            }
            else if( PopupMgr.Instance.isMiniAlertPopup() ) {
                PopupMgr.Instance.HideMiniAlertPopup();
            }
            else if( IsPopup2() ) {
                GetPopup2().SetActive(false);
            }
            else if( IsPopup() ) {
                GetPopup().SetActive(false);
            }
            else if(uiCharacter.gameObject.activeSelf) {
                OnClick_Back();
                uiCharacter.gameObject.SetActive(false);
            }
            else if(uiSkill.gameObject.activeSelf) {
                OnClick_Back();
                uiSkill.gameObject.SetActive(false);
            }
            else if(uiEquip.gameObject.activeSelf) {
                OnClick_Back();
                uiEquip.gameObject.SetActive(false);
            }
            else if(uiEquip.gameObject.activeSelf) {
                OnClick_Back();
                uiEquip.gameObject.SetActive(false);
            }
            else if(uiTreasure.gameObject.activeSelf) {
                OnClick_Back();
                uiTreasure.gameObject.SetActive(false);
            }
            else if(uiPet.gameObject.activeSelf) {
                OnClick_Back();
                uiPet.gameObject.SetActive(false);
            }
            else if(uiShop.gameObject.activeSelf) {
                OnClick_Back();
                uiShop.gameObject.SetActive(false);
        	}
            else if(PopupMgr.Instance.isClosePopup()) {
                PopupMgr.Instance.HideClosePopup();
            }
            else if(objPresentPopup.gameObject.activeSelf) {
                objPresentPopup.gameObject.SetActive(false);
            }
            else if(objQuestPopup.gameObject.activeSelf) {
                objQuestPopup.gameObject.SetActive(false);
            }
            else if(objNoticePopup.gameObject.activeSelf) {
                objNoticePopup.gameObject.SetActive(false);
            }
            else if(objPackInfoPopup.gameObject.activeSelf) {
                objPackInfoPopup.gameObject.SetActive(false);
            }
            else if(objRaidQuestPopup.gameObject.activeSelf) {
                objRaidQuestPopup.gameObject.SetActive(false);
            }
            else if(objAttendPopup.gameObject.activeSelf) {
                objAttendPopup.gameObject.SetActive(false);
            }
            else if(objComeBackPopup.gameObject.activeSelf) {
                objComeBackPopup.gameObject.SetActive(false);
            }
            else {
                PopupMgr.Instance.ShowClosePopup();
            }
        }
        
        // Once per second of accumulated frame time, each seconds-based countdown is lowered by
        // one; any time past one second is dropped when the counter resets.
        _fTime += Time.deltaTime;
        if(_fTime >= 1.0f) {
            _fTime = 0.0f;
            TimeBuffSchedule();
            TimeAdsSchedule();
            TimeSoulBoxSchedule();
        }
        
        // Runs every frame, after the one-second schedules.
        Update_Time();
        
    }
    
    /// <summary>
    /// Independent accumulators, each reset when it reaches its own period in Update_Time.
    /// </summary>
    private float _fPlayTime = 0.0f;
    private float _fPresentTime = 0.0f;
    private float _fOutTime = 0.0f;
    private float _fDailyTime = 0.0f;
    private float _fRaidTime = 0.0f;
    /// <summary>
    /// Starts above 310 so the first ranking request after launch goes to the server;
    /// SendRankingReset sets it to 0, and it then grows until it passes 310 and stops.
    /// </summary>
    private float _fRankTime = 311.0f;

    /// <summary>
    /// Advances the play, gift, seconds, daily and raid timers; each one triggers its task and
    /// restarts when it reaches its period.
    /// </summary>
    private void Update_Time() {
        _fPlayTime += Time.deltaTime;
        _fPresentTime += Time.deltaTime;
        _fOutTime += Time.deltaTime;
        _fDailyTime += Time.deltaTime;
        _fRaidTime += Time.deltaTime;
        
        // Growth stops once past 310, which keeps it above the 300-second threshold in
        // SetNickNameCheck until the next ranking fetch.
        if(_fRankTime <= 310.0f) {
            _fRankTime += Time.deltaTime;
        }
        
        // One minute of play adds one to both total and current play time, then checks play-time
        // achievements.
        if(_fPlayTime >= 60.0f) {
            _fPlayTime = 0.0f;
            DataMgr.Instance.SetTotalPlayTime(1, true);
            DataMgr.Instance.SetCurrentPlayTime(1);
            
            int _time = DataMgr.Instance.GetTotalPlayTime();
            int _currentTime = DataMgr.Instance.GetCurrentPlayTime();
            
            // These two unlocks fire only on the exact minute the total reaches 1440 or 6000,
            // since the total grows by one per minute.
            if(_time == 1440) {
                //1일 플레이
                FenvotroGameCenter.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_PLAYTIME_1", 1, 1);
            }
            else if(_time == 6000) {
                FenvotroGameCenter.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_PLAYTIME_2", 1, 1);
            }
            
            // Reports current play time in minutes to two achievements and in whole hours, minutes
            // divided by 60, to the third.
            FenvotroGameCenter.Instance.IncrementImmediateAchievement("YOUR_ACHIEVEMENT_ID_PLAYTIME_3", _currentTime, 600);
            FenvotroGameCenter.Instance.IncrementImmediateAchievement("YOUR_ACHIEVEMENT_ID_PLAYTIME_4", _currentTime, 6000);
            FenvotroGameCenter.Instance.IncrementImmediateAchievement("YOUR_ACHIEVEMENT_ID_PLAYTIME_5", _currentTime/60, 1000);
        }
        // Every minute, reports progress to the server and redraws the gift list.
        if(_fPresentTime >= 60.0f) {
            _fPresentTime = 0.0f;
            SetConnectCheck();
            objPresentPopup.RedrawPresent();
        }
        
        // Adds one per second of foreground play; the offline reward code subtracts this count
        // from the away time, and a successful connect check resets it.
        if(_fOutTime >= 1.0f) {
            _fOutTime = 0.0f;
            DataMgr.Instance.SetOutCountAdd(1);
        }
        
        // Every minute, asks for the daily reward only while either daily counter is non-zero; the
        // two comparisons per counter together mean not equal to zero.
        if(_fDailyTime >= 60.0f) {
            _fDailyTime = 0.0f;
            
            if(DataMgr.Instance.GetDailyJewel() < 0 || DataMgr.Instance.GetDailyJewel() > 0 || 
               DataMgr.Instance.GetDailyRaidPoint() < 0 || DataMgr.Instance.GetDailyRaidPoint() > 0) {
                SendDailyJewel();
            }
        }
        
        // The raid time-limit check runs only in raid mode; its timer keeps counting in other
        // modes, so it can fire on the first frame after entering a raid.
        if(GameMgr.Instance.gameMode.Equals(GAMEMODE.RAID)) {
            if(_fRaidTime >= 60.0f) {
                _fRaidTime = 0.0f;
                SetStartRaidConnectCheck();
            }
        }
    }
    
    /// <summary>
    /// One-second tick for soul boxes: lowers each positive slot timer and the free and clear
    /// timers by one, then refreshes the alert bubble.
    /// </summary>
    private void TimeSoulBoxSchedule() {
        // A timer at 0 or below is left as it is; only positive ones are lowered.
        for(int i = 0; i < DataMgr.Instance.arrSoulBoxType.Length; ++i) {
            int time = DataMgr.Instance.GetSoulTime(i);
            if(time > 0)  DataMgr.Instance.SetSoulBoxTime(i, DataMgr.Instance.GetSoulTime(i) - 1, true);
        }
        if(DataMgr.Instance.GetFreeSoulBoxTime() > 0) DataMgr.Instance.SetFreeSoulBoxTime(DataMgr.Instance.GetFreeSoulBoxTime() - 1);
        if(DataMgr.Instance.GetClearSoulBoxTime() > 0) DataMgr.Instance.SetClearSoulBoxTime(DataMgr.Instance.GetClearSoulBoxTime() - 1, true);
        
        // Checked every tick, so the bubble appears within a second of a timer running out.
        SetSoulBoxAlarm();
    }
    
    /// <summary>
    /// Shows the alert when the free box is ready (timer under 1), when the clear quest count is at
    /// least 100, or when any slot with a non-zero type has its timer under 1; otherwise hides it.
    /// </summary>
    public void SetSoulBoxAlarm() {
        if(DataMgr.Instance.GetFreeSoulBoxTime() < 1) {
            SetSoulBoxAlarmChk(true);
        }
        else if(DataMgr.Instance.GetClearSoulBoxQuest() >= 100) {
            // The loop returns on the first ready slot, so the hide call runs only when no slot is
            // ready.
            SetSoulBoxAlarmChk(true);
        }
        else {
            for(int i = 0; i < DataMgr.Instance.arrSoulBoxType.Length; ++i) {
                if(DataMgr.Instance.GetSoulType(i) != 0) {
                    if(DataMgr.Instance.GetSoulTime(i) < 1) {
                        SetSoulBoxAlarmChk(true);
                        return;
                    }
                }
            }
            SetSoulBoxAlarmChk(false);
        }
    }
    
    /// <summary>
    /// Shows or hides both the bubble and its count label together; the label always reads the same
    /// marker.
    /// </summary>
    public void SetSoulBoxAlarmChk(bool chk) {
        spSoulBoxBubble.gameObject.SetActive(chk);
        lbSoulBoxCnt.gameObject.SetActive(chk);
        // The text is set even when hiding, so the label already has its marker the next time it
        // is shown.
        lbSoulBoxCnt.text = "!";
    }
    
    /// <summary>
    /// One-second tick for the three ad cooldowns; each is lowered only while positive, so it stops
    /// at 0.
    /// </summary>
    private void TimeAdsSchedule() {
        if(DataMgr.Instance.GetAdsGoldDelay() > 0)
            DataMgr.Instance.SetAdsGoldDelay(DataMgr.Instance.GetAdsGoldDelay() - 1, true);

        if(DataMgr.Instance.GetAdsJewelDelay() > 0)
            DataMgr.Instance.SetAdsJewelDelay(DataMgr.Instance.GetAdsJewelDelay() - 1, true);
        
        if(DataMgr.Instance.GetAdsReviveDelay() > 0)
            DataMgr.Instance.SetAdsReviveDelay(DataMgr.Instance.GetAdsReviveDelay() - 1, true);
    }
    
    //* TIMEBUFF
    private bool[] _bBuffProgress = new bool[3] { false, false, false };
	/// <summary>
	/// One-second tick for the three timed buffs. The _bBuffProgress flags (0 attack, 1 gold, 2
	/// speed) remember whether each buff was running on the previous tick, so start and end actions
	/// fire once per transition.
	/// </summary>
	private void TimeBuffSchedule() {
        // Example: an attack buff at 1 second is lowered to 0 while its flag is still true, so
        // that tick still saves and redraws the buff icons; on the next tick the counter is 0 and
        // the flag is cleared.
        if(DataMgr.Instance.GetTimeBuffAtk() > 0) {
            DataMgr.Instance.SetTimeBuffAtk(DataMgr.Instance.GetTimeBuffAtk() - 1, false);
            // Attack changes character stats, so the character box is redrawn when the buff starts
            // and again when it ends.
            if(!_bBuffProgress[0]) {
                _bBuffProgress[0] = true;
                RedrawCharacterBox();
            }
        }
        else {
            if(_bBuffProgress[0]) {
                _bBuffProgress[0] = false;
                RedrawCharacterBox();
            }
        }
        
        // The gold buff needs no redraw on start; only its end can show a notice.
        if(DataMgr.Instance.GetTimeBuffGold() > 0) {
            DataMgr.Instance.SetTimeBuffGold(DataMgr.Instance.GetTimeBuffGold() - 1, false);
            if(!_bBuffProgress[1]) {
                _bBuffProgress[1] = true;
            }
        }
        else {
            if(_bBuffProgress[1]) {
                _bBuffProgress[1] = false;
                
                // The end notice is shown once per install: the PlayerPrefs flag is set to 99
                // after the first time.
                if(PlayerPrefs.GetInt("TimeGoldBuffOffChk", 0) == 0) {
                    PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "コイン2倍上昇が終了しました。\nコイン2倍上昇はショップで購入できます。", null, null);
                    PlayerPrefs.SetInt("TimeGoldBuffOffChk", 99);
                }
            }
        }
        
        // Speed buff: game speed is set to 2.3 on start and back to 1.5 on end, once per
        // transition because of the flag.
        if(DataMgr.Instance.GetTimeBuffSpeed() > 0) {
            DataMgr.Instance.SetTimeBuffSpeed(DataMgr.Instance.GetTimeBuffSpeed() - 1, false);
            if(!_bBuffProgress[2]) {
                _bBuffProgress[2] = true;
                GameMgr.Instance.SetGameSpeed(2.3f);
            }
        }
        else {
            if(_bBuffProgress[2]) {
                _bBuffProgress[2] = false;
                GameMgr.Instance.SetGameSpeed(1.5f);
                
                if(PlayerPrefs.GetInt("TimeSpeedBuffOffChk", 0) == 0) {
                    PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "速度上昇が終了しました。\n速度上昇はショップで購入できます。", null, null);
                    PlayerPrefs.SetInt("TimeSpeedBuffOffChk", 99);
                }
            }
        }
        
        // While any buff flag is set, the buff data is saved and the icons redrawn every second,
        // which keeps the minute labels and blinking current.
        if(_bBuffProgress[0] || _bBuffProgress[1] || _bBuffProgress[2]) {
            PrefsMgr.Instance.SaveTimeBuffData();
            RedrawBuffUI();
        }
    }
    
    //* CALLBACK
    public void OnClick_Menu( string name ) {
        // Opens one bottom-bar panel by button name, places the highlighted back button over that
        // button and shows the dimmed backdrop.
        SoundMgr.Instance.PlayEFT("ButtonClick");
        
        int idx = 0;
        // Hides every panel and re-enables all bottom buttons before opening the chosen one, so
        // only one panel is open at a time.
        uiEnable(false);
        
        if(name.Equals("Button-Character")) {
            idx = 0;
            uiCharacter.gameObject.SetActive(true);
        }
        else if(name.Equals("Button-Skill")) {
            idx = 1;
            uiSkill.gameObject.SetActive(true);
        }
        else if(name.Equals("Button-Equip")) {
            idx = 2;
            uiEquip.gameObject.SetActive(true);
        }
        else if(name.Equals("Button-Treasure")) {
            idx = 3;
            uiTreasure.gameObject.SetActive(true);
        }
        else if(name.Equals("Button-Shop")) {
            idx = 4;
            uiShop.gameObject.SetActive(true);
        }
        else if(name.Equals("Button-Pet")) {
            idx = 5;
            uiPet.gameObject.SetActive(true);
        }

        // The chosen bottom button is disabled and covered by btnBack, which takes its position
        // and "on" sprite; pressing it runs OnClick_Back.
        btnBottom[idx].enabled = false;
        btnBack.transform.localPosition = btnBottom[idx].transform.localPosition;
        btnBack.gameObject.SetActive(true);
        
        if(idx == 0) {
            btnBack.normalSprite = "btn_m1_on";
        }
        else if(idx == 1) {
            btnBack.normalSprite = "btn_m2_on";
        }
        else if(idx == 2) {
            btnBack.normalSprite = "btn_m3_on";
        }
        else if(idx == 3) {
            btnBack.normalSprite = "btn_m4_on";
        }
        else if(idx == 4) {
            btnBack.normalSprite = "btn_m5_on";
        }
        else if(idx == 5) {
            btnBack.normalSprite = "btn_m_pet_on";
        }
        
        // The backdrop stays active until OnClick_Back or SetStageMenu hides it.
        objBackBG.gameObject.SetActive(true);
        
	}
	
	/// <summary>
	/// Closes whichever bottom panel is open by hiding all of them, re-enables the bottom buttons
	/// and removes the back button and backdrop.
	/// </summary>
	public void OnClick_Back() {
	    uiEnable(false);
	    
		objBackBG.gameObject.SetActive(false);
		btnBack.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Dispatches top-bar and HUD clicks by object name; most branches open a popup or jump to a
	/// panel.
	/// </summary>
	public void OnClick_TopMenu( string name ) {
		// This check is separate from the else-if chain below; only the Button-Menu_x branch
		// belongs to that chain.
		if( name.Equals( "Button-Menu" ) ) {
			objMenuPopup.gameObject.SetActive(true);
		}
        
        if( name.Equals( "Button-Menu_x" ) ) {
            objMenuPopup.gameObject.SetActive(true);
        }
        else if( name.Equals( "Button-Gold" ) ) {
			MoveShopMenu(E_SHOP_TYPE.GOLD);
		}
		else if( name.Equals( "Button-Point" ) ) {
			OnClick_Menu("Button-Treasure");
		}
		else if( name.Equals( "Button-Gem" ) ) {
			MoveShopMenu(E_SHOP_TYPE.JEWEL);	
		}
		else if( name.Equals( "Button-Present" ) ) {
            Repro.Track("Top Present click");
            
            objPresentPopup.OnPresentPopup();
		}
        else if( name.Equals( "Button-Quest" ) ) {
			Repro.Track("Top Quest click");
			
            objQuestPopup.OnQuestPopup();
		}
		else if( name.Equals( "Sprite-StageBG" ) ) {
            SetChangeNavi();
		}
        else if( name.Equals( "Sprite-Navi" ) ) {
            SetChangeNavi();
        }
        else if( name.Equals( "Button-Package" ) ) {
            Repro.Track("Top Package click");
            
            objPackInfoPopup.OnPackInfoPopup();
		}
        else if( name.Equals( "Button-Raid" ) ) {
            Repro.Track("Top Raid click");
            
            // The raid needs a best stage of at least 120; below that only a notice is shown,
            // matching the locked sprite from RedrawRaidBtn.
            if(DataMgr.Instance.GetHighStage() < 120) {
                PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "魔界探検は\nステージ120をクリアしなければなりません。", null, null);
                return;
            }
            
            // State 0 asks the server whether the raid is open, 1 goes back to the normal stage, 2
            // asks for confirmation and then calls StopRaidGame.
            if(raidBtnNum.Equals(0)) {
                SetStartRaidCheck();
            }
            else if(raidBtnNum.Equals(1)) {
                GameMgr.Instance.SetStartStage();
            }
            else if(raidBtnNum.Equals(2)) {
                PopupMgr.Instance.ShowMiniAlertPopup(PopupType.TwoBtn, "お知らせ", "本当に中断しますか?", StopRaidGame, null);
            }
        }
        else if( name.Equals( "Button-RaidQuest" ) ) {
            Repro.Track("Top RaidQuest click");
            
            objRaidQuestPopup.OnRaidQuestPopup();
        }
        else if( name.Equals( "Button-Rank" ) ) {
            Repro.Track("Top Ranking click");
            
            //ランキング
            SetNickNameCheck();
        }
        else if( name.Equals( "Button-Statue" ) ) {
            Repro.Track("Top Statue click");
            
            objStatuePopup.ShowStatuePopup();
        }
        else if( name.Equals( "Button-SoulBox" ) ) {
            Repro.Track("Top SoulBox click");
            
            objSoulPopup.ShowSoulPopup();
        }
	}
    
    /// <summary>
    /// Opens the shop panel and then selects its sub-tab by button name: gold tab 2, jewel tab 3,
    /// item tab 1.
    /// </summary>
    public void MoveShopMenu(E_SHOP_TYPE type) {
        OnClick_Menu("Button-Shop");

        if(type == E_SHOP_TYPE.GOLD) {
            uiShop.OnClick_Menu("Button-2");
        }
        else if(type == E_SHOP_TYPE.JEWEL) {
            uiShop.OnClick_Menu("Button-3");
        }
        else if(type == E_SHOP_TYPE.ITEM) {
            uiShop.OnClick_Menu("Button-1");
        }
    }
	
	/// <summary>
	/// Only called with false here, which hides every panel and enables all six bottom buttons;
	/// true would do the opposite.
	/// </summary>
	private void uiEnable( bool value ) {
        btnBottom[0].enabled = !value;
		btnBottom[1].enabled = !value;
		btnBottom[2].enabled = !value;
		btnBottom[3].enabled = !value;
		btnBottom[4].enabled = !value;
		btnBottom[5].enabled = !value;
        
        uiTreasure.gameObject.SetActive(value);
        uiCharacter.gameObject.SetActive(value);
		
		uiShop.gameObject.SetActive(value);
		uiSkill.gameObject.SetActive(value);
        uiEquip.gameObject.SetActive(value);
        uiPet.gameObject.SetActive(value);
	}
	
	/// <summary>
	/// Slides a drop notice in from the right, holds it for two seconds and slides it out. Each
	/// E_DROPITEM value owns one slot, so the enum's values must stay between 0 and 5.
	/// </summary>
	public void SetDropItemAlarm( E_DROPITEM itemID, string content ) {
		// Kills the slot's running tween without completing it, so its OnComplete does not run and
		// a notice shown again is not hidden or reparented mid-display.
		DOTween.Kill (twItemDrop [(int)itemID], false);
		// The notice is shown, given its text and moved into the table before the table re-lays
		// out its children.
		dropText [(int)itemID].gameObject.SetActive (true);
		
		dropText[(int)itemID].SetText(content);
		dropText[(int)itemID].transform.parent = dropTable.transform;
		SetDropItemReposition();
		
		// Slides to x 0 in 0.2 seconds, then back to half the background width after a 2-second
		// delay, also in 0.2 seconds.
		twItemDrop [(int)itemID] = dropText [(int)itemID].transform.DOLocalMoveX (0.0f, 0.2f).SetEase (Ease.Linear)
			.OnComplete (delegate() {
				// The inner tween replaces the stored one, so a later call can still cancel the
				// slide-out.
				twItemDrop [(int)itemID] = dropText [(int)itemID].transform.DOLocalMoveX (dropText[(int)itemID].spBG.localSize.x / 2.0f, 0.2f).SetEase (Ease.Linear).SetDelay (2.0f)
					.OnComplete (delegate() {
						// After hiding, the notice returns under dropTextParent and the table is
						// laid out again without it.
						dropText[(int)itemID].gameObject.SetActive (false);
						dropText[(int)itemID].transform.parent = dropTextParent.transform;
						SetDropItemReposition ();
					});
			});
	}
	
	/// <summary>
	/// Called after every reparenting of a drop notice.
	/// </summary>
	private void SetDropItemReposition() {
		dropTable.Reposition();
	}
    
    /// <summary>
    /// Shows the package button while package 3 is unbought (stage value 0) or while any entry in
    /// the package 3 or package 4 data is still 0; it hides only when all of these are non-zero.
    /// </summary>
    private void Pack3_BtnCheck() {
        // An unbought package 3 shows the button without looking at the per-item arrays.
        if(DataMgr.Instance.GetPackageStage3() == 0) {
            objPackage.SetActive(true);
            return;
        }
        
        bool isShow = false;
        
        for(int i = 0; i < DataMgr.Instance.arrPack3Data.Length; ++i) {
            if(DataMgr.Instance.arrPack3Data[i] == 0) {
                isShow = true;
                break;
            }
        }
        
        if(isShow) {
            objPackage.SetActive(true);
            return;
        }
        else {
            isShow = false;
            
            // Package 4 is checked only when every package 3 entry is non-zero.
            for(int i = 0; i < DataMgr.Instance.arrPack4Data.Length; ++i) {
                if(DataMgr.Instance.arrPack4Data[i] == 0) {
                    isShow = true;
                    break;
                }
            }
            
            if(isShow) {
                objPackage.SetActive(true);
            }
            else {
                objPackage.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Raid unlock sprite: a best stage of 120 or more, or a current stage above 120, counts as
    /// unlocked. OnClick_TopMenu checks only the best stage.
    /// </summary>
    public void RedrawRaidBtn() {
        if(DataMgr.Instance.GetHighStage() >= 120 || DataMgr.Instance.GetStage() > 120) {
            btnRaid.normalSprite = "btn_raid";
        }
        else {
            btnRaid.normalSprite = "btn_raid_lock";
        }
    }

	public void RedrawCharacterBox() {
		uiCharacter.RedrawInfo();
	}
	
	/// <summary>
	/// Writes the stage text to whichever label the current layout uses.
	/// </summary>
	public void RedrawStageLabel( string str ) {
        
        if(isIphoneX) {
            lbStage_x.text = str;
        }
        else {
        	lbStage.text = str;
        }
	}
	
	/// <summary>
	/// Shows an icon for each running buff, packed left to right 60 units apart, with minutes left;
	/// icons under one minute blink. The time array's order (speed, gold, attack) sets which spBuff
	/// index shows each buff.
	/// </summary>
	public void RedrawBuffUI() {
		int[] time = new int[]{
			DataMgr.Instance.GetTimeBuffSpeed(),
			DataMgr.Instance.GetTimeBuffGold(),
			DataMgr.Instance.GetTimeBuffAtk() };
        
        // Positions are given only to visible icons, so a hidden buff leaves no gap.
        float xPos = 0.0f;
		for( int i = 0; i < 3; i++ ) {
			// Example: two buffs running, speed and attack, put speed at x 0 and attack at x 60.
			if( time[i] > 0 ) {
				spBuff[i].gameObject.SetActive( true );
                
                if(isIphoneX) {
                    spBuff[i].transform.localPosition = new Vector3(xPos, 120.0f, 0.0f);
                }
                else {
                    spBuff[i].transform.localPosition = new Vector3(xPos, -10.0f, 0.0f);
                }
                // Rounds up to whole minutes: 125 seconds gives 125/60+1 = 3, 60 seconds gives 2,
                // and 59 seconds gives 1.
                lbBuff[i].text = ( time[i] / 60 + 1).ToString()+"分";
                xPos += 60.0f;
                
                // Under 60 seconds the icon starts blinking; at 60 or more any blink is stopped
                // and full opacity restored.
                if(time[i] < 60) {
                    SetTimeBuffOffCheck(i);
                }
                else {
                    SetTimeBuffOnCheck(i);
                }
			}
			else {
                // A finished buff stops its blink and resets alpha, so the icon is fully opaque
                // the next time it is shown.
                DOTween.Kill("TimeBuffID" + i, false);
                spBuff[i].alpha = 1.0f;
				spBuff[i].gameObject.SetActive( false );
			}
		}
	}
    
    /// <summary>
    /// Starts an endless yoyo fade from the current color to alpha 0 over 0.5 seconds, tagged
    /// "TimeBuffID" plus the index.
    /// </summary>
    private void SetTimeBuffOffCheck( int idx ) {
        // Called every second while a buff is under a minute, so this check keeps it from stacking
        // a new blink on the running one.
        if(!DOTween.IsTweening("TimeBuffID" + idx)) {
            DOTween.ToAlpha(()=> {
                return spBuff[idx].color;
            }, x=> {
                spBuff[idx].color = x;
            }, 0.0f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetId("TimeBuffID" + idx);
        }
    }
    
    /// <summary>
    /// Stops the blink by its id and restores full opacity.
    /// </summary>
    private void SetTimeBuffOnCheck( int idx ) {
        DOTween.Kill("TimeBuffID" + idx, false);
        spBuff[idx].alpha = 1.0f;
    }
	
	/// <summary>
	/// Runs on every stage change: shows milestone tutorials and package popups, opens pets,
	/// updates the best stage and leaderboard, and unlocks stage achievements. isRevive tells it
	/// the change came from a revive.
	/// </summary>
	public void ChangeStage( bool isRevive ) {
        // After the first revive with no treasures owned, the second tutorial step is shown.
        if( isRevive )	{
			if( DataMgr.Instance.GetReviveCount() == 1 && DataMgr.Instance.GetTreasureExistCountAll() == 0 ) {
				ShowTutorial( E_TUTORIAL.MAIN_2 );
			}
		}
		else if( DataMgr.Instance.GetReviveCount() == 0 ) {
			// With no revives yet: back at the revive stage shows tutorial 1, stage 61 tutorial 4,
			// stage 11 tutorial 5 and stage 21 tutorial 6.
			if( DataMgr.Instance.GetStage() == DataMgr.Instance.GetReviveStage() ) {
				ShowTutorial( E_TUTORIAL.MAIN_1 );
			}
			else if( DataMgr.Instance.GetStage().Equals( 61 ) ) {
				ShowTutorial( E_TUTORIAL.MAIN_4 );
			}
            else if(DataMgr.Instance.GetStage().Equals(11)) {
                // Reaching stage 11 also adds 30 minutes (1800 seconds) to the speed buff, and
                // stage 21 adds the same to the gold buff; TimeBuffSchedule picks these up on its
                // next tick.
                ShowTutorial(E_TUTORIAL.MAIN_5);
                DataMgr.Instance.SetTimeBuffSpeed(DataMgr.Instance.GetTimeBuffSpeed() + (60 * 30), true);
            }
            else if(DataMgr.Instance.GetStage().Equals(21)) {
                ShowTutorial(E_TUTORIAL.MAIN_6);
                DataMgr.Instance.SetTimeBuffGold(DataMgr.Instance.GetTimeBuffGold() + (60 * 30), true);
            }
		}
        
		// Refreshes the treasure labels, revive display, raid lock and navi icon for the new
		// stage.
		uiTreasure.RedrawButtonLabel();
        uiTreasure.revivePopup.SetDisplay();
		
		RedrawRaidBtn();
		
		SetNaviPos();
		
		// Stage 121 is the first stage after the raid unlock at 120.
		if(DataMgr.Instance.GetStage() == 121) {
			ShowTutorial( E_TUTORIAL.MAIN_7 );
		}
        
        //패키지A
        if(DataMgr.Instance.GetReviveCount() <= 1) {
            // The first package is offered at stages 41 and 71 for players with at most one
            // revive; ShowPackagePopup skips it if already bought.
            if(DataMgr.Instance.GetStage() == 41) {
                ShowPackagePopup(PackagePopup.E_PACKAGETYPE.IDX_1);
            }
            else if(DataMgr.Instance.GetStage() == 71) {
                ShowPackagePopup(PackagePopup.E_PACKAGETYPE.IDX_1);
            }
        }
        
        //패키지B
        if(pack_Cnt < 5 && !pack_Revive.Equals(DataMgr.Instance.GetReviveCount())) {
            // The second package is offered at stage 141 only when pack_Cnt is under 5 and
            // pack_Revive is not the current revive count.
            if(DataMgr.Instance.GetStage().Equals(141)) {
                ShowPackagePopup(PackagePopup.E_PACKAGETYPE.IDX_2);
            }
        }
        
        //펫 해금
        for(int i = 0; i < DataMgr.Instance.arrPet.Count; ++i) {
            // Every pet in DataMgr's list is rechecked, so GameMgr's pet array must have at least
            // as many entries as arrPet.
            GameMgr.Instance.pet[i].SetOpenPet();
        }
        
        //레벨업 없이 스테이지 슝~
        DataMgr.Instance.QuestNoLevelStage();
        
        // The best stage only ever increases, and the leaderboard is updated only when it does.
        if(DataMgr.Instance.GetHighStage() < DataMgr.Instance.GetStage()) {
            DataMgr.Instance.SetHighStage(DataMgr.Instance.GetStage(), true);
            FenvotroGameCenter.Instance.UpdateLeaderBoardScore("YOUR_LEADERBOARD_ID_HIGHSTAGE", DataMgr.Instance.GetHighStage());
        }
        
        //스테이지 진행도업적
        if(DataMgr.Instance.GetStage() == 100) {
            // Exact-stage achievements, so each fires on the change that lands on that stage.
            FenvotroGameCenter.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_STAGE_100", 1, 1);
        }
        else if(DataMgr.Instance.GetStage() == 500) {
            FenvotroGameCenter.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_STAGE_500", 1, 1);
        }
        else if(DataMgr.Instance.GetStage() == 1000) {
            FenvotroGameCenter.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_STAGE_1000", 1, 1);
        }
        
        //연금술
        if(DataMgr.Instance.GetPlayer(GameMgr.PLAYER.WARRIOR).GetLevel() == 1 &&
           DataMgr.Instance.GetPlayer(GameMgr.PLAYER.ARCHER).GetLevel() == 1 &&
           DataMgr.Instance.GetPlayer(GameMgr.PLAYER.MAGICIAN).GetLevel() == 1 && 
           DataMgr.Instance.GetPlayer(GameMgr.PLAYER.PRIEST).GetLevel() == 1 && 
           DataMgr.Instance.GetStage() == 100) {
                // Fires only on reaching stage 100 with all four characters still at level 1.
                FenvotroGameCenter.Instance.UnlockAchievement("YOUR_ACHIEVEMENT_ID_LEVEL1_STAGE_100", 1, 1);
        }
	}
	
	/// <summary>
	/// Thin forwarders to the tutorial, comic, revive effect and package popups so callers need
	/// only MainUI.Instance.
	/// </summary>
	public void ShowTutorial( E_TUTORIAL tuto ) {
		objTutoPopup.StartTutorial( tuto );
	}
	
	public bool NextTutorial() {
		return objTutoPopup.NextTutorial();
	}
	
	public void ShowComic( E_COMIC comic ) {
		objComicPopup.ShowComic( comic, false );
	}
	
	public void ShowReviveEffect() {
		objReviveEffect.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Opens the popup for a package only while its matching package stage value in DataMgr is 0,
	/// meaning not yet bought; the popup receives the enum's hash code as its index.
	/// </summary>
	public void ShowPackagePopup(PackagePopup.E_PACKAGETYPE type) {
        if(type.Equals(PackagePopup.E_PACKAGETYPE.IDX_1)) {
            if(DataMgr.Instance.GetPackageStage() == 0) {
                objPackagePopup.SetOnPackagePopup(type.GetHashCode());
            }
        }
        else if(type.Equals(PackagePopup.E_PACKAGETYPE.IDX_2)) {
            if(DataMgr.Instance.GetPackageStage2() == 0) {
                objPackagePopup.SetOnPackagePopup(type.GetHashCode());
            }
        }
        else if(type.Equals(PackagePopup.E_PACKAGETYPE.IDX_3)) {
            if(DataMgr.Instance.GetPackageStage3() == 0) {
                objPackagePopup.SetOnPackagePopup(type.GetHashCode());
            }
        }
        else if(type.Equals(PackagePopup.E_PACKAGETYPE.IDX_4)) {
            if(DataMgr.Instance.GetPackageStage4() == 0) {
                objPackagePopup.SetOnPackagePopup(type.GetHashCode());
            }
        }
	}
    
    /// <summary>
    /// Normal mode only: swaps the stage label and the navi panel. The visible one slides 200 units
    /// left past the edge in 0.2 seconds, then the other one, placed at that hidden spot, slides
    /// back to the edge.
    /// </summary>
    public void SetChangeNavi() {
        if(GameMgr.Instance.gameMode == GAMEMODE.NORMAL) {
            // Navi is showing: the stage label is parked off-screen first so it slides in from the
            // same spot.
            if(objNavi.gameObject.activeSelf) {
                objStage.transform.localPosition = new Vector2(-ScreenSize.x / 2.0f + -200.0f, 0.0f);
                objNavi.transform.DOLocalMoveX(-ScreenSize.x / 2.0f + -200.0f, 0.2f).SetEase(Ease.Linear).OnComplete(()=> {
                    objStage.gameObject.SetActive(true);
                    objStage.transform.DOLocalMoveX(-ScreenSize.x / 2.0f, 0.2f).SetEase(Ease.Linear);
                    objNavi.gameObject.SetActive(false);
                });
            }
            else {
                // Stage label is showing: the navi panel is parked off-screen first, then slides
                // in.
                objNavi.transform.localPosition = new Vector2(-ScreenSize.x / 2.0f + -200.0f, 0.0f);
                objStage.transform.DOLocalMoveX(-ScreenSize.x / 2.0f + -200.0f, 0.2f).SetEase(Ease.Linear).OnComplete(()=> {
                    objNavi.gameObject.SetActive(true);
                    objNavi.transform.DOLocalMoveX(-ScreenSize.x / 2.0f, 0.2f).SetEase(Ease.Linear);
                    objStage.gameObject.SetActive(false);
                });
            }
        }
    }
    
    /// <summary>
    /// Places the navi icon along a 121-unit track by progress within the current chapter, assuming
    /// 500 stages per chapter.
    /// </summary>
    private void SetNaviPos() {
        // Example: chapter 2 and stage 750 give 750 - 500 = 250 stages into the chapter.
        int stage = DataMgr.Instance.GetStage() - ((GameMgr.Instance._Chapter - 1) * 500);
        
        spNaviBg.spriteName = GameData.GetNaviBgPath(GameMgr.Instance._Chapter);
        // 250 of 500 stages puts the icon at x 60.5, halfway along.
        spNaviIcon.transform.localPosition = Vector3.right * (((float)stage / 500.0f) * 121.0f);
	}
    
    /// <summary>
    /// On resume, asks the server how long the app was away; the reply feeds SetBackGroundGold.
    /// </summary>
    private void RequestComebackCheck() {
        PopupMgr.Instance.ShowNetworkPopup();
        
        //* header
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/comebacktime");
        
        // The reply handler hides the network popup shown above.
        FenvotroHttp.Instance.Send(RecvComebackCheck, true);
    }
    
    /// <summary>
    /// Passes the server's away time and stage to the offline reward; the revive value is read but
    /// not used.
    /// </summary>
    private void RecvComebackCheck(string data) {
        PopupMgr.Instance.HideNetworkPopup();
        if(FenvotroJson.Instance.IsJsonData(data)) {
            int comebackTime	= FenvotroJson.Instance.getInt ("_time");
            int _revive		= FenvotroJson.Instance.getInt ("_revive");
            int _stage		= FenvotroJson.Instance.getInt ("_stage");
            
            SetBackGroundGold(comebackTime, _stage);
        }
    }
    
    /// <summary>
    /// Startup offline reward from the stored away time and stage. Under 10 minutes only the
    /// soul-box timers move; otherwise gold, skipped stages and, with the right pet skills,
    /// crystals and meat are computed, shown and applied, and the game jumps ahead.
    /// </summary>
    private void SetOutGold() {
        // Foreground seconds already counted in the out count are removed from the stored away
        // time, and the result is floored at 0.
        int time = DataMgr.Instance.GetComebackTime();
        time -= DataMgr.Instance.GetOutCount();
        if(time <= 0) {
            time = 0;
        }
        
        // Soul-box timers advance by the whole away time, including under 10 minutes; the values
        // passed can drop below 0.
        for(int i = 0; i < DataMgr.Instance.arrSoulBoxType.Length; ++i) {
            DataMgr.Instance.SetSoulBoxTime(i, DataMgr.Instance.GetSoulTime(i) - time, false);
        }
        DataMgr.Instance.SetClearSoulBoxTime(DataMgr.Instance.GetClearSoulBoxTime() - time, true);
        DataMgr.Instance.SetFreeSoulBoxTime(DataMgr.Instance.GetFreeSoulBoxTime() - time);
        
        // Rewards need at least 600 seconds away and are capped at 28800 seconds.
        if(time >= 600) {
            if(time > 28800) {
                time = 28800;
            }
            
            bool limitChk = false;
            int passStage = 1;
            
            double rebirthPoint = 0.0;
            double rebirthCash = 0.0;
            long getgold = 0;
            
            int speed = 60;
            
            // Gold rates come from the stage stored when the player left, not the current stage.
            int comebackStage = DataMgr.Instance.GetComebackStage();
            double block_gold = GameMgr.Instance.GetStageData(comebackStage).GetBlockGold();
            double mob_gold = GameMgr.Instance.GetStageData(comebackStage).GetMobGold();
            double clear_gold = GameMgr.Instance.GetStageData(comebackStage).GetClearGold();
            
            int nowPlayStage = DataMgr.Instance.GetStage();
            // The stage cap is half the best stage plus 5% of the four characters' total level,
            // with that total capped at four times the best stage.
            int currentLimitStage = DataMgr.Instance.GetHighStage() / 2;
            
            int pStage = DataMgr.Instance.GetPlayer(GameMgr.PLAYER.WARRIOR).GetLevel() +
                DataMgr.Instance.GetPlayer(GameMgr.PLAYER.ARCHER).GetLevel() +
                DataMgr.Instance.GetPlayer(GameMgr.PLAYER.MAGICIAN).GetLevel() +
                DataMgr.Instance.GetPlayer(GameMgr.PLAYER.PRIEST).GetLevel();
            
            // Integer division counts whole periods: block gold per full minute, mob gold per 3
            // minutes, clear gold per 5 minutes. Example: 1000 seconds gives 16 block, 5 mob and 3
            // clear payouts.
            getgold += (long)(block_gold * (time / 60));
            if(time >= 180) {
                getgold += (long)(mob_gold * (time / 180));
            }
            if(time >= 300) {
                getgold += (long)(clear_gold * (time / 300));
            }
            
            //* urlimitstage max
            if(pStage > DataMgr.Instance.GetHighStage() * 4) {
                // Example: a level total of 400 and a best stage of 200 leave 400 under the 800
                // cap; 5% is 20, plus 200/2 gives maxStage 120.
                pStage = DataMgr.Instance.GetHighStage() * 4;
            }
            pStage = (int)(pStage * 0.05f);
            
            int maxStage = pStage + currentLimitStage;
            
            Debug.Log("NowStage = " + nowPlayStage + "  PlayerStage = " + pStage + "   MaxStage = " + maxStage + "  time = " + time + "  HighStage =  " + DataMgr.Instance.GetHighStage());
            int passStageCnt = 0;
            
            //* 펫3 타이머감소
            speed -= DataMgr.Instance.GetPet(E_PET.PET_5).getSkillValue(0);
            
            // speed is seconds per skipped stage, 60 minus the pet's first skill value.
            if(nowPlayStage < maxStage) {
                // Example: 3000 seconds at 50 seconds per stage gives 60 stages; from stage 100
                // with maxStage 120 this is cut to 20.
                passStageCnt = time / speed;
                Debug.Log("PassStage = " + passStageCnt);
                
                if(nowPlayStage + passStageCnt > maxStage) {
                    passStageCnt = maxStage - nowPlayStage;
                }
            }
            else {
                // Already at or past the cap: no stages are skipped and the popup is told the
                // limit was reached.
                limitChk = true;
            }
            // passStage is the first stage not skipped, so the loop below covers the skipped
            // stages only.
            passStage = nowPlayStage + passStageCnt;
            
            // Crystals need the pet's first skill unlock level and meat the second; each skipped
            // stage adds its clear reward, plus two pet bonuses for stages above 100.
            if(DataMgr.Instance.GetPet(E_PET.PET_5).getLevel() >= DataMgr.Instance.GetPet(E_PET.PET_5).getSkillUnlock(1)) {
                for(int i = nowPlayStage; i < passStage; ++i) {
                    rebirthPoint += GameMgr.Instance.GetStageData(i).GetClearRebirth();
                    if(DataMgr.Instance.GetPet(E_PET.PET_5).getLevel() >= DataMgr.Instance.GetPet(E_PET.PET_5).getSkillUnlock(2)) {
                        rebirthCash += (long)GameMgr.Instance.GetStageData(i).GetClearCash();
                    }
                    
                    double _petCrystal = 0.0;
                    if(i > 100) {
                        _petCrystal = GameMgr.Instance.pet[2].GetReviveItemPet3_Skill1(i);
                        rebirthPoint += _petCrystal;
                        _petCrystal = GameMgr.Instance.pet[2].GetReviveItemPet3_Skill3(i, true);
                        rebirthPoint += _petCrystal;
                    }
                }
                
                Debug.Log("クリスタルパーセント計算前 = " + rebirthPoint);
                // The sums are scaled by the pet's skill values read as percents, so a value of 50
                // halves them.
                rebirthPoint *= DataMgr.Instance.GetPet(E_PET.PET_5).getSkillValue(1) / 100.0;
                rebirthCash *= DataMgr.Instance.GetPet(E_PET.PET_5).getSkillValue(2) / 100.0;
                
                // Any fraction is rounded up: adding 1 before the later cast to long drops the
                // fraction, so 12.3 becomes 13.
                if(rebirthPoint % 1.0 != 0.0) {
                    rebirthPoint += 1.0;
                }
                
                if(rebirthCash % 1.0 != 0.0) {
                    rebirthCash += 1.0;
                }
            }
            else {
                // Without the crystal skill, skipping more than nine stages resets the pet stage
                // data; it is saved either way.
                if(passStageCnt > 9) {
                    DataMgr.Instance.InitPet3StageData(false);
                }
            }
            
            Debug.Log (" コイン = " + getgold + "  クリスタル = " + rebirthPoint + "  肉 = " + rebirthCash);
            PrefsMgr.Instance.SavePet3StageData();
            
            DataMgr.Instance.SetOutCount(0);
            // The popup shows the stage reached, seconds per stage, the cap and the three rewards;
            // the same totals are then passed to DataMgr.
            objComeBackPopup.ShowComeBackPopup(DataMgr.Instance.GetStage() + passStageCnt, speed, maxStage, getgold, (long)rebirthPoint, (long)rebirthCash, limitChk);
            
            DataMgr.Instance.SetGold (getgold, true);
            DataMgr.Instance.SetPoint ((long)rebirthPoint, true);
            DataMgr.Instance.SetJewel ((long)rebirthCash, true);
            
            // The skipped-stage count is stored before JumpGameFade, which moves the game forward.
            DataMgr.Instance.SetComebackStagePass (passStageCnt);
            
            GameMgr.Instance.JumpGameFade ();
            
            // The stored away time, stage and out count are cleared on both paths, so the reward
            // is given once.
            DataMgr.Instance.SetComebackTime (0);
            DataMgr.Instance.SetComebackStage (0);
            DataMgr.Instance.SetOutCount (0);
        }
        else {
            DataMgr.Instance.SetComebackTime (0);
            DataMgr.Instance.SetComebackStage (0);
            DataMgr.Instance.SetOutCount (0);
        }
    }
    
    /// <summary>
    /// Offline reward for a resume, using the server's away time and leave stage. It follows
    /// SetOutGold's formula, but each stage's crystal value is cut to a whole number before
    /// summing, the stored away fields are not cleared, and outside normal mode the stage is
    /// advanced directly.
    /// </summary>
    private void SetBackGroundGold( int time, int stage ) {
        
        // The out count is subtracted here, then reset to 0 only if the reward branch runs.
        time -= DataMgr.Instance.GetOutCount();
        if(time <= 0) {
            time = 0;
        }
        
        for(int i = 0; i < DataMgr.Instance.arrSoulBoxType.Length; ++i) {
            DataMgr.Instance.SetSoulBoxTime(i, DataMgr.Instance.GetSoulTime(i) - time, false);
        }
        DataMgr.Instance.SetClearSoulBoxTime(DataMgr.Instance.GetClearSoulBoxTime() - time, true);
        DataMgr.Instance.SetFreeSoulBoxTime(DataMgr.Instance.GetFreeSoulBoxTime() - time);
        
        // Same 600-second minimum and 28800-second cap as SetOutGold.
        if(time >= 600) {
            if(time > 28800) {
                time = 28800;
            }
            
            bool limitChk = false;
            int passStage = 1;
            
            double rebirthPoint = 0.0f;
            double rebirthCash = 0.0f;
            long getgold = 0;
            
            int speed = 60;
            
            double block_gold = GameMgr.Instance.GetStageData(stage).GetBlockGold();
            double mob_gold = GameMgr.Instance.GetStageData(stage).GetMobGold();
            double clear_gold = GameMgr.Instance.GetStageData(stage).GetClearGold();
            
            int nowPlayStage = DataMgr.Instance.GetStage();
            int currentLimitStage = DataMgr.Instance.GetHighStage() / 2;

            int pStage = DataMgr.Instance.GetPlayer(GameMgr.PLAYER.WARRIOR).GetLevel() +
                DataMgr.Instance.GetPlayer(GameMgr.PLAYER.ARCHER).GetLevel() +
                DataMgr.Instance.GetPlayer(GameMgr.PLAYER.MAGICIAN).GetLevel() +
                DataMgr.Instance.GetPlayer(GameMgr.PLAYER.PRIEST).GetLevel();
            				
            //*
            getgold += (long)(block_gold * (time / 60));
            
            // Same whole-period gold counts as the startup path: per minute, per 3 minutes and per
            // 5 minutes.
            if(time >= 180) {
                getgold += (long)(mob_gold * (time / 180));
            }
            if(time >= 300) {
                getgold += (long)(clear_gold * (time / 300));
            }
            
            //* urlimitstage max
            if(pStage > DataMgr.Instance.GetHighStage() * 4) {
                pStage = DataMgr.Instance.GetHighStage() * 4;
            }
            pStage = (int)(pStage * 0.05f);
            
            int maxStage = pStage + currentLimitStage;
            
            Debug.Log("NowStage = " + nowPlayStage + "  PlayerStage = " + pStage + "   MaxStage = " + maxStage + "  time = " + time + "  HighStage =  " + DataMgr.Instance.GetHighStage());
            int passStageCnt = 0;
            
            //* 펫3 타이머감소
            speed -= DataMgr.Instance.GetPet(E_PET.PET_5).getSkillValue(0);
            
            // Same cap and clamp as SetOutGold: stages skipped never carry the current stage past
            // maxStage.
            if(nowPlayStage < maxStage) {
                passStageCnt = time / speed;
                Debug.Log("PassStage = " + passStageCnt);
                
                if(nowPlayStage + passStageCnt > maxStage) {
                    
                    passStageCnt = maxStage - nowPlayStage;
                }
            }
            else {
                limitChk = true;
            }
            passStage = nowPlayStage + passStageCnt;
            

            //*
            if(DataMgr.Instance.GetPet(E_PET.PET_5).getLevel() >= DataMgr.Instance.GetPet(E_PET.PET_5).getSkillUnlock(1)) {
                for(int i = nowPlayStage; i < passStage; ++i) {
                    // The cast drops each stage's fraction before it is added.
                    rebirthPoint += (long)GameMgr.Instance.GetStageData(i).GetClearRebirth();
                    if(DataMgr.Instance.GetPet(E_PET.PET_5).getLevel() >= DataMgr.Instance.GetPet(E_PET.PET_5).getSkillUnlock(2)) {
                        rebirthCash += (long)GameMgr.Instance.GetStageData(i).GetClearCash();
                    }

                    double _petCrystal = 0.0f;
                    if(i > 100) {
                        _petCrystal = GameMgr.Instance.pet[2].GetReviveItemPet3_Skill1(i);
                        rebirthPoint += _petCrystal;
                        _petCrystal = GameMgr.Instance.pet[2].GetReviveItemPet3_Skill3(i, true);
                        rebirthPoint += _petCrystal;
                    }
                }
                
                // Scaled by the pet's skill percents, then any fraction is rounded up below.
                rebirthPoint *= DataMgr.Instance.GetPet(E_PET.PET_5).getSkillValue(1) / 100.0;
                rebirthCash *= DataMgr.Instance.GetPet(E_PET.PET_5).getSkillValue(2) / 100.0;
                
                if(rebirthPoint % 1.0f != 0.0f) {
                    rebirthPoint += 1.0f;
                }
                
                if(rebirthCash % 1.0f != 0.0f) {
                    rebirthCash += 1.0f;
                }
            }
            else {
                if(passStageCnt > 9) {
                    DataMgr.Instance.InitPet3StageData(false);
                }
            }
            
            // Pet stage data is saved before the popup and currency updates, as in SetOutGold.
            PrefsMgr.Instance.SavePet3StageData();
            
            DataMgr.Instance.SetOutCount(0);
            objComeBackPopup.ShowComeBackPopup(DataMgr.Instance.GetStage() + passStageCnt, speed, maxStage, getgold, (long)rebirthPoint, (long)rebirthCash, limitChk);
            
            DataMgr.Instance.SetGold (getgold, true);
            DataMgr.Instance.SetPoint ((long)rebirthPoint, true);
            DataMgr.Instance.SetJewel ((long)rebirthCash, true);
            
            DataMgr.Instance.SetComebackStagePass(passStageCnt);
            
            // In normal mode the jump plays now; in other modes the skipped stages are added to
            // the stage at once and the pending count is cleared.
            if(GameMgr.Instance.gameMode == GAMEMODE.NORMAL) {
                GameMgr.Instance.JumpGameFade ();
            }
            else if(DataMgr.Instance.GetComebackStagePass() > 0) {
                DataMgr.Instance.SetStage(DataMgr.Instance.GetStage() + DataMgr.Instance.GetComebackStagePass(), true);
                DataMgr.Instance.SetComebackStagePass(0);
            }
        }
    }
    
    private void SetReviewOkBtn() {
        DataMgr.Instance.SetJewel(100, true);
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
        PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "肉100個を獲得しました。", null, null);
    }
    
    /// <summary>
    /// Reports revive count, stage, jewels and raid points to the server each minute; the reply can
    /// reset the out count or stop play. The second Send argument differs by game mode.
    /// </summary>
    public void SetConnectCheck() {
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/connectcheck");
        // The fields are added after SetHeader and before Send on the shared helper.
        FenvotroHttp.Instance.SetData("revive", DataMgr.Instance.GetReviveCount());
        FenvotroHttp.Instance.SetData("stage", DataMgr.Instance.GetStage());
        FenvotroHttp.Instance.SetData("jewel", DataMgr.Instance.GetJewel());
        FenvotroHttp.Instance.SetData("crystal", DataMgr.Instance.GetRaidPoint());
        
        if(GameMgr.Instance.gameMode == GAMEMODE.NORMAL) {
            FenvotroHttp.Instance.Send(GetConnectCheck, true);
        }
        else if(GameMgr.Instance.gameMode == GAMEMODE.RAID) {
            FenvotroHttp.Instance.Send(GetConnectCheck, false);
        }
    }
    
    /// <summary>
    /// Handles the connect check: connect false means another device, ban 0 means normal play, 1000
    /// a blocked version, any other value a suspended account.
    /// </summary>
    private void GetConnectCheck(string data) {
        if(FenvotroJson.Instance.IsJsonData(data)) {
            bool connect = FenvotroJson.Instance.getBool("_connect");
            int ban = FenvotroJson.Instance.getInt("_ban");
            
            if(connect) {
                // A normal reply resets the out count, so the offline reward does not count
                // foreground seconds already confirmed by the server.
                if(ban == 0) {
                    DataMgr.Instance.SetOutCount(0);
                }
                else if(ban == 1000) {
                    PopupMgr.Instance.ShowStopPopup("お知らせ", "ご利用いただけないバージョンです。", "プレイすることができません。");
                    // Each stop case returns to the intro scene after 10 seconds; Invoke finds the
                    // method by name, so renaming SetIntroScene breaks all three.
                    Invoke("SetIntroScene", 10.0f);
                }
                else {
                    PopupMgr.Instance.ShowStopPopup("お知らせ", "利用が停止されたアカウントです。", "プレイすることができません。");
                    Invoke("SetIntroScene", 10.0f);
                }
            }
            else {
                PopupMgr.Instance.ShowStopPopup("お知らせ", "他のデバイスで接続されたアカウントです。", "接続し直してからプレイしてください。");
                Invoke("SetIntroScene", 10.0f);
            }
        }
    }
    
    /// <summary>
    /// Uses the older LoadLevel scene API to reload the intro scene.
    /// </summary>
    private void SetIntroScene() {
        Application.LoadLevel("scIntro");
    }
    
    /// <summary>
    /// First link of the startup chain: requests the notice; its reply handler continues the chain.
    /// </summary>
    private void SetStartNoticeData() {
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/noticelist");
        
        //* JSON
        FenvotroHttp.Instance.SetData("os", "and");

        FenvotroHttp.Instance.Send(SetNotice, true);
    }
    
    /// <summary>
    /// Shows the notice text when the server says to, then runs the startup offline reward and
    /// requests gifts; both run even when the reply is not valid JSON.
    /// </summary>
    private void SetNotice(string text) {
        if(FenvotroJson.Instance.IsJsonData(text)) {
            bool view = FenvotroJson.Instance.getBool("_view");
                    
            if(view) {
                string str_text = FenvotroJson.Instance.getStr ("_text");
                objNoticePopup.SetNoticeText(str_text);
            }
        }
        
        SetOutGold();
        SetStartPresentData();
    }
    
    /// <summary>
    /// Gift requests need a signed-in platform account with a non-empty id; otherwise it starts a
    /// re-login and returns, ending the chain there for this run.
    /// </summary>
    private void SetStartPresentData() {
        if(!FenvotroGameCenter.Instance.IsSignedIn()) {
            FenvotroGameCenter.Instance.ReLoginGameCenter();
            return;
        }
        else if(FenvotroGameCenter.Instance.GetGameCenterId().Length == 0) {
            FenvotroGameCenter.Instance.ReLoginGameCenter();
            return;
        }
		
		FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/giftlist");
		
        //* JSON
        FenvotroHttp.Instance.SetData("os", "and");
        FenvotroHttp.Instance.SetData("userid", FenvotroGameCenter.Instance.GetGameCenterId());
        // The user id comes from the platform sign-in checked above.
        FenvotroHttp.Instance.Send(SetPresent, true);
    }
    
    /// <summary>
    /// Builds the gift list: the popup creates one entry per gift, then each is filled from
    /// parallel list fields by index.
    /// </summary>
    private void SetPresent(string text) {
        if(FenvotroJson.Instance.IsJsonData(text)) {
            int listCnt = 0;
            listCnt = FenvotroJson.Instance.getListCount("_giftlist");
            objPresentPopup.CreatePresentList(listCnt);

            int _idx = 0;
            string _title = string.Empty;
            int _type = 0;
            int _count = 0;
            int _second= 0;
            
            for(int i = 0; i < listCnt; ++i) {
                _idx	= FenvotroJson.Instance.getListInt ("_idx", i);
                _title	= FenvotroJson.Instance.getListStr ("_title", i);
                _type	= FenvotroJson.Instance.getListInt ("_type", i);
                _count	= FenvotroJson.Instance.getListInt ("_count", i);
                _second = FenvotroJson.Instance.getListInt ("_second", i);
                objPresentPopup._SetListInfo(i, _idx, _title, _type, _count, _second);
            }
        }
        
        // Continues the chain even after a bad reply, so daily and attendance checks still run.
        SendDailyJewel();
    }
    
    /// <summary>
    /// Also called every minute from Update_Time while a daily counter is non-zero; each call ends
    /// by rechecking attendance.
    /// </summary>
    private void SendDailyJewel() {
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/recvdaily");
        
        if(GameMgr.Instance.gameMode == GAMEMODE.NORMAL) {
            FenvotroHttp.Instance.Send(SetDailyCheck, true);
        }
        else if(GameMgr.Instance.gameMode == GAMEMODE.RAID) {
            FenvotroHttp.Instance.Send(SetDailyCheck, false);
        }
    }
    
    /// <summary>
    /// Stores the jewel and raid-point day counters, gives any rewards and shows or queues a
    /// message, then moves on to the attendance check.
    /// </summary>
    private void SetDailyCheck(string data) {
        if(FenvotroJson.Instance.IsJsonData(data)) {
            int _jewelDay	= FenvotroJson.Instance.getInt("_gemday");
            int _jewelReward = FenvotroJson.Instance.getInt("_gemcount");
            
            int _raidDay	= FenvotroJson.Instance.getInt ("_crystalday");
            int _raidReward = FenvotroJson.Instance.getInt ("_crystalcount");
            
            // Update_Time keeps polling while either stored day counter is non-zero.
            DataMgr.Instance.SetDailyJewel(_jewelDay);
            DataMgr.Instance.SetDailyRaidPoint(_raidDay);
            
            if(_jewelDay > 1 || _raidDay > 1) {
                dailyConnectChk = true;
            }
            
            // The message is rebuilt from empty each time and gets one line per reward type
            // received.
            if(_jewelReward > 0 || _raidReward > 0) {
                dailyChk = true;
                dailyCommend = string.Empty;
                
                if(_jewelReward > 0) {
                    DataMgr.Instance.SetJewel(_jewelReward, true);
                    dailyCommend += string.Format("{0} 肉を獲得しました。", FenvotroUtils.ConvertNumberToString(_jewelReward));
                }
                
                if(_raidReward > 0) {
                	DataMgr.Instance.SetRaidPoint(_raidReward, true);
                    dailyCommend += string.Format("\n{0} 魔界石を獲得しました。", FenvotroUtils.ConvertNumberToString(_raidReward));
                }
                
                // If the notice popup is open, the message stays queued with dailyChk true so
                // DailyPopupCheck can show it later; otherwise it is shown now and cleared.
                if(objNoticePopup.gameObject.activeSelf) {
                    
                    dailyChk = true;
                }
                else {
                    PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", "月定額制度報酬", dailyCommend, null, null);
                    dailyChk = false;
                }
            }
        }
        
        SetStartAttendCheck();
    }
    
    /// <summary>
    /// Shows a queued daily-reward message once, then clears the flag.
    /// </summary>
    public void DailyPopupCheck() {
        if(dailyChk) {
            PopupMgr.Instance.ShowAlertPopup(PopupType.OneBtn, PopupIcon.Default, "お知らせ", "月定額制度報酬", dailyCommend, null, null);
            dailyChk = false;
        }
    }
    
    //9. 출석 체크
    public void SetStartAttendCheck() {
        // Sent at the end of the startup chain, after each daily check and on returning to the
        // stage menu.
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/attend");
        
        FenvotroHttp.Instance.Send(SetAttendCheck, true);
        
    }
    
    /// <summary>
    /// On success, the reply's attend day (1-based) picks the reward from DataMgr's daily table,
    /// applies it and shows a notice and the attendance popup.
    /// </summary>
    private void SetAttendCheck(string data) {
        PopupMgr.Instance.HideNetworkPopup();
        if(FenvotroJson.Instance.IsJsonData(data)) {
            int _success = FenvotroJson.Instance.getInt("success");
            int _attend = FenvotroJson.Instance.getInt("attend");
            
            dailyAttend = _attend;
            
            if(_success == 1) {
                // Day 1 maps to entry 0, so the table must have at least as many entries as the
                // highest day the server sends.
                int _value = DataMgr.Instance.GetDaily(_attend - 1).GetValue();
                int _type = DataMgr.Instance.GetDaily(_attend - 1).GetValueType();
                
                string _typeValue = string.Empty;
                
                // Reward types: 0 speed buff and 1 attack buff in minutes (stored as seconds,
                // value times 60), 2 crystals, 3 jewels, 4 raid points; other types only show the
                // notice.
                if(_type.Equals(0)) {
                    //TIME BUFF SPEED;
                    DataMgr.Instance.SetTimeBuffSpeed(DataMgr.Instance.GetTimeBuffSpeed() + (_value * 60), true);
                    _typeValue = "速度上昇 : " + _value + " 分";
                }
                else if(_type.Equals(1)) {
                    //TIME BUFF ATK;
                    DataMgr.Instance.SetTimeBuffAtk(DataMgr.Instance.GetTimeBuffAtk() + (_value * 60), true);
                    _typeValue = "攻撃力上昇 : " + _value + " 分";
                }
                else if(_type.Equals(2)) {
                    //CRYSTAL;
                    DataMgr.Instance.SetPoint(_value, true);
                    _typeValue = "クリスタル : " + _value + " 個";
                }
                else if(_type.Equals(3)) {
                    //JEWEL;
                    DataMgr.Instance.SetJewel(_value, true);
                    _typeValue = "肉 : " + _value + " 個";
                }
                else if(_type.Equals(4)) {
                    //RP;
                    DataMgr.Instance.SetRaidPoint(_value, true);
                    _typeValue = "魔界石 : " + _value + " 個";
                }
                
                PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "ログインボーナス", _attend + "日目\nログイン報酬を受け取りました。\n" + _typeValue, null, null);
                
                objAttendPopup.ShowDailyPopup();
            }
        }
    }
    
    /// <summary>
    /// Reached from the confirm dialog for raid button state 2; sends the raid end and lets its
    /// reply decide what follows.
    /// </summary>
    public void StopRaidGame() {
        SetStartRaidBossEnd();
    }
    
    /// <summary>
    /// Switches the HUD to raid mode: hides the bottom bar, gifts and quests, shows raid quest and
    /// raid points, sets button state 1 and moves the icon row right to fill the gap.
    /// </summary>
    public void SetRaidMenu() {
        PopupMgr.Instance.HideNetworkPopup();
        
        objBotUI.SetActive(false);
        objPresent.SetActive(false);
        objQuest.SetActive(false);
        
        objRaidQuest.SetActive(true);
        objRaidPoint.SetActive(true);
        
        uiRaid.ShowRaidMenu();
        
        // From here the raid button returns to the normal stage.
        raidBtnNum = 1;
        btnRaid.normalSprite = "btn_raid_out";
        
        // The icon row moves 80 units right compared with the normal layout because the present
        // and quest icons are hidden.
        if(isIphoneX) {
            objRank.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 200.0f, -130.0f, 0.0f);
            objStatue.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 280.0f, -130.0f, 0.0f);
            objSoulBox.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 360.0f, -130.0f, 0.0f);
            btnRaid.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 45.0f, -132.0f, 0.0f);
            
            objStage_x.gameObject.SetActive(true);
            objStage_x.transform.localPosition = new Vector3(-ScreenSize.x / 2.0f + 10.0f, -2.0f, 0.0f);
            objNavi.gameObject.SetActive(false);
        }
        else {
            objRank.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 200.0f, -65.0f, 0.0f);
            objStatue.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 280.0f, -65.0f, 0.0f);
            objSoulBox.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 360.0f, -65.0f, 0.0f);
            
            objStage.gameObject.SetActive(true);
            objStage.transform.localPosition = Vector3.right * (-ScreenSize.x / 2.0f);
            objNavi.gameObject.SetActive(false);
        }
        
        uiRaid.raidInfoUI.SetBossBtnActive(true);
        
        SoundMgr.Instance.PlayBGM("BossBGM");
    }
    
    /// <summary>
    /// Raid button state 2: pressing it now asks whether to stop the raid.
    /// </summary>
    public void SetRaidPlayMenu() {
        raidBtnNum = 2;
        btnRaid.normalSprite = "btn_raid_stop";
    }
    
    /// <summary>
    /// Switches the HUD back to normal play: restores the bottom bar, gift and quest icons, hides
    /// raid items, resets the raid button to state 0 and rechecks attendance.
    /// </summary>
    public void SetStageMenu() {
        objBotUI.SetActive(true);
        objPresent.SetActive(true);
        objQuest.SetActive(true);
        
        objRaidQuest.SetActive(false);
        objRaidPoint.SetActive(false);
        uiRaid.gameObject.SetActive(false);
        
        // Next press of the raid button starts the raid check again.
        raidBtnNum = 0;
        btnRaid.normalSprite = "btn_raid";
        
        if(isIphoneX) {
            objRank.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 280.0f, -130.0f, 0.0f);
            objStatue.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 360.0f, -130.0f, 0.0f);
            objSoulBox.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 440.0f, -130.0f, 0.0f);
            btnRaid.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 45.0f, -120.0f, 0.0f);
            
            objBackBG.gameObject.SetActive(false);
            uiRaid.raidInfoUI.SetBossBtnActive(false);
        }
        else {
            objRank.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 280.0f, -65.0f, 0.0f);
            objStatue.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 360.0f, -65.0f, 0.0f);
            objSoulBox.transform.localPosition = new Vector3(ScreenSize.x / 2.0f - 440.0f, -65.0f, 0.0f);
            
            objBackBG.gameObject.SetActive(false);
            uiRaid.raidInfoUI.SetBossBtnActive(false);
        }
        
        SoundMgr.Instance.PlayBGM("ChapterBGM");
        
        SetStartAttendCheck();
    }
    
    //* 데이터 확인
    private void SetStartRaidCheck() {
        // Raid entry step 1: asks whether the raid is open; on success the boss info request
        // follows before the raid starts.
        PopupMgr.Instance.ShowNetworkPopup();
        
        //* header
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/dungeon_check");
        
        FenvotroHttp.Instance.Send(SetRaidCheck, true);
    }
    
    /// <summary>
    /// If the raid is open, requests boss info and resets player particles and block gold;
    /// otherwise shows the server's notice and, if already in raid mode, returns to the stage.
    /// </summary>
    private void SetRaidCheck(string data) {
        if(FenvotroJson.Instance.IsJsonData(data)) {
            bool _enable = FenvotroJson.Instance.getBool("enable");
            string _notice = FenvotroJson.Instance.getStr("notice");
            int _closetime = FenvotroJson.Instance.getInt("time");

            Debug.Log(data);
            if(_enable) {
                SetStartRaidBossInfo();
                
                GameMgr.Instance.SetPlayerParticleRevive();
                GameMgr.Instance.SetBlockGoldCnt(0);
            }
            else {//비활성
                PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", _notice, null, null);
                // The network popup is hidden here only on the closed path; on the open path the
                // boss info reply leads on to the raid start.
                PopupMgr.Instance.HideNetworkPopup();

                if(GameMgr.Instance.gameMode == GAMEMODE.RAID) {
                    GameMgr.Instance.SetStartStage();
                }
            }
        }
    }
    
    //* 보스정보 확인
    private void SetStartRaidBossInfo() {
        //* header
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/dungeon_info");
        
        FenvotroHttp.Instance.Send(SetRaidBossInfo, true);
    }
    
    /// <summary>
    /// Stores the boss wave, hp, price and battle count, fills the raid info panel, then starts the
    /// raid.
    /// </summary>
    private void SetRaidBossInfo(string data) {
        if(FenvotroJson.Instance.IsJsonData(data)) {
            int count = FenvotroJson.Instance.getInt("count");
            int monnum = FenvotroJson.Instance.getInt("monnum");
            double monhp = FenvotroJson.Instance.getDouble("monhp");
            
            int _battleCnt = FenvotroJson.Instance.getInt("playcount");
            
            int _bossPrice = FenvotroJson.Instance.getInt("gem");
            int _maxcount = FenvotroJson.Instance.getInt("maxcount");
            
            PlayerPrefs.SetInt("RaidBattleCnt", _battleCnt);
            
            DataMgr.Instance.SetRaidPrice(_bossPrice);
            DataMgr.Instance.SetRaidWave(monnum);
            DataMgr.Instance.SetRaidBossHp(monhp);
            
            // A negative remaining count is shown as 0.
            if(count <= 0) count = 0;
            
            //재도전
            if(monnum <= 0) {
            	// A wave of 0 or less resets the raid clear quest level and shows wave 0.
            	DataMgr.Instance.SetRaidQuestLevel(E_RAIDQUEST_TYPE.RAID_CLEAR, 0, true);
                uiRaid.raidInfoUI.SetInfo(0, count, _maxcount, false);
            }
            else {
            	uiRaid.raidInfoUI.SetInfo(monnum, count, _maxcount, false);
            }

            // The raid starts only after a valid reply; a bad reply leaves the player where they
            // were.
            GameMgr.Instance.SetStartRaid();
        }
    }
    
    //* 보스정보 레벨업
    public void SetStartRaidBossEnd() {
        // Sends the current wave and boss hp to close the raid run; the reply decides whether to
        // restart or return.
        Debug.Log("ストップ魔界探検");
        PopupMgr.Instance.ShowNetworkPopup();
        
        //* header
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/dungeon_end");
        
        //* JSON
        FenvotroHttp.Instance.SetData("monnum", DataMgr.Instance.GetRaidWave());
        FenvotroHttp.Instance.SetData("monhp", DataMgr.Instance.GetRaidBossHp());
        
        FenvotroHttp.Instance.Send(SetRaidBossEnd, true);
    }
    
    /// <summary>
    /// If the server allows, starts a new raid check and shows the boss button; otherwise shows a
    /// notice and returns to the normal stage.
    /// </summary>
    public void SetRaidBossEnd(string data) {
        PopupMgr.Instance.HideNetworkPopup();
        
        if(FenvotroJson.Instance.IsJsonData(data)) {
            bool _enable = FenvotroJson.Instance.getBool("enable");
            if(_enable) {
                SetStartRaidCheck();
                uiRaid.raidInfoUI.SetBossBtnActive(true);
            }
            else {
                PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "魔界探検を進めることができません。", null, null);
                GameMgr.Instance.SetStartStage();
            }
        }
        else {
            // no answer (the error popup told the player): back to the stage
            GameMgr.Instance.SetStartStage();
        }
    }
    
    //레이드 인터넷 체크
    private void SetStartRaidConnectCheck() {
        //* header
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/dungeon_check");
        
        // The same server check as raid entry, used every minute during a raid for time warnings
        // and forced exit.
        FenvotroHttp.Instance.Send(SetRaidConnectCheck, true);
    }
    
    /// <summary>
    /// Shows time-limit toasts from the server's time value and, if the raid has closed, shows the
    /// notice and returns to the normal stage.
    /// </summary>
    private void SetRaidConnectCheck(string data) {
        if(FenvotroJson.Instance.IsJsonData(data)) {
            bool _enable = FenvotroJson.Instance.getBool("enable");
            string _notice = FenvotroJson.Instance.getStr("notice");
            int _closetime = FenvotroJson.Instance.getInt("time");

            Debug.Log(data);
            SetRaidAlarms(_closetime);
            
            if(!_enable) {
                PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", _notice, null, null);
                GameMgr.Instance.SetStartStage();
                PopupMgr.Instance.HideNetworkPopup();
            }
        }
    }
    
    /// <summary>
    /// Treats the value as seconds and counts whole minutes past the 23-hour mark; nothing shows
    /// before that mark.
    /// </summary>
    public void SetRaidAlarms(int second) {
        second -= (23 * 3600);
        
        // Example: 84600 seconds minus 82800 is 1800, which is 30 minutes and shows the first
        // warning.
        second /= 60;
        if(second > 0) {
            // Each window is two minutes wide because this runs about once a minute; a window can
            // be hit once or twice, and from minute 59 on the last toast shows on every check.
            if(second >= 30 && second <= 31) {
                PopupMgr.Instance.ShowToastPopup("魔界探検締め切り30分前です。\n締め切り後、戦闘の進行に対する報酬は獲得できません。");
            }
            else if(second >= 40 && second <= 41) {
                PopupMgr.Instance.ShowToastPopup("魔界探検締め切り20分前です。\n締め切り後、戦闘の進行に対する報酬は獲得できません。");
            }
            else if(second >= 50 && second <= 51) {
                PopupMgr.Instance.ShowToastPopup("魔界探検締め切り10分前です。\n締め切り後、戦闘の進行に対する報酬は獲得できません。");
            }
            else if(second >= 55 && second <= 56) {
                PopupMgr.Instance.ShowToastPopup("魔界探検締め切り 5分前です。\n締め切り後、戦闘の進行に対する報酬は獲得できません。");
            }
            else if(second >= 57 && second <= 58) {
                PopupMgr.Instance.ShowToastPopup("魔界探検締め切り 3分前です。\n締め切り後、戦闘の進行に対する報酬は獲得できません。");
            }
            else if(second >= 59) {
                PopupMgr.Instance.ShowToastPopup("魔界探検締め切り 1分前です。\n締め切り後、戦闘の進行に対する報酬は獲得できません。");
            }
        }
    }
    
    //ランキング 닉네임 체크
    public void SetNickNameCheck() {
        // With no nickname, asks for one first; the ranking opens after the nickname reply
        // succeeds.
        if(DataMgr.Instance.GetNickName() == null || DataMgr.Instance.GetNickName() == string.Empty) {
            objNickNamePopup.ShowNickNamePopup();
        }
        else {
            //5분 유예
            if(_fRankTime > 300.0f) {
                // Past 300 seconds since the last fetch, reloads rankings from the server; within
                // that time the cached rankings are shown.
                SetRankingReset();
                Debug.Log("ランキング更新");
            }
            else {
                objRankPopup.ShowRankPopup();
            }
        }
    }
    
    /// <summary>
    /// Sends the chosen nickname; the reply either saves it or marks it as taken.
    /// </summary>
    public void SetCreateNickName(string nickname) {
        PopupMgr.Instance.ShowNetworkPopup();
        
        //* header
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/nickname");
        
        //* JSON
        FenvotroHttp.Instance.SetData("nick", nickname);
        
        FenvotroHttp.Instance.Send(SendCreateNick, true);
    }
    
    private void SendCreateNick(string data) {
        PopupMgr.Instance.HideNetworkPopup();
        
        if(FenvotroJson.Instance.IsJsonData(data)) {
            int _error = FenvotroJson.Instance.getInt("error");
            
            // Error 0 means accepted; any other value is treated as a duplicate.
            if(_error == 0) {
                Debug.Log("ニックネーム作成完了!! ニックネーム");
                // Stores the popup's sample nick rather than the argument sent, then reruns
                // SetNickNameCheck, which now moves on to the ranking.
                DataMgr.Instance.SetNickName(objNickNamePopup.GetSampleNick());
                
                objNickNamePopup.gameObject.SetActive(false);
                SetNickNameCheck();
            }
            else {
                Debug.Log("既に使用中のニックネームです。");
                objNickNamePopup.SetNickNameOverlab();
            }
        }
    }

    /// <summary>
    /// Requests fresh rankings; the reply fills DataMgr's four ranking tables and opens the popup.
    /// </summary>
    public void SetRankingReset() {
        PopupMgr.Instance.ShowNetworkPopup();
        
        //* header
        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://game-api.example:5000/game/dailyranking");
        
        FenvotroHttp.Instance.Send(SendRankingReset, true);
    }
    
    /// <summary>
    /// Fills the four tables and the player's own ranks; the server's rank is kept unless the
    /// player's nickname appears in a list, then its 1-based position is used.
    /// </summary>
    private void SendRankingReset(string data) {
        PopupMgr.Instance.HideNetworkPopup();
        
        if(FenvotroJson.Instance.IsJsonData(data)) {
            int isStageHighRank = FenvotroJson.Instance.getInt("stagehigh_rank");
            int isStageTotalRank = FenvotroJson.Instance.getInt("stagetotal_rank");
            int isReviveRank = FenvotroJson.Instance.getInt("revive_rank");
            int isRaidRank = FenvotroJson.Instance.getInt("dungeon_rank");
            
            // The tables in DataMgr must hold at least as many entries as each list the server
            // sends.
            int _Cnt = FenvotroJson.Instance.getListCount("stagetotal_list");
            for(int i = 0; i < _Cnt; ++i) {
                DataMgr.Instance.stageTotalRank[i].rank = (i + 1);
                DataMgr.Instance.stageTotalRank[i].name = FenvotroJson.Instance.getListStr("nick", i);
                DataMgr.Instance.stageTotalRank[i].score = FenvotroJson.Instance.getListInt("score", i);
                // Matching is by nickname string, so another player with the same name would set
                // the rank to their position.
                if(DataMgr.Instance.stageTotalRank[i].name == DataMgr.Instance.GetNickName()) {
                    isStageTotalRank = (i + 1);
                }
            }
            
            _Cnt = FenvotroJson.Instance.getListCount("stagehigh_list");
            for(int i = 0; i < _Cnt; ++i) {
                DataMgr.Instance.stageHighRank[i].rank = (i + 1);
                DataMgr.Instance.stageHighRank[i].name = FenvotroJson.Instance.getListStr("nick", i);
                DataMgr.Instance.stageHighRank[i].score = FenvotroJson.Instance.getListInt("score", i);
                if(DataMgr.Instance.stageHighRank[i].name == DataMgr.Instance.GetNickName()) {
                    isStageHighRank = (i + 1);
                }
            }
            
            _Cnt = FenvotroJson.Instance.getListCount("revive_list");
            for(int i = 0; i < _Cnt; ++i) {
                DataMgr.Instance.reviveRank[i].rank = (i + 1);
                DataMgr.Instance.reviveRank[i].name = FenvotroJson.Instance.getListStr("nick", i);
                DataMgr.Instance.reviveRank[i].score = FenvotroJson.Instance.getListInt("score", i);
                if(DataMgr.Instance.reviveRank[i].name == DataMgr.Instance.GetNickName()) {
                    isReviveRank = (i + 1);
                }
            }
            
            _Cnt = FenvotroJson.Instance.getListCount("dungeon_list");
            for(int i = 0; i < _Cnt; ++i) {
                DataMgr.Instance.raidRank[i].rank = (i + 1);
                DataMgr.Instance.raidRank[i].name = FenvotroJson.Instance.getListStr("nick", i);
                DataMgr.Instance.raidRank[i].score = FenvotroJson.Instance.getListInt("score", i);
                if(DataMgr.Instance.raidRank[i].name == DataMgr.Instance.GetNickName()) {
                    isRaidRank = (i + 1);
                }
            }
            
            objRankPopup.SetMyRankInfoData(isStageTotalRank, FenvotroJson.Instance.getInt("stagetotal_score"),
                                           isStageHighRank, FenvotroJson.Instance.getInt("stagehigh_score"),
                                           isReviveRank, FenvotroJson.Instance.getInt("revive_score"),
                                           isRaidRank, FenvotroJson.Instance.getInt("dungeon_score"));
            // Restarts the five-minute window in which SetNickNameCheck reuses these tables.
            _fRankTime = 0.0f;
            objRankPopup.ShowRankPopup();
        }
    }
    
    /// <summary>
    /// On resume in the play scene, asks the server for the away time so SetBackGroundGold can
    /// grant offline progress.
    /// </summary>
    private void OnApplicationPause( bool pause ) {
        if(!pause) {
            if(Application.loadedLevelName.Equals("scPlay")) {
        		RequestComebackCheck();
            }
        }
    }	
    
    /// <summary>
    /// Unless push messages are turned off (PushMsg not 0), schedules local notifications for when
    /// offline progress will reach its cap; Start removes them on the next launch.
    /// </summary>
    private void OnApplicationQuit() {
        if(PlayerPrefs.GetInt("PushMsg", 0) == 0) {

            int stage = DataMgr.Instance.GetStage();
            int stageLimit = DataMgr.Instance.GetHighStage() / 2;
            
            // Uses the same cap and seconds-per-stage formula as the offline reward code, so the
            // estimate matches what the return will grant.
            float speed = 60.0f - DataMgr.Instance.GetPet(E_PET.PET_5).getSkillValue(0);
            
            int pStage = DataMgr.Instance.GetPlayer(GameMgr.PLAYER.WARRIOR).GetLevel() +
                DataMgr.Instance.GetPlayer(GameMgr.PLAYER.ARCHER).GetLevel() +
                DataMgr.Instance.GetPlayer(GameMgr.PLAYER.MAGICIAN).GetLevel() +
                DataMgr.Instance.GetPlayer(GameMgr.PLAYER.PRIEST).GetLevel();
            
            // Example: a best stage of 200 and a level total of 400 give maxStage 120.
            if(pStage > DataMgr.Instance.GetHighStage() * 4) {
                pStage = DataMgr.Instance.GetHighStage() * 4;
            }
            pStage = (int)(pStage * 0.05f);
            
            int maxStage = pStage + stageLimit;
            
            // Below the cap, total is the seconds needed to reach it; from stage 100 with cap 120
            // and 50 seconds per stage, that is 1000 seconds.
            if(stage < maxStage) {
                int total = (maxStage - stage) * (int)speed;
                // The first notice, at total plus 300 seconds, is scheduled only when total is
                // over 600; the second, at total plus an hour, is always scheduled.
                if(total > 600) {
                    FenvotroNative.Instance.RegisterLocalNotification(1, total + 300, "少年騎士ヤスヒロ", "オフラインステージの進行が最大値に到達しました!! ");
                }
                
                FenvotroNative.Instance.RegisterLocalNotification(2, total + 3600, "少年騎士ヤスヒロ", "オフラインステージの進行が最大値に到達しました!!");
            }
            else {
                
                Debug.Log(" 最大値オフライン進行Xコインプッシュ  ");
                
                // Already at the cap: three fixed reminders at 1, 6 and 24 hours, reusing ids 1 to
                // 3.
                FenvotroNative.Instance.RegisterLocalNotification(1, 3600, "少年騎士ヤスヒロ", "お休みの間、ヤスヒロ一行がコインをどっさり集めておきました!! ");
                FenvotroNative.Instance.RegisterLocalNotification(2, 6 * 3600, "少年騎士ヤスヒロ", "お休みの間、ヤスヒロ一行がコインをどっさり集めておきました!! ");
                FenvotroNative.Instance.RegisterLocalNotification(3, 24 * 3600, "少年騎士ヤスヒロ", "お休みの間、ヤスヒロ一行がコインをどっさり集めておきました!! ");
            }
        }
        
        
    }
    
}
