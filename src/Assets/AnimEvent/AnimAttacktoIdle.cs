/*
 * Spawns the visual and sound effects for one character's attacks, heals and skills, and forwards
 * attack and heal starts to its TestPlayer. Start finds the TestPlayer two levels up the hierarchy
 * and caches its id, so every other method depends on Start having run first. Each later call
 * reads the player's skill flags (skillChk, skillChk1 to skillChk3), testing them in order so the
 * first true flag wins. It then places an effect held by EffectMgr and plays a SoundMgr clip.
 * Effect speeds and tween durations are scaled by GameMgr.gameSpeed.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class AnimAttacktoIdle : MonoBehaviour
{
    public Animator myAnim;

    private int myId;
    private TestPlayer player;

    void Start()
    {
        // GetComponent is called on the grandparent, so this throws if the object has fewer than
        // two ancestors.
        player = transform.parent.parent.GetComponent<TestPlayer>();
        // The id is read once here, so later changes to the player's id are not seen by this
        // component.
        myId = player.getId;
    }
    /// <summary>
    /// 인식 정확도 늘리기 위해서 이벤트 넣음
    /// </summary>
    public void SetAttackChk()
    {
        // Id 3 takes the heal path and every other id attacks.
        if (myId == 3)
        {
            player.StartHealTarget();
        }
        else
        {
            player.StartAttackTarget();
        }
    }

    /// <summary>
    /// 사망할 때 애니메이션을 정각 멈추기 하면 됨.
    /// </summary>
    public void SetDieLoop()
    {
        // Jumps the current animator state to the midpoint of its clip.
        myAnim.ForceStateNormalizedTime(0.5f);
    }

    /// <summary>
    /// 사제 스킬이펙트
    /// </summary>
    public void SetSkill5Eff()
    {
        TestPlayer.AttackInfo _info = player.myAttackSet[0];
        if (_info.attackType.Equals(5))
        {
        }
    }

    /// <summary>
    /// 봉식이 스킬이펙트
    /// </summary>
    public void SetBongsikSkillEff()
    {
        // 짧은 공격스킬
        if (player.skillChk1)
        {
            // Takes the first inactive pooled effect, so at most one is spawned per call and none
            // if the whole pool is active.
            for (int i = 0; i < EffectMgr.Instance.bongSkill1.Length; i++)
            {
                if (!EffectMgr.Instance.bongSkill1[i].gameObject.activeSelf)
                {
                    // Placed 60 units to the right of the target's local position.
                    EffectMgr.Instance.bongSkill1[i].transform.localPosition = player.myTarget.transform.localPosition + Vector3.right * 60f;
                    EffectMgr.Instance.bongSkill1[i].speed = GameMgr.Instance.gameSpeed;
                    EffectMgr.Instance.bongSkill1[i].gameObject.SetActive(true);
                    break;
                }
            }
            // The sound plays even when no free effect was found.
            SoundMgr.Instance.PlayEFT_OneShot("BongSikSkill1Eff");
        }
        // 긴 공격스킬
        else if (player.skillChk2)
        {

            // The long skill reuses the same pool, offset and sound as the short skill.
            for (int i = 0; i < EffectMgr.Instance.bongSkill1.Length; i++)
            {
                if (!EffectMgr.Instance.bongSkill1[i].gameObject.activeSelf)
                {
                    EffectMgr.Instance.bongSkill1[i].transform.localPosition = player.myTarget.transform.localPosition + Vector3.right * 60f;
                    EffectMgr.Instance.bongSkill1[i].speed = GameMgr.Instance.gameSpeed;
                    EffectMgr.Instance.bongSkill1[i].gameObject.SetActive(true);
                    break;
                }
            }
            SoundMgr.Instance.PlayEFT_OneShot("BongSikSkill1Eff");
        }

        else if (player.skillChk3)
        {
            // Started on EffectMgr, so the coroutine's lifetime follows EffectMgr rather than this
            // object.
            EffectMgr.Instance.StartCoroutine(EffectMgr.Instance.SetBongsikSkill3());
        }
    }

    /// <summary>
    /// 피격효과 처리
    /// </summary>
    public void StartBongsikBloodEff()
    {
    }

    /// <summary>
    /// 봉식이 스킬 3 체크
    /// </summary>
    public void BongsikSkill3Chk()
    {
        if (player.skillChk3)
        {
        }
    }

    /// <summary>
    /// 궁수 기본공격
    /// </summary>
    public void SetArcherAttackEff()
    {
        // Skill flags are only checked while skillChk is set; otherwise the basic attack effect
        // plays.
        if (player.skillChk)
        {
            // 방사형 스킬
            if (player.skillChk1)
            {
                EffectMgr.Instance.acSkill1.StartSkillEff1();
                SoundMgr.Instance.PlayEFT_OneShot("ArcherSkill1Eff");
            }

            // 관통 스킬
            else if (player.skillChk2)
            {
                EffectMgr.Instance.acSkill1.StartSkillEff1();
                SoundMgr.Instance.PlayEFT_OneShot("ArcherSkill1Eff");
            }

            else if (player.skillChk3)
            {
            }
        }
        else
        {
            // The basic attack effect uses the spawn point's local position, while the skill
            // effect below uses its world position.
            EffectMgr.Instance.acAtkEff.StartAttackEff(player.effSpwanPoint.transform.localPosition);
        }
    }

    /// <summary>
    /// 궁수 스킬 이펙트 1,2 같은 위치
    /// </summary>
    public void StartArcherSkillEff()
    {
        if (player.skillChk1)
        {
            // Kills any tween with id 50 before the effect is moved and re-enabled.
            DOTween.Kill(50);
            EffectMgr.Instance.acSkill1.transform.position = player.effSpwanPoint.transform.position;
            EffectMgr.Instance.acSkill1.gameObject.SetActive(true);
        }
        else if (player.skillChk2)
        {
            DOTween.Kill(50);

            EffectMgr.Instance.acSkill1.transform.position = player.effSpwanPoint.transform.position;

            EffectMgr.Instance.acSkill1.gameObject.SetActive(true);
        }
        else if (player.skillChk3)
        {
        }
    }

    /// <summary>
    /// 궁수 스킬 이펙트 3 
    /// </summary>
    public void ArcherSkill3()
    {
        if (player.skillChk3)
        {
            SoundMgr.Instance.PlayEFT_OneShot("ArcherSkill3Eff");
            // Speed is set before activation so the effect starts at the current game speed.
            EffectMgr.Instance.acSkill3.speed = GameMgr.Instance.gameSpeed;
            EffectMgr.Instance.acSkill3.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 주술사 이펙트처리
    /// </summary>
    public void SetMagicianEff()
    {
        // 짧은 공격스킬
        if (player.skillChk1)
        {
            // Stopping by name before restarting keeps a single instance of the string-started
            // coroutine running.
            EffectMgr.Instance.StopCoroutine("SetMagicianEff1");
            EffectMgr.Instance.StartCoroutine("SetMagicianEff1");
        }
        // 긴 공격스킬
        else if (player.skillChk2)
        {
            EffectMgr.Instance.StopCoroutine("SetMagicianEff1");
            EffectMgr.Instance.StartCoroutine("SetMagicianEff1");
        }

        else if (player.skillChk3)
        {
            // Not stopped first, so repeated calls can run several copies at once.
            EffectMgr.Instance.StartCoroutine(EffectMgr.Instance.SetMagicianEff3());
        }
    }

    /// <summary>
    /// 주술사 스킬 3처리
    /// </summary>
    public void MagicianSkill3Chk()
    {
        if (player.skillChk3)
        {
        }
    }

    /// <summary>
    /// 사제 회복
    /// </summary>
    public void SetPriestEff()
    {
        // The plain heal effect only spawns when no skill is active.
        if (!player.skillChk)
        {
            for (int i = 0; i < EffectMgr.Instance.priestHeal.Length; i++)
            {
                if (!EffectMgr.Instance.priestHeal[i].gameObject.activeSelf)
                {
                    // The break sits outside this check, so with no heal target the loop stops at
                    // the first free effect without spawning anything.
                    if (player.healTarget != null)
                    {
                        // Parented to the heal target so the effect follows it, 50 units above its
                        // origin.
                        EffectMgr.Instance.priestHeal[i].transform.parent = player.healTarget.transform;
                        EffectMgr.Instance.priestHeal[i].transform.localPosition = Vector3.up * 50f;
                        EffectMgr.Instance.priestHeal[i].gameObject.SetActive(true);
                    }
                    break;
                }
            }
        }
        
        // This sound is independent of the heal block above.
        if (player.skillChk1)
        {
            SoundMgr.Instance.PlayEFT_OneShot("PriestSkill2Eff");
        }
    }

    /// <summary>
    /// 사제 회복 2
    /// </summary>
    public void SetPriestEffSkill2()
    {
        if (player.skillChk2)
        {
            for (int i = 0; i < EffectMgr.Instance.priestSkill2.Length; i++)
            {
                if (!EffectMgr.Instance.priestSkill2[i].gameObject.activeSelf)
                {
                    // Parented to the player and placed 10 units right of the spawn point; the
                    // sound plays only if a free effect was found.
                    EffectMgr.Instance.priestSkill2[i].transform.parent = player.transform;
                    EffectMgr.Instance.priestSkill2[i].transform.localPosition = player.effSpwanPoint.transform.localPosition + Vector3.right * 10f;
                    EffectMgr.Instance.priestSkill2[i].speed = GameMgr.Instance.gameSpeed;
                    EffectMgr.Instance.priestSkill2[i].gameObject.SetActive(true);
                    SoundMgr.Instance.PlayEFT_OneShot("PriestSkill2Eff");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 사제 회복 3
    /// </summary>
    public void SetPriestEffSkill3()
    {
        if (player.skillChk3)
        {
            // Stays true for the whole drop-and-rise sequence and is cleared only in the final
            // OnComplete.
            GameMgr.Instance.healSkill3MoveChk = true;
            // Starts 600 units above prCenterPos.
            EffectMgr.Instance.priestSkill3.transform.localPosition = EffectMgr.Instance.prCenterPos.localPosition + Vector3.up * 600f;
            EffectMgr.Instance.priestSkill3.gameObject.SetActive(true);
            SoundMgr.Instance.PlayEFT_OneShot("PriestSkill3_1Eff");

            // Drops 300 units over 0.8 / gameSpeed seconds; with gameSpeed 2 each leg takes 0.4 s,
            // so the effect bottoms out at center + 300.
            EffectMgr.Instance.priestSkill3.transform.DOLocalMoveY(EffectMgr.Instance.priestSkill3.transform.localPosition.y - 300f, 0.8f / GameMgr.Instance.gameSpeed).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // The heal effect appears where the falling effect stopped.
                EffectMgr.Instance.priestSkill3_Heal.transform.localPosition = EffectMgr.Instance.priestSkill3.transform.localPosition;
                EffectMgr.Instance.priestSkill3_Heal.gameObject.SetActive(true);

                // The skill is applied through skillMgr only after the drop finishes, using the
                // index of skill 3 for this id.
                GameMgr.Instance.skillMgr.SetSkill(myId, DataMgr.Instance.GetPlayerData(myId).GetSkill3().getIdx());

                // Rises back up 300 units to center + 600 with InBack easing, then hides and
                // clears the flag.
                EffectMgr.Instance.priestSkill3.transform.DOLocalMoveY(EffectMgr.Instance.priestSkill3.transform.localPosition.y + 300f, 0.8f / GameMgr.Instance.gameSpeed).SetEase(Ease.InBack).OnComplete(() =>
                {
                    EffectMgr.Instance.priestSkill3.gameObject.SetActive(false);
                    GameMgr.Instance.healSkill3MoveChk = false;
                });
            });
        }
    }

    /// <summary>
    /// 사제 스킬 3 체크
    /// </summary>
    public void PriestSkill3Chk()
    {
        if (player.skillChk3)
        {
        }
    }
}
