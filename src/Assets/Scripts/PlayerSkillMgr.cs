/*
 * Applies the effect of a player skill in battle, selected by a skill index from 1 to 12; any
 * other index does nothing. Indices 1–4 read their numbers from the caster's first skill entry,
 * 5–8 from the second and 9–12 from the third. Each branch scales the caster's GetMyDmg by the
 * skill value, then applies damage, heals, buffs or status effects to the players and monsters
 * held by GameMgr. Random.Range(1.0f, 100.0f) rolls are compared against percentage values from
 * DataMgr, treasures or particle values to decide procs.
 */
using UnityEngine;

public class PlayerSkillMgr : MonoBehaviour {

    /// <summary>
    /// Status codes passed to SetSkillState; an enum's GetHashCode yields its underlying value, so
    /// PROVOKE is 0, STUN 1, CHAOS 3 and POISON 4, matching the numbered comments below.
    /// </summary>
    public enum SkillState
    {
         PROVOKE,
         STUN,
         SILENCE,
         CHAOS,
         POISON,
         ATKBUFF,
         CRIBUFF,
         SHIELD,
         PET_BUFF1,
         PET_BUFF2,
         PET_BUFF3,
         PET_BUFF4
    }
    //0 : 도발
    //1 : 스턴
    //2 : 침묵
    //3 : 혼란
    //4 : 중독
    //5 : 공퍼뎀
    //6 : 치뎀
    public void SetSkill(int playerId,int skillIdx)
    {
        // The float roll covers 1.0 to 100.0 inclusive, so any chance of 1 or less never passes a
        // "per < chance" test. For example, a chance of 30 passes for rolls in [1, 30), about 29
        // in 99.
        if (skillIdx.Equals(1))
        {
            // Index 1 shields the caster for the skill's CC turn count, then tries to provoke each
            // living monster (myState true) and passes the caster's id as the provoke source.
            GameMgr.Instance.player[playerId].SetShieldBuff(DataMgr.Instance.GetPlayerData(playerId).GetSkill1().getCCTurn());
            for (int i = 0; i < GameMgr.Instance.monster.Length; i++)
            {
                if (GameMgr.Instance.monster[i].myState)
                {
                    // In the tutorial, provoke is applied to every living monster without a roll.
                    if (GameMgr.Instance.tutorialChk)
                    {
                        GameMgr.Instance.monster[i].SetSkillState(SkillState.PROVOKE.GetHashCode(), DataMgr.Instance.GetPlayerData(playerId).GetSkill1().getCCTurn(), playerId);
                    }
                    else
                    {
                        // Outside the tutorial, a separate roll is made for each living monster.
                        var per = Random.Range(1.0f, 100.0f);
                        if (per < DataMgr.Instance.GetPlayerData(playerId).GetSkill1().getCCPer())
                        {
                            GameMgr.Instance.monster[i].SetSkillState(SkillState.PROVOKE.GetHashCode(), DataMgr.Instance.GetPlayerData(playerId).GetSkill1().getCCTurn(), playerId);
                        }
                    }
                }                
            }
        }

        else if(skillIdx.Equals(2))
        {
            // Indices 2 and 3 reuse the first skill's CC turn count as the buff duration.
            GameMgr.Instance.player[playerId].SetAtkBuff(DataMgr.Instance.GetPlayerData(playerId).GetSkill1().getCCTurn());
        }

        else if (skillIdx.Equals(3))
        {
            GameMgr.Instance.player[playerId].SetCriticalBuff(DataMgr.Instance.GetPlayerData(playerId).GetSkill1().getCCTurn());
        }

        else if (skillIdx.Equals(4)) // 힐
        {
            // The heal amount is based on the caster's damage, not on any HP value. For example,
            // damage 500 with a skill value of 200 heals 1000 per target.
            double hpSum = GameMgr.Instance.player[playerId].GetMyDmg();
            hpSum *= DataMgr.Instance.GetPlayerData(playerId).GetSkill1().getValue() / 100;

            var per = Random.Range(1.0f, 100.0f);
            // Treasure IDX_3 of the caster's element doubles the heal when its roll passes. A
            // value of 0 skips the roll entirely.
            if (DataMgr.Instance.GetTreasure(GameMgr.Instance.player[playerId].myEID, E_TREASURE.IDX_3).GetValue() != 0 && per < DataMgr.Instance.GetTreasure(GameMgr.Instance.player[playerId].myEID, E_TREASURE.IDX_3).GetValue())
            {
                hpSum *= 2;
            }

            // This single roll decides the IDX_8 cleanse for both heal targets, because it is not
            // rerolled between them.
            per = Random.Range(1.0f, 100.0f);
            // SetHealTarget is called on the PRIEST slot, not on playerId, and is called again
            // below to choose the second target.
            TestPlayer testPlayer = GameMgr.Instance.player[GameMgr.PLAYER.PRIEST.GetHashCode()].SetHealTarget();
            testPlayer.HealMe(hpSum);
            EffectMgr.Instance.SetHealEff(testPlayer.gameObject);

            if(DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_8).GetValue() != 0 && per < DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_8).GetValue())
            {
                testPlayer.SetAllDebuffStateOff(false);
            }

