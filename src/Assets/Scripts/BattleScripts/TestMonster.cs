/*
 * Runs one battle monster. CreateMob loads its stats, sprite layout and status-effect slots. The
 * battle manager counts its turns down through MyTurnMin and SetMyTurn, then starts StartAttackChk
 * against a player or, under confusion, StartMonsterAttack against another monster. Both attack
 * paths are chains of DOTween moves: their callbacks apply damage, counters and status effects,
 * then report back to GameMgr and reset the countdown. Damage arrives through HitMe and
 * PoisonHitMe, which lower HP and call MonsterDie at zero to pay gold and advance kill counters;
 * status durations are ticked down by MonsterStateCheck and shown as icons placed by
 * SetSkillStateIcon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

/// <summary>
/// Builds on CharactersMgr, which holds HP, attack, alive flag (myState) and the status-duration
/// counters read through the _Get/_Set helpers.
/// </summary>
public class TestMonster : CharactersMgr
{
    /// <summary>
    /// Gold dropped on death. It is stored only in the string form returned by
    /// FenvotroEncrypt.XorEncrypt and read back through _GetMyCoin.
    /// </summary>
    private string myCoin;
    /// <summary>
    /// Current turn countdown, stored in the same string form as myCoin and read through
    /// _GetMyTurn.
    /// </summary>
    private string myTurn;
    /// <summary>
    /// Countdown value restored by SetMyTurn() after each attack. It is set by CreateMob and by
    /// SetMyTurn(int).
    /// </summary>
    private int saveTurn;
    /// <summary>
    /// NORMAL and BOSS/REALBOSS pick different damage-reduction treasures in GetMyDmg; RAIDBOSS
    /// matches neither branch there.
    /// </summary>
    public MONSTER_TYPE mobType;
    public MonsterAnim myAnims;
    public GameObject hpObj;
    public UILabel turnLabel;
    public GameObject uiSetObj;
    public GameObject spriteCenter;
    public GameObject turnObj;
    public GameObject bossIcon;

    /// <summary>
    /// Mob data id given to CreateMob, used again by SetNormalModeCC to look up status-effect
    /// durations.
    /// </summary>
    private int mySpriteID;
    /// <summary>
    /// Spot in front of the sprite where an attacker stands. It is computed in CreateMob from the
    /// sprite width and used as the destination in StartMonsterAttack.
    /// </summary>
    public Vector3 playerHerePos;
    public SpriteRenderer myRenderer;

    //転生者用パーセンテージ
    public int targetPer;

    //状態異常関連
    public bool moveChk;
    /// <summary>
    /// Status-effect ids this monster can inflict. A value of 0 means the slot is empty; otherwise
    /// value minus one is passed to SetPlayerSkillState. Slots 3 and 4 are assigned only in raid
    /// mode.
    /// </summary>
    private int cc_Skill_1;
    private int cc_Skill_2;
    private int cc_Skill_3;
    private int cc_Skill_4;
    /// <summary>
    /// Trigger chances for the matching cc_Skill slots, compared against random rolls in
    /// SetNormalModeCC and SetRaidModeCC.
    /// </summary>
    private int cc_SkillPer_1;
    private int cc_SkillPer_2;
    private int cc_SkillPer_3;
    private int cc_SkillPer_4;
    /// <summary>
    /// Index into gameMgr.player of the player who provoked this monster. While provoke lasts,
    /// StartAttackChk attacks that player.
    /// </summary>
    private int provoTargetId;
    /// <summary>
    /// Index into gameMgr.player of the player whose damage PoisonHitMe uses.
    /// </summary>
    private int poisonTargetId;
    public MonsterIconSKillEff mobSkillEff;

    /// <summary>
    /// Status icons indexed by status id. SetSkillStateIcon shows or hides them and packs the
    /// visible ones into rows.
    /// </summary>
    public GameObject[] skillIcon;
    /// <summary>
    /// Position of the first icon slot. Later slots are offset from its x in steps of 16.
    /// </summary>
    private Vector2 firstIconPos = new Vector2(-23, 13);
    /// <summary>
    /// Scratch list rebuilt on each icon layout pass. It holds only the icons that are currently
    /// active.
    /// </summary>
    private List<GameObject> iconList = new List<GameObject>();


    /// <summary>
    /// Local position captured in CreateMob. Attack tweens return here, and SetDieAnim snaps back
    /// to it.
    /// </summary>
    private Vector3 savePos;

    private GameMgr gameMgr;

    /// <summary>
    /// Tweens kept so CreateMob can kill leftover death animations when the object is reused.
    /// atkTweener always holds the current stage of the attack chain.
    /// </summary>
    public Tweener myDieTweener;
    public Tweener myRotTweener;
    public Tweener atkTweener;

    /// <summary>
    /// Shared roll field reused by several methods. In StartAttackChk the shield roll and the later
    /// reflect roll both overwrite it.
    /// </summary>
    private float randomCnt;

    //回避行動の確認用
    private int defence;
    public bool realBoss;

    /// <summary>
    /// Casting to long truncates any fractional gold.
    /// </summary>
    public long getCoin { get { return (long)_GetMyCoin(); } }
    public int getTurn { get { return _GetMyTurn(); } }

    public enum MONSTER_TYPE
    {
        NORMAL = 0,
        BOSS,
        REALBOSS,
        RAIDBOSS
    }
    /// <summary>
    /// Looks up the battle manager by its GAMEMGR tag once. Other methods also reach the same
    /// manager through GameMgr.Instance.
    /// </summary>
    private void Awake()
    {
        gameMgr = GameObject.FindGameObjectWithTag("GAMEMGR").GetComponent<GameMgr>();
    }

    //ペットの反射孔用
    public void MonsterDie()
    {
        // Order matters: HP goes to 0 and myState to false first, so later HitMe calls ignore this
        // monster and MonsterStateCheck clears its icons.
        _SetMyHp(0, true);
        myState = false;
        myRenderer.color = Color.gray;
        hpBar.fillAmount = 0;
        hpBar.transform.parent.gameObject.SetActive(false);
        hpLabel.gameObject.SetActive(false);
        turnLabel.gameObject.SetActive(false);
        turnObj.SetActive(false);
        SetAllSkillStateIconOff();
        //ドロップコイン生成
        EffectMgr.Instance.SetGoldEff(spriteCenter.transform.position);

        //ドロップコイン増量テクのチェック
        double drop = _GetMyCoin() * DataMgr.Instance.GetGoldBuffRate();
        // The IDX_4 treasure raises the drop by drop times its value over 100, on top of the gold
        // buff rate already applied.
        if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_4).GetValue() != 0)
        {
            drop += drop * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_4).GetValue() / 100);
        }
        // The drop is paid immediately on death; there is no separate pickup step.
        DataMgr.Instance.SetGold(drop, true);

        SoundMgr.Instance.PlayEFT_OneShot("HitCoin", 1);
        SoundMgr.Instance.PlayEFT_OneShot("effect_08", 1);
        //ミニ演出
        myRotTweener = spriteCenter.transform.DOLocalRotate(Vector3.forward * 500, 0.2f / gameMgr.gameSpeed, RotateMode.WorldAxisAdd)
            .SetEase(Ease.Linear).SetLoops(1).OnComplete(() =>
            {
                // Resets the rotation after the spin so a reused monster starts upright. CreateMob
                // also resets it after killing this tween.
                spriteCenter.transform.localRotation = Quaternion.Euler(0, 0, 0);
            });
        // Keeping the fly-out tween in myDieTweener lets CreateMob kill it if the object is reused
        // before it finishes.
        myDieTweener = spriteCenter.transform.DOLocalMove(Vector2.one * 600, 0.5f / gameMgr.gameSpeed).SetEase(Ease.Linear);
        //ステージクリアカウントを増やす
        gameMgr.SetMonsterDieCount();
        //クエスト用モンスター討伐数を+1する
        DataMgr.Instance.SetQuestValueAdd(E_QUEST_TYPE.MONSTER_KILL, 1, true);
    }
    //回復魔法用
    public void HealMe(double heal)
    {
        // A positive value is added to current HP through the base-class helper, and the heal
        // number is then shown.
        _SetMyHpAddMin(heal, true);
        GameMgr.Instance.HealLabel(this, heal);
    }
    //Get攻撃
    public double GetMyDmg()
    {
        // Damage varies by ±5%: a base of 1000 gives between 950 and 1050 before any treasure cut.
        float rate = UnityEngine.Random.Range(0.95f, 1.05f);
        double dmg = _GetMyDmg() * rate;

        // Only NORMAL uses IDX_10 and only BOSS or REALBOSS use IDX_11. A RAIDBOSS gets no
        // reduction here.
        if (mobType.Equals(MONSTER_TYPE.NORMAL))
        {
            if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_10).GetValue() > 0)
            {
                Debug.Log("これまでのダメージ = " + dmg + "  減少パーセント = " + DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_10).GetValue() +
                    "  減少ダメージ  = " + (long)(dmg * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_10).GetValue() / 100)) + "  結果値 = " +
                    (dmg - (long)(dmg * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_10).GetValue() / 100))));
                // The cut dmg times the treasure value over 100 is truncated to a whole number
                // before it is subtracted. The Debug.Log above prints the same values.
                dmg -= (long)(dmg * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_10).GetValue() / 100));
            }
        }
        else if (mobType.Equals(MONSTER_TYPE.BOSS) || mobType.Equals(MONSTER_TYPE.REALBOSS))
        {
            if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_11).GetValue() > 0)
            {
                Debug.Log("これまでのダメージ = " + dmg + "  減少パーセント = " + DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_11).GetValue() +
                    "  減少ダメージ  = " + (long)(dmg * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_11).GetValue() / 100)) + "  結果値 = " +
                    (dmg - (long)(dmg * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_11).GetValue() / 100))));
                dmg -= (long)(dmg * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_11).GetValue() / 100));
            }
        }


        return dmg;
    }
    //ペット用
    public void SetAnimSpeed()
    {
        // Re-enters idle only when already idling, so a run or attack animation in progress is not
        // interrupted.
        if (myAnims.animState.Equals(MonsterAnim.STATE.IDLE))
        {
            myAnims.SetIdle();
        }
    }
    //プレイヤーの攻撃ターンで呼ばれる。Target自分
    public void HitMe(double dmg, DmgLabel.E_DMG_TYPE type, bool teamkill = false, bool petSkill = false)
    {
        // Hits on a dead monster are ignored completely: no sound, no damage label, no counters.
        if (myState)
        {
            //SE
            if (type.Equals(DmgLabel.E_DMG_TYPE.CRITICAL))
            {
                SoundMgr.Instance.PlayEFT_OneShot("effect_14", 1);
            }
            else if (type.Equals(DmgLabel.E_DMG_TYPE.COUNTER))
            {
                SoundMgr.Instance.PlayEFT_OneShot("effect_15", 1);
            }
            else
            {
                SoundMgr.Instance.PlayEFT_OneShot("MonsterHit 1", 0.7f);
            }

            //メンバーkillカウントを加算する
            if (!teamkill)
            {
                gameMgr.OnHitCount();
                gameMgr.SetHitCount();
            }

            // Damage is applied as negative HP through the same helper HealMe uses.
            _SetMyHpAddMin(-dmg, true);
            EffectMgr.Instance.HitEffect(this.transform.position);
            gameMgr.DmgLabel(this, dmg, type);

            // In raid mode the shared raid-boss HP is kept in step after every hit.
            if (GameMgr.Instance.gameMode.Equals(GAMEMODE.RAID))
            {
                DataMgr.Instance.SetRaidBossHp(_GetMyHp());
            }

            // A hit that takes HP to 0 or below goes to MonsterDie; otherwise the red flash runs.
            if (_GetMyHp() <= 0)
            {
                MonsterDie();
            }
            else
            {
                StartCoroutine("HitMeEff");

                //ペットの連続攻撃チェック用
                if (!petSkill)
                {
                    // A surviving monster clears the one-hit-kill flag unless the hit came from a
                    // pet skill.
                    gameMgr.SetMonsterOneKill(false);
                }
            }
        }
    }
    /// <summary>
    /// Poison tick. It runs only while the poison counter is above zero. Unlike HitMe, it does not
    /// check myState or touch hit counts.
    /// </summary>
    public void PoisonHitMe()
    {
        if (_GetPoisonChk() > 0)
        {
            SoundMgr.Instance.PlayEFT_OneShot("MonsterHit 1", 0.7f);
            // Damage is 30% of the poisoner's current attack. A poisoner with 2.5 damage gives
            // 0.75, which the next line raises to 1.
            var dmg = gameMgr.player[poisonTargetId].GetMyDmg() * 0.3;
            //最低ダメージ1を保障
            if (dmg < 1) { dmg = 1; }
            _SetMyHpAddMin(-dmg, true);
            EffectMgr.Instance.HitEffect(this.transform.position);
            gameMgr.DmgLabel(this, dmg, DmgLabel.E_DMG_TYPE.NORMAL);

            if (GameMgr.Instance.gameMode.Equals(GAMEMODE.RAID))
            {
                DataMgr.Instance.SetRaidBossHp(_GetMyHp());
            }

            if (_GetMyHp() <= 0)
            {
                MonsterDie();
            }
            else
            {
                StartCoroutine("HitMeEff");
            }
        }
    }

    //ペットに蘇生失敗時に呼ばれる
    public void SetDieAnim()
    {
        // Runs only when no death tween is stored. The completion callback clears the field so the
        // animation can run again.
        if (myDieTweener == null)
        {
            // Moves the root transform 150 units on each axis over a fixed 0.5s, not scaled by
            // gameSpeed, then snaps back to savePos.
            myDieTweener = this.transform.DOLocalMove(this.transform.localPosition + Vector3.one * 150, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                transform.localPosition = savePos;
                myDieTweener = null;
            });
        }
    }

    //自分の攻撃ターンで呼ばれる。Attacker自分
    public void StartAttackChk()
    {
        // Resets the manager's error counter at the start of each monster action.
        GameMgr.Instance.errorCount = 0;

        //ターゲット確認
        var target = gameMgr.setTargetPlayer();

        //挑発処理
        if (_GetProvoChk() > 0)
        {
            if (gameMgr.player[provoTargetId].myState)
            {
                target = gameMgr.player[provoTargetId];
            }
        }

        float atkMoveSpeed = gameMgr.prAtkMoveSpeed;
        // Damage and the dodge result are rolled once, before any movement, and reused by every
        // later stage of the chain.
        double dmg = GetMyDmg();
        defence = DmgLabel.E_DMG_TYPE.NORMAL.GetHashCode();

        // With no target the method does nothing. Neither MobAttackEnd nor SetMyTurn is called on
        // that path.
        if (target != null)
        {
            //回避チェック
            bool targetSideStep = target.SideStepCheck();

            //攻撃開始。カウントが一致したら
            atkTweener = this.transform.DOLocalMove(gameMgr.playerAttackPoint[target.getId].transform.localPosition + Vector3.right * 100, atkMoveSpeed)
                .SetEase(Ease.InCirc).OnStart(() =>
                {
                    spriteCenter.transform.localScale = new Vector3(100, 100, 1);
                    if (!targetSideStep)
                    {
                        //メイン盾がいたら、確率で盾を発動。
                        if (!target.Equals(gameMgr.player[0]) && gameMgr.player[0].myState && DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_7).GetValue() != 0 && gameMgr.player[0]._GetShieldBuffTurn() > 0)
                        {
                            randomCnt = UnityEngine.Random.Range(1f, 100f);
                            if (randomCnt <= DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_7).GetValue())
                            {
                                target = gameMgr.player[0];

                                defence = DmgLabel.E_DMG_TYPE.DEFENCE.GetHashCode();
                            }
                        }

                        //杖が反射処理
						target.MonsterHitMe(dmg);
                    }
                    // moveChk stays true until the monster is back at savePos.
                    moveChk = true;
                    myAnims.SetRun();
                }).OnUpdate(()=> 
                {
                    SetSpriteRen();
                }).OnComplete(()=> 
                {
                myAnims.SetAttack();

                //攻撃Back
                atkTweener = this.transform.DOLocalMoveX(this.transform.localPosition.x - 60, 0.1f/gameMgr.gameSpeed).SetEase(Ease.Linear)
                        .OnUpdate(() =>
                        {
                            SetSpriteRen();
                        }).OnComplete(() =>
                        {
                            // A dodged attack deals no damage, no counter and no status effect;
                            // the target only plays its side-step.
                            if (!targetSideStep)
                            {
                                //ダメージを相手に与える。
                                target.MonsterHitMeEff(dmg, (DmgLabel.E_DMG_TYPE)defence);

                                //杖効果の有無を考慮して
                                randomCnt = UnityEngine.Random.Range(1f, 100f);
                                //少女の確認
                                if (target.myEID.Equals(GameMgr.PLAYER.MAGICIAN))
                                {
                                    if (DataMgr.Instance.GetTreasure(target.myEID, E_TREASURE.IDX_5).GetValue() != 0)
                                    {
                                        Debug.Log(target._GetAtkBuffTurn());
                                        //反射処理
                                        if (target._GetAtkBuffTurn() > 0 && randomCnt <= DataMgr.Instance.GetTreasure(target.myEID, E_TREASURE.IDX_5).GetValue())
                                        {
                                            HitMe(target.GetMyDmg(), DmgLabel.E_DMG_TYPE.COUNTER, true);
                                        }
                                    }
                                }
                                //盾の確認
                                if (_GetProvoChk() > 0 && target.myEID.Equals(GameMgr.PLAYER.WARRIOR))
                                {
                                    if (DataMgr.Instance.GetTreasure(target.myEID, E_TREASURE.IDX_4).GetValue() != 0)
                                    {
                                        //反射処理
                                        if (randomCnt <= DataMgr.Instance.GetTreasure(target.myEID, E_TREASURE.IDX_4).GetValue())
                                        {
                                            HitMe(target.GetMyDmg(), DmgLabel.E_DMG_TYPE.COUNTER, true);
                                        }
                                    }
                                }
                                // Status effects are attempted only when this monster is not
                                // silenced and the target has no pet-4 buff turns.
                                if (_GetSilenceChk() <= 0 && target._GetPetBuff_4Turn() < 1)
                                {
                                    if (GameMgr.Instance.gameMode.Equals(GAMEMODE.NORMAL))
                                    {
                                        SetNormalModeCC(target);
                                    }
                                    else if (GameMgr.Instance.gameMode.Equals(GAMEMODE.RAID))
                                    {
                                        SetRaidModeCC(target);
                                    }
                                }
                            }
                            else
                            {
                                target.SideStepStart();
                            }

                            // Steps back 60 units so the monster ends at its pre-lunge x before
                            // running home.
                            atkTweener = this.transform.DOLocalMoveX(this.transform.localPosition.x + 60, 0.1f/gameMgr.gameSpeed).SetEase(Ease.Linear)
                            .OnUpdate(() =>
                            {
                                SetSpriteRen();
                            }).OnComplete(() =>
                            {
                                myAnims.SetRun();
                                // Flips the sprite horizontally for the run back; the next stage
                                // restores scale 100 on arrival.
                                spriteCenter.transform.localScale = new Vector3(-100, 100, 1);

                                atkTweener = this.transform.DOLocalMove(savePos, atkMoveSpeed).SetEase(Ease.InCirc)
                                        .OnUpdate(() =>
                                        {
                                            SetSpriteRen();
                                        })
                                        .OnComplete(() =>
                                        {
                                            spriteCenter.transform.localScale = new Vector3(100, 100, 1);
                                            moveChk = false;
                                            myAnims.SetIdle();

                                            // Ending the attack: the manager is told first, then
                                            // the countdown is restored to saveTurn.
                                            gameMgr.MobAttackEnd();
                                            this.SetMyTurn();
                                        });
                        });
                });
            });
        }
    }

    //モンスターは毎回ターゲットランダムじゃないといけない
    public void StartMonsterAttack()
    {
       // Confused attack: the manager picks another monster. The sprite faces it based on whether
       // it stands to the right or left.
       var target = gameMgr.SetTargetMobRan(this);
        GameMgr.Instance.errorCount = 0;

        if (target != null)
        {
            float atkMoveSpeed = gameMgr.prAtkMoveSpeed;

            // Faces right (negative x scale) when the target stands at or to the right of this
            // monster, otherwise left.
            if (this.transform.localPosition.x <= target.playerHerePos.x)
            {
                spriteCenter.transform.localScale = new Vector3(-100, 100, 1);
            }
            else
            {
                spriteCenter.transform.localScale = Vector3.one * 100;
            }

            moveChk = true;
            atkTweener = this.transform.DOLocalMove(target.playerHerePos, atkMoveSpeed).SetEase(Ease.InCirc)
                .OnStart(() =>
                {
                    myAnims.SetRun();
                }).OnUpdate(()=> 
                {
                    SetSpriteRen();
                }).OnComplete(()=> 
                {
                    spriteCenter.transform.localScale = new Vector3(-100, 100, 1);
                    myAnims.SetAttack();

                    //攻撃Back
                    atkTweener = transform.DOLocalMoveX(transform.localPosition.x + 60, 0.1f/gameMgr.gameSpeed).SetEase(Ease.Linear)
                    .OnUpdate(() =>
                    {
                        SetSpriteRen();
                    }).OnComplete(() =>
                    {
                        // The hit uses teamkill=true, so it adds no player hit count. If the
                        // target survives, its one-kill flag is still cleared because petSkill is
                        // false.
                        target.HitMe(GetMyDmg(), DmgLabel.E_DMG_TYPE.NORMAL, true);

                        atkTweener = transform.DOLocalMoveX(transform.localPosition.x - 60, 0.1f/gameMgr.gameSpeed).SetEase(Ease.Linear)
                        .OnUpdate(() =>
                        {
                            SetSpriteRen();
                        }).OnComplete(() =>
                        {
                            myAnims.SetRun();

                            // Faces the sprite toward savePos before running home, using the same
                            // left/right rule as the outbound run.
                            if (transform.localPosition.x <= savePos.x)
                            {
                                spriteCenter.transform.localScale = new Vector3(-100, 100, 1);
                            }
                            else
                            {
                                spriteCenter.transform.localScale = Vector3.one * 100;
                            }

                            atkTweener = transform.DOLocalMove(savePos, atkMoveSpeed).SetEase(Ease.InCirc)
                                    .OnUpdate(() =>
                                    {
                                        SetSpriteRen();
                                    })
                                    .OnComplete(() =>
                                    {
                                        spriteCenter.transform.localScale = Vector3.one * 100;
                                        moveChk = false;
                                        myAnims.SetIdle();

                                        // This path reports through MobChaosAttackEnd rather than
                                        // MobAttackEnd.
                                        gameMgr.MobChaosAttackEnd();

                                        this.SetMyTurn();
                                    });
                        });
                    });
                });
        }
        else
        {
            moveChk = false;
            myAnims.SetIdle();
            gameMgr.MobChaosAttackEnd();
            this.SetMyTurn();
        }
    }

    //戦闘キャンセル用
    public void InitState()
    {
        // Clears base-class state, then hides all status icons and their effects.
        _SetInitState();

        SetAllSkillStateIconOff();
    }

    /// <summary>
    /// Normal-mode status roll. One 1–100 roll decides both slots: slot 1 hits when the roll is at
    /// or below its chance, slot 2 when the roll is above 100 minus its chance. With 30 and 20, a
    /// roll of 25 gives slot 1 only and 85 gives slot 2 only. With 60 and 50, a roll of 55 gives
    /// both.
    /// </summary>
    public void SetNormalModeCC(TestPlayer target)
    {
        int turn = 0;
        randomCnt = UnityEngine.Random.Range(1f, 100f);
        if (cc_Skill_1 != 0 && randomCnt <= cc_SkillPer_1)
        {
            // Duration comes from the mob data of mySpriteID. It is then cut by the target's class
            // treasure (warrior IDX_5, archer and magician IDX_8, priest IDX_7): the cut is turn
            // times the treasure value over 100, truncated to int.
            turn = gameMgr.GetMobData(mySpriteID).GetCCTurn(1);
            if (target.myEID.Equals(GameMgr.PLAYER.WARRIOR))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_5).GetValue() != 0)
                {
                    turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_5).GetValue() / 100)));
                }
            }
            else if (target.myEID.Equals(GameMgr.PLAYER.ARCHER))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_8).GetValue() != 0)
                {
                    turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_8).GetValue() / 100)));
                }
            }
            else if (target.myEID.Equals(GameMgr.PLAYER.MAGICIAN))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_8).GetValue() != 0)
                {
                    turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_8).GetValue() / 100)));
                }
            }
            else if (target.myEID.Equals(GameMgr.PLAYER.PRIEST))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_7).GetValue() != 0)
                {
                    turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_7).GetValue() / 100)));
                }
            }
            // Status id 1 (index 0 after the minus one) also passes this monster so the player
            // knows who provoked it.
            if (cc_Skill_1.Equals(1))
            {
                //挑発
                target.SetPlayerSkillState(cc_Skill_1 - 1, turn, this);
            }
            else
            {
                target.SetPlayerSkillState(cc_Skill_1 - 1, turn);
            }
        }
        // Repeats the class-based duration cut used for slot 1. SetCCTurnTreasureCheck applies the
        // same cut in raid mode.
        if (cc_Skill_2 != 0 && randomCnt > 100 - cc_SkillPer_2)
        {
            turn = gameMgr.GetMobData(mySpriteID).GetCCTurn(2);
            if (target.myEID.Equals(GameMgr.PLAYER.WARRIOR))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_5).GetValue() != 0)
                {
                    turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_5).GetValue() / 100)));
                }
            }
            else if (target.myEID.Equals(GameMgr.PLAYER.ARCHER))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_8).GetValue() != 0)
                {
                    turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_8).GetValue() / 100)));
                }
            }
            else if (target.myEID.Equals(GameMgr.PLAYER.MAGICIAN))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_8).GetValue() != 0)
                {
                    turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_8).GetValue() / 100)));
                }
            }
            else if (target.myEID.Equals(GameMgr.PLAYER.PRIEST))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_7).GetValue() != 0)
                {
                    turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_7).GetValue() / 100)));
                }
            }
            if (cc_Skill_2.Equals(1))
            {
                //挑発
                target.SetPlayerSkillState(cc_Skill_2 - 1, turn, this);
            }
            else
            {
                target.SetPlayerSkillState(cc_Skill_2 - 1, turn);
            }
        }
    }

    /// <summary>
    /// Raid-mode status roll. Each of four slots gets its own 0–99 roll and succeeds when the roll
    /// is at or below its chance, so a chance of 30 succeeds on 31 of the 100 values. Durations
    /// come from the current raid wave's data.
    /// </summary>
    public void SetRaidModeCC(TestPlayer target)
    {
        int turn = 0;
        int offerChk = UnityEngine.Random.Range(0, 100);
        int offerCount = 0;
        if (cc_Skill_1 != 0 && offerChk <= cc_SkillPer_1)
        {
            turn = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCCTurn(1);
            turn = SetCCTurnTreasureCheck(target, turn);
            if (cc_Skill_1.Equals(1))
            {
                //挑発
                target.SetPlayerSkillState(cc_Skill_1 - 1, turn, this);
            }
            else
            {
                target.SetPlayerSkillState(cc_Skill_1 - 1, turn);
            }
            offerCount += 1;
        }

        offerChk = UnityEngine.Random.Range(0, 100);
        if (cc_Skill_2 != 0 && offerChk <= cc_SkillPer_2)
        {
            turn = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCCTurn(2);
            turn = SetCCTurnTreasureCheck(target, turn);
            if (cc_Skill_2.Equals(1))
            {
                //挑発
                target.SetPlayerSkillState(cc_Skill_2 - 1, turn, this);
            }
            else
            {
                target.SetPlayerSkillState(cc_Skill_2 - 1, turn);
            }
            offerCount += 1;
        }

        offerChk = UnityEngine.Random.Range(0, 100);
        // Once two slots have succeeded, slots 3 and 4 are skipped, so at most two statuses land
        // per attack. A roll is still drawn before each check.
        if (offerCount > 1) { return; }
        if (cc_Skill_3 != 0 && offerChk <= cc_SkillPer_3)
        {
            turn = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCCTurn(3);
            turn = SetCCTurnTreasureCheck(target, turn);
            if (cc_Skill_3.Equals(1))
            {
                //挑発
                target.SetPlayerSkillState(cc_Skill_3 - 1, turn, this);
            }
            else
            {
                target.SetPlayerSkillState(cc_Skill_3 - 1, turn);
            }
            offerCount += 1;
        }

        offerChk = UnityEngine.Random.Range(0, 100);
        if (offerCount > 1) { return; }
        if (cc_Skill_4 != 0 && offerChk <= cc_SkillPer_4)
        {
            turn = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCCTurn(4);
            turn = SetCCTurnTreasureCheck(target, turn);
            if (cc_Skill_4.Equals(1))
            {
                //挑発
                target.SetPlayerSkillState(cc_Skill_4 - 1, turn, this);
            }
            else
            {
                target.SetPlayerSkillState(cc_Skill_4 - 1, turn);
            }
        }
    }

    /// <summary>
    /// Shortens a status duration by the target's class treasure and returns it. Targets of any
    /// other class get the duration unchanged.
    /// </summary>
    public int SetCCTurnTreasureCheck(TestPlayer target, int turn)
    {
        if (target.myEID.Equals(GameMgr.PLAYER.WARRIOR))
        {
            if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_5).GetValue() != 0)
            {
                turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_5).GetValue() / 100)));
            }
        }
        else if (target.myEID.Equals(GameMgr.PLAYER.ARCHER))
        {
            if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_8).GetValue() != 0)
            {
                turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_8).GetValue() / 100)));
            }
        }
        else if (target.myEID.Equals(GameMgr.PLAYER.MAGICIAN))
        {
            if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_8).GetValue() != 0)
            {
                turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_8).GetValue() / 100)));
            }
        }
        else if (target.myEID.Equals(GameMgr.PLAYER.PRIEST))
        {
            if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_7).GetValue() != 0)
            {
                turn = (int)(turn - (turn * (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_7).GetValue() / 100)));
            }
        }

        return turn;
    }

    //モンスターの状態異常のチェック
    public void MonsterStateCheck()
    {
        // Ticks each status down by one per call. When one reaches zero its icon is hidden through
        // SetSkillStateIcon's default onChk of 0.
        var provo = _GetProvoChk();
        var stun = _GetStunChk();
        var silence = _GetSilenceChk();
        var chaos = _GetChaosChk();
        var poison = _GetPoisonChk();

        //挑発が切れたら-1する
        if (provo > 0)
        {
            provo -= 1;
            _SetProvoChk(provo);
            //アイコンを外す
            if (provo < 1)
            {
                SetSkillStateIcon(PlayerSkillMgr.SkillState.PROVOKE.GetHashCode());
            }
        }
        //スタンが切れたら-1する
        if (stun > 0)
        {
            stun -= 1;
            _SetStunChk(stun);
            //アイコンを外す
            if (stun < 1)
            {
                SetSkillStateIcon(PlayerSkillMgr.SkillState.STUN.GetHashCode());
            }
        }
        //沈黙が切れたら-1する
        if (silence > 0)
        {
            silence -= 1;
            _SetSilenceChk(silence);
            //アイコンを外す
            if (silence < 1)
            {
                SetSkillStateIcon(PlayerSkillMgr.SkillState.SILENCE.GetHashCode());
            }
        }
        //混乱が切れたら-1する
        if (chaos > 0)
        {
            chaos -= 1;
            _SetChaosChk(chaos);
            //アイコンを外す
            if (chaos < 1)
            {
                SetSkillStateIcon(PlayerSkillMgr.SkillState.CHAOS.GetHashCode());
            }
        }
        //毒が切れたら-1する
        if (poison > 0)
        {
            poison -= 1;
            _SetPoisonChk(poison);
            //アイコンを外す
            if (poison < 1)
            {
                SetSkillStateIcon(PlayerSkillMgr.SkillState.POISON.GetHashCode());
            }
        }

        // A dead monster loses all icons even if some counters are still above zero.
        if (!myState)
        {
            SetAllSkillStateIconOff();
        }
    }


    /// <summary>
    /// Restores the countdown to saveTurn after an attack.
    /// </summary>
    public void SetMyTurn()
    {
        _SetMyTurn(saveTurn);
    }
    /// <summary>
    /// Lowers the countdown by one. No lower bound is applied here.
    /// </summary>
    public void MyTurnMin()
    {
        int myTurn = _GetMyTurn();
        myTurn -= 1;
        _SetMyTurn(myTurn);
    }
    /// <summary>
    /// Reuses this object as a new monster: it activates it, loads the sprite and status data, sets
    /// stats and position, and starts idle. It must run before any attack, since it sets savePos,
    /// saveTurn and playerHerePos.
    /// </summary>
    public void CreateMob(double dmg, double hp, double maxHP, double gold, int turn, int level, int imgID = 1)
    {
        this.gameObject.SetActive(true);

        myRenderer.sprite = MonsterMgr.Instance.GetSprite(GameMgr.Instance.GetMobData(imgID).GetSpriteName());

        mySpriteID = imgID;

        hpBar.transform.parent.gameObject.SetActive(true);

        // Kill(false) stops a leftover death spin or fly-out without running its completion, then
        // rotation and scale are reset by hand.
        myRotTweener.Kill(false);
        myDieTweener.Kill(false);
        spriteCenter.transform.localRotation = Quaternion.Euler(0, 0, 0);
        myRenderer.transform.localScale = Vector2.one;


        //サイズ合わせ
        float posX = this.transform.localPosition.x - myRenderer.sprite.texture.width * 0.5f;
        float posY = myRenderer.sprite.texture.height * 0.5f;
        spriteCenter.transform.localPosition = Vector2.up * posY;
        myRenderer.transform.localPosition = Vector2.up * (-posY * 0.01f);

        //プレイヤー攻撃する見られる場所
        playerHerePos = new Vector3(posX - 40, this.transform.localPosition.y);
        hpObj.transform.localPosition = Vector2.up * (myRenderer.sprite.texture.height + 5);
        // Real bosses place the HP bar relative to spriteCenter instead of above the texture. The
        // turn counter always sits 62 right and 14 up from the bar.
        if (realBoss)
        {
            hpObj.transform.localPosition = new Vector2(spriteCenter.transform.localPosition.x + 100, spriteCenter.transform.localPosition.y + 100);
        }
        turnObj.transform.localPosition = new Vector2(hpObj.transform.localPosition.x + 62, hpObj.transform.localPosition.y+14);

        turnObj.SetActive(true);
        myState = true;
        SetSpriteRen();

        //状態異常確認
        if (GameMgr.Instance.gameMode.Equals(GAMEMODE.NORMAL))
        {
            cc_Skill_1 = gameMgr.GetMobData(imgID).GetCC(1);
            cc_Skill_2 = gameMgr.GetMobData(imgID).GetCC(2);
            cc_SkillPer_1 = gameMgr.GetMobData(imgID).GetCCPer(1);
            cc_SkillPer_2 = gameMgr.GetMobData(imgID).GetCCPer(2);
        }
        else if (GameMgr.Instance.gameMode.Equals(GAMEMODE.RAID))
        {
            cc_Skill_1 = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCC(1);
            cc_Skill_2 = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCC(2);
            cc_Skill_3 = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCC(3);
            cc_Skill_4 = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCC(4);

            cc_SkillPer_1 = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCCPer(1);
            cc_SkillPer_2 = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCCPer(2);
            cc_SkillPer_3 = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCCPer(3);
            cc_SkillPer_4 = DataMgr.Instance.GetRaid(DataMgr.Instance.GetRaidWave()).GetCCPer(4);
        }

        //初期化
        if (hp < 1)
        {
            hp = 1;
        }

        _SetInitInfo(dmg, maxHP);
        _SetMyCoin(gold);
        _SetMyTurn(turn);
        saveTurn = turn;
        _SetMyHp(hp, true);
        // savePos is captured here, so later attacks return to wherever the monster stood when it
        // was created.
        savePos = transform.localPosition;
        myRenderer.color = Color.white;
        turnLabel.gameObject.SetActive(true);

        //待機モーション開始
        myAnims.initPosY = myRenderer.transform.localPosition.y;
        myAnims.SetIdle();

        _SetInitState();
    }
    /// <summary>
    /// Flashes the sprite red for 0.1s. The callers start it by name, with
    /// StartCoroutine("HitMeEff").
    /// </summary>
    private IEnumerator HitMeEff()
    {
        myRenderer.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        myRenderer.color = Color.white;
    }
    public void _SetMyCoin(double coin)
    {
        myCoin = FenvotroEncrypt.XorEncrypt(coin);
    }
    public double _GetMyCoin()
    {
        return FenvotroEncrypt.XorDecryptDouble(myCoin);
    }
    public void _SetMyTurn(int turn)
    {
        myTurn = FenvotroEncrypt.XorEncrypt(turn);
        // The label shows the plain number while the stored field keeps only the encrypted string.
        turnLabel.text = turn.ToString();
    }
    public int _GetMyTurn()
    {
        return FenvotroEncrypt.XorDecryptInt(myTurn);
    }

    //プレイヤーのスキルから呼ばれる関数
    public void SetSkillState(int skillStateID, int turn = 0, int playerId = 0)
    {
        if (myState)
        {
            if (GetSkillState(skillStateID) < turn)
            {
                //挑発効果
                if (skillStateID.Equals(PlayerSkillMgr.SkillState.PROVOKE.GetHashCode()))
                {
                    _SetProvoChk(turn);
                    // Provoke and poison also remember which player applied them. StartAttackChk
                    // and PoisonHitMe read these ids.
                    provoTargetId = playerId;
                }
                //スタン
                else if (skillStateID.Equals(PlayerSkillMgr.SkillState.STUN.GetHashCode()))
                {
                    _SetStunChk(turn);
                }
                //沈黙スキル
                else if (skillStateID.Equals(PlayerSkillMgr.SkillState.SILENCE.GetHashCode()))
                {
                    _SetSilenceChk(turn);
                }
                //混乱効果
                else if (skillStateID.Equals(PlayerSkillMgr.SkillState.CHAOS.GetHashCode()))
                {
                    _SetChaosChk(turn);
                }
                // 毒
                else if (skillStateID.Equals(PlayerSkillMgr.SkillState.POISON.GetHashCode()))
                {
                    _SetPoisonChk(turn);
                    poisonTargetId = playerId;
                }

                // A nonzero turn shows the icon and effect; turn 0 in the dead branch hides them.
                SetSkillStateIcon(skillStateID, turn);
            }
        }
        //復活したら、エラー発生して無理だから
        else
        {
            if (turn == 0)
            {
                //挑発効果
                if (skillStateID.Equals(PlayerSkillMgr.SkillState.PROVOKE.GetHashCode()))
                {
                    _SetProvoChk(turn);
                    provoTargetId = playerId;
                }
                //スタン
                else if (skillStateID.Equals(PlayerSkillMgr.SkillState.STUN.GetHashCode()))
                {
                    _SetStunChk(turn);
                }
                //沈黙スキル
                else if (skillStateID.Equals(PlayerSkillMgr.SkillState.SILENCE.GetHashCode()))
                {
                    _SetSilenceChk(turn);
                }
                //混乱効果
                else if (skillStateID.Equals(PlayerSkillMgr.SkillState.CHAOS.GetHashCode()))
                {
                    _SetChaosChk(turn);
                }
                else if (skillStateID.Equals(PlayerSkillMgr.SkillState.POISON.GetHashCode()))
                {
                    _SetPoisonChk(turn);
                }

                SetSkillStateIcon(skillStateID, turn);
            }
        }
    }
    /// <summary>
    /// Returns the remaining turns for a status id, or 0 for ids that match none of the five
    /// checks.
    /// </summary>
    public int GetSkillState(int skillID)
    {
        //挑発確認
        if (skillID.Equals(PlayerSkillMgr.SkillState.PROVOKE.GetHashCode()))
        {
            return _GetProvoChk();
        }
        //スタン確認
        else if (skillID.Equals(PlayerSkillMgr.SkillState.STUN.GetHashCode()))
        {
            return _GetStunChk();
        }
        //沈黙確認
        else if (skillID.Equals(PlayerSkillMgr.SkillState.SILENCE.GetHashCode()))
        {
            return _GetSilenceChk();
        }
        //混乱確認
        else if (skillID.Equals(PlayerSkillMgr.SkillState.CHAOS.GetHashCode()))
        {
            return _GetChaosChk();
        }
        //毒確認
        else if (skillID.Equals(PlayerSkillMgr.SkillState.POISON.GetHashCode()))
        {
            return _GetPoisonChk();
        }

        return 0;
    }

    //ICONの独自エフェクト呼出確認関数
    public void SetOnIconEff(int IconEffID)
    {
        for (int i = 0; i < mobSkillEff.skillIconEff.Length; i++)
        {
            if (i.Equals(IconEffID))
            {
                if (IconEffID.Equals(PlayerSkillMgr.SkillState.POISON.GetHashCode()))
                {
                    mobSkillEff.skillIconEff[i].transform.localPosition = Vector2.up * (myRenderer.sprite.texture.height / 2);
                }
                else
                {
                    mobSkillEff.skillIconEff[i].transform.localPosition = Vector2.up * (myRenderer.sprite.texture.height - 20);
                }

                mobSkillEff.skillIconEff[i].SetActive(true);
            }
            else
            {
                mobSkillEff.skillIconEff[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Hides one effect, then re-shows any status still active. Because SetOnIconEff hides the rest
    /// each time, the highest-index active status is the one left visible.
    /// </summary>
    public void SetOffIconEff(int IconEffID)
    {
        mobSkillEff.skillIconEff[IconEffID].SetActive(false);
        for (int i = 0; i < mobSkillEff.skillIconEff.Length; i++)
        {
            if (MobSkillIconChk(i))
            {
                SetOnIconEff(i);
            }
        }
    }
    /// <summary>
    /// Indices 0 to 4 are checked against provoke, stun, silence, chaos and poison counters in that
    /// order.
    /// </summary>
    public bool MobSkillIconChk(int iconID)
    {
        if (iconID.Equals(0) && _GetProvoChk() > 0)
        {
            return true;
        }
        if (iconID.Equals(1) && _GetStunChk() > 0)
        {
            return true;
        }
        if (iconID.Equals(2) && _GetSilenceChk() > 0)
        {
            return true;
        }
        if (iconID.Equals(3) && _GetChaosChk() > 0)
        {
            return true;
        }
        if (iconID.Equals(4) && _GetPoisonChk() > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// onChk of 0 hides the icon and its effect; any other value shows them. The visible icons are
    /// then packed left to right.
    /// </summary>
    private void SetSkillStateIcon(int iconID, int onChk = 0)
    {
        if (onChk == 0)
        {
            skillIcon[iconID].SetActive(false);
            SetOffIconEff(iconID);
        }
        else
        {
            skillIcon[iconID].SetActive(true);
            SetOnIconEff(iconID);
        }

        //表示位置調整
        iconList.Clear();
        for (int i = 0; i < skillIcon.Length; i++)
        {
            if (skillIcon[i].activeSelf)
            {
                iconList.Add(skillIcon[i]);
            }
        }

        // Five icons per row, 16 units apart. Indices 0–4 sit at x −23, −7, 9, 25, 41 with y 13,
        // and the sixth wraps back to x −23 at y 29.
        for (int j = 0; j < iconList.Count; j++)
        {
            if (j < 5)
            {
                iconList[j].transform.localPosition = new Vector2(firstIconPos.x + (j * 16), 13);
            }
            else
            {
                iconList[j].transform.localPosition = new Vector2(firstIconPos.x + ((j - 5) * 16), 29);
            }
        }
    }
    /// <summary>
    /// Hides all icons and effects directly, without touching the status counters.
    /// </summary>
    public void SetAllSkillStateIconOff()
    {
        for (int i = 0; i < skillIcon.Length; i++)
        {
            skillIcon[i].SetActive(false);
        }
        for (int i = 0; i < mobSkillEff.skillIconEff.Length; i++)
        {
            mobSkillEff.skillIconEff[i].SetActive(false);
        }


        iconList.Clear();
    }
    public void SetSpriteRen()
    {
        // Lower positions draw in front: at y 100 the order is (450−100)/5 = 70, at y 200 it is
        // 50. Every tween stage calls this so overlap stays right while moving.
        myRenderer.sortingOrder = (int)((450.0f - transform.localPosition.y) / 5);
    }
    /// <summary>
    /// Scales max HP, truncates it to a whole number and fills current HP to it. A max of 1000 with
    /// 1.5 gives 1500/1500.
    /// </summary>
    public void SetMyHpMul(float value)
    {
        double hp = _GetMyMaxHp();
        hp = (long)(hp * value);
        _SetMyMaxHp(hp);
        _SetMyHp(hp, true);
    }
    /// <summary>
    /// Sets the countdown and also makes it the new reset value used by SetMyTurn().
    /// </summary>
    public void SetMyTurn(int turn)
    {
        _SetMyTurn(turn);
        saveTurn = turn;
    }
}
