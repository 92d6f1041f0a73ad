/*
 * Drives one party member in a match-3 battle: matched blocks become queued attack entries, the
 * character walks to a target with DOTween tweens, deals damage, heals or fires a skill, then
 * walks back to its attack point. Entries wait in saveAttackList until their block effect arrives
 * (AddAttackCnt), then move to myAttackSet, which StartAttackChk/StartAttackTarget (or
 * StartHealChk/StartHealTarget on the healing path) consume. Debuff counters come from inherited
 * accessors, while buff counters are held here as encoded strings, and PlayerStateCheck ticks all
 * of them down once per turn. The class shares errorCount, playerCtrl, attackStart, bgFade and the
 * player and monster arrays with GameMgr, and drives the Animator through the
 * IsIdle/IsWalk/IsAttack/IsSkill/IsHit/IsDie bools.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class TestPlayer : CharactersMgr
{
	/// <summary>
	/// Class of this character. CreatePlayer sets it from myId through SetPlayerEID, and the class
	/// checks throughout the file branch on it.
	/// </summary>
	public GameMgr.PLAYER myEID;

    public PlayUI playUi;
    /// <summary>
    /// Set when an attackType 5 entry starts a swing, so the end of each swing knows to reset
    /// gameMgr.bgFade.alpha. Nothing in this file clears it, so once set, every later swing end
    /// writes alpha 0.
    /// </summary>
    bool bgFadeChk;
    /// <summary>
    /// Base sprite scale. The walk-back tweens negate the x component to face left, and the forward
    /// tweens and arrival restore it.
    /// </summary>
    float mySpriteScale = 100;
    /// <summary>
    /// Running counter used as the atkID of each new AttackInfo. Block effects report that id back
    /// to AddAttackCnt or buffAttackCnt to find the matching pending entries.
    /// </summary>
    int atkCnt;

    public GameObject playerObj;
    public GameObject effParent;
    public GameObject effParticleParent;

	public bool lvMaxChk;
	/// <summary>
	/// True from StartAttackAnim until the swing resolves. StartAttackChk will not start a new move
	/// while it is set, which is why StartAttackTarget clears it before chaining to the next entry.
	/// </summary>
	public bool attackChk;
	/// <summary>
	/// True while the character has left its attack point or is mid-action. The tween callbacks and
	/// the end-of-swing code reset it when the character is back in place.
	/// </summary>
	public bool movePosChk;
	/// <summary>
	/// Separate HP copy used for hit display and death checks in MonsterHitMeEff. MonsterHitMe
	/// lowers the real HP, and the two are reconciled only through SaveTempHp or the death paths.
	/// </summary>
	public double myTempHp;

	public UILabel expLabel;
	public UISprite expBar;

	public Animator myAnim;
	public SpriteRenderer mySpriteRen;

	public ArcherEff archerEff;
	public GameObject effSpwanPoint;

	GameMgr gameMgr;
	EffectMgr effMgr;

	Vector3 savePos;

	public GameObject reviveEff;

	public UISprite levelUpSprite;
	public UISprite levelUpLbSprite;
	public LevelUpEff levelUpInfo;

	Vector3 targetPos;
	/// <summary>
	/// Spot 70 units right of this player's attack point. A confused ally walks here (plus an
	/// offset for the archer) to strike this player in StartPlayerAttack.
	/// </summary>
	Vector3 playerAtkHere;

	public Tweener myTweener;
	public Tweener moveTweener;
    public Tweener hitTweener;

    /// <summary>
    /// Current monster target. StartAttackMove keeps it across swings while it lives, and it is set
    /// to null when the queue empties or the attack is abandoned.
    /// </summary>
    public TestMonster myTarget;
    /// <summary>
    /// Monster that provoked this player, stored by SetPlayerSkillState(0, ...). Clearing the
    /// provoke with the default null argument also drops it.
    /// </summary>
    TestMonster myProvoTarget;
	public GameObject healTarget;
    /// <summary>
    /// Ally chosen at random under chaos. EndPlayerAttack applies its delayed hit effect to this
    /// player.
    /// </summary>
    public TestPlayer prAttackTarget;

	/// <summary>
	/// Destination of the most recent forward move, either a monster's approach spot or the screen
	/// centre.
	/// </summary>
	public Vector3 movePos;

	public GameObject levelUpEffObj;

	/// <summary>
	/// Entries ready to resolve. Attack swings take them from the front, one per swing; the healing
	/// path removes every entry of the resolved type at once.
	/// </summary>
	public List< AttackInfo > myAttackSet;
	/// <summary>
	/// Entries created by a match but not yet released by their flying block effect, looked up
	/// later by atkID.
	/// </summary>
	public List< AttackInfo > saveAttackList;

	float criRan;
	/// <summary>
	/// Damage rolled when a chaos attack starts. EndPlayerAttack reuses it so the displayed hit
	/// matches the HP already taken in MonsterHitMe.
	/// </summary>
	double playerAtkDmg;

	/// <summary>
	/// Set from the front entry's type: skillChk marks any skill, skillChk1 is type 1, skillChk2 is
	/// type 2 and skillChk3 is type 5. All four are cleared together once the swing resolves.
	/// </summary>
	public bool skillChk;
	public bool skillChk1;
	public bool skillChk2;
	public bool skillChk3;

    public SpriteRenderer hitSprite;
    public PlayerIconSkillEff prIconEff;
    public GameObject failEff;

    /// <summary>
    /// Per-class value set in CreatePlayer (warrior 50, archer and magician 20, priest 10).
    /// GetTargetPer returns it, reduced for a priest by a treasure.
    /// </summary>
    private float targetPercent;
    private int turn = 5;

    /// <summary>
    /// Set by ReviveChkBongsik when a revive roll or revive charge succeeds on death. Nothing in
    /// this file clears it.
    /// </summary>
    public bool reviveTsChk;
    /// <summary>
    /// Remaining revive charges that ReviveChkBongsik spends for archer and magician in raid mode,
    /// one per death.
    /// </summary>
    private int _reviveCnt;

    /// <summary>
    /// Buff turn counters kept as encoded strings. Read and write them only through the _Get/_Set
    /// accessors at the end of the class.
    /// </summary>
    private string _criticalTurn;
    private string _atkBuffTurn;
    private string _shieldTurn;

    private string _sPetBuff_1 = null;
    private string _sPetBuff_2 = null;
    private string _sPetBuff_3 = null;
    private string _sPetBuff_4 = null;

    /// <summary>
    /// Set by SetAllPlayerMaxHpCheck. When true, the healer's normal action damages a monster
    /// instead of healing an ally.
    /// </summary>
    private bool priestAttack;

    public GameObject btnAds;

    void Awake()
    {
        // The lists are created in Awake rather than Start so that other components can queue
        // attacks or clear them during their own Start.
        myAttackSet = new List<AttackInfo>();
        saveAttackList = new List<AttackInfo>();
    }

    // Use this for initialization
    void Start()
    {
		// The managers are found by tag here, so every method that uses gameMgr or effMgr must run
		// after this Start.
		gameMgr = GameObject.FindGameObjectWithTag("GAMEMGR").GetComponent<GameMgr>();
        effMgr = GameObject.FindGameObjectWithTag("EFFECTMGR").GetComponent<EffectMgr>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Order matters here. HP is zeroed and the character marked dead, then tweens, coroutines and
    /// queues are cleared, status states reset, the revive chance rolled, the HP and icon UI
    /// hidden, the die icon for the current mode shown, and the skill UI told this slot is down.
    /// </summary>
    public void PlayerDie()
    {
        // Both the real HP and the display copy go to zero, so later hit or poison callbacks see
        // the character as dead.
        _SetMyHp(0, true);
        myTempHp = 0;
        this.myState = false;
        hpBar.fillAmount = 0f;
        mySpriteRen.color = Color.gray;

		InitPlayerState ();
		if (!movePosChk) {
			SetAllStateOff ();
		}

		// The revive check only raises reviveTsChk; it does not bring the character back.
		ReviveChkBongsik ();

        SetActiveUI(false);

        // Normal mode and raid mode use different die icons on the play UI.
        if(gameMgr.gameMode == GAMEMODE.NORMAL)
        {
            playUi.dieIcon.SetOnActivePlay();
        }else{
            playUi.dieIconRaid.SetOnActivePlay();
        }

		GameMgr.Instance.skillUI.SetDieSkillState (myId);

        saveAttackList.Clear();
        myAttackSet.Clear();
    }

    /// <summary>
    /// The passive value is a fraction. With 0.15, the threshold is 15, and Random.Range(0, 100)
    /// with int arguments returns 0..99, so rolls 0..14 dodge, a 15% chance. A value of 0 skips the
    /// roll entirely.
    /// </summary>
    public bool SideStepCheck()
    {
        //archer패시브 회피 확률 체크
        if (DataMgr.Instance.GetParticleValue(2, myEID, 4) > 0) 
        {
            float rSideStep = UnityEngine.Random.Range(0, 100);
            Debug.Log("回避の確率  = " + DataMgr.Instance.GetParticleValue(2, myEID, 4) * 100 + "  ランダムの確率  = " + rSideStep);
            if (rSideStep < (DataMgr.Instance.GetParticleValue(2, myEID, 4) * 100))
            {
                return true;
            }
        }

        return false;
    }

    public void SideStepStart()
    {
        // Steps 50 units left of the attack point and back: two yoyo loops of 0.08 / gameSpeed
        // seconds each, so at gameSpeed 2 the whole dodge takes 0.08 s.
        moveTweener = this.transform.DOLocalMoveX(gameMgr.playerAttackPoint[myId].localPosition.x - 50, 0.08f / gameMgr.gameSpeed).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(delegate()
        {
        });
    }

	/// <summary>
	/// Healing goes through the base-class HP helper. The floating label shows the requested
	/// amount, which may be more than the helper actually applied.
	/// </summary>
	public void HealMe(double heal){
		_SetMyHpAddMin (heal,true);

		//effect
		GameMgr.Instance.HealLabel (GameMgr.Instance.player [myId], heal);
	}

    /// <summary>
    /// End-of-wave regeneration for living, injured characters. With 900/1000 HP, heal = 1000 × 0.3
    /// = 300, and both the helper call and the label use 300.
    /// </summary>
    public void WaveHealMe()
    {
        if (myState)
        {
            double curHp = _GetMyHp();
            double maxHp = _GetMyMaxHp();
            if (curHp < maxHp)
            {
                double heal = maxHp * 0.3;
                _SetMyHpAddMin(heal, true);
                GameMgr.Instance.HealLabel(GameMgr.Instance.player[myId], heal);
            }
        }
    }

	/// <summary>
	/// Stops every coroutine on this component, kills all three tweens and empties both queues. It
	/// is called on death before states are cleared.
	/// </summary>
	public void InitPlayerState(){
		StopAllCoroutines ();

		myTweener.Kill ();
		moveTweener.Kill ();
        hitTweener.Kill();
		saveAttackList.Clear ();
		myAttackSet.Clear ();
		attackChk = false;
		movePosChk = false;
		myAttackSet.Clear ();

		return;
	}

	/// <summary>
	/// Full reset before revival. Running tweens and queued attacks are dropped first so that no
	/// pending callback can overwrite the revived state afterwards.
	/// </summary>
	public void SetRevive(double heal) {
        StopAllCoroutines();
        myTweener.Kill();
        moveTweener.Kill();
        hitTweener.Kill();
        saveAttackList.Clear();
        myAttackSet.Clear();

        // Forces the Animator out of any hit, die or walk state into idle.
        myAnim.SetBool("IsHit", false);
        myAnim.SetBool("IsDie", false);
        myAnim.SetBool("IsWalk", false);
        myAnim.SetBool("IsIdle", true);

        reviveEff.SetActive(true);

        // Passing true clears debuffs without playing the skill-off effect that
        // SetAllDebuffStateOff otherwise shows.
        SetAllDebuffStateOff(true);
        SetAllStateOff();

		// A hit shake may have been killed mid-tween, leaving the sprite offset, so its local
		// position is zeroed.
		mySpriteRen.transform.localPosition = Vector2.zero;
		// HP is restored before myState becomes true. SaveMyInfo then stores the new HP (normal
		// mode only).
		HealMe (heal);

        myState = true;

		mySpriteRen.color = Color.white;
		attackChk = false;
		movePosChk = false;
		myAttackSet.Clear ();
        SetActiveUI(true);

        playUi.dieIcon.SetOffActivePlay();
        playUi.dieIconRaid.SetOffActivePlay();

        SaveMyInfo();
		GameMgr.Instance.skillUI.SetOffSkillStateIcon (myId, true);
	}

	public void SetAnimSpeed(float speed){
		myAnim.speed = speed;
	}

	/// <summary>
	/// In the tutorial this returns the stored damage unchanged. Otherwise the stats are refreshed,
	/// a ±5% roll is applied, then percentage buffs are added. Example: base 1000, roll 1.02 gives
	/// 1020; an attack buff of 30 gives 1326; pet buff 1 doubles that to 2652.
	/// </summary>
	public double GetMyDmg(){
		double rDmg = _GetMyDmg ();
        if (!gameMgr.tutorialChk)
        {
            // RefreshInfo reloads attack from player data, so stat changes made elsewhere take
            // effect on the next swing.
            RefreshInfo();
            rDmg = _GetMyDmg();
            float rFloat = UnityEngine.Random.Range(0.95f, 1.05f);
            rDmg *= rFloat;

            // The attack buff adds the skill-1 value as a percent of the rolled damage.
            if (_GetAtkBuffTurn() > 0)
            {
                double buffValue = DataMgr.Instance.GetPlayerData(myId).GetSkill1().getValue();
                rDmg = rDmg + (rDmg * (buffValue / 100));
            }
            // The archer's treasure 9 bonus applies only while the critical buff is active, as a
            // percent on top.
            if (_GetCriticalBuffTurn() > 0 && myEID.Equals(GameMgr.PLAYER.ARCHER) && DataMgr.Instance.GetTreasure(myEID, E_TREASURE.IDX_9).GetValue() > 0)
            {
                double tmpValue = DataMgr.Instance.GetTreasure(myEID, E_TREASURE.IDX_9).GetValue();
                rDmg = rDmg + (rDmg * (tmpValue / 100));
            }
            //레이드 공격력 증가
            if (GameMgr.Instance.gameMode == GAMEMODE.RAID)
            {
                if (myEID.Equals(GameMgr.PLAYER.ARCHER))
                {
                    // Raid bonus = gathered gold blocks / 100 plus the passive fraction. Example:
                    // 25 blocks and 0.1 give 0.35, i.e. +35%. The gold counter is then reset, so
                    // only the first archer or magician call after gold is gathered gets the gold
                    // part.
                    float goldValue = (GameMgr.Instance.GetBlockGoldCnt() / 100.0f) + DataMgr.Instance.GetParticleValue(2, myEID, 2);
                    rDmg = rDmg + (rDmg * goldValue);

                    GameMgr.Instance.SetBlockGoldCnt(0);
                }
                else if (myEID.Equals(GameMgr.PLAYER.MAGICIAN))
                {
                    float goldValue = (GameMgr.Instance.GetBlockGoldCnt() / 100.0f) + DataMgr.Instance.GetParticleValue(2, myEID, 2);
                    rDmg = rDmg + (rDmg * goldValue);
                    GameMgr.Instance.SetBlockGoldCnt(0);

                }
            }

            if (_GetPetBuff_1Turn() > 0)
            {
                // Pet buff 1 doubles the damage after every other bonus has been applied.
                rDmg *= 2;
            }
        }
		return rDmg;
	}

	/// <summary>
	/// Syncs the display HP copy to the real HP, for example before a round of delayed hits.
	/// </summary>
	public void SaveTempHp(){
		myTempHp = _GetMyHp ();
	}

	/// <summary>
	/// Reduces real HP with no effects and no death check; MonsterHitMeEff shows the hit later.
	/// With a shield active, the percent cut is the skill-1 value plus the class passive × 100.
	/// Example: dmg 200, skill value 20, passive 0.1 gives 30%, so 140.
	/// </summary>
	public void MonsterHitMe (double dmg){

        if (_GetShieldBuffTurn() > 0)
        {
            double buffValue = DataMgr.Instance.GetPlayerData(myId).GetSkill1().getValue();
            if (myEID.Equals(GameMgr.PLAYER.WARRIOR))
            {
                buffValue += DataMgr.Instance.GetParticleValue(2, myEID, 3) * 100;
            }
            else if (myEID.Equals(GameMgr.PLAYER.PRIEST))
            {
                buffValue += DataMgr.Instance.GetParticleValue(2, myEID, 2) * 100;
            }
            dmg -= dmg * (buffValue / 100);
        }
        else
        {
            // Without a shield only the passive applies. For a warrior with passive 0.1, 200
            // becomes 200 − 200 × 0.1 = 180. The other classes take the full damage.
            if (myEID.Equals(GameMgr.PLAYER.WARRIOR))
            {
                dmg -= dmg * ((DataMgr.Instance.GetParticleValue(2, myEID, 3) * 100) / 100);
            }
            else if(myEID.Equals(GameMgr.PLAYER.PRIEST))
            {
                dmg -= dmg * ((DataMgr.Instance.GetParticleValue(2, myEID, 2) * 100) / 100);
            }
        }

		// Damage is passed as a negative amount to the base HP helper with false, unlike heals,
		// which pass true.
		_SetMyHpAddMin (-dmg, false);
	}

    /// <summary>
    /// Same damage reduction as MonsterHitMe, but applied only to myTempHp. In this file it is
    /// paired with MonsterHitMe: the chaos attack takes real HP when the attacker starts walking
    /// and calls this when the blow lands.
    /// </summary>
    public void MonsterHitMeEff(double dmg, DmgLabel.E_DMG_TYPE type)
    {
        if (_GetShieldBuffTurn() > 0)
        {
            double buffValue = DataMgr.Instance.GetPlayerData(myId).GetSkill1().getValue();
            if (myEID.Equals(GameMgr.PLAYER.WARRIOR))
            {
                buffValue += DataMgr.Instance.GetParticleValue(2, myEID, 3) * 100;
            }
            else if (myEID.Equals(GameMgr.PLAYER.PRIEST))
            {
                buffValue += DataMgr.Instance.GetParticleValue(2, myEID, 2) * 100;
            }
            dmg -= dmg * (buffValue / 100);
        }
        else
        {
            if (myEID.Equals(GameMgr.PLAYER.WARRIOR))
            {
                dmg -= dmg * ((DataMgr.Instance.GetParticleValue(2, myEID, 3) * 100) / 100);
            }
            else if (myEID.Equals(GameMgr.PLAYER.PRIEST))
            {
                dmg -= dmg * ((DataMgr.Instance.GetParticleValue(2, myEID, 2) * 100) / 100);
            }
        }

        myTempHp = myTempHp - dmg;
        
        //effect
        SoundMgr.Instance.PlayEFT_OneShot("PlayerHit", 0.6f,false);
        EffectMgr.Instance.HitEffect(this.transform.position);
        gameMgr.DmgLabel(this, dmg, type);
        myAnim.SetBool("IsIdle", false);
        myAnim.SetBool("IsHit", true);
        // Kills any earlier shake on the sprite so the new one starts from a zeroed position.
        mySpriteRen.transform.DOKill();
        mySpriteRen.transform.localPosition = Vector2.zero;
        // Each step of a battle sequence in this file resets this shared GameMgr counter.
        gameMgr.errorCount = 0;

        // Death is judged on the display copy. Otherwise the bar shows myTempHp over max, e.g. 450
        // / 1000 gives a fill of 0.45.
        if (myTempHp <= 0) {
            PlayerDie ();
        } else {
            hpBar.fillAmount = (float)(myTempHp / _GetMyMaxHp());
        }

        // Six yoyo loops of 0.07 / gameSpeed give 0.42 s of shaking at speed 1. The flash fades in
        // and out over 0.21 s each, which matches that length.
        hitTweener = mySpriteRen.transform.DOLocalMoveX(-20.0f, 0.07f / gameMgr.gameSpeed).SetLoops(6, LoopType.Yoyo).SetEase(Ease.Linear).OnStart(() =>
            {

                hitSprite.color = new Color(1, 1, 1, 0);
                hitSprite.gameObject.SetActive(true);
                DOTween.ToAlpha(() => hitSprite.color, x => hitSprite.color = x, 1, 0.21f / gameMgr.gameSpeed).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() =>
                {
                    hitSprite.gameObject.SetActive(false);
                });

        }).OnComplete(() => 
            {
                // The final animation is chosen only while the game is still in PLAY, so a hit
                // landing after the battle ends does not change the pose.
                if (gameMgr.gameState == GameMgr.GAMESTATE.PLAY)
                {
                    if (myTempHp <= 0)
                    {
                        myAnim.SetBool("IsHit", false);
                        myAnim.SetBool("IsDie", true);
                        mySpriteRen.color = Color.gray;
                    }else{
                        myAnim.SetBool("IsHit", false);
                        myAnim.SetBool("IsIdle", true);
                    }
                }
            });
    }

    /// <summary>
    /// Runs only while poisoned, and the argument is overwritten. Damage is 5% of current HP with a
    /// floor of 1: 400 HP takes 20, while 10 HP would take 0.5 and is raised to 1.
    /// </summary>
    public void PoisonHitMe(double dmg = 0)
    {
        if (_GetPoisonChk() > 0)
        {
            //피해량 계산
            dmg = (_GetMyHp() * 0.05);
            if (dmg < 1)
            {
                dmg = 1;
            }

            // Poison lowers the real HP, and the death check that follows reads the real HP too.
            _SetMyHpAddMin(-dmg, true);
            gameMgr.DmgLabel(this, dmg, DmgLabel.E_DMG_TYPE.NORMAL);

            myAnim.SetBool("IsIdle", false);
            myAnim.SetBool("IsHit", true);
            mySpriteRen.transform.DOKill();
            mySpriteRen.transform.localPosition = Vector2.zero;

            // PlayerDie runs immediately, but the shake and flash below still play afterwards.
            if (_GetMyHp() <= 0)
            {
                PlayerDie();
            }

            // The flash here lasts 0.1 / gameSpeed per direction, shorter than the 0.42 s shake.
            hitTweener = mySpriteRen.transform.DOLocalMoveX(-20.0f, 0.07f / gameMgr.gameSpeed).SetLoops(6, LoopType.Yoyo).SetEase(Ease.Linear).OnStart(() =>
            {
                hitSprite.color = new Color(1, 1, 1, 0);
                hitSprite.gameObject.SetActive(true);
                DOTween.ToAlpha(() => hitSprite.color, x => hitSprite.color = x, 1, 0.1f / gameMgr.gameSpeed).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() =>
                {
                    hitSprite.gameObject.SetActive(false);
                });

            }).OnComplete(() =>
            {
                if (gameMgr.gameState == GameMgr.GAMESTATE.PLAY)
                {
                    if (myTempHp <= 0)
                    {
                        myAnim.SetBool("IsHit", false);
                        myAnim.SetBool("IsDie", true);
                        mySpriteRen.color = Color.gray;
                    }
                    else
                    {
                        myAnim.SetBool("IsHit", false);
                        myAnim.SetBool("IsIdle", true);
                    }
                }
            });
        }
    }

	/// <summary>
	/// Initial setup of a party slot. myId must be set before the class is derived, and
	/// SetPlayerInfo must load base stats before the saved HP is applied.
	/// </summary>
	public void CreatePlayer(int playerNum, string name){
		myId = playerNum;
		myEID = SetPlayerEID (myId);

        if (myEID.Equals(GameMgr.PLAYER.WARRIOR))
        {
            SetTargetPer(50);
        }else if(myEID.Equals(GameMgr.PLAYER.ARCHER)){
            SetTargetPer(20);
        }else if(myEID.Equals(GameMgr.PLAYER.MAGICIAN)){
            SetTargetPer(20);
        }else if (myEID.Equals(GameMgr.PLAYER.PRIEST)){
            SetTargetPer(10);
        }

        mySpriteRen.transform.localScale = Vector2.one * mySpriteScale;

        this.gameObject.name = playerNum.ToString();

		SetPlayerInfo ();
		// A saved HP above zero is restored. Zero or less puts the character in the dead state
		// without running PlayerDie.
		if (DataMgr.Instance.GetPlayer (myEID).GetCurrentHp () > 0) {
			_SetMyHp (DataMgr.Instance.GetPlayer (myEID).GetCurrentHp (), true);
        } else {
			_SetMyHp (0, true);
			myTempHp = 0;
			this.myState = false;
			mySpriteRen.color = Color.gray;
		}

        SetPlayerCostume(DataMgr.Instance.GetPlayerCostumeEquip(myId));
		
		myAnim.SetBool ("IsWalk", true);
		// Point this player is approached at when confused allies attack it.
		playerAtkHere = GameMgr.Instance.playerAttackPoint [myId].localPosition + (Vector3.right * 70);

        // Every slot except id 3 has its HP bar, icons and skill counter shifted down by 10.
        if (!myId.Equals(3)) {
            playUi.hpParent.transform.localPosition += (Vector3.up * -10);
            playUi.iconParent.transform.localPosition += (Vector3.up * -10);
            playUi.skillCntParent.transform.localPosition += (Vector3.up * -10);
        }

        // Each slot gets its own depth band 10 apart, with the label one above its sprite: id 2
        // gives 6040 and 6041.
        playUi.skillSpeech.mySprite.depth = 6020 + (myId * 10);
        playUi.skillSpeech.label.depth = 6021 + (myId * 10);

        SetSpriteRen();
    }

    /// <summary>
    /// The costume swaps the whole animator controller and the hit-flash sprite, then forces idle
    /// so the new controller starts in a known state.
    /// </summary>
    public void SetPlayerCostume(int nCostumeIdx)
    {
        myAnim.runtimeAnimatorController = AnimsMgr.Instance.GetPlayerAnimatorCtrl(myId, nCostumeIdx);
        hitSprite.sprite = AnimsMgr.Instance.GetPlayerHitSprite(myId, nCostumeIdx);

        myAnim.SetBool("IsIdle", true);
    }

    /// <summary>
    /// Resets the sprite scale and base stats for raid use without touching saved HP.
    /// </summary>
    public void SetRaidPlayer()
    {
        mySpriteRen.transform.localScale = Vector2.one * mySpriteScale;
        SetPlayerInfo();
    }

	/// <summary>
	/// Fixed id-to-class mapping: 0 warrior, 1 archer, 2 magician, 3 priest. Any other id falls
	/// back to warrior.
	/// </summary>
	public GameMgr.PLAYER SetPlayerEID(int id){
		if (id.Equals (0)) {
			return GameMgr.PLAYER.WARRIOR;
		} else if (id.Equals (1)) {
			return GameMgr.PLAYER.ARCHER;
		} else if (id.Equals (2)) {
			return GameMgr.PLAYER.MAGICIAN;
		} else if (id.Equals (3)) {
			return GameMgr.PLAYER.PRIEST;
		} else {
			return GameMgr.PLAYER.WARRIOR;
		}
	}

	public void SetPlayerInfo(){
        // Player data is looked up by casting myId to the class enum, so the enum values must line
        // up with SetPlayerEID's mapping. RefreshInfo mixes this cast with myEID for the same
        // reason.
        _SetInitInfo(DataMgr.Instance.GetPlayerData((GameMgr.PLAYER)myId).GetAtk(false), DataMgr.Instance.GetPlayerData((GameMgr.PLAYER)myId).GetHp(false));
        // Base stats are set, then every buff turn counter is reset to zero.
        _SetInitBuff();
	}

	/// <summary>
	/// Reloads attack and max HP from the normal or raid stat source and leaves current HP as it
	/// is. Other game modes change nothing.
	/// </summary>
	public void RefreshInfo(){
        if (GameMgr.Instance.gameMode == GAMEMODE.NORMAL)
        {
            _SetMyDmg(DataMgr.Instance.GetPlayerData((GameMgr.PLAYER)myId).GetAtk(false));
            _SetMyMaxHp(DataMgr.Instance.GetPlayerData(myEID).GetHp(false));
        }else if(GameMgr.Instance.gameMode == GAMEMODE.RAID)
        {
            _SetMyDmg(DataMgr.Instance.GetPlayerData((GameMgr.PLAYER)myId).GetRaidAtk());
            _SetMyMaxHp(DataMgr.Instance.GetPlayerData(myEID).GetRaidHp());
        }
	}

	/// <summary>
	/// Same as RefreshInfo, but with reset true current HP is also set to the new maximum.
	/// </summary>
	public void AllRefreshInfo(bool reset){
        if (GameMgr.Instance.gameMode == GAMEMODE.NORMAL)
        {
            _SetMyDmg(DataMgr.Instance.GetPlayerData((GameMgr.PLAYER)myId).GetAtk(false));
            _SetMyMaxHp(DataMgr.Instance.GetPlayerData(myEID).GetHp(false));
            if (reset)
            {
                _SetMyHp(_GetMyMaxHp(), true);
            }
        }else if(GameMgr.Instance.gameMode == GAMEMODE.RAID)
        {
            _SetMyDmg(DataMgr.Instance.GetPlayerData((GameMgr.PLAYER)myId).GetRaidAtk());
            _SetMyMaxHp(DataMgr.Instance.GetPlayerData(myEID).GetRaidHp());
            if (reset)
            {
                _SetMyHp(_GetMyMaxHp(), true);
            }
        }
	}

    public void SetFullHp()
    {
        _SetMyHp(_GetMyMaxHp(), true);
    }

	/// <summary>
	/// Healing counterpart of StartAttackChk. The front entry's type selects the skill flags, and
	/// type 5 dims the background to 0.7. No walk tween is started; the action animation begins in
	/// place.
	/// </summary>
	public void StartHealChk(){
		if (myState && myAttackSet.Count > 0) {
			if (myAttackSet [0].attackType.Equals (1)) {
				skillChk = true;
				skillChk1 = true;
			} else if (myAttackSet [0].attackType.Equals (2)) {
				skillChk = true;
				skillChk2 = true;
			} else if (myAttackSet [0].attackType.Equals (5)) {
				skillChk = true;
				skillChk3 = true;

				gameMgr.bgFade.alpha = 0.7f;
				bgFadeChk = true;
			}

			// Skill type 1 retargets to the ally with the lowest HP ratio. Types 2 and 5 keep the
			// previous healTarget.
			if (skillChk) {
				if (skillChk1) {
					healTarget = SetHealTarget ().gameObject;
				}
			} else {
                // With priestAttack on and no monster left, healTarget becomes null and the later
                // damage step is skipped.
                SetAllPlayerMaxHpCheck();
                if (priestAttack)
                {
                    if (gameMgr.setTargetMob() == null)
                    {
                        healTarget = null;
                    }
                    else
                    {
                        healTarget = gameMgr.setTargetMob().gameObject;
                    }
                }else{
                    healTarget = SetHealTarget().gameObject;
                }
			}

			movePosChk = true;
			StartAttackAnim ();
		}
	}

	/// <summary>
	/// Resolves a heal or skill. Under chaos the heal goes to the monster instead. Skill entries
	/// resolve every queued entry of the same type in one go; types 1 and 2 both start the skill at
	/// GetSkill2's index, and type 5 only removes its entries.
	/// </summary>
	public void StartHealTarget(){
		if (_GetChaosChk () > 0) {
			EndMonsterHeal ();
			return;
		}
		if (skillChk) {
			if (skillChk3) {
				RemoveList (5);
			} else if (skillChk2) {
				gameMgr.skillMgr.SetSkill (myId, DataMgr.Instance.GetPlayerData (myId).GetSkill2 ().getIdx ());
				RemoveList (2);
			} else if (skillChk1) {
				gameMgr.skillMgr.SetSkill (myId, DataMgr.Instance.GetPlayerData (myId).GetSkill2 ().getIdx ());
				RemoveList (1);
			}
		} else {
            SoundMgr.Instance.PlayEFT_OneShot("PriestAtkEff", 1);
            if (priestAttack)
            {
                if (healTarget != null)
                {
                    // The offensive form scales the summed heal by the passive fraction, with a
                    // floor of 1.
                    double dmg = SetHealDmg(0) * DataMgr.Instance.GetParticleValue(2, myEID, 3);
                    if (dmg < 1)
                    {
                        dmg = 1;
                    }
                    healTarget.GetComponent<TestMonster>().HitMe(dmg, DmgLabel.E_DMG_TYPE.NORMAL, false, false);
                }
            }
            else
            {
			    // Normal heals add one fresh GetMyDmg roll per type-0 entry, so three queued
			    // entries heal about three times one roll in a single action.
			    double healRes = SetHealDmg(0);
			    healTarget.GetComponent<TestPlayer>().HealMe(healRes);
            }
			// Removing an entry shifts later ones down, so i is stepped back to recheck that
			// index.
			for (int i = 0; i < myAttackSet.Count; i++) {
				if (myAttackSet [i].attackType.Equals (0)) {
					myAttackSet.Remove (myAttackSet [i]);
					i--;
				}
			}
		}
        skillChk = false;
        skillChk1 = false;
        skillChk2 = false;
        skillChk3 = false;

        gameMgr.errorCount = 0;

		if (bgFadeChk) {
			gameMgr.bgFade.alpha = 0f;
		}

		attackChk = false;
		// More entries left means another action begins straight away. Otherwise the character
		// idles, and if no other player is still moving, the turn ends and control returns.
		if (myAttackSet.Count > 0) {
			StartHealChk ();
		} else {
			myAnim.SetBool ("IsWalk", false);
			myAnim.SetBool ("IsAttack", false);
			myAnim.SetBool ("IsIdle", true);
			movePosChk = false;

            Board.Instance.blockFade.SetActive(false);

			if (!gameMgr.PlayerMoveChk ()) {
				gameMgr.OffHitCount ();
				gameMgr.attackStart = false;
				gameMgr.playerCtrl = false;
                if (gameMgr.MonsterAliveChk())
                {
                    gameMgr.playerState = GameMgr.PLAYERSTATE.IDLE;
                }
            }

            // NextWaveChk runs whenever the queue empties, even if another player is still moving.
            gameMgr.NextWaveChk();
            
        }
	}

	/// <summary>
	/// Returns the strongest entry type present, ranked 5 &gt; 2 &gt; 1 &gt; 0. For types [1, 2, 0]
	/// it returns 2, and a single 5 anywhere makes it 5.
	/// </summary>
	public int SetHealType(){
		int resultValue = 0;
		for (int i = 0; i < myAttackSet.Count; i++) {
            if (myAttackSet[i].attackType.Equals(5))
            {
                resultValue = 5;
            }
			else if (myAttackSet [i].attackType.Equals (2)) {
				if (resultValue < myAttackSet [i].attackType) {
					resultValue = 2;
				}
			} else if (myAttackSet [i].attackType.Equals (1)) {
				if (resultValue < myAttackSet [i].attackType) {
					resultValue = 1;
				}
			}
		}
		return resultValue;
	}

	/// <summary>
	/// Sums one independent GetMyDmg call per entry of the given type, so each entry gets its own
	/// ±5% roll.
	/// </summary>
	public double SetHealDmg(int skillType){
		double healValue = 0;
		for(int i = 0; i < myAttackSet.Count; i++){
			if (myAttackSet [i].attackType.Equals (skillType)) {
				healValue += GetMyDmg ();
			}
		}
		return healValue;
	}

	/// <summary>
	/// AttackInfo is a struct, so Remove deletes the first value-equal entry. Earlier matches have
	/// already been removed, so that entry is the one at i, and i is stepped back afterwards.
	/// </summary>
	public void RemoveList(int type){
		for (int i = 0; i < myAttackSet.Count; i++) {
			if (myAttackSet [i].attackType.Equals (type)) {
				myAttackSet.Remove (myAttackSet [i]);
				i--;
			}
		}
	}

	/// <summary>
	/// Starts with itself and switches to any living player with a lower HP ratio. Ties keep the
	/// earlier choice. Example: self at 80/100 and an ally at 30/60 selects the ally (0.5 &lt;
	/// 0.8).
	/// </summary>
	public TestPlayer SetHealTarget(){
		TestPlayer healPlayer = this;
		for (int i = 0; i < gameMgr.player.Length; i++) {
			if (gameMgr.player [i].myState) {
				if ((healPlayer.getHp / healPlayer.getMaxHp) > (gameMgr.player [i].getHp / gameMgr.player [i].getMaxHp)) {
					healPlayer = gameMgr.player [i];
				}
			}
		}
		return healPlayer;
	}

    /// <summary>
    /// priestAttack ends up true only when the passive slot is in use and every player, dead ones
    /// included, has current HP at least its maximum. A dead ally at 0 HP therefore keeps it false.
    /// </summary>
    public void SetAllPlayerMaxHpCheck()
    {
        if (DataMgr.Instance.GetParticle_3(myEID,3).GetUseCheck())
        {
            priestAttack = true;
        }
        else
        {
            priestAttack = false;
            return;
        }
        for (int i = 0; i < GameMgr.Instance.player.Length; i++)
        {
            if (GameMgr.Instance.player[i].getHp < GameMgr.Instance.player[i].getMaxHp)
            {
                priestAttack = false;
                return;
            }
        }
    }

	/// <summary>
	/// Under chaos and not stunned, the character targets a monster to heal, takes player control
	/// and plays its action in place.
	/// </summary>
	public void StartMonsterHeal(){
		if (_GetChaosChk () > 0 && _GetStunChk () < 1) {
			healTarget = gameMgr.setTargetMob ().gameObject;
			gameMgr.playerCtrl = true;
			movePosChk = true;
			StartAttackAnim ();
		}
	}

	/// <summary>
	/// Heals the monster by one damage roll and returns to idle. Control is released only if no
	/// other player is still moving.
	/// </summary>
	public void EndMonsterHeal(){
        SoundMgr.Instance.PlayEFT_OneShot("PriestAtkEff", 1);
		healTarget.GetComponent<TestMonster>().HealMe (GetMyDmg ());

		attackChk = false;
		myAnim.SetBool ("IsWalk", false);
		myAnim.SetBool ("IsAttack", false);
		myAnim.SetBool ("IsIdle", true);
		movePosChk = false;
		if (!gameMgr.PlayerMoveChk ()) {
			gameMgr.playerCtrl = false;
		}
	}

	/// <summary>
	/// Starts the next swing from the front entry, and only when not already mid-swing. For skills,
	/// id 0 walks to the centre only for type 5, id 1 never does, and id 2 always does. Other ids
	/// start no move in the skill branch.
	/// </summary>
	public void StartAttackChk(){
		if (myState && myAttackSet.Count != 0) {
			if (myAttackSet [0].attackType.Equals (1)) {
				skillChk = true;
				skillChk1 = true;
			} else if (myAttackSet [0].attackType.Equals (2)) {
				skillChk = true;
				skillChk2 = true;
			} else if (myAttackSet [0].attackType.Equals (5)) {
				skillChk = true;
				skillChk3 = true;

				gameMgr.bgFade.alpha = 0.7f;
				bgFadeChk = true;
			}
			if (!attackChk) {
				if (skillChk) {
					bool centerChk = false;
					if (skillChk3) {
						centerChk = true;
					}
					if (myId.Equals(0)) {
                        StartSkillMove(centerChk);
					} else if (myId.Equals(1)) {
						centerChk = false;
                        StartSkillMove(centerChk);
					} else if (myId.Equals(2)) {
						centerChk = true;
                        StartSkillMove(centerChk);
					}
				} else {
					StartAttackMove ();
				}
			}
		}
	}

	/// <summary>
	/// Picks the target, then tweens to its approach spot. The living current target is kept, the
	/// tutorial forces GameMgr's pick, and a living provoker overrides both.
	/// </summary>
	public void StartAttackMove(){
		moveTweener.Kill ();

        if (myTarget == null)
        {
            myTarget = gameMgr.SetTargetMonster();
        }else if(!myTarget.myState){
            myTarget = gameMgr.SetTargetMonster();
        }

		if (gameMgr.tutorialChk) {
			myTarget = gameMgr.setTargetMob ();
		}

        if (_GetProvoChk() > 0 && myProvoTarget.myState)
        {
            myTarget = myProvoTarget;
        }

		// The archer's treasure 6 gives a chance to switch to the lowest-HP living monster. Each
		// monster weaker than the current target replaces it, so the loop ends on the minimum.
		if (myEID.Equals (GameMgr.PLAYER.ARCHER) && DataMgr.Instance.GetTreasure (myEID, E_TREASURE.IDX_6).GetValue () != 0) {
			float rRan = UnityEngine.Random.Range (1f, 100f);
			if (rRan < DataMgr.Instance.GetTreasure (myEID, E_TREASURE.IDX_6).GetValue ()) {
				for (int i = 0; i < gameMgr.monster.Length; i++) {
					if (gameMgr.monster [i].myState && myTarget.getHp > gameMgr.monster [i].getHp) {
						myTarget = gameMgr.monster [i];
					}
				}
			}
		}

		gameMgr.errorCount = 0;

		float result, rDis, rPercent;
        Vector3 here = Vector3.zero;
		// The archer stops 80 units short of the monster's approach spot.
		if (myId.Equals (1)) {
			here = Vector3.right * 80;
		}
		result = Vector3.Distance (gameMgr.playerAttackPoint [myId].localPosition, myTarget.playerHerePos - here);
		rDis = Vector3.Distance (transform.localPosition, myTarget.playerHerePos - here);
		// Move time shrinks with the distance already covered. Full route 400 with 100 left gives
		// rPercent 75, so the time is prAtkMoveSpeed × 0.25. From the attack point itself the time
		// is the full prAtkMoveSpeed.
		rPercent = ((result - rDis) / result) * 100;
		float moveTime = gameMgr.prAtkMoveSpeed * 0.01f * (100 - rPercent);

        movePos = myTarget.playerHerePos - here;

		moveTweener = transform.DOLocalMove(movePos, moveTime).SetEase(Ease.InOutQuad).OnStart(() => {
			mySpriteRen.transform.localScale = Vector2.one * mySpriteScale;
			playerObj.transform.localScale = Vector2.one;
			movePosChk = true;
			myAnim.SetBool ("IsAttack", false);
			myAnim.SetBool ("IsWalk", true);
			myAnim.SetBool ("IsIdle", false);
			myAnim.SetBool ("IsSkill", false);
		}).OnUpdate(() => {
            SetSpriteRen();
        }).OnComplete(() => {

			// If the target died during the walk, the character retargets when a monster remains
			// and otherwise heads back.
			if (myTarget.myState) {
				StartAttackAnim ();
			} else {
				if (gameMgr.setTargetMob () == null) {
					StopAttackChk ();
				} else {
					StartAttackChk ();
				}
			}
		});
	}

    /// <summary>
    /// Walks either to the screen centre or to a freshly chosen monster, using the same
    /// covered-distance timing as StartAttackMove.
    /// </summary>
    public void StartSkillMove(bool centerChk){
        moveTweener.Kill();
        float result, rDis, rPercent, moveTime;
        Vector3 here = Vector3.zero;
        if (myId.Equals(1))
        {
            here = Vector3.right * 80;
        }

        if (centerChk)
        {
            result = Vector3.Distance(gameMgr.playerAttackPoint[myId].localPosition, gameMgr.centerPos.transform.localPosition);
            rDis = Vector3.Distance(transform.localPosition, gameMgr.centerPos.transform.localPosition);
            rPercent = ((result - rDis) / result) * 100;
            moveTime = gameMgr.prAtkMoveSpeed * 0.01f * (100 - rPercent);

            movePos = gameMgr.centerPos.transform.localPosition;
        }
        else
        {
            myTarget = gameMgr.SetTargetMonster();
            TestMonster target = myTarget;

            result = Vector3.Distance(gameMgr.playerAttackPoint[myId].localPosition, target.playerHerePos - here);
            rDis = Vector3.Distance(transform.localPosition, target.playerHerePos - here);
            rPercent = ((result - rDis) / result) * 100;
            moveTime = gameMgr.prAtkMoveSpeed * 0.01f * (100 - rPercent);

            movePos = target.playerHerePos - here;
        }

        moveTweener = transform.DOLocalMove(movePos, moveTime).SetEase(Ease.InOutQuad).OnStart(() =>
        {
            mySpriteRen.transform.localScale = Vector2.one * mySpriteScale;
            movePosChk = true;
            myAnim.SetBool("IsAttack", false);
            myAnim.SetBool("IsWalk", true);
            myAnim.SetBool("IsIdle", false);
        }).OnUpdate(() => {
            SetSpriteRen();
        }).OnComplete(() =>
        {
            // A type-5 skill always plays. Id 2 plays as long as any monster lives, and other ids
            // need their own target alive.
            if (skillChk3)
            {
                StartAttackAnim();
            }
            else if (myId.Equals(2))
            {
                if (gameMgr.setTargetMob() != null)
                {
                    StartAttackAnim();
                }
                else
                {
                    StopAttackChk();
                }
            }
            else
            {
                if (myTarget.myState)
                {
                    StartAttackAnim();
                }
                else
                {
                    if (gameMgr.setTargetMob() == null)
                    {
                        StopAttackChk();
                    }
                    else
                    {
                        StartAttackChk();
                    }
                }
            }
        });
    }

	/// <summary>
	/// Marks the swing as started. Type 5 stays idle and shows the class energy effect instead of
	/// an attack clip, and the magician's skills use IsSkill.
	/// </summary>
	public void StartAttackAnim(){
		attackChk = true;
		if (skillChk3) {
			myAnim.SetBool ("IsSkill", false);
			myAnim.SetBool ("IsAttack", false);
			myAnim.SetBool ("IsWalk", false);
			myAnim.SetBool ("IsIdle", true);
			SetStartEnergyEff();
		} else {
			myAnim.SetBool ("IsIdle", false);
			myAnim.SetBool ("IsWalk", false);
			if (myId.Equals(2) && skillChk) {
                myAnim.SetBool ("IsAttack", false);
				myAnim.SetBool ("IsSkill", true);
			} else {
				myAnim.SetBool ("IsAttack", true);
			}
            // Restarts the current state's clip from the beginning, so back-to-back swings replay
            // in full.
            myAnim.ForceStateNormalizedTime(0f);
		}

        if (skillChk)
        {
            if (skillChk3)
            {
                playUi.skillSpeech.SetOnSkillSpeech(DataMgr.Instance.GetPlayerData(myId).GetSkill3().getName());
            }else if(skillChk2)
            {
                playUi.skillSpeech.SetOnSkillSpeech(DataMgr.Instance.GetPlayerData(myId).GetSkill2().getName());
            }else if(skillChk1)
            {
                // Type-1 entries show skill 2's name in the speech bubble, matching the skill
                // index they launch.
                playUi.skillSpeech.SetOnSkillSpeech(DataMgr.Instance.GetPlayerData(myId).GetSkill2().getName());
            }
        }
	}

	/// <summary>
	/// Lands a swing. Chaos diverts to EndPlayerAttack, and skills go to the skill manager. Normal
	/// hits roll a critical against the class rate plus bonuses: the skill-1 value under the
	/// critical buff, +50 with pet buff 2, and treasure 9 for a magician under the attack buff.
	/// </summary>
	public void StartAttackTarget(){
		if (_GetChaosChk () > 0) {
			EndPlayerAttack ();
			return;
		}
		if (skillChk) {
			if (skillChk3) {
				gameMgr.skillMgr.SetSkill (myId, DataMgr.Instance.GetPlayerData (myId).GetSkill3 ().getIdx ());
			} else if (skillChk2) {
				gameMgr.skillMgr.SetSkill (myId, DataMgr.Instance.GetPlayerData (myId).GetSkill2 ().getIdx ());
			}else if (skillChk1) {
				gameMgr.skillMgr.SetSkill (myId, DataMgr.Instance.GetPlayerData (myId).GetSkill2 ().getIdx ());
			}
		} else {

            double criDmg = DataMgr.Instance.GetPlayerData(myId).GetCriPer();
            double ran = GetMyDmg();

            if (_GetCriticalBuffTurn() > 0)
            {
                criDmg += DataMgr.Instance.GetPlayerData(myId).GetSkill1().getValue();
            }

            if (_GetPetBuff_2Turn() > 0)
            {
                criDmg += 50;
            }

            //marician passive add critperner
            if (myEID.Equals(GameMgr.PLAYER.MAGICIAN) && DataMgr.Instance.GetTreasure(myEID, E_TREASURE.IDX_9).GetValue() != 0 && _GetAtkBuffTurn() > 0)
            {
                criDmg +=  DataMgr.Instance.GetTreasure(myEID, E_TREASURE.IDX_9).GetValue();
            }
            
			bool cri = CriticalChk (criDmg);
            double criResult = DataMgr.Instance.GetPlayerData(myId).GetCriDmg();
            if (_GetPetBuff_3Turn() > 0)
            {
                criResult += 100;
            }
			// Critical damage = roll × crit percent / 100. A roll of 1000 at 150% gives 1500; pet
			// buff 3 adds 100 points, so 250% gives 2500.
			criResult = ran * (criResult * 0.01);

            if (myEID.Equals (GameMgr.PLAYER.ARCHER)) {
				//critical sp attack
				if (DataMgr.Instance.GetTreasure (myEID, E_TREASURE.IDX_5).GetValue () != 0) {
					if (_GetCriticalBuffTurn () > 0) {
						float rRan = UnityEngine.Random.Range (1f, 100f);
						if (rRan < DataMgr.Instance.GetTreasure (myEID, E_TREASURE.IDX_5).GetValue ()) {
							// Under the critical buff, the archer's treasure 5 gives a chance to
							// put state 3 on the target for 4 turns.
							myTarget.SetSkillState (3, 4);
						}
					}
				}

				//colletor attack
				if (DataMgr.Instance.GetTreasure (myEID, E_TREASURE.IDX_7).GetValue () != 0) {
					if (_GetCriticalBuffTurn () > 0) {
						// Treasure 7 scales both the normal and critical damage by value × hitCnt
						// percent: a value of 2 with 10 hits adds 20%.
						ran += ran * (DataMgr.Instance.GetTreasure (myEID, E_TREASURE.IDX_7).GetValue () * gameMgr.hitCnt / 100d);
						criResult += criResult * (DataMgr.Instance.GetTreasure (myEID, E_TREASURE.IDX_7).GetValue () * gameMgr.hitCnt / 100d);
					}
				}
			}
            
			if (myTarget != null) {
				if (cri) {
					myTarget.HitMe (criResult, DmgLabel.E_DMG_TYPE.CRITICAL, false, false);
				} else {
					myTarget.HitMe (ran, DmgLabel.E_DMG_TYPE.NORMAL, false, false);
				}
			}
			// Magician lifesteal: Random.Range(0, 100) below 30 gives a 30% chance. The heal is
			// the dealt damage × treasure percent, truncated, so 2500 at 10 heals 250.
			if (myEID.Equals (GameMgr.PLAYER.MAGICIAN) && DataMgr.Instance.GetTreasure (myEID, E_TREASURE.IDX_6).GetValue () != 0) {
				float maRan = UnityEngine.Random.Range (0, 100);
				if (maRan < 30) {
					if (cri) {
						HealMe ((long)(criResult * (DataMgr.Instance.GetTreasure (myEID, E_TREASURE.IDX_6).GetValue() / 100d)));
					} else {
                        HealMe ((long)(ran * (DataMgr.Instance.GetTreasure (myEID, E_TREASURE.IDX_6).GetValue () / 100d)));
					}
				}
			}
		}

		gameMgr.errorCount = 0;

		// Exactly one entry is used per swing, taken from the front.
		if (myAttackSet.Count > 0) {
			myAttackSet.Remove (myAttackSet [0]);
		}
        skillChk = false;
        skillChk1 = false;
        skillChk2 = false;
        skillChk3 = false;

		if (bgFadeChk) {
			gameMgr.bgFade.alpha = 0f;
		}

		if (myAttackSet.Count > 0) {
			if (gameMgr.setTargetMob () == null) {
				StopAttackChk ();
			} else {
				// attackChk must be cleared first, or StartAttackChk would refuse to start the
				// next swing.
				attackChk = false;
				StartAttackChk ();
			}
		} else {
            myTarget = null;
            // The queue is empty, so the character walks back facing left and then runs the same
            // end-of-turn checks as the healing path.
            moveTweener = transform.DOLocalMove(gameMgr.playerAttackPoint[myId].localPosition, gameMgr.prAtkMoveSpeed).SetEase(Ease.InOutQuad).OnStart(() => {
                mySpriteRen.transform.localScale = new Vector2(-mySpriteScale, mySpriteScale);
                attackChk = false;
                myAnim.SetBool("IsWalk", true);
                myAnim.SetBool("IsAttack", false);
                myAnim.SetBool("IsSkill", false);
                myAnim.SetBool("IsIdle", false);
            }).OnUpdate(() => {
                SetSpriteRen();
            }).OnComplete(() => {
                mySpriteRen.transform.localScale = Vector2.one * mySpriteScale;
                myAnim.SetBool("IsWalk", false);
                myAnim.SetBool("IsIdle", true);

				movePosChk = false;

                    Board.Instance.blockFade.SetActive(false);

				if (!gameMgr.PlayerMoveChk ()) {
					gameMgr.OffHitCount ();
					gameMgr.attackStart = false;
					gameMgr.playerCtrl = false;

                    if (gameMgr.MonsterAliveChk())
                    {
                        gameMgr.playerState = GameMgr.PLAYERSTATE.IDLE;
                    }
                }

                    gameMgr.NextWaveChk();


            });
		}
	}

	/// <summary>
	/// Drops all remaining entries and the target, then walks home. Unlike the normal return, it
	/// leaves attackStart and playerCtrl alone and only runs NextWaveChk.
	/// </summary>
	public void StopAttackChk(){
        gameMgr.errorCount = 0;
        myAttackSet.Clear();
        myTarget = null;

        moveTweener = transform.DOLocalMove(gameMgr.playerAttackPoint[myId].localPosition, gameMgr.prAtkMoveSpeed).SetEase(Ease.InOutQuad).OnStart(() => {
			mySpriteRen.transform.localScale = new Vector2 (-mySpriteScale, mySpriteScale);
			attackChk = false;
			myAnim.SetBool ("IsWalk", true);
			myAnim.SetBool ("IsAttack", false);
			myAnim.SetBool ("IsSkill", false);
			myAnim.SetBool ("IsIdle", false);
        }).OnUpdate(() => {
            SetSpriteRen();
        }).OnComplete(() => {
			mySpriteRen.transform.localScale = Vector2.one * mySpriteScale;
			myAnim.SetBool ("IsWalk", false);
			myAnim.SetBool ("IsIdle", true);
			movePosChk = false;

            gameMgr.NextWaveChk();
        });
	}

	/// <summary>
	/// Under chaos and not stunned, the character walks to a random ally's strike spot, facing it.
	/// The ally's real HP is taken when the walk starts; the visible hit comes in EndPlayerAttack.
	/// </summary>
	public void StartPlayerAttack(){
		if (_GetChaosChk () > 0 && _GetStunChk () < 1) {
			prAttackTarget = gameMgr.SetTargetPlayerRan (myId);

			if (prAttackTarget != null) {
				gameMgr.playerCtrl = true;
				int ranPos = 0;
				if (myId.Equals (1)) {
					ranPos = 90;
				}
				if (transform.localPosition.x <= prAttackTarget.playerAtkHere.x + ranPos) {
					playerObj.transform.localScale = Vector3.one;
				} else {
					playerObj.transform.localScale = new Vector3 (-1, 1, 1);
				}
				moveTweener = transform.DOLocalMove (prAttackTarget.playerAtkHere + (Vector3.right * ranPos), gameMgr.prAtkMoveSpeed).SetEase (Ease.InOutQuad).OnStart (() => {
					movePosChk = true;
					myAnim.SetBool ("IsAttack", false);
					myAnim.SetBool ("IsWalk", true);
					myAnim.SetBool ("IsIdle", false);
					
					playerAtkDmg = GetMyDmg ();
					prAttackTarget.MonsterHitMe (playerAtkDmg);
				}).OnUpdate(() => {
                    SetSpriteRen();
                }).OnComplete (() => {
					playerObj.transform.localScale = new Vector3 (-1, 1, 1);
					StartAttackAnim ();
				});
			}
		}
	}

	/// <summary>
	/// Shows the delayed hit on the ally using the stored damage, then walks home. If this
	/// character died meanwhile, it lands in the die pose with all states cleared.
	/// </summary>
	public void EndPlayerAttack(){
        gameMgr.errorCount = 0;
		prAttackTarget.MonsterHitMeEff (playerAtkDmg, DmgLabel.E_DMG_TYPE.NORMAL);
		if (transform.localPosition.x <= gameMgr.playerAttackPoint[myId].localPosition.x) {
			playerObj.transform.localScale = Vector3.one;
		} else {
			playerObj.transform.localScale = new Vector3 (-1, 1, 1);
		}
		moveTweener = transform.DOLocalMove (gameMgr.playerAttackPoint [myId].localPosition, gameMgr.prAtkMoveSpeed).SetEase (Ease.InOutQuad).OnStart (() => {
			attackChk = false;
			myAnim.SetBool ("IsWalk", true);
			myAnim.SetBool ("IsAttack", false);
			myAnim.SetBool ("IsSkill", false);
			myAnim.SetBool ("IsIdle", false);
        }).OnUpdate(() => {
            SetSpriteRen();
        }).OnComplete (() => {
			playerObj.transform.localScale = Vector3.one;
			movePosChk = false;
			if (!gameMgr.PlayerMoveChk ()) {
				gameMgr.playerCtrl = false;
			}
			if (myState) {
				myAnim.SetBool ("IsWalk", false);
				myAnim.SetBool ("IsIdle", true);
			} else {
				myAnim.SetBool ("IsWalk", false);
				myAnim.SetBool ("IsAttack", false);
				myAnim.SetBool ("IsSkill", false);
				myAnim.SetBool ("IsIdle", false);
				myAnim.SetBool ("IsDie", true);
				SetAllStateOff ();
			}

            gameMgr.NextWaveChk();
		});
	}

    void SetStartEnergyEff(){
        // myId is compared with the enum's hash code, which for an enum is its underlying integer.
        if(myId.Equals(GameMgr.PLAYER.WARRIOR.GetHashCode())){
            EffectMgr.Instance.bongSkill3_Energy.speed = GameMgr.Instance.gameSpeed;
            EffectMgr.Instance.bongSkill3_Energy.gameObject.SetActive(true);
        } else if (myId.Equals(GameMgr.PLAYER.ARCHER.GetHashCode()))
        {
            EffectMgr.Instance.acSkill3_Energy.speed = GameMgr.Instance.gameSpeed;
            EffectMgr.Instance.acSkill3_Energy.gameObject.SetActive(true);
        }else if(myId.Equals(GameMgr.PLAYER.MAGICIAN.GetHashCode()))
         {
            EffectMgr.Instance.magicianSkill3_Energy.speed = GameMgr.Instance.gameSpeed;
            EffectMgr.Instance.magicianSkill3_Energy.gameObject.SetActive(true);
        }else if(myId.Equals(GameMgr.PLAYER.PRIEST.GetHashCode()))
        {
           EffectMgr.Instance.priestSkill3_Energy.speed = GameMgr.Instance.gameSpeed;
           EffectMgr.Instance.priestSkill3_Energy.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// Random.Range(1f, 100f) is inclusive for floats. A percent of 100 or more always crits, and
	/// values below 1 never do.
	/// </summary>
	public bool CriticalChk(double percent){
		criRan = UnityEngine.Random.Range (1f, 100f);
		if (criRan <= (percent)) {
			return true;
		} else {
			return false;
		}
	}

	//^^^^^^^^^^^^^^^^공격하는곳^^^^^^^^^^^^^^^^

	public void SetSkillAttackCnt(Vector3 slotPos, int skillNum){
		AttackInfo ab = new AttackInfo ();
		ab.atkID = atkCnt;
		atkCnt++;

        //attack type setting
        ab.attackType = skillNum;
        bool skill2Start = false;
		if (skillNum.Equals (1)) {
			skill2Start = true;
		}
		saveAttackList.Add (ab);

        effMgr.SetBlockEff(slotPos, myId, ab.atkID, skill2Start, skillNum);
    }

    /// <summary>
    /// Turns a match into pending entries. The type is the highest skillNum among the blocks, or 0
    /// under silence. A dead player queues nothing, but the block effects still fly.
    /// </summary>
    public void SetAttackCnt(List<Block> matchList)
    {
        AttackInfo ab = new AttackInfo();
        ab.atkID = atkCnt;
        atkCnt++;
        //attack type setting

        int skill1Cnt = 0;
        int skill2Cnt = 0;
        int skillNum = 0;
        if (myState)
        {
            for (int i = 0; i < matchList.Count; i++)
            {
                if (matchList[i].skillNum > skillNum)
                {
                    skillNum = matchList[i].skillNum;
                }
                if (matchList[i].skillNum.Equals(1))
                {
                    skill1Cnt++;
                }
                else if (matchList[i].skillNum.Equals(2))
                {
                    skill2Cnt++;
                }
            }

            if (_GetSilenceChk() > 0)
            {
                ab.attackType = 0;
            }
            else {
                ab.attackType = skillNum;
            }

            if (skillNum.Equals(1))
            {
                skill1Cnt--;
            }
            else if (skillNum.Equals(2))
            {
                skill2Cnt--;
            }
            else if (skillNum.Equals(5))
            {
                // Type 5 gets one extra entry up front. It shares ab, so under silence that extra
                // entry is type 0.
                saveAttackList.Add(ab);
            }

            if (_GetStunChk() < 1 && _GetChaosChk() < 1)
            {
                //archer data set
                int addAtkCnt = matchList.Count - 2;

                //archer best friend passive
                if (DataMgr.Instance.GetParticleValue(0, myEID, 4) > 0)
                {
                    float rArchRan = UnityEngine.Random.Range(0, 100);
                    // The best-friend passive gives a chance of one more copy, rolled the same way
                    // as the dodge chance.
                    if (rArchRan < DataMgr.Instance.GetParticleValue(0, myEID, 4) * 100)
                    {
                        addAtkCnt += 1;
                    }
                }


                for (int i = 0; i < addAtkCnt; i++)
                {
                    saveAttackList.Add(ab);
                }
            }
        }
        for (int i = 0; i < matchList.Count; i++)
        {
            effMgr.SetBlockEff(matchList[i].transform.position, myId, ab.atkID);
        }
    }

	/// <summary>
	/// Called when a block effect lands. It moves every pending entry with that atkID into the
	/// ready queue, then refreshes the board items.
	/// </summary>
	public void AddAttackCnt(int atkNum){
		for (int i = 0; i < saveAttackList.Count; i++) {
			if (saveAttackList [i].atkID.Equals (atkNum)) {
				myAttackSet.Add (saveAttackList [i]);
				saveAttackList.Remove (saveAttackList [i]);
				i--;
			}
		}

		gameMgr.SetPlayerBlockItems ();
	}

    /// <summary>
    /// Discards the pending entries with that atkID and, if the character is alive, fires skill 1:
    /// a stat refresh, speech bubble, skill effect, icon flash and class sound.
    /// </summary>
    public void buffAttackCnt(int atkNum)
    {
        for (int i = 0; i < saveAttackList.Count; i++)
        {
            if (saveAttackList[i].atkID.Equals(atkNum))
            {
                saveAttackList.Remove(saveAttackList[i]);
                i--;
            }
        }

        if (myState)
        {
            gameMgr.SetPlayerRefreshInfo();

            playUi.skillSpeech.SetOnSkillSpeech(DataMgr.Instance.GetPlayerData(myId).GetSkill1().getName());
            gameMgr.skillMgr.SetSkill(myId, DataMgr.Instance.GetPlayerData(myId).GetSkill1().getIdx());

            prIconEff.skillOnEff.SetActive(true);

            if (myId.Equals(GameMgr.PLAYER.WARRIOR.GetHashCode()))
            {
                SoundMgr.Instance.PlayEFT_OneShot("effect_04", 1);
            }else if(myId.Equals(GameMgr.PLAYER.ARCHER.GetHashCode()))
            {
                SoundMgr.Instance.PlayEFT_OneShot("effect_05", 1);
            }else if (myId.Equals(GameMgr.PLAYER.MAGICIAN.GetHashCode()))
            {
                SoundMgr.Instance.PlayEFT_OneShot("effect_06", 1);
            }else if (myId.Equals(GameMgr.PLAYER.PRIEST.GetHashCode()))
            {
                SoundMgr.Instance.PlayEFT_OneShot("effect_07", 1);
            }
        }
    }
	//^^^^^^^^^^^^^^^^공격하는곳^^^^^^^^^^^^^^^^

	public void PlayerStateCheck(){
		int provoChk = _GetProvoChk();
		int stunChk = _GetStunChk();
        int silenceChk = _GetSilenceChk();
		int chaosChk = _GetChaosChk();
		int poisonChk = _GetPoisonChk();
        int atkBuff = _GetAtkBuffTurn();
        int criticalBuff = _GetCriticalBuffTurn();
        int shieldBuff = _GetShieldBuffTurn();
        //petbuff
        int petBuff_1 = _GetPetBuff_1Turn();
        int petBuff_2 = _GetPetBuff_2Turn();
        int petBuff_3 = _GetPetBuff_3Turn();
        int petBuff_4 = _GetPetBuff_4Turn();

        if (provoChk > 0)
        {
            provoChk -= 1;
            _SetProvoChk(provoChk);

            if (provoChk <= 0)
            {
                // Clearing provoke through this call also resets myProvoTarget to null.
                SetPlayerSkillState(0, 0);
            }
        }else{
            SetPlayerSkillState(0, 0);
        }

        if (stunChk > 0)
        {
            stunChk -= 1;
            _SetStunChk(stunChk);

            if (stunChk <= 0)
            {
                SetPlayerSkillState(1, 0);
            }
        }else{
            SetPlayerSkillState(1, 0);
        }

        if (silenceChk > 0)
        {
            silenceChk -= 1;
            _SetSilenceChk(silenceChk);

            if (silenceChk <= 0)
            {
                SetPlayerSkillState(2, 0);
            }
        }else{
            SetPlayerSkillState(2, 0);
        }

		if (chaosChk > 0) {
			chaosChk -= 1;
			_SetChaosChk(chaosChk);

			if (chaosChk <= 0) {
                SetPlayerSkillState(3, 0);
			}
		}else{
            SetPlayerSkillState(3, 0);
        }

		if (poisonChk > 0) {
			poisonChk -= 1;
			_SetPoisonChk(poisonChk);

			if (poisonChk <= 0) {
                SetPlayerSkillState(4, 0);
			}
		}else{
            SetPlayerSkillState(4, 0);
        }

        if (atkBuff > 0)
        {
            atkBuff -= 1;
            _SetAtkBuffTurn(atkBuff);
            if (atkBuff <= 0)
            {
                SetAtkBuff(0);
            }
        }else{
            SetAtkBuff(0);
        }

        if (criticalBuff > 0)
        {
            criticalBuff -= 1;
            _SetCriticalBuffTurn(criticalBuff);
            if (criticalBuff <= 0)
            {
                SetCriticalBuff(0);
            }
        }else{
            SetCriticalBuff(0);
        }

        if (shieldBuff > 0)
        {
            shieldBuff -= 1;
            _SetShieldBuffTurn(shieldBuff);
            if (shieldBuff <= 0)
            {
                SetShieldBuff(0);
            }
        }else{
            SetShieldBuff(0);
        }

        //petBuff
        if (petBuff_1 > 0)
        {
            petBuff_1 -= 1;
            _SetPetBuff_1Turn(petBuff_1);
            if (petBuff_1 <= 0)
            {
                // States 8–11 have no counter branch in SetPlayerSkillState, so this call only
                // clears the icon; the counter was already updated above.
                SetPlayerSkillState(8, 0);
            }
        }
        else
        {
            SetPlayerSkillState(8, 0);
        }

        if (petBuff_2 > 0)
        {
            petBuff_2 -= 1;
            _SetPetBuff_2Turn(petBuff_2);
            if (petBuff_2 <= 0)
            {
                SetPlayerSkillState(9, 0);
            }
        }
        else
        {
            SetPlayerSkillState(9, 0);
        }

        if (petBuff_3 > 0)
        {
            petBuff_3 -= 1;
            _SetPetBuff_3Turn(petBuff_3);
            if (petBuff_3 <= 0)
            {
                SetPlayerSkillState(10, 0);
            }
        }
        else
        {
            SetPlayerSkillState(10, 0);
        }

        if (petBuff_4 > 0)
        {
            petBuff_4 -= 1;
            _SetPetBuff_4Turn(petBuff_4);
            if (petBuff_4 <= 0)
            {
                SetPlayerSkillState(11, 0);
            }
        }
        else
        {
            SetPlayerSkillState(11, 0);
        }
	}

	/// <summary>
	/// States 0–4 map to the five inherited debuff counters, and state 0 also stores the provoking
	/// monster. Every state number updates its icon.
	/// </summary>
	public void SetPlayerSkillState(int state, int turn = 0, TestMonster target = null){
		if (state.Equals (0)) {
			_SetProvoChk (turn);
            myProvoTarget = target;
		} else if (state.Equals (1)) {
			_SetStunChk (turn);
		} else if(state.Equals(2)) {
			_SetSilenceChk(turn);
		} else if (state.Equals (3)) {
			_SetChaosChk (turn);
		} else if (state.Equals (4)) {
			_SetPoisonChk (turn);
		}
		playUi.SetSkillStateIcon (state, turn);
	}

	/// <summary>
	/// Unknown states return −99 rather than 0.
	/// </summary>
	public int GetPlayerSkillState(PlayerSkillMgr.SkillState state){
		if (state.Equals (PlayerSkillMgr.SkillState.PROVOKE)) {
			return _GetProvoChk ();
		} else if (state.Equals (PlayerSkillMgr.SkillState.STUN)) {
			return _GetStunChk ();
		} else if (state.Equals(PlayerSkillMgr.SkillState.SILENCE)) {
			return _GetSilenceChk();
		} else if (state.Equals (PlayerSkillMgr.SkillState.CHAOS)) {
			return _GetChaosChk ();
		} else if (state.Equals (PlayerSkillMgr.SkillState.POISON)) {
			return _GetPoisonChk ();
        }else if (state.Equals(PlayerSkillMgr.SkillState.ATKBUFF))
        {
            return _GetAtkBuffTurn();
        }else if(state.Equals(PlayerSkillMgr.SkillState.CRIBUFF))
        {
            return _GetCriticalBuffTurn();
        }else if(state.Equals(PlayerSkillMgr.SkillState.SHIELD))
        {
            return _GetShieldBuffTurn();
        }else if(state.Equals(PlayerSkillMgr.SkillState.PET_BUFF1))
        {
            return _GetPetBuff_1Turn();
        }else if (state.Equals(PlayerSkillMgr.SkillState.PET_BUFF2))
        {
            return _GetPetBuff_2Turn();
        }else if (state.Equals(PlayerSkillMgr.SkillState.PET_BUFF3))
        {
            return _GetPetBuff_3Turn();
        }else if (state.Equals(PlayerSkillMgr.SkillState.PET_BUFF4))
        {
            return _GetPetBuff_4Turn();
        }
        else{
			return -99;
		}
	}

    /// <summary>
    /// When dead, only the normal-mode die icon is shown; the raid icon is hidden in either mode.
    /// </summary>
    public void SetActivePlayUI(bool chk){
        playUi.gameObject.SetActive(chk);
        if (myState)
        {
            playUi.dieIcon.SetOffActivePlay();
            playUi.dieIconRaid.SetOffActivePlay();
            SetActiveUI(true);
        }
        else
        {
            playUi.dieIcon.SetOnActivePlay();
            playUi.dieIconRaid.SetOffActivePlay();
            SetActiveUI(false);
        }
    }

    public void SetActiveUI(bool chk){
        if (chk)
        {
            playUi.iconParent.SetActive(true);
            playUi.hpParent.SetActive(true);
        }else{
            playUi.iconParent.SetActive(false);
            playUi.hpParent.SetActive(false);
        }
    }

    /// <summary>
    /// Icon ids 5, 6 and 7 are the attack, critical and shield buffs, and 8–11 are the pet buffs;
    /// GetPlayerSkillIconChk uses the same numbering.
    /// </summary>
    public void SetCriticalBuff(int turn){
        _SetCriticalBuffTurn(turn);
        playUi.SetSkillStateIcon(6, turn);
    }

    public void SetAtkBuff(int turn){
        _SetAtkBuffTurn(turn);
        playUi.SetSkillStateIcon(5, turn);
    }

    public void SetShieldBuff(int turn){
        _SetShieldBuffTurn(turn);
        playUi.SetSkillStateIcon(7, turn);
    }

    //petBuff
    public void SetPetBuff_1(int turn)
    {
        _SetPetBuff_1Turn(turn);
        playUi.SetSkillStateIcon(8, turn);
    }

    public void SetPetBuff_2(int turn)
    {
        _SetPetBuff_2Turn(turn);
        playUi.SetSkillStateIcon(9, turn);
    }

    public void SetPetBuff_3(int turn)
    {
        _SetPetBuff_3Turn(turn);
        playUi.SetSkillStateIcon(10, turn);
    }

    public void SetPetBuff_4(int turn)
    {
        _SetPetBuff_4Turn(turn);
        playUi.SetSkillStateIcon(11, turn);
    }

	/// <summary>
	/// The removal effect plays only when chk is false and a debuff is active. Buff counters are
	/// left untouched here.
	/// </summary>
	public void SetAllDebuffStateOff(bool chk = false){
        if (!chk && DebuffChk())
        {
            prIconEff.skillOffEff.SetActive(true);
        }
        _SetInitState();
        playUi.SetAllDebuffSkillOff();
	}

	public void SetAllStateOff(){
		_SetInitState ();
        _SetInitBuff();
		playUi.SetAllSkillStateIconOff ();
	}

	/// <summary>
	/// Exclusive: enables the given icon effect and disables every other one.
	/// </summary>
	public void SetOnIconEff(int IconEffID){
		for (int i = 0; i < prIconEff.skillIconEff.Length; i++) {
			if (i.Equals (IconEffID)) {
				prIconEff.skillIconEff [i].SetActive (true);
			} else {
				prIconEff.skillIconEff [i].SetActive (false);
			}
		}
	}


	/// <summary>
	/// Hides one effect, then re-enables each effect whose state is still active. Because
	/// SetOnIconEff is exclusive, the highest active id ends up shown: with stun (1) and attack
	/// buff (5) active, 5 stays.
	/// </summary>
	public void SetOffIconEff(int IconEffID){
		prIconEff.skillIconEff [IconEffID].SetActive (false);
		for (int i = 0; i < prIconEff.skillIconEff.Length; i++) {
			if (GetPlayerSkillIconChk(i)) {
				SetOnIconEff (i);
			}
		}
	}

	public bool GetPlayerSkillIconChk(int iconID){
		if (iconID.Equals (0)) {
			if (_GetProvoChk () > 0) {
				return true;
			}
		} else if (iconID.Equals (1)) {
			if (_GetStunChk () > 0) {
				return true;
			}
		} else if (iconID.Equals (2)) {
            if (_GetSilenceChk() > 0)
            {
                return true;
            }
        } else if (iconID.Equals (3)) {
			if (_GetChaosChk () > 0) {
				return true;
			}
		} else if (iconID.Equals (4)) {
			if (_GetPoisonChk () > 0) {
				return true;
			}
        }else if (iconID.Equals(5))
        {
            if (_GetAtkBuffTurn() > 0)
            {
                return true;
            }
        }else if (iconID.Equals(6))
        {
            if (_GetCriticalBuffTurn() > 0)
            {
                return true;
            }
        }else if(iconID.Equals(7))
        {
            if (_GetShieldBuffTurn() > 0)
            {
                return true;
            }
        }else if(iconID.Equals(8))
        {
            if (_GetPetBuff_1Turn() > 0)
            {
                return true;
            }
        }else if (iconID.Equals(9))
        {
            if (_GetPetBuff_2Turn() > 0)
            {
                return true;
            }
        }else if (iconID.Equals(10))
        {
            if (_GetPetBuff_3Turn() > 0)
            {
                return true;
            }
        }else if (iconID.Equals(11))
        {
            if (_GetPetBuff_4Turn() > 0)
            {
                return true;
            }
        }
		return false;
	}

	/// <summary>
	/// Only states 0–4 count as debuffs; buffs are ignored.
	/// </summary>
	public bool DebuffChk(){
		if (_GetProvoChk () > 0) {
			return true;
		} else if (_GetStunChk () > 0) {
			return true;
		} else if (_GetSilenceChk () > 0) {
			return true;
		} else if (_GetChaosChk () > 0) {
			return true;
		} else if (_GetPoisonChk () > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// MAIN sends the character to its run point and PLAY to its attack point; other states do
	/// nothing. noAnim snaps into place, otherwise a prPosSpeed / gameSpeed tween runs.
	/// </summary>
	public void SetPos(GameMgr.GAMESTATE gState, bool noAnim = false){
		if (gState.Equals (GameMgr.GAMESTATE.MAIN)) {
			if (noAnim) {
				transform.localPosition = gameMgr.playerRunPoint [myId].transform.localPosition;
                SetSpriteRen();
			} else {
				transform.DOLocalMove (gameMgr.playerRunPoint [myId].transform.localPosition, gameMgr.prPosSpeed / gameMgr.gameSpeed).SetEase (Ease.InOutQuad).SetLoops (1).OnUpdate(() => {
                    SetSpriteRen();
                });
			}
		} else if (gState.Equals (GameMgr.GAMESTATE.PLAY)){
			if (noAnim) {
				transform.localPosition = gameMgr.playerAttackPoint [myId].transform.localPosition;
                SetSpriteRen();
			} else {
                transform.DOLocalMove(gameMgr.playerAttackPoint[myId].transform.localPosition, gameMgr.prPosSpeed / gameMgr.gameSpeed).SetEase(Ease.InOutQuad).SetLoops(1).OnUpdate(() => {
                        SetSpriteRen();
                    });
			}
		}
	}

	public void OnCharacterSkillBtn(){
		// Tapping a dead character in normal mode opens the item shop.
		if (!myState && gameMgr.gameMode == GAMEMODE.NORMAL) {
			MainUI.Instance.MoveShopMenu(E_SHOP_TYPE.ITEM);
		}
	}

    public void SetTargetPer(float per){
        targetPercent = per;
    }

    public float GetTargetPer(){
        if (myEID.Equals(GameMgr.PLAYER.PRIEST))
        {
            if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_6).GetValue() != 0)
            {
                // A priest's treasure 6 lowers the value by its percent: 10 with value 30 gives 7.
                return (float)(targetPercent - (targetPercent * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_6).GetValue() / 100d)));
            }
            else
            {
                return targetPercent;
            }
        }else{
            return targetPercent;
        }
    }

    /// <summary>
    /// Warrior: a treasure 6 chance, checked only while player slot 0 is dead. Archer and magician:
    /// raid mode with the passive set spends one revive charge. The priest has no branch.
    /// </summary>
    void ReviveChkBongsik()
    {
        //張飛、マージン、フリー固定遺物蘇生確率あればここでチェック
        if (myEID.Equals(GameMgr.PLAYER.WARRIOR))
        {
            if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_6).GetValue() != 0 && gameMgr.player[0].myState == false)
            {
                float ranValue = UnityEngine.Random.Range(1f, 100f);
                if (ranValue < DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_6).GetValue())
                {
                    reviveTsChk = true;
                }
            }
        }
        else if (myEID.Equals(GameMgr.PLAYER.ARCHER))
        {
            if (gameMgr.gameMode == GAMEMODE.RAID && DataMgr.Instance.GetParticleValue(2, myEID, 3) * 100 != 0
                && GetReviveCnt() > 0)
            {
                reviveTsChk = true;
                SetReviveCnt(GetReviveCnt() - 1);
            }
        }
        else if (myEID.Equals(GameMgr.PLAYER.MAGICIAN))
        {
            if (gameMgr.gameMode == GAMEMODE.RAID && DataMgr.Instance.GetParticleValue(2, myEID, 3) * 100 != 0
                && GetReviveCnt() > 0)
            {
                reviveTsChk = true;
                SetReviveCnt(GetReviveCnt() - 1);
            }
        }
    }

    public void SetReviveCnt(int value)
    {
        _reviveCnt = value;
    }

    public int GetReviveCnt()
    {
        return _reviveCnt;
    }

    /// <summary>
    /// HP is persisted only in normal mode, so raid damage does not carry over.
    /// </summary>
    public void SaveMyInfo()
    {
        if (GameMgr.Instance.gameMode == GAMEMODE.NORMAL)
        {
            DataMgr.Instance.GetPlayer(myEID).SetCurrentHp(_GetMyHp());
        }
    }

    public void SetSpriteRen()
    {
        // Lower positions draw in front: y 100 gives (450 − 100) / 5 = 70, and y 200 gives 50. The
        // cast truncates toward zero.
        mySpriteRen.sortingOrder = (int)((450 - transform.localPosition.y) / 5);
    }

    /// <summary>
    /// Restarts the ad timer, hides the button and shows a waiting popup, then tries the first ad
    /// provider and falls back to Unity Ads. If neither is available the popup is simply closed and
    /// no reward is given.
    /// </summary>
    public void On_Click_Ads()
    {
        gameMgr.InitPlayerAdsTime();
        SetShowAdsBtn(false);
        //Analytics
        Repro.Track("ads player click");

        PopupMgr.Instance.ShowNetworkPopup();

        if (FenvotroAdfurikun.Instance.IsAvailable())
        {
            FenvotroAdfurikun.Instance.ShowMovieReword(PlayerAdsCB);
        }
        else if (FenvotroUnityAds.Instance.IsUnityAdsAvailable())
        {
            FenvotroUnityAds.Instance.ShowUnityAds(PlayerAdsCB);
        }
        else
        {
            PopupMgr.Instance.HideNetworkPopup();
        }
    }

    public void SetShowAdsBtn(bool chk)
    {
        btnAds.SetActive(chk);
    }

    void PlayerAdsCB(int result)
    {
        // Started by name, so StopCoroutine with the same name, or StopAllCoroutines, can stop it.
        StartCoroutine("PlayerAdsCBCoroutine", result);
    }

    IEnumerator PlayerAdsCBCoroutine(int result)
    {
        // WaitForSeconds uses scaled time, so this delay stretches if the time scale drops.
        yield return new WaitForSeconds(0.5f);

        PopupMgr.Instance.HideNetworkPopup();

        // The int overload excludes the upper bound, so the reward is 5–15.
        long getJewel = UnityEngine.Random.Range(5, 16);
        DataMgr.Instance.SetJewel(getJewel, true);

        // A treasure value above zero also extends the timed attack buff by that amount.
        int time = (int)DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_6).GetValue();
        if (time > 0)
        {
            DataMgr.Instance.SetTimeBuffAtk(DataMgr.Instance.GetTimeBuffAtk() + time, true);
        }

        PopupMgr.Instance.ShowMiniAlertPopup(PopupType.OneBtn, "通知", "広告視聴報酬として\n肉 " + FenvotroUtils.ConvertNumberToString(getJewel) + "個を獲得しました！", null, null);

        //Analytics
        FenvotroAnalytics.Instance.SendTracking("Main", "PlayerAds", DataMgr.Instance.GetReviveCount().ToString(), 1);
    }

    /// <summary>
    /// Puts all seven buff counters back to zero in encoded form, so the getters decode 0 instead
    /// of failing on null strings.
    /// </summary>
    public void _SetInitBuff()
    {
        _criticalTurn = FenvotroEncrypt.XorEncrypt(0);
        _atkBuffTurn = FenvotroEncrypt.XorEncrypt(0);
        _shieldTurn = FenvotroEncrypt.XorEncrypt(0);

        _sPetBuff_1 = FenvotroEncrypt.XorEncrypt(0);
        _sPetBuff_2 = FenvotroEncrypt.XorEncrypt(0);
        _sPetBuff_3 = FenvotroEncrypt.XorEncrypt(0);
        _sPetBuff_4 = FenvotroEncrypt.XorEncrypt(0);
    }

    /// <summary>
    /// Writers encode the turn count and readers decode it. Always use these accessors rather than
    /// touching the fields.
    /// </summary>
    public void _SetCriticalBuffTurn(int turn)
    {
        _criticalTurn = FenvotroEncrypt.XorEncrypt(turn);
    }

    public void _SetAtkBuffTurn(int turn)
    {
        _atkBuffTurn = FenvotroEncrypt.XorEncrypt(turn);
    }

    public void _SetShieldBuffTurn(int turn)
    {
        _shieldTurn = FenvotroEncrypt.XorEncrypt(turn);
    }

    public int _GetCriticalBuffTurn()
    {
        return FenvotroEncrypt.XorDecryptInt(_criticalTurn);
    }

    public int _GetAtkBuffTurn()
    {
        return FenvotroEncrypt.XorDecryptInt(_atkBuffTurn);
    }

    public int _GetShieldBuffTurn()
    {
        return FenvotroEncrypt.XorDecryptInt(_shieldTurn);
    }

    public void _SetPetBuff_1Turn(int turn)
    {
        _sPetBuff_1 = FenvotroEncrypt.XorEncrypt(turn);
    }

    public void _SetPetBuff_2Turn(int turn)
    {
        _sPetBuff_2 = FenvotroEncrypt.XorEncrypt(turn);
    }

    public void _SetPetBuff_3Turn(int turn)
    {
        _sPetBuff_3 = FenvotroEncrypt.XorEncrypt(turn);
    }

    public void _SetPetBuff_4Turn(int turn)
    {
        _sPetBuff_4 = FenvotroEncrypt.XorEncrypt(turn);
    }

    public int _GetPetBuff_1Turn()
    {
        return FenvotroEncrypt.XorDecryptInt(_sPetBuff_1);
    }

    public int _GetPetBuff_2Turn()
    {
        return FenvotroEncrypt.XorDecryptInt(_sPetBuff_2);
    }

    public int _GetPetBuff_3Turn()
    {
        return FenvotroEncrypt.XorDecryptInt(_sPetBuff_3);
    }

    public int _GetPetBuff_4Turn()
    {
        return FenvotroEncrypt.XorDecryptInt(_sPetBuff_4);
    }

    /// <summary>
    /// One queued action. atkID ties it to its block effect, and attackType is 0 for a normal hit,
    /// 1 or 2 for a skill, and 5 for the centre-stage skill. As a struct it is copied on add and
    /// compared by value in Remove.
    /// </summary>
    public struct AttackInfo
    {
        public int atkID;
        public int attackType;
    }
}