            testPlayer = GameMgr.Instance.player[GameMgr.PLAYER.PRIEST.GetHashCode()].SetHealTarget();
            testPlayer.HealMe(hpSum);
            EffectMgr.Instance.SetHealEff(testPlayer.gameObject);

            if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_8).GetValue() != 0 && per < DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_8).GetValue())
            {
                testPlayer.SetAllDebuffStateOff(false);
            }

            per = Random.Range(1.0f, 100.0f);

            // The particle value is multiplied by 100 to match the roll's 1–100 scale, so 0.25
            // becomes a 25 chance.
            var perVal = DataMgr.Instance.GetParticleValue(1, GameMgr.PLAYER.PRIEST, 1) * 100f;
            if (per < perVal) // 펫 부활 턴 감소
            {
                // On success, PetTurnMin is called for PET_1 with 99.
                GameMgr.Instance.PetTurnMin(E_PET.PET_1, 99);
            }
        }

        else if(skillIdx.Equals(5))
        {
            // Index 5 hits only the caster's current target, then may stun it. The stun is set
            // with source 0, unlike provoke and poison, which pass the caster's id.
            var hp = GameMgr.Instance.player[playerId].GetMyDmg();
            hp *= (DataMgr.Instance.GetPlayerData(playerId).GetSkill2().getValue() / 100);
            GameMgr.Instance.player[playerId].myTarget.HitMe(hp, DmgLabel.E_DMG_TYPE.NORMAL);
            var per = Random.Range(1.0f, 100.0f);

            if (per < DataMgr.Instance.GetPlayerData(playerId).GetSkill2().getCCPer())
            {
                GameMgr.Instance.player[playerId].myTarget.SetSkillState(SkillState.STUN.GetHashCode(), DataMgr.Instance.GetPlayerData(playerId).GetSkill2().getCCTurn(),0);
            }
        }

        else if (skillIdx.Equals(6)) // 그룹
        {
            // The damage is computed once, and a single IDX_4 treasure roll doubles it for every
            // monster hit in this cast.
            double atkSum = GameMgr.Instance.player[playerId].GetMyDmg();
            atkSum *= DataMgr.Instance.GetPlayerData(playerId).GetSkill2().getValue() / 100;

            if (DataMgr.Instance.GetTreasure(GameMgr.Instance.player[playerId].myEID, E_TREASURE.IDX_4).GetValue() != 0)
            {
                var per = Random.Range(1.0f, 100.0f);
                if(per < DataMgr.Instance.GetTreasure(GameMgr.Instance.player[playerId].myEID, E_TREASURE.IDX_4).GetValue())
                {
                    atkSum *= 2;
                }
                
            }
            for (int i = 0; i < GameMgr.Instance.monster.Length; i++)
            {
                if (GameMgr.Instance.monster[i].myState)
                {                    
                    GameMgr.Instance.monster[i].HitMe(atkSum, DmgLabel.E_DMG_TYPE.NORMAL);
                }
            }
        }

        else if (skillIdx.Equals(7))
        {
            // Index 7 is a plain single-target hit scaled by the second skill's value, with no
            // roll.
            double atkSum = GameMgr.Instance.player[playerId].GetMyDmg();
            atkSum *= DataMgr.Instance.GetPlayerData(playerId).GetSkill2().getValue() / 100;
            GameMgr.Instance.player[playerId].myTarget.HitMe(atkSum, DmgLabel.E_DMG_TYPE.NORMAL);
        }

        else if (skillIdx.Equals(8)) // 그룹
        {            
            // Index 8 first rolls a cleanse separately for each living player, then heals every
            // living player by the same scaled amount. The cleanse therefore happens before the
            // heal.
            double hpSum = GameMgr.Instance.player[playerId].GetMyDmg();
            for(int i = 0; i < GameMgr.Instance.player.Length; i++)
            {
                if(GameMgr.Instance.player[i].myState)
                {
                    var per = Random.Range(1.0f, 100.0f);
                    if (per < DataMgr.Instance.GetPlayerData(playerId).GetSkill2().getCCPer())
                    {
                        GameMgr.Instance.player[i].SetAllDebuffStateOff(false);
                    }
                }
            }
            hpSum *= DataMgr.Instance.GetPlayerData(playerId).GetSkill2().getValue() / 100;
            for (int i = 0; i < GameMgr.Instance.player.Length; i++)
            {
                if (GameMgr.Instance.player[i].myState)
                {
                    GameMgr.Instance.player[i].HealMe(hpSum);
                    EffectMgr.Instance.SetHealEff(GameMgr.Instance.player[i].gameObject);
                }
            }

            // A separate roll decides whether PET_2's turn count is reduced.
            var per2 = Random.Range(1.0f, 100.0f);

            var perVal = DataMgr.Instance.GetParticleValue(1, GameMgr.PLAYER.PRIEST, 2) * 100f;

            if (per2 < perVal) // 펫 부활 턴 감소
            {
                GameMgr.Instance.PetTurnMin(E_PET.PET_2, 99);
            }
        }

        else if (skillIdx.Equals(9))
        {
            // Index 9 hits every living monster for the same damage and rolls a stun separately
            // for each one.
            double atkSum = GameMgr.Instance.player[playerId].GetMyDmg();
            atkSum *= (DataMgr.Instance.GetPlayerData(playerId).GetSkill3().getValue() / 100);
            float per;
            for (int i = 0; i < GameMgr.Instance.monster.Length; i++)
            {
                if (GameMgr.Instance.monster[i].myState)
                {
                    GameMgr.Instance.monster[i].HitMe(atkSum, DmgLabel.E_DMG_TYPE.NORMAL);
                    per = Random.Range(1.0f, 100.0f);
                    if (per < DataMgr.Instance.GetPlayerData(playerId).GetSkill3().getCCPer())
                    {
                        GameMgr.Instance.monster[i].SetSkillState(SkillState.STUN.GetHashCode(), DataMgr.Instance.GetPlayerData(playerId).GetSkill3().getCCTurn(), 0);
                    }                  
                }
            }
        }

        else if (skillIdx.Equals(10))
        {
            // Index 10 mirrors index 9 but applies POISON with the caster's id as its source.
            double atkSum = GameMgr.Instance.player[playerId].GetMyDmg();
            atkSum *= (DataMgr.Instance.GetPlayerData(playerId).GetSkill3().getValue() / 100);
            float per;
            for (int i = 0; i < GameMgr.Instance.monster.Length; i++)
            {
                if (GameMgr.Instance.monster[i].myState)
                {
                    GameMgr.Instance.monster[i].HitMe(atkSum, DmgLabel.E_DMG_TYPE.NORMAL);
                    per = Random.Range(1.0f, 100.0f);
                    if (per < DataMgr.Instance.GetPlayerData(playerId).GetSkill3().getCCPer())
                    {
                        GameMgr.Instance.monster[i].SetSkillState(SkillState.POISON.GetHashCode(), DataMgr.Instance.GetPlayerData(playerId).GetSkill3().getCCTurn(), playerId);
                    }
                }
            }
        }

        else if (skillIdx.Equals(11))
        {
            // Index 11 hits the current target and may apply CHAOS with source 0.
            double atkSum = GameMgr.Instance.player[playerId].GetMyDmg();
            atkSum *= (DataMgr.Instance.GetPlayerData(playerId).GetSkill3().getValue() / 100);
            GameMgr.Instance.player[playerId].myTarget.HitMe(atkSum, DmgLabel.E_DMG_TYPE.NORMAL);
            var per = Random.Range(1.0f, 100.0f);
            if (per < DataMgr.Instance.GetPlayerData(playerId).GetSkill3().getCCPer())
            {
                GameMgr.Instance.player[playerId].myTarget.SetSkillState(SkillState.CHAOS.GetHashCode(), DataMgr.Instance.GetPlayerData(playerId).GetSkill3().getCCTurn(), 0);
            }
        }

        else if (skillIdx.Equals(12))
        {
            // Index 12 revives every player whose myState is false. Each revived player gets a
            // share of their own max HP, not the caster's. For example, a max HP of 2000 with a
            // skill value of 50 revives at 1000.
            for (int i = 0; i < GameMgr.Instance.player.Length; i++)
            {
                if (!GameMgr.Instance.player[i].myState)
                {
                    double reviveHp = GameMgr.Instance.player[i].getMaxHp;
                    reviveHp *= (DataMgr.Instance.GetPlayerData(playerId).GetSkill3().getValue() / 100);
                    GameMgr.Instance.player[i].SetRevive(reviveHp);    
                }
            }         

            var per = Random.Range(1.0f, 100.0f);

            // The particle chance here reads slot 3 and affects PET_3.
            var perVal = DataMgr.Instance.GetParticleValue(1, GameMgr.PLAYER.PRIEST, 3) * 100f;

            if (per < perVal) // 펫 부활 턴 감소
            {
                GameMgr.Instance.PetTurnMin(E_PET.PET_3, 99);
            }
            // Player info is saved only after the revive skill; no other branch calls
            // SavePlayerInfo.
            GameMgr.Instance.SavePlayerInfo();
        }
    }
}
