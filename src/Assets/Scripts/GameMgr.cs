/*
 * Runs the battle loop of a match-puzzle party game. It pools four heroes, ten monsters, the pets
 * and forty damage labels. It moves the scene between running, the heroes' attack and the monster
 * turn, and it advances normal stages or raid waves. Update runs the timers, the background
 * scrolling and the hand-off from the player's turn to the monster turn. The monster turn is a
 * coroutine chain, StartMobAttack → MobAttackEnd → StartMobChaosAttack or InfectCheckBlocks, which
 * then either hands the board back or calls NextWave. gameState, playerState and the turn flags
 * are public and are read through the static Instance; stage and raid data come from DataMgr and
 * from single StageData and MonsterData objects that are repointed on each lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;

/// <summary>
/// Instance is set in Awake to whichever component woke last, so other scripts can only use it
/// after this object's Awake has run.
/// </summary>
public class GameMgr : MonoBehaviour {
    private static GameMgr _instance = null;
    public static GameMgr Instance { get { return _instance; }}

    public enum PLAYERSTATE
    {        
        IDLE,
        RUN,
        ATTACK,
        WIN,
        LOSE
    };

    public enum GAMESTATE
    {
        MAIN,
        PLAY,
        CLEAR,
        DIE
    };
    
    public enum PLAYER
    {
        WARRIOR,
        ARCHER,
        MAGICIAN,
        PRIEST,
        ALL
    };
    
    public enum PLAYERANIMS
    {
        IDLE,
        WALK,        
        DIE,
        ATTACK
    };

    private enum BLOCKITEMS
    {
        SWORD,
        BOW,
        MAGIC,
        HEAL,        
        COIN,
        BOX
    };

    /// <summary>
    /// Only the type declarations appear here; nothing in this class reads PlayerLevelType,
    /// ObjState or BossCCNum.
    /// </summary>
    public enum PlayerLevelType { STEP_IDX_1, STEP_IDX_10, STEP_IDX_20, max };
    public enum ObjState { OS_IDLE, OS_SPAWN };
    public enum BossCCNum { MAX = 4 };

    public GAMESTATE gameState;
    public PLAYERSTATE playerState;
    public GAMEMODE gameMode = GAMEMODE.NORMAL;
    /** 세팅된 스테이지 **/
    public int _SetStage = 1;
    /// <summary>
    /// Global speed multiplier. SetGameSpeed divides the hero timing values by it and
    /// SetNextMoveSpeed multiplies the scroll speeds by it, so 1.5 makes a base wait of 1 s last
    /// about 0.67 s.
    /// </summary>
    public float gameSpeed = 1.5f;
    public int chapterCnt = 5;
    public int chapterStageCnt = 24;
    public int _Chapter = 1;
    /// <summary>
    /// Background variant from 1 to 4, derived from the last digit of the stage in SetBackground.
    /// </summary>
    private int _StageCnt = 1;
    public float bossHpSpeed = 3f;
    public bool tutorialChk = true;
    /// <summary>
    /// Turn gates shared with the heroes and the board. The five-second watchdogs in Update clear
    /// them, and playerTurnOffChk set to true is what allows Update to start the monster turn.
    /// </summary>
    public bool attackCheck,playerCtrl,playerTurnOffChk;
    /// <summary>
    /// Every start and wave path resets both to 1, so each stage is a single wave and the boss
    /// check stageCnt == stageMaxCnt in CreateMonsters holds for slot 0.
    /// </summary>
    public int stageMaxCnt = 1,stageCnt = 1;
    public int monsterCount = 1;
    public float prAtkMoveSpeed = 1f;
    public float prPosSpeed = 2f;
    public float bgSpeed = 3f;
    public float runSpeed = 3f;
    public float prAtkwaitSpeed = 1.5f;
    public float prNextMoveSpeed = 1f;
    public int stageLevel = 1;
    public string[] charName = {"Warrior","Archer","Magician","Priest"};
    /// <summary>
    /// destroyBlockChk is true only while DestroyBlocks hides the board. monsterAllDie keeps
    /// NextWave from running twice for one clear. firstAttackChk must be true before the monster
    /// turn can begin.
    /// </summary>
    public bool destroyBlockChk,monsterAllDie,firstAttackChk;
    /// <summary>
    /// While true, Update stops the monster group from sliding toward the party. The completion
    /// callbacks in SetBossAlarmStart clear it.
    /// </summary>
    public bool bossAlarmsChk;
    public SkillUI skillUI;
    public ScreenUI screenUI;
    public GameObject playerPrefab,mobPrefab,dmgPrefab,petPrefab;
    public GameObject loadingObj;
    public GameObject playerParent,mobParent,dmgLabelParent;
    /// <summary>
    /// Indexed by hero slot 0–3, so each array needs at least four entries.
    /// </summary>
    public Transform[] playerAttackPoint,playerClearPoint,playerRunPoint;
    public Transform[] monsterSpawnPoint;
    /// <summary>
    /// Filled with fixed coordinates by InitPetPos. Both arrays are sized to the pet count.
    /// </summary>
    public Vector3[] petPlayPos, petMainPos;
    public GameObject playerPos,monsterPos,centerPos;
    /// <summary>
    /// Pool of forty labels. A damage or heal number takes the first inactive one.
    /// </summary>
    public DmgLabel[] dmgLabel;
    public BackGroundCtrl bgCtrl;
    public GameObject chapterBox,stageBox;
    public Sprite[] bgSprite;
    public int tutorialNum;
    public bool tutorialBlock;
    public bool attackStart;
    public int gameoverCnt;
    /// <summary>
    /// Extra points that SetClearGold adds to the clear-point popup and then resets to zero. Only
    /// the popup sees them; they are not added to the awarded points.
    /// </summary>
    public long pointLabel;
    [HideInInspector]
    public TextAsset cpJsonDate,mobJsonDate;
    [HideInInspector]
    public TextAsset speechJsData;
    [HideInInspector]
    public JSONNode speechJs;
    [HideInInspector]
    public TextAsset stageJsonDate;

    /// <summary>
    /// True while the revive effect from PlayerReviveItem is animating. Update will not start the
    /// monster turn until it is false.
    /// </summary>
    [HideInInspector] public bool healSkill3MoveChk;
    /// <summary>
    /// Set by the fade-restart paths. When the monsters reach the party, each hero's queued attacks
    /// are cleared, so no attack carries over into the restarted stage.
    /// </summary>
    public bool playRevive;

    /// <summary>
    /// Unscaled copies taken in Start. SetGameSpeed and SetNextMoveSpeed scale from these, so
    /// calling them repeatedly does not compound the speeds.
    /// </summary>
    private float _prAtkMoveSpeed, _prPosSpeed, _bgSpeed, _runSpeed, _prAtkwaitSpeed;

    /// <summary>
    /// True from a wave clear until the next stage or raid wave fades in. It freezes the monster
    /// approach in Update.
    /// </summary>
    private bool nextStageFade;
    /// <summary>
    /// Seconds counters for the three watchdogs in Update. Each is reset when its condition stops
    /// holding.
    /// </summary>
    private float attackTime, attackTime_2, waveTime;
    private int combo;
    private int maxChapter;
    public bool gameSpeedChk, macroChk;
    public int macroCnt, maxChapterClear;

    /// <summary>
    /// Scratch lists reused by the targeting methods and cleared on every call.
    /// </summary>
    private List<TestMonster> targetMobList = new List<TestMonster>();
    public List<TestMonster> mobTgList = new List<TestMonster>();
    private List<TestMonster> mobStateList = new List<TestMonster>();

    private List<TestPlayer> targetPrList = new List<TestPlayer>();
    private List<TestPlayer> prTgList = new List<TestPlayer>();
    
    private Board board;
    private BlockMgr blockMgr;
    public TestMonster[] monster = null;
    public TestPlayer[] player = null;
    public SpriteRenderer raidFade,allFade;
    public UISprite fadeSprite,clearFade,bgFade;    
    public UILabel tempText;
    [HideInInspector]
    public Tweener[] levelTweeners;
    [HideInInspector]
    public Tweener goldTweener,expTweener;
    [HideInInspector]
    public TestMonster bossMonster;
    public BossAlarms bossAlarm;
    public int hitCnt;
    private Tweener hitTextTweener, hitObjTweener;
    /// <summary>
    /// Running totals of targeting weights, filled by SetPlayerTargetPercent and SetTargetMonster.
    /// Entry i is the sum of weights 0..i.
    /// </summary>
    private float[] prTgPer, mobTgPer;

    public MonsterPos mobPos;
    public FontMgr fontMgr;
    public PlayerSkillMgr skillMgr;
    public BlockTuto blockTuto;
    /// <summary>
    /// Single data objects. GetStageData and GetMobData move them to the requested entry and return
    /// the same instance each time.
    /// </summary>
    private StageData stageData;
    private MonsterData mobData;
    private EffectMgr effMgr;
    [HideInInspector]
    public bool pauseEff;

    /// <summary>
    /// Timers for the ad button cycle in PlayerAdsTime: one accumulates until the button appears,
    /// the other until it is hidden.
    /// </summary>
    private float prAdsDelay,prShowAdsDelay;
    private bool prAdsCheck = true,prShowAdsCheck;
    public Pet[] pet;

    public UILabel atkChkLabel, prCtrlLabel, fAtkChkLabel, blockCtrlLabel;
    public UILabel prTurnOffLabel, petAtkLabel, prMoveCheck, pauseT, pauseF;
    /// <summary>
    /// Raid block-coin count held as an encoded string. SetBlockGoldCnt and GetBlockGoldCnt encode
    /// and decode it on each write and read.
    /// </summary>
    private string _sGoldBlockCnt;
    private float speechInterval;
    public int testNum = 0;
    /// <summary>
    /// Seconds spent outside RUN while auto mode is on. After five seconds Update resets the
    /// heroes.
    /// </summary>
    public float errorCount;

    /// <summary>
    /// Stage data loads in Awake so that GetStageData works before any Start runs, including this
    /// object's own Start.
    /// </summary>
    void Awake() {
        _instance = this;
		Application.targetFrameRate = 60;
        stageData = new StageData();
        stageJsonDate = Resources.Load<TextAsset>("Stage_info");
        stageData.SetStageDataText(stageJsonDate.text);
    }

    void Start() {
        // Fixed pool sizes: four heroes, ten monster slots, forty damage labels. The pet count
        // follows DataMgr.arrPet.
        player = new TestPlayer[4];
        monster = new TestMonster[10];
        pet = new Pet[DataMgr.Instance.arrPet.Count];
        dmgLabel = new DmgLabel[40];
        // The cumulative weight arrays are sized to the pools they rank.
        prTgPer = new float[player.Length];
        mobTgPer = new float[monster.Length];

        // Each of these tags must exist in the scene with the matching component, or the lookups
        // fail here.
        board = GameObject.FindGameObjectWithTag("BOARD").GetComponent<Board>();
        blockMgr = GameObject.FindGameObjectWithTag("BLOCKMGR").GetComponent<BlockMgr>();
        effMgr = GameObject.FindGameObjectWithTag("EFFECTMGR").GetComponent<EffectMgr>();

        mobData = new MonsterData();
        mobPos = transform.GetComponent<MonsterPos>();
        fontMgr = transform.GetComponent<FontMgr>();
        mobJsonDate = Resources.Load<TextAsset>("Monster_info");
        speechJsData = Resources.Load<TextAsset>("Speech_info");
        // The raid coin counter starts as an encoded zero.
        _sGoldBlockCnt = FenvotroEncrypt.XorEncrypt(0);
        speechJs = JSON.Parse(speechJsData.text);
        levelTweeners = new Tweener[player.Length];
        // Captures the Inspector speeds before SetGameSpeed, called from StartGame, rescales the
        // live fields.
        _prAtkMoveSpeed = prAtkMoveSpeed;
        _bgSpeed = bgSpeed;
        _runSpeed = runSpeed;
        _prAtkwaitSpeed = prAtkwaitSpeed;
        petPlayPos = new Vector3[pet.Length];
        petMainPos = new Vector3[pet.Length];
        // Writes five fixed slots into each position array, so the pet count has to be at least
        // five.
        InitPetPos();

        // Tutorial progress is stored under "TutorialBlock": 0 means not started and 9999 means
        // done or skipped. A player who is past stage 1 without a saved value skips the tutorial.
        tutorialNum = PlayerPrefs.GetInt("TutorialBlock", 0);
        maxChapterClear = SecurityPlayerPrefs.GetInt("MaxChapterClear", 0);
        if (tutorialNum == 0) {
            int stage = DataMgr.Instance.GetStage();
            if (stage > 1) {
                blockTuto.gameObject.SetActive(false);
                tutorialChk = false;
                tutorialBlock = false;
                tutorialNum = 9999;
                PlayerPrefs.SetInt("TutorialBlock", tutorialNum);
                screenUI.macro.gameObject.SetActive(true);
            } else {
                tutorialChk = true;
                tutorialBlock = true;
                blockTuto.gameObject.SetActive(true);
                screenUI.macro.gameObject.SetActive(false);
                MainUI.Instance.objPackage.SetActive(false);
            }
        } else {
            blockTuto.gameObject.SetActive(false);
            tutorialChk = false;
            tutorialBlock = false;
            tutorialNum = 9999;
            PlayerPrefs.SetInt("TutorialBlock", tutorialNum);
            screenUI.macro.gameObject.SetActive(true);
        }

        MainUI.Instance.ShowComic(E_COMIC.BEGIN);
        mobData.SetMonsterDataText(mobJsonDate.text);
        skillUI.InitStartSlot();        
        mobDieCnt = SecurityPlayerPrefs.GetInt("MonsterDieCount", 0);
        // Places each hero at its attack point. charName[i] supplies the name for slot i.
        for (int i = 0; i < player.Length; i++) {
            player[i] = NGUITools.AddChild(playerParent, playerPrefab).GetComponent<TestPlayer>();
            player[i].transform.localPosition = playerAttackPoint[i].localPosition;
            player[i].CreatePlayer(i, charName[i]);
            player[i].SetActivePlayUI(false);
        }

        for (int i = 0; i < pet.Length; i++) {
            pet[i] = NGUITools.AddChild(playerParent, petPrefab).GetComponent<Pet>();
            pet[i].gameObject.SetActive(false);
            pet[i].CreatePet(i);
        }

        // Monsters are pooled inactive and marked dead. CreateMonsters revives only the slots that
        // a stage uses.
        for (int i = 0; i < monster.Length; i++) {
            monster[i] = NGUITools.AddChild(mobParent, mobPrefab).GetComponent<TestMonster>();
            monster[i].gameObject.SetActive(false);
            monster[i].myState = false;            
        }

        for (int i = 0; i < dmgLabel.Length; i++) {
            dmgLabel[i] = NGUITools.AddChild(dmgLabelParent, dmgPrefab).GetComponent<DmgLabel>();
        }

        gameState = GAMESTATE.MAIN;
        playerState = PLAYERSTATE.RUN;
        // The monster group waits 250 units to the right of its fighting position.
        monsterPos.transform.localPosition = Vector2.right * 250f;
        EffectMgr.Instance.PlayerAddEff();
        // Each hero's equipped particle images, if any, are passed to the raid effects by slot.
        for (var i = 0; i < player.Length; i++) {
            if (DataMgr.Instance.GetPlayer(i).GetParticle_1() != null) {
                EffectMgr.Instance.SetRaidParticle_1(i, DataMgr.Instance.GetPlayer(i).GetParticle_1().GetImage());
            }
            if (DataMgr.Instance.GetPlayer(i).GetParticle_2() != null) {
                EffectMgr.Instance.SetRaidParticle_2(i, DataMgr.Instance.GetPlayer(i).GetParticle_2().GetImage());
            }
            if (DataMgr.Instance.GetPlayer(i).GetParticle_3() != null) {
                EffectMgr.Instance.SetRaidParticle_3(i, DataMgr.Instance.GetPlayer(i).GetParticle_3().GetImage());
            }
        }
        // StartGame runs 0.3 s after this Start finishes, when every pool above already exists.
        Invoke("StartGame", 0.3f);

        FenvotroAdfurikun.Instance.InitializeSdk();

        Repro.Track("GameStart");
    }

    /// <summary>
    /// Runs four checks each frame: the ad timer, three five-second watchdogs and the auto-mode
    /// reset. It then scrolls the scene while running, decides attack or wait when the monsters
    /// arrive, and starts the monster turn once every player-side animation has finished.
    /// </summary>
    void Update() {
        PlayerAdsTime();

        // First watchdog: the board accepts input and attackCheck is false, yet playerCtrl has
        // stayed on for five seconds. Control drops back to IDLE without resetting the heroes.
        if (!attackCheck && blockMgr.blockCtrl && playerTurnOffChk) {
            if (playerCtrl) {
                attackTime += Time.deltaTime;
                if (attackTime > 5f) {
                    playerCtrl = false;
                    attackStart = false;
                    playRevive = false;
                    playerState = PLAYERSTATE.IDLE;
                    attackTime = 0f;
                }
            } else {
                attackTime = 0f;
            }
        }

        // Second watchdog: playerCtrl stays on for five seconds while playerTurnOffChk is set. The
        // flags are cleared and every hero is reset with InitPlayerState.
        if (playerTurnOffChk && playerCtrl) {
            attackTime_2 += Time.deltaTime;
            if (attackTime_2 > 5f) {
                attackCheck = false;
                playerCtrl = false;                
                for (var i = 0; i < player.Length; i++) {
                    player[i].InitPlayerState();
                }                
                attackTime_2 = 0f;
            }
        } else {
            attackTime_2= 0f;
        }

        // Third watchdog: outside RUN, no living monster and an input-ready board for five seconds
        // forces NextWave. Any frame with a living target resets the timer.
        if (playerState != PLAYERSTATE.RUN) {
            TestMonster mob = setTargetMob();
            if (mob == null) {
                if (blockMgr.blockCtrl) {
                    waveTime += Time.deltaTime;
                    if (waveTime > 5f) {
                        playerCtrl = false;
                        attackStart = false;
                        playRevive = false;
                        playerState = PLAYERSTATE.IDLE;
                        for (var i = 0; i < player.Length; i++) {
                            player[i].InitPlayerState();
                        }   
                        NextWave();
                        waveTime = 0f;
                    }
                }
            } else {
                waveTime = 0f;
               
            }
        }



        // In auto mode, any unbroken stretch outside RUN longer than five seconds resets every
        // hero and drops control to IDLE.
        if (macroChk) {
            if (playerState != PLAYERSTATE.RUN) {
                errorCount += Time.deltaTime;
                if (errorCount > 5f) {
                    playerCtrl = false;
                    attackCheck = false;
                    attackStart = false;
                    playRevive = false;
                    playerState = PLAYERSTATE.IDLE;
                    for (int i = 0; i < player.Length; i++) {
                        player[i].InitPlayerState();
                    }
                    errorCount = 0f;
                }
            } else {
                errorCount = 0f;
            }
        }

        #region state별 기능
        if (playerState.Equals(PLAYERSTATE.RUN)) {
            // Parallax scrolling: bg1 moves at 8% of bgSpeed and bg2 at full speed. With bgSpeed
            // 4.5, bg1 moves 0.36 units per second and bg2 moves 4.5.
            bgCtrl.bg1.transform.localPosition = new Vector2(bgCtrl.bg1.transform.localPosition.x - (Time.deltaTime * (bgSpeed * 0.08f)), bgCtrl.bg1.transform.localPosition.y);
            bgCtrl.bg2.transform.localPosition = new Vector2(bgCtrl.bg2.transform.localPosition.x - (Time.deltaTime * bgSpeed), bgCtrl.bg2.transform.localPosition.y);            
            // The monster group approaches only in PLAY, and not during a boss alarm or a stage
            // fade.
            if (gameState == GAMESTATE.PLAY && !bossAlarmsChk && !nextStageFade) {
                monsterPos.transform.localPosition = new Vector2(monsterPos.transform.localPosition.x - (Time.deltaTime * runSpeed), monsterPos.transform.localPosition.y);
            }

            // Once a layer has moved 750 units left it jumps back to x = 0 and keeps its y, so the
            // scrolling loops.
            if (bgCtrl.bg1.transform.localPosition.x <= -750) {
                bgCtrl.bg1.transform.localPosition = Vector2.up * bgCtrl.bg1.transform.localPosition.y;
            }

            if (bgCtrl.bg2.transform.localPosition.x <= -750) {
                bgCtrl.bg2.transform.localPosition = new Vector2(0,bgCtrl.bg2.transform.localPosition.y);
            }

            // Arrival: the group has reached x ≤ 0. The position snaps to zero so a long frame
            // cannot leave it past the mark.
            if (stageCnt <= stageMaxCnt && gameState == GAMESTATE.PLAY) {
                if (monsterPos.transform.localPosition.x <= 0) {
                    monsterPos.transform.localPosition = Vector2.zero;
                    StartCoroutine(effMgr.speech.OffSpeechDelayed(1f));
                    // Mode 1 sets living heroes to idle and dead ones to the die pose, and shows
                    // the hero and monster UI.
                    PlayerSetAnims(1);
                    pet[3].SetPet4_Skill();
                    
                    // At tutorial steps 8 and 12, and after a restart, queued attacks are cleared
                    // so the heroes wait for the player's next match.
                    if (tutorialChk) {
                        if (tutorialNum.Equals(8)) {
                            for (int i = 0; i < player.Length; i++) {
                                player[i].myAttackSet.Clear();
                            }
                        }
                    }

                    if (tutorialNum.Equals(12)) {
                        for (int i = 0; i < player.Length; i++) {
                            player[i].myAttackSet.Clear();
                        }
                    }

                    if (playRevive) {
                        for (int i = 0; i < player.Length; i++) {
                            player[i].myAttackSet.Clear();
                        }
                    }
                    playRevive = false;

                    // If any living hero has queued attacks, the party attacks at once. The
                    // priest, whose getId equals PLAYER.PRIEST's underlying value 3, runs the heal
                    // check instead.
                    bool playerAttackChk = false;
                    for (int i = 0; i < player.Length; i++) {                        
                        if (player[i].myState && player[i].myAttackSet.Count > 0) {
                            playerAttackChk = true;
                        }
                    }

                    if (playerAttackChk) {
                        playerState = PLAYERSTATE.ATTACK;
                        for (var i = 0; i < player.Length; i++) {
                            if (player[i].myState) {
                                if (player[i].getId.Equals(PLAYER.PRIEST.GetHashCode())) {
                                    player[i].StartHealChk();
                                }
                                else {
                                    player[i].StartAttackChk();
                                }
                            }
                        }
                        playerCtrl = true;
                        attackStart = true;

                    } else {
                        playerState = PLAYERSTATE.IDLE;
                        playerCtrl = false;
                        board.blockFade.SetActive(false);
                        if (tutorialChk) {                         
                            if (tutorialNum.Equals(1)) {
                                blockTuto.SetTutoStep(1, true);
                            } else if (tutorialNum.Equals(8)) {
                                blockTuto.SetTutoStep(8, true);
                            }
                        }
                        if (tutorialNum.Equals(12)) {
                            blockTuto.SetTutoStep(12, true);
                        }
                    }

                    attackCheck = false;
                }
            }
        }
        #endregion


        // The monster turn starts only when the player's turn is over, no match is resolving, no
        // hero is moving, the revive effect and every pet attack have finished, and the heroes
        // have attacked at least once. Clearing playerTurnOffChk makes it fire once per turn.
        if (playerTurnOffChk && !blockMgr.allMatchingChk && !GetPlayerMovePosChk() && !healSkill3MoveChk && !GetPetAttackCheck() && firstAttackChk) {
            MobTurnMin();
            StartCoroutine(StartMobAttack());
            playerTurnOffChk = false;
        }
    }

    /// <summary>
    /// Stores the count encoded, so the plain integer does not stay in this field.
    /// </summary>
    public void SetBlockGoldCnt(int cnt) {
        _sGoldBlockCnt = FenvotroEncrypt.XorEncrypt(cnt);
    }

    public int GetBlockGoldCnt() {
        int cnt = FenvotroEncrypt.XorDecryptInt(_sGoldBlockCnt);
        return cnt;
    }

    #region 광고 시간
    /// <summary>
    /// Gives every hero a revive count of 1.
    /// </summary>
    public void SetPlayerParticleRevive() {
        for (var i = 0; i < player.Length; i++) {
            player[i].SetReviveCnt(1);
        }
    }

    /// <summary>
    /// Cycle: after 300 s the ad button appears on one random hero. After 60 more seconds every
    /// hero's button is hidden and the 300 s count starts again.
    /// </summary>
    private void PlayerAdsTime() {
        if (prAdsCheck) {
            prAdsDelay += Time.deltaTime;
        }

        if (prShowAdsCheck) {
            prShowAdsDelay += Time.deltaTime;
        }

        // Once prAdsCheck is cleared the delay stops growing and is reset to zero, so this branch
        // fires once per cycle.
        if (prAdsDelay >= 300) {
            PlayerShowAdsBtn();
        }

        if (prShowAdsDelay >= 60) {
            prShowAdsCheck = false;
            prShowAdsDelay = 0;

            for (int i = 0; i < player.Length; i++) {
                player[i].SetShowAdsBtn(false);
            }
            prAdsDelay = 0f;
            prAdsCheck = true;
        }
    }

    private void PlayerShowAdsBtn() {
        prAdsCheck = false;
        prAdsDelay = 0;

        // The button appears only in normal mode. In a raid the 60 s hide timer still runs, and
        // the cycle restarts normally.
        if (gameMode == GAMEMODE.NORMAL) {
            player[UnityEngine.Random.Range(0, player.Length)].SetShowAdsBtn(true);
        }        
        prShowAdsDelay = 0;
        prShowAdsCheck = true;
    }

    /// <summary>
    /// Restarts the cycle from the beginning with no button showing.
    /// </summary>
    public void InitPlayerAdsTime() {
        prAdsCheck = true;
        prAdsDelay = 0;

        prShowAdsCheck = false;
        prShowAdsDelay = 0;
    }
    #endregion

    /**스테이지에 따른 배경 튜닝**/
    public void SetBackground() {
        // Chapter background is (stage − 1) / 500 + 1, capped at 6; the last digit picks the
        // variant: 1–3 → 1, 4–6 → 2, 7–9 → 3, 0 → 4. For stage 1234: 1233 / 500 = 2, so chapter 3;
        // digit 4, so variant 2.
        _Chapter = ((DataMgr.Instance.GetStage() - 1) / 500) + 1;
        _StageCnt = DataMgr.Instance.GetStage() % 10;
        if (_Chapter > 5) {
            _Chapter = 6;
        }
        if (_StageCnt < 1) {
            _StageCnt = 4;
        }else if (_StageCnt < 4) {
            _StageCnt = 1;
        }else if (_StageCnt < 7) {
            _StageCnt = 2;
        }else if (_StageCnt < 10) {
            _StageCnt = 3;
        } 
        
        bgCtrl.SetChangeBG(_Chapter, _StageCnt);
    }

    #region 스테이지 진행
    // 스테이지 초기화
    public void InitGame() {
        // Resets every hero to full HP and alive, clears the monsters and stops this component's
        // coroutines, including a pending monster turn.
        InitPlayer(false, false);
        InitMonster();        
        PlayerSetPos(gameState, false);
        StopAllCoroutines();

        gameState = GAMESTATE.MAIN;
        playerState = PLAYERSTATE.RUN;
        // The party enters from x = −200 and slides to 0 over prNextMoveSpeed / gameSpeed seconds.
        playerParent.transform.localPosition = Vector2.right * -200f;
        playerParent.transform.DOLocalMoveX(0f, prNextMoveSpeed / gameSpeed).SetEase(Ease.Linear);        
        ReSetGameInfo();       
    }    

    /**스테이지 초기화 연출**/
    public void InitPlayGame() {
        // playRevive makes the arriving wave start with empty attack queues. InitGame runs only
        // after the full-screen fade reaches opaque.
        playRevive = true;
        screenUI.allGameFade.color = Color.clear;
        DOTween.ToAlpha(()=> screenUI.allGameFade.color, x=> screenUI.allGameFade.color = x, 1f, prNextMoveSpeed / gameSpeed).OnComplete(()=> {
            InitGame();
        });
    }    
    
    /// <summary>
    /// Runs after InitGame: starts the stage, refreshes and saves the heroes, resets the skill
    /// slots, re-enables stage-clear stones, fades back in after 0.4 s and sends a cloud save.
    /// </summary>
    public void ReSetGameInfo() {
        OffHitCount();

        InitPlayer(false, false);
        StartGame();
        SetAllPlayerRefreshInfo(true);
        skillUI.SetInitSkillSlot();
        // Clearing the max-chapter flag lets NextWave grant stone rewards again.
        SetMaxChapterClear(0);

        DataMgr.Instance.InitPet3StageData(true);
        DOTween.ToAlpha(()=> screenUI.allGameFade.color, x=> screenUI.allGameFade.color = x, 0f, prNextMoveSpeed / gameSpeed).SetDelay(0.4f).OnComplete(()=> {
            MainUI.Instance.ChangeStage(true);
        });

        SendSaveData();
        MainUI.Instance.SetStartAttendCheck();
        MainUI.Instance.SetConnectCheck();
    }

    // 스테이지 초기화
    public void JumpGame() {
        // Passing jumpGame = true keeps every hero's HP, alive state and debuffs. Animations and
        // queued attacks are still reset.
        InitPlayer(false, true);
        InitMonster();        
        PlayerSetPos(gameState, false);
        StopAllCoroutines();

        gameState = GAMESTATE.MAIN;
        playerState = PLAYERSTATE.RUN;
        playerParent.transform.localPosition = Vector2.right * -200f;
        playerParent.transform.DOLocalMoveX(0f, prNextMoveSpeed / gameSpeed).SetEase(Ease.Linear);        
        ReSetJumpGameInfo();        
    }    

    public void JumpGameFade() {
        playRevive = true;
        screenUI.allGameFade.color = Color.clear;
        DOTween.ToAlpha(()=> screenUI.allGameFade.color, x=> screenUI.allGameFade.color = x, 1f, prNextMoveSpeed / gameSpeed).OnComplete(()=> {
            JumpGame();
        });
    }

    /// <summary>
    /// Same as ReSetGameInfo but with the jump start. It does not reset skill slots, the
    /// max-chapter flag or send a cloud save.
    /// </summary>
    public void ReSetJumpGameInfo() {
        OffHitCount();
        StartJumpGame();
        SetAllPlayerRefreshInfo(true);

        DataMgr.Instance.InitPet3StageData(true);
        DOTween.ToAlpha(()=> screenUI.allGameFade.color, x=> screenUI.allGameFade.color = x, 0f, prNextMoveSpeed / gameSpeed).SetDelay(0.4f).OnComplete(()=> {
            MainUI.Instance.ChangeStage(true);
        });
    }    

    /// <summary>
    /// Starts a stage after a jump. Any pending comeback pass is added to the stage once and then
    /// zeroed: stage 120 with pass 30 becomes 150. BGM and game speed are left as they are.
    /// </summary>
    public void StartJumpGame() {
        attackCheck = true;
        playerCtrl = true;
        blockMgr.InitBlocks();
        board.ResetAllBlock();
        if (DataMgr.Instance.GetComebackStagePass() > 0) {
            DataMgr.Instance.SetStage(DataMgr.Instance.GetStage() + DataMgr.Instance.GetComebackStagePass(), true);
            DataMgr.Instance.SetComebackStagePass(0);
        }
        stageCnt = 1;
        stageMaxCnt = 1;

        gameState = GAMESTATE.PLAY;
        playerState = PLAYERSTATE.RUN;
        // The format has one placeholder, so only the stage name is shown.
        MainUI.Instance.RedrawStageLabel(string.Format("{0}", Instance.GetStageData(DataMgr.Instance.GetStage()).GetName(), stageCnt, stageMaxCnt));
        SetBackground();
        InitMonster();        
        CreateMonsters();
                
        PlayerSetPos(gameState, false);
        MainUI.Instance.ChangeStage(false);
        // Arms the one-kill flag for this stage. NextWave checks it through MonsterOneKillCheck.
        SetMonsterOneKill(true);
    }

    // 스테이지 시작
    public void StartGame() {
        // A first run on stage 1 with no tutorial progress goes to TutorialStart instead.
        if (DataMgr.Instance.GetStage() == 1 && tutorialNum == 0) {
            TutorialStart();
            return;
        }

        attackCheck = true;
        playerCtrl = true;
        blockMgr.InitBlocks();
        board.ResetAllBlock();

        // Re-applies the current speed so hero, pet and monster timings and scroll speeds are
        // recomputed for the new stage.
        SetGameSpeed(gameSpeed);
        if (gameMode == GAMEMODE.NORMAL) {
            SoundMgr.Instance.PlayBGM("ChapterBGM");
        }else if (gameMode == GAMEMODE.RAID) {
            SoundMgr.Instance.PlayBGM("BossBGM");
        }

        stageCnt = 1;
        stageMaxCnt = 1;
        screenUI.mobCntLabel.text = string.Format("{0}/{1}", stageCnt, stageMaxCnt);

        gameState = GAMESTATE.PLAY;
        playerState = PLAYERSTATE.RUN;
        screenUI._StageLabel.text = string.Format("{0}m", DataMgr.Instance.GetStage());
        MainUI.Instance.RedrawStageLabel(string.Format("{0}", Instance.GetStageData(DataMgr.Instance.GetStage()).GetName(), stageCnt, stageMaxCnt));
        SetBackground();
        InitMonster();
        CreateMonsters();
                
        PlayerSetPos(gameState, false);
        
        // If no hero is alive after positioning, the party is fully reset so the stage does not
        // begin with everyone dead.
        if(setTargetPlayer() == null){
            InitPlayer(false, false);
        }
        
        MainUI.Instance.ChangeStage(true);
        SetMonsterOneKill(true);
    }

    // 튜토리얼 시작하기
    public void TutorialStart() {
        // Starts the tutorial stage: a fixed tutorial board, the hint delay set to 999 s, step 1
        // saved, the auto button hidden, and each monster given a turn counter of 5.
        attackCheck = true;
        playerCtrl = true;
        blockMgr.InitBlocks();
        board.TutorialBlock(1);
        blockMgr.hintTime = 999f;        
        SoundMgr.Instance.PlayBGM("ChapterBGM");

        stageCnt = 1;
        stageMaxCnt = 1;
        screenUI.mobCntLabel.text = string.Format("{0}/{1}", stageCnt, stageMaxCnt);

        gameState = GAMESTATE.PLAY;
        screenUI._StageLabel.text = string.Format("{0}m", DataMgr.Instance.GetStage());
        MainUI.Instance.RedrawStageLabel(string.Format("{0}", Instance.GetStageData(DataMgr.Instance.GetStage()).GetName(), stageCnt, stageMaxCnt));
        SetBackground();

        InitPlayer(false, false);
        InitMonster();        
        CreateMonsters();
        PlayerSetPos(gameState, false);

        tutorialNum = 1;
        PlayerPrefs.SetInt("TutorialBlock", tutorialNum);
        screenUI.macro.gameObject.SetActive(false);        
        for(int i = 0; i < monster.Length; i++){
            if(monster[i].myState){
                monster[i].SetMyTurn(5);
            }
        }
    }

    /// <summary>
    /// Refreshes the wave counter label as "current/max".
    /// </summary>
    public void MobCount() {
        screenUI.mobCntLabel.text = string.Format("{0}/{1}", stageCnt, stageMaxCnt);
    }

    #region [Monster]레이드용 몬스터 생성
    /// <summary>
    /// Spawns the single raid boss for the current wave. Its current HP comes from the saved raid
    /// boss HP, so damage carries over between attempts; a saved value of 0 or less restores full
    /// HP.
    /// </summary>
    public void CreateRaidMonster() {
        InitMonster();
        monsterCount = 1;

        monsterPos.transform.localPosition = Vector2.right * 500f;
        mobPos.SetMonsterPos(monsterCount);

        double atk = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetBossAtk();
        double hp = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetBossHp();
        double bossHp = DataMgr.Instance.GetRaidBossHp();
        double mobGold = 0d;
        double skill = 0d;
        int turn = 0;

        if (bossHp <= 0) {
            bossHp = hp;
        }

        // When the fourth pet's raid skill is open and the boss is at full HP, that pet is given
        // skill% of the boss HP. With 2,000,000 HP and skill 5 it gets 100,000; otherwise it gets
        // 0.
        if (pet[3].SetPet4_OpenCheck() && pet[3].SetPet4_SkillCheck_3()) {
            if (bossHp >= hp) {
                skill = DataMgr.Instance.GetPet(E_PET.PET_4).getSkillValue(2);
                pet[3].SetPet4_Skill2_BossAtk((long)(bossHp * (skill / 100d)));
            } else {
                pet[3].SetPet4_Skill2_BossAtk(0);
            }
        }

        for (int i = 0; i < monsterCount; i++) {
            // A reused slot may still carry a death or rotation tween. They are killed and the
            // rotation is reset before the boss is created.
            DOTween.Kill(monster[i].myRotTweener,false);
            DOTween.Kill(monster[i].myDieTweener,false);
            monster[i].spriteCenter.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            int mobId = 2;
            int mobImgID = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetBossId();
            mobPos.BossMonsterPos(monsterCount);
            monster[i].realBoss = false;
            monster[i].mobType = TestMonster.MONSTER_TYPE.RAIDBOSS;
            monster[i].CreateMob((long)atk, (long)bossHp, (long)hp, (long)mobGold, mobId, turn, mobImgID);
            monster[i].bossIcon.SetActive(true);
            monster[i].uiSetObj.SetActive(false);
        }        
    }
    #endregion
    
    // 몬스터 생성 함수 
    public void CreateMonsters() {
        if (gameMode == GAMEMODE.RAID) {
            CreateRaidMonster();
            return;
        }

        InitMonster();
        monsterCount = GetStageData(DataMgr.Instance.GetStage()).GetMobCnt();
        monsterPos.transform.localPosition = Vector2.right * 500f;
        mobPos.SetMonsterPos(monsterCount);

        double atk = Instance.GetStageData(DataMgr.Instance.GetStage()).GetAtk();
        double hp = Instance.GetStageData(DataMgr.Instance.GetStage()).GetHp();
        double bossHp = hp;
        double mobGold = Instance.GetStageData(DataMgr.Instance.GetStage()).GetMobGold();
        double skill = 0d;
        int turn = 0;

        // The fourth pet's stage skill is given skill% of the normal monster HP.
        if (pet[3].SetPet4_OpenCheck() && pet[3].SetPet4_SkillCheck_2()) {
            skill = DataMgr.Instance.GetPet(E_PET.PET_4).getSkillValue(1);
            pet[3].SetPet4_Skill2_Atk((long)(bossHp * (skill / 100d)));
        }

        // Treasure IDX_1 lowers the normal monsters' starting HP, not their maximum. With HP 1000
        // and value 10, each starts at 900 of 1000.
        skill = DataMgr.Instance.GetTreasure(PLAYER.ALL, E_TREASURE.IDX_1).GetValue();
        if (skill != 0d) {
            bossHp -= bossHp * (skill / 100d);
        }

        for (int i = 0; i < monsterCount; i++) {
            DOTween.Kill(monster[i].myRotTweener, false);
            DOTween.Kill(monster[i].myDieTweener, false);
            monster[i].spriteCenter.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            // Stage data entries are one-based per slot, so slot i reads entry i + 1.
            turn = Instance.GetStageData(DataMgr.Instance.GetStage()).GetTurn(i + 1);
            int mobImgID = Instance.GetStageData(DataMgr.Instance.GetStage()).GetMobImgID(i + 1);
            // On a boss stage (BossChk 1 or 2) slot 0 becomes the boss, built from entry 6 and the
            // stage's boss attack and HP. The other slots stay normal.
            if (Instance.GetStageData(DataMgr.Instance.GetStage()).GetBossChk().Equals(1) || Instance.GetStageData(DataMgr.Instance.GetStage()).GetBossChk().Equals(2)) {
                if (i.Equals(0) && (stageCnt == stageMaxCnt)) {
                    SetBossAlarmStart();
                    mobPos.BossMonsterPos(monsterCount);
                    double bossAtk = Instance.GetStageData(DataMgr.Instance.GetStage()).GetBossAtk();
                    double bossMHp = Instance.GetStageData(DataMgr.Instance.GetStage()).GetBossHp();
                    double bossCurHp = bossMHp;
                    double bossSkill = 0d;
                    mobImgID = Instance.GetStageData(DataMgr.Instance.GetStage()).GetMobImgID(6);
                    turn = Instance.GetStageData(DataMgr.Instance.GetStage()).GetTurn(6);
                    if (pet[3].SetPet4_OpenCheck() && pet[3].SetPet4_SkillCheck_2()) {
                        bossSkill = DataMgr.Instance.GetPet(E_PET.PET_4).getSkillValue(1);
                        pet[3].SetPet4_Skill2_BossAtk((long)(bossCurHp * (bossSkill / 100d)));
                    }

                    // Treasure IDX_2 lowers the boss's starting HP in the same way.
                    if (DataMgr.Instance.GetTreasure(PLAYER.ALL, E_TREASURE.IDX_2).GetValue() != 0d) {
                        bossCurHp -= bossCurHp * (DataMgr.Instance.GetTreasure(PLAYER.ALL, E_TREASURE.IDX_2).GetValue() / 100d);
                    }
                    monster[i].realBoss = false;
                    monster[i].mobType = TestMonster.MONSTER_TYPE.BOSS;
                    // BossChk 2 marks a REALBOSS with realBoss set; BossChk 1 gives a plain BOSS.
                    if (Instance.GetStageData(DataMgr.Instance.GetStage()).GetBossChk().Equals(2)) {
                        monster[i].realBoss = true;
                        monster[i].mobType = TestMonster.MONSTER_TYPE.REALBOSS;

                    }

                    monster[i].CreateMob((long)bossAtk, (long)bossCurHp, (long)bossMHp, (long)mobGold, turn, 0, mobImgID);
                    monster[i].bossIcon.SetActive(true);
                }                
                else {
                    monster[i].realBoss = false;
                    monster[i].mobType = TestMonster.MONSTER_TYPE.NORMAL;
                    monster[i].CreateMob((long)atk, (long)bossHp, (long)hp, (long)mobGold, turn, 0, mobImgID);
                    monster[i].bossIcon.SetActive(false);
                }
                

            } else {
                monster[i].realBoss = false;
                monster[i].mobType = TestMonster.MONSTER_TYPE.NORMAL;
                monster[i].CreateMob((long)atk, (long)bossHp, (long)hp, (long)mobGold, turn, 0, mobImgID);
                monster[i].bossIcon.SetActive(false);
            }
            // The monster UI stays hidden until arrival, when PlayerSetAnims(1) shows it.
            monster[i].uiSetObj.SetActive(false);            
        }
    }
	
    #region 무기획득시
    /// <summary>
    /// Revives each dead hero with percent of its max HP: a max of 800 at 25 gives 200. Then all
    /// hero data is saved.
    /// </summary>
    public void PlayerSetRevive(float percent) {
        double hp;
        for (int i = 0; i < player.Length; i++) {
            if (!player[i].myState) {
                hp = player[i].getMaxHp;
                hp *= percent / 100d;
                player[i].SetRevive(hp);
            }
        }
        SavePlayerInfo();
    }

    /// <summary>
    /// True when at least one hero is dead.
    /// </summary>
    public bool PlayerReviveItemChk() {
        for (int i = 0; i < player.Length; i++) {            
            if (!player[i].myState) {                
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Does nothing if every hero is alive. Otherwise the effect starts 600 units above the party
    /// centre and drops 300. The revive is applied when the drop ends, and the effect then rises
    /// and hides. healSkill3MoveChk holds off the monster turn for the whole sequence.
    /// </summary>
    public void PlayerReviveItem(float percent) {        
        bool itemChk = false;
        for (int i = 0; i < player.Length; i++) {            
            if (!player[i].myState) {                
                itemChk = true;
            }
        }
        if (itemChk) {
            healSkill3MoveChk = true;
            EffectMgr.Instance.priestSkill3.transform.localPosition = EffectMgr.Instance.prCenterPos.localPosition + (Vector3.up * 600);
            EffectMgr.Instance.priestSkill3.gameObject.SetActive(true);
            SoundMgr.Instance.PlayEFT_OneShot("PriestSkill3_1Eff", 1f, false);
            // The drop time is divided by gameSpeed; the rise at the end is a fixed 0.8 s.
            EffectMgr.Instance.priestSkill3.transform.DOLocalMoveY(EffectMgr.Instance.priestSkill3.transform.localPosition.y - 300f, 0.8f / Instance.gameSpeed).SetEase(Ease.OutBack).OnComplete(() => {
                EffectMgr.Instance.priestSkill3_Heal.transform.localPosition = EffectMgr.Instance.priestSkill3.transform.localPosition;
                EffectMgr.Instance.priestSkill3_Heal.gameObject.SetActive(true);
                Instance.PlayerSetRevive(percent);
                EffectMgr.Instance.priestSkill3.transform.DOLocalMoveY(EffectMgr.Instance.priestSkill3.transform.localPosition.y + 300f, 0.8f).SetEase(Ease.InBack).OnComplete(() => {
                    EffectMgr.Instance.priestSkill3.gameObject.SetActive(false);
                    healSkill3MoveChk = false;
                });
            });
        }
    }
    #endregion

    /// <summary>
    /// Steps stageLevel up for a positive num and down otherwise. It hides every monster and moves
    /// the first one to four slots (Random.Range with an int upper bound excludes 5) to spawn
    /// points, then resets the heroes.
    /// </summary>
    public void SetStageLevel(int num) {
        if (num > 0) {
            stageLevel += 1;
        } else {
            stageLevel -= 1;
        }

        int mobCnt = Random.Range(1, 5);
        for (int i = 0; i < monster.Length; i++) {
            monster[i].gameObject.SetActive(false);
            monster[i].myState = false;
        }

        for (int i = 0; i < mobCnt; i++) {
            monster[i].transform.localPosition = monsterSpawnPoint[i].localPosition;
        }

        InitPlayer(false, false);
        screenUI.stageLabel.text = stageLevel.ToString();
    }
    #endregion
       
    /// <summary>
    /// Lowers the turn counter of each living monster, once per monster turn, just before
    /// StartMobAttack.
    /// </summary>
    public void MobTurnMin() {
        for (int i = 0; i < monster.Length; i++) {
            if (monster[i].myState) {
                monster[i].MyTurnMin();
            }
        }
    }    

    #region 다음 스테이지로 이동
    /// <summary>
    /// Mode 1 is arrival (idle or die poses, UI shown). Mode 2 is walking: the walk clip is forced
    /// and all UI is hidden. Pets receive the same mode number.
    /// </summary>
    public void PlayerSetAnims(int animNum) {
        if (animNum.Equals(1)) {
            for (int i = 0; i < player.Length; i++) {
                player[i].SetActivePlayUI(true);
                if (player[i].myState) {
                    player[i].myAnim.SetBool("IsWalk", false);
                    player[i].myAnim.SetBool("IsDie", false);                    
                    player[i].myAnim.SetBool("IsIdle", true);
                } else {
                    player[i].myAnim.SetBool("IsWalk", false);                    
                    player[i].myAnim.SetBool("IsIdle", false);
                    player[i].myAnim.SetBool("IsDie", true);
                }
            }
            for (int i = 0; i < monster.Length; i++) {
                monster[i].uiSetObj.SetActive(true);
            }
        } else if (animNum.Equals(2)) {
            for (int i = 0; i < player.Length; i++) {
                player[i].SetActivePlayUI(false);
                player[i].myAnim.SetBool("IsIdle", false);
                player[i].myAnim.SetBool("IsDie", false);
                player[i].myAnim.SetBool("IsHit", false);
                player[i].myAnim.SetBool("IsWalk", true);
                player[i].myAnim.Play("Walk");
            }
            for (int i = 0; i < monster.Length; i++) {
                monster[i].uiSetObj.SetActive(false);
            }
        }

        for (int j = 0; j < pet.Length; j++) {
            pet[j].SetAnimState(animNum);
        }
    }

    public void SetPetAnims(int animNum) {
        for (int i = 0; i < pet.Length; i++) {
            pet[i].SetAnimState(animNum);
        }
    }

    private void PlayerSetPos(GAMESTATE gState, bool noAnim = false) {
        for (int i = 0; i < player.Length; i++) {
            player[i].SetPos(gState, noAnim);
        }
    }

    private void SetPetPos(GAMESTATE gState, bool noAnim = false) {
        for (int i = 0; i < pet.Length; i++) {
            pet[i].SetPos(gState, noAnim);
        }
    }

    /// <summary>
    /// Two fixed layouts of five pet positions: petPlayPos for battle and petMainPos for the main
    /// screen. petMainPos keeps y = 160 for its first four slots.
    /// </summary>
    private void InitPetPos() {
        Vector3 vec = Vector3.zero;
        vec.x = -175f;
        vec.y = 135f;
        petPlayPos[0] = vec;
        vec.x = -320f;
        vec.y = 215f;
        petPlayPos[1] = vec;
        vec.x = -140f;
        vec.y = 215f;
        petPlayPos[2] = vec;
        vec.x = -250f;
        vec.y = 300f;
        petPlayPos[3] = vec;
        vec.x = -245f;
        vec.y = 395f;
        petPlayPos[4] = vec;

        vec.x = -140f;
        vec.y = 160f;
        petMainPos[0] = vec;
        vec.x = -290f;
        petMainPos[1] = vec;
        vec.x = 175f;
        petMainPos[2] = vec;
        vec.x = 20f;
        petMainPos[3] = vec;
        vec.x = 5f;
        vec.y = 245f;
        petMainPos[4] = vec;
    }
    #endregion

    /// <summary>
    /// Returns the living monster with the smallest local x, which is the one nearest the party. On
    /// a tie the lower index wins because the comparison is strict. Returns null when none is
    /// alive; Update and the turn chain use that as the wave-cleared test.
    /// </summary>
    public TestMonster setTargetMob() {         
        bool aliveChk = false;
        TestMonster target = monster[0];
        for (int i = 0; i < monster.Length; i++) {
            if (monster[i].myState) {
                aliveChk = true;
            }
        }

        if (aliveChk) {
            for (int i = 0; i < monster.Length; i++) {
                if (monster[i].myState) {
                    target = monster[i];
                    break;
                }
            }

            for (int i = 0; i < monster.Length; i++) {
                if (monster[i].myState) {
                    if (target.transform.localPosition.x > monster[i].transform.localPosition.x) {
                        target = monster[i];
                    }
                }
            }
            return target;
        }
        return null;
    }

    public bool MonsterAliveChk() {
        for (var i = 0; i < monster.Length; i++) {
            if (monster[i].myState) {
                return true;
            }
        }
        return false;
    }
            
    /// <summary>
    /// Picks a living monster at random with weights by position. For three monsters the weights
    /// 40/40/20 give thresholds 40, 80 and 100; a roll of 55 lands on the second nearest.
    /// </summary>
    public TestMonster SetTargetMonster() {         
        if (setTargetMob() != null) {
            SetTargetMonsterPer();
            float totalPer = 100;
            for (int i = 0; i < mobTgList.Count; i++) {
                if (i.Equals(0)) {
                    mobTgPer[i] = mobTgList[i].targetPer;
                    totalPer = mobTgPer[i];
                } else {
                    mobTgPer[i] = mobTgPer[i - 1] + mobTgList[i].targetPer;
                    totalPer = mobTgPer[i];
                }
            }

            float ran = UnityEngine.Random.Range(1f, totalPer);
            if (ran <= mobTgPer[0]) {
                return mobTgList[0];
            } else if (ran <= mobTgPer[1]) {
                return mobTgList[1];
            } else if (ran <= mobTgPer[2]) {
                return mobTgList[2];
            } else if (ran <= mobTgPer[3]) {
                return mobTgList[3];
            } else if (ran <= mobTgPer[4]) {
                return mobTgList[4];
            } else if (ran <= mobTgPer[5]) {
                return mobTgList[5];
            } else if (ran <= mobTgPer[6]) {
                return mobTgList[6];
            }
        }
        return null;
    }

    /// <summary>
    /// Builds mobTgList sorted by x, nearest first, using repeated minimum selection. When the scan
    /// reaches the last entry it moves the minimum across, and i = −1 restarts the scan after the
    /// increment. Weights are then set from a fixed table for one to six monsters. It needs at
    /// least one living monster, which SetTargetMonster checks first.
    /// </summary>
    public void SetTargetMonsterPer() {
        mobTgList.Clear();
        mobStateList.Clear();
        TestMonster chosen;
        for (int i = 0; i < monster.Length; i++) {
            if (monster[i].myState) {
                mobStateList.Add(monster[i]);
            }
        }
        chosen = mobStateList[0];
        for (int i = 0; i < mobStateList.Count; i++) {
            if (chosen.transform.localPosition.x > mobStateList[i].transform.localPosition.x) {
                chosen = mobStateList[i];
            }

            if (i.Equals(mobStateList.Count - 1)) {
                mobTgList.Add(chosen);
                mobStateList.Remove(chosen);
                if (mobStateList.Count > 0) {
                    chosen = mobStateList[0];
                }
                i = -1;
            }
        }
                
        if (mobTgList.Count.Equals(1)) {
            mobTgList[0].targetPer = 100;
        } else if (mobTgList.Count.Equals(2)) {
            mobTgList[0].targetPer = 70;
            mobTgList[1].targetPer = 30;
        } else if (mobTgList.Count.Equals(3)) {
            mobTgList[0].targetPer = 40;
            mobTgList[1].targetPer = 40;
            mobTgList[2].targetPer = 20;
        } else if (mobTgList.Count.Equals(4)) {
            mobTgList[0].targetPer = 50;
            mobTgList[1].targetPer = 20;
            mobTgList[2].targetPer = 20;
            mobTgList[3].targetPer = 10;
        } else if (mobTgList.Count.Equals(5)) {
            mobTgList[0].targetPer = 30;
            mobTgList[1].targetPer = 30;
            mobTgList[2].targetPer = 15;
            mobTgList[3].targetPer = 15;
            mobTgList[4].targetPer = 10;
        } else if (mobTgList.Count.Equals(6)) {
            mobTgList[0].targetPer = 25;
            mobTgList[1].targetPer = 25;
            mobTgList[2].targetPer = 15;
            mobTgList[3].targetPer = 15;
            mobTgList[4].targetPer = 15;
            mobTgList[5].targetPer = 5;
        }        
    }

    /// <summary>
    /// A uniformly random living monster other than mob, or null if there is none.
    /// </summary>
    public TestMonster SetTargetMobRan(TestMonster mob) {
        targetMobList.Clear();
        for (int i = 0; i < monster.Length; i++) {
            if (monster[i].myState && !monster[i].Equals(mob)) {
                targetMobList.Add(monster[i]);
            }
        }

        if (targetMobList.Count > 0) {
            int ranIdx = 0;            
            ranIdx = UnityEngine.Random.Range(0, targetMobList.Count);            
            return targetMobList[ranIdx];
        }

        return null;
    }

    /// <summary>
    /// Weighted random pick among living heroes using their GetTargetPer values. Weights 40/30/30
    /// give thresholds 40, 70 and 100, and a roll in [1, 100] picks the first threshold it does not
    /// exceed.
    /// </summary>
    public TestPlayer SetPlayerTargetPercent() {        
        prTgList.Clear();
        float totalPer = 100;
        for (var i = 0; i < player.Length; i++) {
            if (player[i].myState) {
                prTgList.Add(player[i]);
            }
        }

        for (var i = 0; i < prTgList.Count; i++) {
            if (i.Equals(0)) {
                prTgPer[i] = prTgList[i].GetTargetPer();
                totalPer = prTgPer[i];
            } else {
                prTgPer[i] = prTgPer[i - 1] + prTgList[i].GetTargetPer();
                totalPer = prTgPer[i];
            }
        }

        float ran = Random.Range(1f,totalPer);
        if (ran <= prTgPer[0]) {
            return prTgList[0];
        } else if (ran <= prTgPer[1]) {
            return prTgList[1];
        } else if (ran <= prTgPer[2]) {
            return prTgList[2];
        } else if (ran <= prTgPer[3]) {
            return prTgList[3];
        }
        return null;
    }

    /// <summary>
    /// A living hero whose provoke icon is active is always chosen, the first in slot order.
    /// Otherwise the pick is weighted. Null means the whole party is dead, and InfectCheckBlocks
    /// and StartGame use that as the wipe test.
    /// </summary>
    public TestPlayer setTargetPlayer() {
        bool prChk = false;
        for (var i = 0; i < player.Length; i++) {
            if (player[i].myState) {
                prChk = true;
                if (player[i].GetPlayerSkillIconChk(PlayerSkillMgr.SkillState.PROVOKE.GetHashCode())) {
                    return player[i];
                }
            }
        }

        if (prChk) {
            return SetPlayerTargetPercent();
        }

        return null;
    }

    /// <summary>
    /// A uniformly random living hero whose id differs from id, or null.
    /// </summary>
    public TestPlayer SetTargetPlayerRan(int id) {
        targetPrList.Clear();
        for (int i = 0; i < player.Length; i++) {
            if (player[i].myState) {
                if (!player[i].getId.Equals(id)) {
                    targetPrList.Add(player[i]);
                }
            }
        }

        if (targetPrList.Count > 0) {
            int ranIdx = 0;            
            ranIdx = UnityEngine.Random.Range(0, targetPrList.Count);            
            return targetPrList[ranIdx];
        }

        return null;
    }

    /// <summary>
    /// Runs after blocks are matched. Hero stats are refreshed and saved first. If the party is
    /// standing and a monster is alive, each living hero attacks or heals; dead heroes lose their
    /// queued attacks.
    /// </summary>
    public void SetPlayerBlockItems() {
        SetPlayerRefreshInfo();                
        if (playerState != PLAYERSTATE.RUN) {
            TestMonster mob = setTargetMob();
            if (mob == null) {
                return;
            }
                        
            for (int i = 0; i < player.Length; i++) {
                if (player[i].myState) {
                    if (player[i].getId.Equals(PLAYER.PRIEST.GetHashCode())) {
                        player[i].StartHealChk();
                    } else {
                        player[i].StartAttackChk();
                    }
                    playerState = PLAYERSTATE.ATTACK;
                } else {
                    player[i].myAttackSet.Clear();
                }
            }            
            playerCtrl = true;
            attackStart = true;            
        }                        
    }

    #region 다음 웨이브로 이동
    /// <summary>
    /// Goes on to NextWave only when no monster is alive and no hero is still moving. monsterAllDie
    /// stops a second call from starting another wave.
    /// </summary>
    public void NextWaveChk() {        
        SetPlayerRefreshInfo();                
        TestMonster mob = setTargetMob();
        if (mob != null) {
            return;
        }

        playerTurnOffChk = false;
        bool playerMove = false;

        for (int i = 0; i < player.Length; i++) {           
            if (player[i].movePosChk) {
                playerMove = true;
            }
        }

        if (!monsterAllDie && !playerMove) {
            monsterAllDie = true;
            NextWave();
        }
    }

    /** 다음 wave 시작 **/
    public void NextWave() {
        // Tutorial step 8 turns the tutorial back on and in effect disables block hints for the
        // next wave.
        if (tutorialNum.Equals(8)) {
            tutorialChk = true;
            tutorialBlock = true;
            BlockMgr.Instance.hintTime = 9999f;
        }

        board.blockFade.SetActive(true);
        OffHitCount();
        PlayerStateChk();
        PetTurnMin(1);
        effMgr.speech.OnSpeech();
        // Shows the coin-block count reached this wave and then zeroes the per-wave coin counter.
        screenUI.bCoinCntLabel2.text = blockMgr.coinBlockCount.ToString();
        blockMgr.SetWaveBlockCoinCount(0, true);
        for (int i = 0; i < monster.Length; i++) {
            monster[i].gameObject.SetActive(false);
        }

        InitMonster();
        monsterAllDie = false;
        monsterPos.transform.localPosition = Vector2.right * 250f;

        // Normal mode pays the clear rewards, plays any story comic and analytics event for this
        // stage, advances the stage, and fades out. NextStage builds the next wave when the fade
        // completes.
        if (gameMode == GAMEMODE.NORMAL) {//Normal mode//보스 잡고 맵 넘어갈때
            nextStageFade = true;
            // Stones, the pet-3 clear skills and the evolution roll apply only while the
            // max-chapter flag is 0.
            if (GetMaxChapterClear() == 0) {
                pet[2].SetPet3_Skill_1();
                pet[2].SetPet3_Skill_3();
                SetStageClearStone(DataMgr.Instance.GetStage());
                SetStageClearEvolStone(DataMgr.Instance.GetStage());
            }
            SetClearGold();
            SetStageClearSoulBox();
            if (DataMgr.Instance.GetClearSoulBoxTime() < 1) {
                DataMgr.Instance.SetClearSoulBoxQuest(DataMgr.Instance.GetClearSoulBoxQuest() + 1, true);
            }
            // 스토리 해금 검사
            if (DataMgr.Instance.GetStage().Equals(DataMgr.Instance.GetPlayer(PLAYER.ARCHER).GetStoryUnLockStage())) {
                MainUI.Instance.objComicPopup.ShowComic(E_COMIC.INTRO_2);
            } else if (DataMgr.Instance.GetStage().Equals(DataMgr.Instance.GetPlayer(PLAYER.MAGICIAN).GetStoryUnLockStage())) {
                MainUI.Instance.objComicPopup.ShowComic(E_COMIC.INTRO_3);
            } else if (DataMgr.Instance.GetStage().Equals(DataMgr.Instance.GetPlayer(PLAYER.PRIEST).GetStoryUnLockStage())) {
                MainUI.Instance.objComicPopup.ShowComic(E_COMIC.INTRO_4);
            }

            #region repro
            if (DataMgr.Instance.GetStage().Equals(100)) { Repro.Track("Stage100"); }
            if (DataMgr.Instance.GetStage().Equals(200)) { Repro.Track("Stage200"); }
            if (DataMgr.Instance.GetStage().Equals(300)) { Repro.Track("Stage300"); }
            if (DataMgr.Instance.GetStage().Equals(500)) {
                Repro.Track("Stage500");
                MainUI.Instance.objComicPopup.ShowComic(E_COMIC.BOSS_500);
            }
            if (DataMgr.Instance.GetStage().Equals(1000)) {
                Repro.Track("Stage1000");
                MainUI.Instance.objComicPopup.ShowComic(E_COMIC.BOSS_1000);
            }
            if (DataMgr.Instance.GetStage().Equals(2000)) { Repro.Track("Stage2000"); }
            if (DataMgr.Instance.GetStage().Equals(3000)) { Repro.Track("Stage3000"); }
            if (DataMgr.Instance.GetStage().Equals(4000)) { Repro.Track("Stage4000"); }
            if (DataMgr.Instance.GetStage().Equals(5000)) { Repro.Track("Stage5000"); }
            if (DataMgr.Instance.GetStage().Equals(6000)) { Repro.Track("Stage6000"); }
            if (DataMgr.Instance.GetStage().Equals(7000)) { Repro.Track("Stage7000"); }
            if (DataMgr.Instance.GetStage().Equals(8000)) { Repro.Track("Stage8000"); }
            #endregion

            // The stage advances only below the table's maximum. At the maximum the stage stays
            // put and the flag is set, so later clears skip the stone rewards.
            if (DataMgr.Instance.GetStage() < GetStageData(DataMgr.Instance.GetStage()).GetMaxStage()) {
                DataMgr.Instance.SetStage(DataMgr.Instance.GetStage() + 1, true);
            } else {
                SetMaxChapterClear(1);
            }
                       
            stageCnt = 1;
            stageMaxCnt = 1;
            screenUI.mobCntLabel.text = string.Format("{0}/{1}", stageCnt, stageMaxCnt);
            screenUI._StageLabel.text = string.Format("{0}m", DataMgr.Instance.GetStage());
            MainUI.Instance.RedrawStageLabel(string.Format("{0}", Instance.GetStageData(DataMgr.Instance.GetStage()).GetName(), stageCnt, stageMaxCnt));
            // Runs the one-kill reward check for the stage just reached, then re-arms the flag for
            // it.
            MonsterOneKillCheck();
            SetMonsterOneKill(true);

            // The party walks to x = 150 while the monster fade turns opaque. Each hero also gets
            // its wave heal.
            playerParent.transform.DOLocalMoveX(150f, prNextMoveSpeed / gameSpeed).SetEase(Ease.Linear);
            DOTween.ToAlpha(()=> screenUI.mobFade.color, x=> screenUI.mobFade.color = x, 1f, prNextMoveSpeed / gameSpeed).OnComplete(()=> {
                NextStage();
            });
            for (int i = 0; i < player.Length; i++) {
                player[i].WaveHealMe();
            }
        } else if (gameMode == GAMEMODE.RAID) {//Boss Raid Mode //맵 통과할때
            nextStageFade = true;
            if (DataMgr.Instance.GetRaidWave() == 10) {
                Repro.Track("RaidStage10");
            }
            if (DataMgr.Instance.GetRaidWave() == 20) {
                Repro.Track("RaidStage20");
            }
            if (DataMgr.Instance.GetRaidWave() == 30) {
                Repro.Track("RaidStage30");
            }
            if (DataMgr.Instance.GetRaidWave() == 40) {
                Repro.Track("RaidStage40");
            }
            if (DataMgr.Instance.GetRaidWave() == 50) {
                Repro.Track("RaidStage50");
            }
            if (DataMgr.Instance.GetRaidWave() == 60) {
                Repro.Track("RaidStage60");
            }
            if (DataMgr.Instance.GetRaidWave() == 70) {
                Repro.Track("RaidStage70");
            }
            // 마지막 웨이브가 아니라면 
            if (DataMgr.Instance.GetRaidWave() < DataMgr.Instance.arrRaidBoss.Count - 1) {
                DataMgr.Instance.SetRaidWave(DataMgr.Instance.GetRaidWave() + 1);
                DataMgr.Instance.SetRaidBossHp(DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetBossHp());
                MainUI.Instance.RedrawStageLabel(string.Format("魔界探検 {0}", DataMgr.Instance.GetRaidWave() + 1));

                playerParent.transform.DOLocalMoveX(150f, prNextMoveSpeed / gameSpeed).SetEase(Ease.Linear);
                DOTween.ToAlpha(()=> screenUI.mobFade.color, x=> screenUI.mobFade.color = x, 1f, prNextMoveSpeed / gameSpeed).SetId("NextRaid").OnComplete(()=> {
                    SetStartRaidBossEnd();
                });
            } else {
                // Last wave: the index moves one past the end, so the cleared wave is read as wave
                // − 1 when its clear points are awarded. nextStageFade is cleared only in that
                // callback.
                DataMgr.Instance.SetRaidWave(DataMgr.Instance.GetRaidWave() + 1);
                DOTween.ToAlpha(()=> screenUI.mobFade.color, x=> screenUI.mobFade.color = x, 1f, prNextMoveSpeed / gameSpeed).SetId("NextRaid").OnComplete(()=> {
                    MainUI.Instance.SetStartRaidBossEnd();
                    DataMgr.Instance.SetPoint(DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave() - 1).GetClearPoint());
                    EffectMgr.Instance.SetClearLabel(DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave() -1 ).GetClearPoint(), E_GOODS.POINT.GetHashCode());
                    nextStageFade = false;
                });
            }
        }

        // Shared tail for both modes: one-wave counters, first attack reset and the party set
        // walking.
        stageCnt = 1;
        stageMaxCnt = 1;
        firstAttackChk = false;
        playerState = PLAYERSTATE.RUN;
        PlayerSetAnims(2);
        attackStart = false;
    }    

    /// <summary>
    /// Called when the server allows the next raid wave. It pays the points of the wave just
    /// cleared (wave − 1), spawns the next boss and kills the still-running "NextRaid" fade before
    /// fading the screen back in.
    /// </summary>
    public void NextRaid() {
        DataMgr.Instance.SetPoint(DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave() - 1).GetClearPoint());
        EffectMgr.Instance.SetClearLabel(DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave() - 1).GetClearPoint(), E_GOODS.POINT.GetHashCode());

        CreateMonsters();
        playerState = PLAYERSTATE.RUN;
        playerParent.transform.localPosition = Vector2.right * -200f;
        playerParent.transform.DOLocalMoveX(0f, prNextMoveSpeed / gameSpeed).SetEase(Ease.Linear);        
        
        float duration = prNextMoveSpeed/gameSpeed;

        DOTween.Kill("NextRaid",false);        
        DOTween.ToAlpha(()=> screenUI.mobFade.color, x=> screenUI.mobFade.color = x, 0f, duration);
        DOTween.ToAlpha(()=> screenUI.gameoverFade.color, x=> screenUI.gameoverFade.color = x, 0f, duration);
        nextStageFade = false;
        MainUI.Instance.uiRaid.raidInfoUI.SetInfo(DataMgr.Instance.GetRaidWave(), 0, 0, true);
    }

    /// <summary>
    /// Runs when the wave fade reaches opaque. It builds the new stage, slides the party in from
    /// −200 and fades the screen in; ChangeStage(false) is called when the fade ends.
    /// </summary>
    public void NextStage() {
        SoundMgr.Instance.PlayBGM("ChapterBGM");
        SetBackground();
        CreateMonsters();

        // Tutorial step 8 makes the new monsters wait five turns and doubles their HP.
        if (tutorialChk) {
            if (tutorialNum.Equals(8)) {
                for (int i = 0; i < monster.Length; i++) {
                    if (monster[i].myState) {
                        monster[i].SetMyTurn(5);
                        monster[i].SetMyHpMul(2f);
                    }
                }
            }
        }

        playerState = PLAYERSTATE.RUN;
        playerParent.transform.localPosition = Vector2.right * -200f;
        playerParent.transform.DOLocalMoveX(0f, prNextMoveSpeed / gameSpeed).SetEase(Ease.Linear);        

        float duration = prNextMoveSpeed / gameSpeed;        
        DOTween.ToAlpha(()=> screenUI.mobFade.color, x=> screenUI.mobFade.color = x, 0f, duration);
        DOTween.ToAlpha(()=> screenUI.gameoverFade.color, x=> screenUI.gameoverFade.color = x, 0f, duration).OnComplete(()=> {
            MainUI.Instance.ChangeStage(false);
        });
        nextStageFade = false;
    }

    /// <summary>
    /// Rebuilds the stage that DataMgr currently holds. The labels read DataMgr's stage, so the
    /// caller must store the stage there first, as GameOverReStartGame does.
    /// </summary>
    public void SelectStage(int stage) {
        errorCount = 0f;
        stageCnt = 1;
        stageMaxCnt = 1;
        screenUI.mobCntLabel.text = string.Format("{0}/{1}", stageCnt, stageMaxCnt);
        screenUI._StageLabel.text = string.Format("{0}m", DataMgr.Instance.GetStage());
        MainUI.Instance.RedrawStageLabel(string.Format("{0}", Instance.GetStageData(DataMgr.Instance.GetStage()).GetName(), stageCnt, stageMaxCnt));
        SoundMgr.Instance.PlayBGM("ChapterBGM");
        SetBackground();
        InitPlayer(false, false);
        CreateMonsters();
                
        playerState = PLAYERSTATE.RUN;
        playerParent.transform.localPosition = Vector2.right * -200f;
        playerParent.transform.DOLocalMoveX(0f, prNextMoveSpeed / gameSpeed).SetEase(Ease.Linear);        

        float duration = prNextMoveSpeed / gameSpeed;        
        DOTween.ToAlpha(()=> screenUI.mobFade.color, x=> screenUI.mobFade.color = x, 0f, duration);
        DOTween.ToAlpha(()=> screenUI.gameoverFade.color, x=> screenUI.gameoverFade.color = x, 0f, duration);
        nextStageFade = false;        
        SetMonsterOneKill(true);
    }
    #endregion
    #region 플레이어, 몬스터 상태 체크
    public void PlayerStateChk() {
        for (int i = 0; i < player.Length; i++) {
            player[i].PlayerStateCheck();
        }
    }

    public void MonsterStateChk() {
        for (int i = 0; i < monster.Length; i++) {
            monster[i].MonsterStateCheck();
        }
    }
    #endregion
    public void PetTurnMin(int turn = 1) {
        for (int i = 0; i < pet.Length; i++) {
            pet[i].SetMinTurn(turn);
        }
    }

    /// <summary>
    /// The pet array is zero-based and the enum one-based, so enum value 1 maps to pet[0].
    /// </summary>
    public void PetTurnMin(E_PET petId, int turn) {
        pet[(int)petId - 1].SetMinTurn(turn);
    }

    #region 몬스터 공격
    /// <summary>
    /// Monster turn. Heroes under chaos act first: the priest heals the monsters and the others
    /// attack them, with a wait of three hero attack-move times, or one if only the priest acted.
    /// Then each ready monster attacks in turn.
    /// </summary>
    IEnumerator StartMobAttack() {
        SetPlayerRefreshInfo();
        OffHitCount();
        SetAutoSkillCheck();

        bool monsterAttackChk = false;
        bool playerAtkChk = false;
        bool priestAtkChk = false;

        for (int i = 0; i < player.Length; i++) {
            // Every hero's HP is saved before anything hits.
            player[i].SaveTempHp();

            if (player[i].GetPlayerSkillIconChk(PlayerSkillMgr.SkillState.CHAOS.GetHashCode()) && player[i].myState) {
                if (player[i].getId.Equals(PLAYER.PRIEST.GetHashCode())) {
                    player[i].StartMonsterHeal();
                    priestAtkChk = true;
                    attackStart = true;
                } else {
                    player[i].StartPlayerAttack();
                    playerAtkChk = true;
                    attackStart = true;
                }                
            }
        }
        if (playerAtkChk) {            
            yield return new WaitForSeconds(prAtkMoveSpeed * 3f);
        } else if (priestAtkChk) {            
            yield return new WaitForSeconds(prAtkMoveSpeed);
        }

        for (int i = 0; i < monster.Length; i++) {            
            // A monster is ready when it is alive, its turn counter is below 1 and it is neither
            // under chaos nor stunned.
            if (monster[i].myState && monster[i].getTurn < 1 && monster[i]._GetChaosChk() < 1 && monster[i]._GetStunChk() < 1) {
                attackStart = true;
                monsterAttackChk = true;
                board.blockFade.SetActive(true);
                monster[i].StartAttackChk();
                // Attacks are staggered by 0.3 / gameSpeed, which is 0.2 s at speed 1.5.
                yield return new WaitForSeconds(0.3f / gameSpeed);
            }
        }

        // When no monster attacked, the chain goes straight on to MobAttackEnd.
        if (!monsterAttackChk) {
            MobAttackEnd();
        }
    }

    /// <summary>
    /// Does nothing while any monster is still moving, so only a call made after every monster has
    /// stopped moves on. Then chaos monsters whose turn has come attack; otherwise poison and
    /// revives resolve in InfectCheckBlocks.
    /// </summary>
    public void MobAttackEnd() {
        bool moveChk = false;
        for (int i = 0; i < monster.Length; i++) {
            if (monster[i].moveChk) {
                moveChk = true;
            }
        }

        if (!moveChk) {
            bool mobAttackChk = false;
            for (int i = 0; i < monster.Length; i++) {
                if (monster[i].myState && (monster[i]._GetChaosChk() > 0) && monster[i].getTurn < 1) {
                    mobAttackChk = true;
                }
            }
            if (mobAttackChk) {
                // Started by name, so StopAllCoroutines in the reset paths also stops it.
                StartCoroutine("StartMobChaosAttack");
            } else {
                StartCoroutine("InfectCheckBlocks");
            }
        }
    }

    /// <summary>
    /// Each chaos monster attacks in turn, with the same 0.3 / gameSpeed stagger.
    /// </summary>
    IEnumerator StartMobChaosAttack() {        
        for (int i = 0; i < monster.Length; i++) {
            if (monster[i].myState && (monster[i]._GetChaosChk() > 0)) {
                board.blockFade.SetActive(true);
                monster[i].StartMonsterAttack();
                yield return new WaitForSeconds(0.3f / gameSpeed);
            }
        }
    }

    /// <summary>
    /// Same movement gate as MobAttackEnd, after which it goes straight to InfectCheckBlocks.
    /// </summary>
    public void MobChaosAttackEnd() {
        bool moveChk = false;
        for (int i = 0; i < monster.Length; i++) {            
            if (monster[i].moveChk) {
                moveChk = true;
            }
        }
        if (!moveChk) {            
            StartCoroutine("InfectCheckBlocks");
        }
    }

    /// <summary>
    /// End of the monster turn: poison hits every living hero and monster, with a 0.5 / gameSpeed
    /// pause if infected blocks exist, and pending revives are applied. After that the game is
    /// either over, handed back to the player, or moved on to the next wave.
    /// </summary>
    public IEnumerator InfectCheckBlocks() {
        SetPlayerRefreshInfo();
        SetAutoSkillCheck();
        
        for (int i = 0; i < player.Length; i++) {
            if (player[i].myState) {                
                    player[i].PoisonHitMe();                    
            }
        }

        for (int i = 0; i < monster.Length; i++) {
            if (monster[i].myState) {
                monster[i].PoisonHitMe();
            }
        }

        if (blockMgr.GetInfectBlockCheck()) {
            yield return new WaitForSeconds(0.5f / gameSpeed);
        }

        // Pending revives restore hero 0 at half max HP and heroes 1 and 2 at full. Hero slot 3 is
        // not checked here.
        if (player[0].reviveTsChk) {
            player[0].SetRevive(player[0].getMaxHp / 2);
            player[0].reviveTsChk = false;
        }

        if (player[1].reviveTsChk) {
            player[1].SetRevive(player[1].getMaxHp);
            player[1].reviveTsChk = false;
        }

        if (player[2].reviveTsChk) {
            player[2].SetRevive(player[2].getMaxHp);
            player[2].reviveTsChk = false;
        }

        // Monsters that attacked this turn (counter below 1) get their counter reset.
        for (int i = 0; i < monster.Length; i++) {
            if (monster[i].myState && (monster[i].getTurn < 1)) {
                monster[i].SetMyTurn();
            }
        }
        PlayerStateChk();
        MonsterStateChk();
        PetTurnMin(1);

        // No living hero: the BGM is lowered, the game-over sound plays and the restart begins.
        if (setTargetPlayer() == null) {
            SoundMgr.Instance.SetBGMVolume(0.3f);
            SoundMgr.Instance.PlayEFT_OneShot("GameOver", 1f, false);
            GameOverReStartGame();
        } else {
            if (tutorialChk) {
                if (tutorialNum.Equals(2)) {
                    blockTuto.SetTutoStep(2, true);
                } else if (tutorialNum.Equals(5)) {
                    blockTuto.SetTutoStep(5, true);
                } else if (tutorialNum.Equals(9)) {
                    blockTuto.SetTutoStep(9, true);
                } else if (tutorialNum.Equals(10)) {
                    blockTuto.SetTutoStep(10, true);
                }else if (tutorialNum.Equals(11)) {
                    blockTuto.SetTutoStep(11, true);
                }
            }

            // Monsters remain, so the board is handed back: IDLE, overlay hidden, attackCheck
            // cleared.
            TestMonster mob = setTargetMob();
            if (mob != null) {
                playerCtrl = false;
                playerState = PLAYERSTATE.IDLE;
                board.blockFade.SetActive(false);
                attackCheck = false;
            } else {
                playerTurnOffChk = false;  
                bool playerMove = false;
                for (int i = 0; i < player.Length; i++) {
                    if (player[i].movePosChk) {
                        playerMove = true;
                    }
                }

                if (!monsterAllDie && !playerMove) {
                    monsterAllDie = true;
                    NextWave();
                }
            }
        }
        attackStart = false;
        yield return null;
    }

    public void StartPetAttack(){        
        for (int i = 0; i < pet.Length; i++) {            
            pet[i].StartAttack();
        }
    }
    #endregion

    public void GameoverRaid() {
        MainUI.Instance.StopRaidGame();
    }

    /// <summary>
    /// A raid loss ends the raid. In normal mode the player drops one stage unless the stage ends
    /// in 1, with a minimum of 1: 25 → 24, 21 stays 21, 1 stays 1.
    /// </summary>
    public void GameOverReStartGame() {
        if (gameMode == GAMEMODE.RAID) {
            GameoverRaid();
            return;
        }

        int returnStage = DataMgr.Instance.GetStage();
        int chapterStage = returnStage % 10;
        if(chapterStage!= 1) returnStage -= 1;
        if(returnStage <= 0)  returnStage = 1;

        skillUI.SetInitSkillSlot();
        DataMgr.Instance.SetStage(returnStage, true);
        // Board reset and SelectStage wait for the 2 s game-over fade.
        DOTween.ToAlpha(()=> screenUI.gameoverFade.color, x=> screenUI.gameoverFade.color = x, 1f, 2f).OnComplete(()=> {
            blockMgr.InitBlocks();
            board.ResetAllBlock();
            SelectStage(returnStage);
        });
    }

    #region 몬스터 다죽고 특별 연출
    /// <summary>
    /// Restarts each cell's board effect in order, one cell every 0.03 s, by turning it off and
    /// back on.
    /// </summary>
    IEnumerator StartBlockEff() {
        for (int x = 0; x < board.gridWith; x++) {
            for (int y = 0; y < board.gridHeight; y++) {
                Block curBlock = board.blocks[x, y];
                board.effects[curBlock.x, curBlock.y].gameObject.SetActive(false);
                board.effects[curBlock.x, curBlock.y].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.03f);                
            }
        }
    }

    /// <summary>
    /// Hides every block sprite, arrow and selection marker, then moves the board to y = 100 at the
    /// block manager's x position.
    /// </summary>
    IEnumerator DestroyBlocks(bool reStart) {        
        destroyBlockChk = true;
        blockMgr.InitBlocks();
        blockMgr.hintBlockChk = false;
        board.blockFade.SetActive(false);
        for (int x = 0; x < board.gridWith; x++) {
            for (int y = 0; y < board.gridHeight; y++) {
                Block curBlock = board.blocks[x, y];
                curBlock.mySprite.enabled = false;
                curBlock.upDownLR.gameObject.SetActive(false);
                curBlock.selecteObj.gameObject.SetActive(false);
            }
        }

        board.transform.localPosition = new Vector2(blockMgr.boardXpos, 100f);
        destroyBlockChk = false;
        yield return null;
    }
    #endregion

    #region 초기화
    /// <summary>
    /// Stops every hero's coroutines and tweens and sets the walk animation. Unless jumpGame is
    /// true, it also restores full HP and life and clears debuffs. Pets are set walking unless
    /// raidChk is true.
    /// </summary>
    public void InitPlayer(bool raidChk = false, bool jumpGame = false) {
        playerTurnOffChk = false;
        attackStart = false;
        firstAttackChk = false;

        for (int i = 0; i < player.Length; i++) {
            player[i].StopAllCoroutines();
            DOTween.Kill(player[i].moveTweener, false);
            DOTween.Kill(player[i].myTweener, false);
            player[i].myAnim.SetBool("IsAttack", false);
            player[i].myAnim.SetBool("IsIdle", false);
            player[i].myAnim.SetBool("IsDie", false);
            player[i].myAnim.SetBool("IsWalk", true);
            player[i].attackChk = false;
            player[i].movePosChk = false;
            if (!jumpGame) {
                player[i].mySpriteRen.color = Color.white;
                player[i].SetFullHp();
                player[i].myState = true;
                player[i].SetAllDebuffStateOff(true);
                player[i].SetAllStateOff();
                player[i].playUi.dieIcon.SetOffActivePlay();
            }
            // A hero left facing left (negative x scale) is flipped back to face right.
            if (player[i].mySpriteRen.transform.localScale.x < 0) {
                player[i].mySpriteRen.transform.localScale = new Vector3(player[i].mySpriteRen.transform.localScale.x * -1, player[i].mySpriteRen.transform.localScale.y, 1);
            }
            player[i].playerObj.transform.localScale = Vector2.one;
            player[i].myAttackSet.Clear();
        }

        if (!raidChk) {
            for (int i = 0; i < pet.Length; i++) {
                pet[i].SetAnimState(2);
            }
        }
    }

    /// <summary>
    /// Full reset of every monster slot, including realBoss and the sprite scale of 100.
    /// </summary>
    public void InitMonster() {
        for (int i = 0; i < monster.Length; i++) {
            DOTween.Kill(monster[i].atkTweener,false);
            monster[i].moveChk = false;
            monster[i].realBoss = false;
            DOTween.Kill(monster[i].myRotTweener,false);
            DOTween.Kill(monster[i].myDieTweener,false);
            monster[i].myAnims.SetIdle();
            monster[i].InitState();
            monster[i].spriteCenter.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            monster[i].spriteCenter.transform.localScale = new Vector2(100f,100f);
            monster[i].myState = false;
            monster[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same reset but realBoss and the sprite scale are left unchanged.
    /// </summary>
    public void InitKillMonster() {
        for (int i = 0; i < monster.Length; i++) {
            DOTween.Kill(monster[i].atkTweener,false);
            monster[i].moveChk = false;
            DOTween.Kill(monster[i].myRotTweener,false);
            DOTween.Kill(monster[i].myDieTweener,false);
            monster[i].myAnims.SetIdle();
            monster[i].InitState();
            monster[i].spriteCenter.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            monster[i].myState = false;
            monster[i].gameObject.SetActive(false);            
        }
    }
    #endregion

    #region 데미지
    /// <summary>
    /// Heal numbers use style 1 and damage numbers style 2. Each label sits above the target by its
    /// sprite texture's height. If all 40 labels are active, nothing is shown.
    /// </summary>
    public void HealLabel(TestPlayer target, double dmg) {
        for (int i = 0; i < dmgLabel.Length; i++) {
            if (!dmgLabel[i].gameObject.activeSelf) {
                dmgLabel[i].DmgText(target.transform.localPosition + Vector3.up * target.mySpriteRen.sprite.texture.height, dmg, 1, global::DmgLabel.E_DMG_TYPE.NORMAL);
                break;
            }
        }
    }

    public void HealLabel(TestMonster target, double dmg) {
        for (int i = 0; i < dmgLabel.Length; i++) {
            if (!dmgLabel[i].gameObject.activeSelf) {
                dmgLabel[i].DmgText(target.transform.localPosition + Vector3.up * target.myRenderer.sprite.texture.height, dmg, 1, global::DmgLabel.E_DMG_TYPE.NORMAL);
                break;
            }
        }
    }

    public void DmgLabel(TestPlayer target, double dmg, DmgLabel.E_DMG_TYPE type) {
        for (int i = 0; i < dmgLabel.Length; i++) {
            if (!dmgLabel[i].gameObject.activeSelf) {
                dmgLabel[i].DmgText(target.transform.localPosition + Vector3.up * target.mySpriteRen.sprite.texture.height, dmg, 2, type);
                break;
            }
        }
    }
    
    public void DmgLabel(TestMonster target, double dmg, DmgLabel.E_DMG_TYPE type) {
        for (int i = 0; i < dmgLabel.Length; i++) {
            if (!dmgLabel[i].gameObject.activeSelf) {
                dmgLabel[i].DmgText(target.transform.localPosition + Vector3.up * target.myRenderer.sprite.texture.height, dmg, 2, type);
                break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Each hero's pop tweens share the id "LevelUpSprite"+id, so a new level-up kills the previous
    /// pop before scaling from 0.5 to 1 and back to 0 one second later.
    /// </summary>
    public void SetLevelUpEff(int id) {
        DOTween.Kill("LevelUpSprite" + id, false);
        player[id].levelUpLbSprite.transform.localScale = Vector2.one * .5f;
        player[id].levelUpLbSprite.gameObject.SetActive(true);
        player[id].levelUpLbSprite.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack).SetId("LevelUpSprite" + id).OnComplete(() => {
            player[id].levelUpLbSprite.transform.DOScale(0, 0.2f).SetEase(Ease.InBack).SetId("LevelUpSprite" + id).SetDelay(1f);
        });
    }

    public void SetLevelUpInfo(int id, long upAtk, long upHp) {
        player[id].levelUpInfo.gameObject.SetActive(true);
        player[id].levelUpInfo.SetLevelUpInfoLabel(upAtk, upHp, 1);
    }

    public TestPlayer[] GetPlayer() {
        return player;
    }
    public TestMonster[] GetMonster() {
        return monster;
    }

    /// <summary>
    /// True while any hero is still moving to a position. Update and NextWaveChk wait on it.
    /// </summary>
    public bool GetPlayerMovePosChk() {
        for (int i = 0; i < player.Length; i++) {
            if (player[i].movePosChk) {
                return true;
            }
        }
        return false;
    }

    public bool GetPetAttackCheck() {
        for (int i = 0; i < pet.Length; i++) {
            if (pet[i].attackChk) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The first living monster in slot order, or slot 0 when none is alive, so it never returns
    /// null.
    /// </summary>
    public TestMonster SetTargetMobAllDie() {
        for (int i = 0; i < monster.Length; i++) {
            if (monster[i].myState) {
                return monster[i];
            }
        }
        return monster[0];
    }

    public bool PlayerMoveChk() {
        for (int i = 0; i < player.Length; i++) {
            if (player[i].movePosChk) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Plays one coin effect per collected block. In raid mode the count is also added to the
    /// encoded coin counter.
    /// </summary>
    public void SetBlockGoldEff(List<Block> coinList) { 
        for (int i = 0; i < coinList.Count; i++) {            
            effMgr.SetBlockCoinEff(coinList[i].transform.position, coinList.Count, i);
        }

        if (gameMode == GAMEMODE.RAID) {
            SetBlockGoldCnt(GetBlockGoldCnt() + coinList.Count);
        }
    }

    /// <summary>
    /// Gold = coins × block gold for the stage or raid wave × buff rate, plus treasure IDX_3
    /// percent. Five coins at 20 with buff 2 give 200, or 220 with treasure 10. The result is
    /// truncated to long.
    /// </summary>
    public void SetBlockGold(int coinCnt) {
        double gold = 0;
        if (gameMode == GAMEMODE.NORMAL) {
            gold = (coinCnt * Instance.GetStageData(DataMgr.Instance.GetStage()).GetBlockGold()) * DataMgr.Instance.GetGoldBuffRate();
        }
        else if (gameMode == GAMEMODE.RAID) {
            gold = (coinCnt * DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetBlockGold()) * DataMgr.Instance.GetGoldBuffRate();
        }
        if (DataMgr.Instance.GetTreasure(PLAYER.ALL, E_TREASURE.IDX_3).GetValue() != 0) {
            gold += gold * (DataMgr.Instance.GetTreasure(PLAYER.ALL, E_TREASURE.IDX_3).GetValue() / 100d);
        }        
        DataMgr.Instance.SetGold((long)gold);
    }

    /// <summary>
    /// Pays the stage clear gold (with buff and treasure IDX_5), jewels and points. Popups show
    /// only values above zero.
    /// </summary>
    public void SetClearGold() {
        double gold = Instance.GetStageData(DataMgr.Instance.GetStage()).GetClearGold();
        double cash = Instance.GetStageData(DataMgr.Instance.GetStage()).GetClearCash();
        double point = Instance.GetStageData(DataMgr.Instance.GetStage()).GetClearRebirth();

        gold *= DataMgr.Instance.GetGoldBuffRate();
        if (DataMgr.Instance.GetTreasure(PLAYER.ALL, E_TREASURE.IDX_5).GetValue() != 0) {
            gold += gold * (DataMgr.Instance.GetTreasure(PLAYER.ALL, E_TREASURE.IDX_5).GetValue() / 100d);
        }
        
        DataMgr.Instance.SetJewel((long)cash, false);
        DataMgr.Instance.SetPoint((long)point, false);
        DataMgr.Instance.SetGold((long)gold);
        point += pointLabel;
        pointLabel = 0;

        if (cash > 0) {
            EffectMgr.Instance.SetClearLabel((long)cash, E_GOODS.JEWEL.GetHashCode());
        }
        if (point > 0) {
            EffectMgr.Instance.SetClearLabel((long)point, E_GOODS.POINT.GetHashCode());
        }
    }


    #region UI
    /// <summary>
    /// Pops the hit counter in only if it is hidden, from scale 1.5 at alpha 0 to scale 1 at full
    /// alpha in 0.1 s.
    /// </summary>
    public void OnHitCount() {
        if (!screenUI.hitObj.activeSelf) {
            screenUI.hitBg.transform.localScale = Vector2.one * 1.5f;
            screenUI.hitText.transform.localScale = Vector2.one * 1.5f;
            screenUI.hitBg.alpha = 0f;
            screenUI.hitText.alpha = 0f;
            screenUI.hitObj.SetActive(true);
            hitObjTweener = screenUI.hitBg.transform.DOScale(1f, 0.1f).SetEase(Ease.Linear);
            hitTextTweener = screenUI.hitText.transform.DOScale(1f, 0.1f).SetEase(Ease.Linear).SetDelay(0.04f);
            DOTween.ToAlpha(()=> screenUI.hitBg.color, x=> screenUI.hitBg.color = x, 1f, 0.1f);
            DOTween.ToAlpha(()=> screenUI.hitText.color, x=> screenUI.hitText.color = x, 1f, 0.1f);
        }
    }

    /// <summary>
    /// Shrinks and fades the counter over 0.08 s. When the text tween completes it is hidden and
    /// the count goes back to 0.
    /// </summary>
    public void OffHitCount() {        
        hitObjTweener = screenUI.hitBg.transform.DOScale(1.5f, 0.08f).SetEase(Ease.Linear);
        hitTextTweener = screenUI.hitText.transform.DOScale(1.5f, 0.08f).SetEase(Ease.Linear).OnComplete(()=> {
            screenUI.hitObj.SetActive(false);
            InitHitCount();
        });
        DOTween.ToAlpha(()=> screenUI.hitBg.color, x=> screenUI.hitBg.color = x, 0f, 0.08f);
        DOTween.ToAlpha(()=> screenUI.hitText.color, x=> screenUI.hitText.color = x, 0f, 0.08f);
    }

    /// <summary>
    /// The running hide tweens are killed first, and then the count goes up and the pop plays
    /// again.
    /// </summary>
    public void SetHitCount() {
        DOTween.Kill(hitTextTweener, false);
        DOTween.Kill(hitObjTweener, false);
        hitCnt++;
        screenUI.hitText.text = hitCnt.ToString();
        screenUI.hitBg.transform.localScale = Vector2.one * 1.5f;
        screenUI.hitText.transform.localScale = Vector2.one * 1.5f;
        screenUI.hitBg.alpha = 0f;
        screenUI.hitText.alpha = 0f;
        hitObjTweener = screenUI.hitBg.transform.DOScale(1f, 0.1f).SetEase(Ease.Linear);
        hitTextTweener = screenUI.hitText.transform.DOScale(1f, 0.1f).SetEase(Ease.Linear).SetDelay(0.04f);
        DOTween.ToAlpha(()=> screenUI.hitBg.color, x=> screenUI.hitBg.color = x, 1f, 0.1f);
        DOTween.ToAlpha(()=> screenUI.hitText.color, x=> screenUI.hitText.color = x, 1f, 0.1f);
    }

    public void InitHitCount() {        
        hitCnt = 0;
        screenUI.hitText.text = hitCnt.ToString();
    }

    /// <summary>
    /// The banner opens vertically over 0.5 s, stays for 2 s and closes.
    /// </summary>
    public void SetStartStageAlarms() {//전투 시작시 띄우는 문장
        screenUI.startStageAlarm.transform.localScale = Vector2.right;
        screenUI.startStageAlarm.SetActive(true);        
        screenUI.startStageAlarm.transform.DOScaleY(1f, 0.5f).SetEase(Ease.InQuart).OnComplete(() => {
            screenUI.startStageAlarm.transform.DOScaleY(0f, 0.5f).SetEase(Ease.OutQuart).SetDelay(2f).OnComplete(()=> {
                screenUI.startStageAlarm.SetActive(false);
            });
        });
    }

    /// <summary>
    /// Both alarm bars start at the screen edges and sweep past each other by 2100 units over 1.5 /
    /// gameSpeed. The warning sprite flashes in a three-loop yoyo, and bossAlarmsChk is cleared
    /// when either finishes. The boss BGM starts immediately.
    /// </summary>
    public void SetBossAlarmStart() {
        float width = MainUI.Instance.ScreenSize.x / 2;
        bossAlarm.alarmBar1.transform.localPosition = new Vector2(-width, bossAlarm.alarmBar1.transform.localPosition.y);
        bossAlarm.alarmBar2.transform.localPosition = new Vector2(width, bossAlarm.alarmBar2.transform.localPosition.y);
        bossAlarm.warningSprite.alpha = 0f;
        bossAlarm.gameObject.SetActive(true);
        bossAlarm.alarmBar1.transform.DOLocalMoveX(width + 2100, 1.5f / gameSpeed).SetEase(Ease.Linear);
        bossAlarm.alarmBar2.transform.DOLocalMoveX(-width + -2100, 1.5f / gameSpeed).SetEase(Ease.Linear).OnComplete(()=> {
            bossAlarm.gameObject.SetActive(false);
            bossAlarmsChk = false;
        });
        DOTween.ToAlpha(()=> bossAlarm.warningSprite.color, x=> bossAlarm.warningSprite.color = x, 1f, 0.4f/gameSpeed).SetEase(Ease.Linear).SetDelay(0.5f).SetLoops(3, LoopType.Yoyo).OnComplete(()=> {
            bossAlarmsChk = false;
            DOTween.ToAlpha(()=> bossAlarm.warningSprite.color, x=> bossAlarm.warningSprite.color = x, 0f, 0.4f/gameSpeed).SetEase(Ease.Linear);
        });
        SoundMgr.Instance.PlayEFT_OneShot("BossAlarm", 1f, false);
        SoundMgr.Instance.PlayBGM("BossBGM");
    }
    #endregion
    
    #region 정보 저장
    /// <summary>
    /// Every hero refreshes its derived stats and saves them, then the shared save runs.
    /// SavePlayerInfo saves each hero again before it writes.
    /// </summary>
    public void SetPlayerRefreshInfo() {
        for(int i = 0; i < player.Length; i++){
            player[i].RefreshInfo();
            player[i].SaveMyInfo();
        }
        SavePlayerInfo();
    }

    public void SetAllPlayerRefreshInfo(bool resetGame) {
        for(int i = 0; i < player.Length; i++){
            player[i].AllRefreshInfo(resetGame);
            player[i].SaveMyInfo();
        }
        SavePlayerInfo();
    }

    public int GetNowStage() {
        return DataMgr.Instance.GetStage();
    }

    public void SavePlayerInfo() {
        for (int i = 0; i < player.Length; i++) {
            player[i].SaveMyInfo();
        }
        PrefsMgr.Instance.SavePlayerGameData();
    }
    
    #endregion
    /// <summary>
    /// Sets the speed, recomputes scroll and walk speeds, and divides the base hero timings by it.
    /// Animation speed is updated on all heroes and pets, and on living monsters only.
    /// </summary>
    public void SetGameSpeed(float speed) {
        gameSpeed = speed;
        SetNextMoveSpeed();
        prAtkMoveSpeed = _prAtkMoveSpeed  / gameSpeed;
        prAtkwaitSpeed = _prAtkwaitSpeed / gameSpeed;

        for (int i = 0; i < player.Length; i++) {
            player[i].SetAnimSpeed(gameSpeed);
        }

        for (int j = 0; j < pet.Length; j++) {
            pet[j].SetAnimSpeed(gameSpeed);
        }

        for (int i = 0; i < monster.Length; i++) {
            if (monster[i].myState) {
                monster[i].SetAnimSpeed();
            }
        }
    }

    /// <summary>
    /// With the third pet's skill 1 unlocked at value 25, the scale is 1 + 25/100 = 1.25.
    /// Transitions take 1 / 1.25 = 0.8 of their time, and scrolling runs 1.25 × gameSpeed faster.
    /// Without the skill the factor is 1.
    /// </summary>
    public void SetNextMoveSpeed() {
        if (DataMgr.Instance.GetPet(pet[2].GetIdx()).getLevel() > 0 && DataMgr.Instance.GetPet(pet[2].GetIdx()).getLevel() >= DataMgr.Instance.GetPet(pet[2].GetIdx()).getSkillUnlock(1)) {
            prNextMoveSpeed = 1f / ((float)DataMgr.Instance.GetPet(pet[2].GetIdx()).getSkillValue(1) / 100f + 1f);
            bgSpeed = _bgSpeed * gameSpeed * ((float)DataMgr.Instance.GetPet(pet[2].GetIdx()).getSkillValue(1) / 100f + 1f);
            runSpeed = _runSpeed * gameSpeed * ((float)DataMgr.Instance.GetPet(pet[2].GetIdx()).getSkillValue(1) / 100f + 1f);
        } else {
            bgSpeed = _bgSpeed * gameSpeed;
            runSpeed = _runSpeed * gameSpeed;
            prNextMoveSpeed = 1f;
            
        }
    }

    /// <summary>
    /// Auto mode at macroCnt 1 fires every open, ready, settled skill slot. Then, if every open
    /// slot is ready and either still moving or holding skill 12, slot 0 is pressed if its player
    /// check allows it.
    /// </summary>
    public void SetAutoSkillCheck() {
        if (macroChk && macroCnt.Equals(1)) {
            for (int i = 0; i < skillUI.slot.Length; i++) {
                if (skillUI.slot[i].SlotOpenCheck() && skillUI.slot[i].slotSkillChk && !skillUI.slot[i].iconMove) {
                    skillUI.slot[i].SetAutoSkill();
                }
            }

            bool chk = true;
            for (int i = 0; i < skillUI.slot.Length; i++) {
                if (skillUI.slot[i].SlotOpenCheck()) {
                    if (skillUI.slot[i].slotSkillChk) {
                        if (!skillUI.slot[i].iconMove) {
                            if (!skillUI.slot[i].skillID.Equals(12)) {
                                chk = false;
                                break;
                            }
                        }
                    } else {
                        chk = false;
                        break;
                    }                    
                }
            }

            if (chk) {
                if (skillUI.slot[0].PlayerStateCheck()) {
                    skillUI.slot[0].skillPress = true;
                    skillUI.slot[0].SetSkillPressIcon();
                }
            }
        }
    }

    /// <summary>
    /// True if an open, ready, settled slot with this skill id is already pressed.
    /// </summary>
    public bool OverlapSkillCheck(int skillID) {
        for (int i = 0; i < skillUI.slot.Length; i++) {
            if (skillUI.slot[i].SlotOpenCheck() && skillUI.slot[i].slotSkillChk && !skillUI.slot[i].iconMove && skillUI.slot[i].skillID.Equals(skillID) && skillUI.slot[i].skillPress) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each pressed slot sends its skill and screen position to its owning hero, and then the slot
    /// is reset.
    /// </summary>
    public void SetSkillSlotCheck() {
        for (int i = 0; i < skillUI.slot.Length; i++) {
            if (skillUI.slot[i].skillPress) {
                player[skillUI.slot[i].playerID].SetSkillAttackCnt(skillUI.slot[i].transform.position, skillUI.slot[i].skillNum);                
                skillUI.slot[i].SetSkillSlotInit();
            }
        }
    }

    public void SetRaidPlayerHp() {
        for (int i = 0; i < player.Length; i++) {
            player[i]._SetMyMaxHp(DataMgr.Instance.GetPlayer(i).GetRaidHp());
        }
    }

    /// <summary>
    /// Restores each hero's max and current HP from saved data. A hero below 1 HP is put into the
    /// dead state before its state is reset.
    /// </summary>
    public void SetStagePlayerHp() {
        for (int i = 0; i < player.Length; i++) {
            player[i]._SetMyMaxHp(DataMgr.Instance.GetPlayer(i).GetHp());
            player[i]._SetMyHp(DataMgr.Instance.GetPlayer(i).GetCurrentHp());

            if (player[i]._GetMyHp() < 1) {
                player[i].PlayerDie();
            }
            player[i].InitPlayerState();
        }
    }

    #region Raid
    /// <summary>
    /// Switches to raid mode in the MAIN state with raid HP. Heroes and pets are placed without
    /// animation, the auto mode is switched off and hidden, the raid background is set and the hit
    /// counter is hidden.
    /// </summary>
    public void InitRaidGame() {
        gameState = GAMESTATE.MAIN;
        gameMode = GAMEMODE.RAID;
        playerState = PLAYERSTATE.IDLE;

        SetRaidPlayerHp();
        InitPlayer(true);
        InitMonster();
        PlayerSetAnims(1);
        PlayerSetPos(gameState, true);

        SetPetAnims(1);
        SetPetPos(gameState, true);
        blockMgr.InitBlocks();
        
        macroChk = false;
        macroCnt = 0;
        screenUI.macro.sprite.spriteName = "btn_auto_off";
        screenUI.macro.gameObject.SetActive(false);
        bgCtrl.SetRaidBG();
        skillUI.SetInitSkillSlot();
        effMgr.speech.OnSpeech();

        OffHitCount();
    }

    /// <summary>
    /// Starts a raid attempt: a fresh board, the raid boss spawned, and the party placed in the
    /// PLAY layout and set walking.
    /// </summary>
    public void SetStartRaidGame() {
        attackCheck = true;
        playerCtrl = true;
        blockMgr.InitBlocks();
        board.ResetAllBlock();
        InitPlayer(true);
        InitMonster();
        SetGameSpeed(gameSpeed);
        SoundMgr.Instance.PlayBGM("BossBGM");

        stageCnt = 1;
        stageMaxCnt = 1;

        gameState = GAMESTATE.PLAY;
        playerState = PLAYERSTATE.RUN;
        PlayerSetAnims(2);
        PlayerSetPos(gameState, true);

        SetPetAnims(2);
        SetPetPos(gameState, true);
        CreateMonsters();        
        PlayerSetPos(gameState);
    }
    #endregion

    #region Stage
    /// <summary>
    /// Returns to normal mode using the saved hero HP. StartGame rebuilds the stage, and the pets
    /// and background are moved back to the stage layout.
    /// </summary>
    public void SetStartStageGame() {
        gameMode = GAMEMODE.NORMAL;
        MainUI.Instance.SetStageMenu();
        SetStagePlayerHp();
        screenUI.macro.gameObject.SetActive(true);
        monsterAllDie = false;
        StartGame();        
        PlayerSetAnims(2);
        SetPetAnims(2);
        SetPetPos(GAMESTATE.PLAY);
        bgCtrl.SetBackGround(bgCtrl.nowChapNum);
        skillUI.SetInitSkillSlot();
        MainUI.Instance.RedrawStageLabel(string.Format("{0}", Instance.GetStageData(DataMgr.Instance.GetStage()).GetName(), stageCnt, stageMaxCnt));
        nextStageFade = false;
    }
    #endregion
    #region 페이드 연출 관련
    /// <summary>
    /// The raid overlay fades in, the game switches to raid mode under it, and the overlay fades
    /// out. The fade carries the "NextRaid" id so NextRaid can kill it.
    /// </summary>
    public void SetStartRaid() {
        raidFade.color = Color.clear;
        DOTween.ToAlpha(()=> screenUI.mobFade.color, x=> screenUI.mobFade.color = x, 0f, prNextMoveSpeed / gameSpeed).SetId("NextRaid");
        DOTween.ToAlpha(()=> raidFade.color, x=> raidFade.color = x, 1f, prNextMoveSpeed / gameSpeed).OnComplete(()=> {
            MainUI.Instance.SetRaidMenu();
            SavePlayerInfo();
            InitRaidGame();           
            DOTween.ToAlpha(()=> raidFade.color, x=> raidFade.color = x, 0f, prNextMoveSpeed / gameSpeed);
        });
    }

    /// <summary>
    /// Same overlay fade around the switch back to stage mode.
    /// </summary>
    public void SetStartStage() {
        raidFade.color = Color.clear;
        DOTween.ToAlpha(()=> raidFade.color, x=> raidFade.color = x, 1f, prNextMoveSpeed / gameSpeed).OnComplete(()=> {
            SetStartStageGame();
            DOTween.ToAlpha(()=> raidFade.color, x=> raidFade.color = x, 0f, prNextMoveSpeed / gameSpeed);
        });
    }
    #endregion

    /// <summary>
    /// Shows the network popup and posts the wave index and the boss HP to the server.
    /// SetRaidBossEnd receives the answer.
    /// </summary>
    public void SetStartRaidBossEnd() {
        PopupMgr.Instance.ShowNetworkPopup();

        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://api.game.example:5000/game/dungeon_end");
        FenvotroHttp.Instance.SetData("monnum", DataMgr.Instance.GetRaidWave());
        FenvotroHttp.Instance.SetData("monhp", DataMgr.Instance.GetRaidBossHp());
        FenvotroHttp.Instance.Send(SetRaidBossEnd, true);
    }
    
    /// <summary>
    /// A valid reply with "enable" true goes on to the next raid wave. A valid reply with false
    /// shows a notice and returns to stage mode.
    /// </summary>
    public void SetRaidBossEnd(string data) {
        PopupMgr.Instance.HideNetworkPopup();

        if (FenvotroJson.Instance.IsJsonData(data)) {
            bool chk = FenvotroJson.Instance.getBool("enable");
            if (chk) {
                NextRaid();
            } else {
                PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "お知らせ", "魔界探検を進めることができません。", null, null);
                SetStartStage();
            }
        } else {
            // no answer (the error popup told the player): back to the stage
            SetStartStage();
        }
    }

    /// <summary>
    /// Moves the shared StageData to nowStage and returns it. A later call with a different stage
    /// moves the same object, so read the values before looking up another stage.
    /// </summary>
    public StageData GetStageData(int nowStage) {
        stageData.SetNowStage(nowStage);
        return stageData;
    }

    public MonsterData GetMobData(int mobID) {
        mobData.SetMonsterID(mobID);
        return mobData;
    }

    #region 보물찾기(임시)
    private int mobDieCnt;
    private bool mobOneKill;
    /// <summary>
    /// Every fifth kill, once the count goes past 4, advances four achievements by one step each
    /// and restarts the persisted count.
    /// </summary>
    public void SetMonsterDieCount() {        
        mobDieCnt += 1;
        SecurityPlayerPrefs.SetInt("MonsterDieCount", mobDieCnt);
        if (mobDieCnt > 4) {
            FenvotroGameCenter.Instance.IncrementAchievement("ACHIEVEMENT_ID_1", 1, 1000);
            FenvotroGameCenter.Instance.IncrementAchievement("ACHIEVEMENT_ID_2", 1, 2000);
            FenvotroGameCenter.Instance.IncrementAchievement("ACHIEVEMENT_ID_3", 1, 4000);
            FenvotroGameCenter.Instance.IncrementAchievement("ACHIEVEMENT_ID_4", 1, 10000);
            mobDieCnt = 0;
            SecurityPlayerPrefs.SetInt("MonsterDieCount", mobDieCnt);
        }
    }

    public int GetMonsterDieCount() {
        return mobDieCnt;
    }

    public void SetMonsterOneKill(bool onekill) {
        mobOneKill = onekill;
    }

    /// <summary>
    /// Runs only while the flag is armed. Stages 31 and 101 unlock an achievement and disarm the
    /// flag. The one-kill quest records the stage when it equals the current quest maximum + 1: a
    /// maximum of 50 matches stage 51.
    /// </summary>
    public void MonsterOneKillCheck() {
        if (mobOneKill) {
            if (DataMgr.Instance.GetStage().Equals(31)) {
				FenvotroGameCenter.Instance.UnlockAchievement ("ACHIEVEMENT_ID_5",1,1);
					
				mobOneKill = false;
            } else if (DataMgr.Instance.GetStage().Equals(101)) {
				FenvotroGameCenter.Instance.UnlockAchievement ("ACHIEVEMENT_ID_6",1,1);
                mobOneKill = false;
			}
            
            double maxValue = DataMgr.Instance.GetQuest(E_QUEST_TYPE.MONSTER_ONEKILL, DataMgr.Instance.GetQuestLevel(E_QUEST_TYPE.MONSTER_ONEKILL)).GetQuestMaxValue();
            if (DataMgr.Instance.GetStage().Equals((int)(maxValue + 1d))) {
                DataMgr.Instance.SetQuestValue(E_QUEST_TYPE.MONSTER_ONEKILL, DataMgr.Instance.GetStage());                
            }
        }
    }

    /// <summary>
    /// Pays the stage's statue stones once for each of the ten stage slots, while that slot's pet-3
    /// flag is still 0.
    /// </summary>
    private void SetStageClearStone(int nowStage) {
        if (DataMgr.Instance.GetPet3_StageData(StageIdxConvert(nowStage)) == 0) {   
            DataMgr.Instance.SetStatueStone(DataMgr.Instance.GetStatueStoneData(DataMgr.Instance.GetStage()));
            MainUI.Instance.SetDropItemAlarm(E_DROPITEM.STONE, "石像のかけら + " + DataMgr.Instance.GetStatueStoneData(DataMgr.Instance.GetStage()));
        }        
    }

    /// <summary>
    /// Rolls a 0–100 chance against the stage's evolution percent, marks the slot as done, and
    /// clears all ten flags once slot 9 (a stage ending in 0) is marked, which starts a new round
    /// of ten.
    /// </summary>
    private void SetStageClearEvolStone(int nowStage) {
        if (DataMgr.Instance.GetPet3_StageData(StageIdxConvert(nowStage)) == 0) {
            float ran = Random.Range(0f, 100f);            
            if(ran <= DataMgr.Instance.GetEvolGetPercent(nowStage)) {
                DataMgr.Instance.SetPlayerEvolStoneBuy(true);
            }
            DataMgr.Instance.SetPet3_StageData(StageIdxConvert(nowStage), 1);

            if (StageIdxConvert(nowStage).Equals(9)) {
                DataMgr.Instance.InitPet3StageData(true);
            }
        }
    }

    private void SetStageClearSoulBox() {
        // An integer draw from 1 to 100 (101 is excluded), so the soul box drops one time in ten.
        float ran = Random.Range(1, 101);
        if(ran <= 10) {
            DataMgr.Instance.SetDropSoulBox();
        }
    }

    /// <summary>
    /// Maps a stage to its slot 0–9 by last digit: 23 → 2, and 30 → −1, which becomes 9.
    /// </summary>
    private int StageIdxConvert(int stage) {
        int idx = stage % 10 - 1;
        if (idx < 0) {
            idx = 9;
        }
        return idx;
    }

    /// <summary>
    /// The cloud save string is built even when the method returns early. The post is sent only
    /// when the player is signed in and has a non-empty id, and it carries that id, the email, save
    /// version "1" and the data.
    /// </summary>
    public void SendSaveData() {
        string saveData = PrefsMgr.Instance.SaveCloudData();

        if (FenvotroGameCenter.Instance.IsSignedIn() == false) {
            return;
        }

        if (FenvotroGameCenter.Instance.GetGameCenterId().Length == 0) {
            return;
        }

        FenvotroHttp.Instance.SetHeader(FenvotroHttp.E_TYPE.POST, "https://api.game.example:5000/game/save");
        FenvotroHttp.Instance.SetData("_userid", FenvotroGameCenter.Instance.GetGameCenterId());
        FenvotroHttp.Instance.SetData("_email", FenvotroNative.Instance.GetEmailAdress());
        FenvotroHttp.Instance.SetData("_savever", "1");
        FenvotroHttp.Instance.SetData("_savedata", saveData);
        FenvotroHttp.Instance.Send();
    }

    /// <summary>
    /// The flag is persisted as well as cached, but GetMaxChapterClear reads the stored value, not
    /// the field.
    /// </summary>
    public void SetMaxChapterClear(int num) {
        SecurityPlayerPrefs.SetInt("MaxChapterClear", num);
        maxChapterClear = num;
    }

    public int GetMaxChapterClear() {
        return SecurityPlayerPrefs.GetInt("MaxChapterClear", 0);
    }
    #endregion
}
