/*
 * Plays out a pet's attack when its animation calls in, using the linked Pet for its number and
 * DataMgr for levels and skill values. Pet 1 throws fireballs at one monster, or at all living
 * monsters when skill 2's chance roll succeeds. Pet 2 either buffs a player or debuffs a monster,
 * and its skill 2 roll can spread that to every living player or monster. Each buff may be
 * followed by an extra buff from Pet2_SetSkill2.
 */
using UnityEngine;

public class PetAnims : MonoBehaviour
{
    public Pet pet;
    /// <summary>
    /// The Animator on this object, cached in Start, which AttackToIdle drives.
    /// </summary>
    private Animator myAnims;

    void Start()
    {
        myAnims = GetComponent<Animator>();
    }

    public void Pet_Attack()
    {
        if (pet.GetE_Idx().Equals(E_PET.PET_1))
        {
            // Skill index 2 adds a chance to hit every living monster; until it is unlocked, the
            // pet always hits a single target.
            if (DataMgr.Instance.GetPet(pet.GetIdx()).getLevel() >= DataMgr.Instance.GetPet(pet.GetIdx()).getSkillUnlock(2))
            {
                float chance = DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(2);
                int rChance = Random.Range(0, 100);
                // Random.Range(0, 100) yields 0 to 99, so a skill value of 30 succeeds on 30 of
                // the 100 outcomes.
                if (rChance < chance)
                {
                    for (int i = 0; i < GameMgr.Instance.monster.Length; i++)
                    {
                        if (GameMgr.Instance.monster[i].myState)
                        {
                            Pet1_SetEff(GameMgr.Instance.monster[i]);
                        }
                    }
                    SoundMgr.Instance.PlayEFT("effect_17");

                }
                else
                {
                    Pet1_SetEff(GameMgr.Instance.SetTargetMonster());
                    SoundMgr.Instance.PlayEFT("effect_16");
                }
            }
            else
            {
                Pet1_SetEff(GameMgr.Instance.SetTargetMonster());
                SoundMgr.Instance.PlayEFT("effect_16");
            }
        }
        else if (pet.GetE_Idx().Equals(E_PET.PET_2))
        {
			// Pet 2 always spawns its attack effect and sound before choosing buff or debuff.
			EffectMgr.Instance.SetPet2_Atk(pet.effPos.transform.position);
            SoundMgr.Instance.PlayEFT("effect_18");

            int rDebuff = Random.Range(0, 100);
            // 0 to 59 (60 percent) takes the buff branch; 60 to 99 takes the monster debuff
            // branch.
            if (rDebuff < 60)
            {
                TestPlayer plr = GameMgr.Instance.SetTargetPlayerRan(-1);
                EffectMgr.Instance.SetPet2_Buff(plr.effParent);
                if (DataMgr.Instance.GetPet(pet.GetIdx()).getLevel() >= DataMgr.Instance.GetPet(pet.GetIdx()).getSkillUnlock(2))
                {
                    int rate = Random.Range(0, 100);
                    // If this second roll succeeds, every living player is buffed and the
                    // single-target buff below is skipped by the return.
                    if (rate < DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(2))
                    {
                        for (int i = 0; i < GameMgr.Instance.player.Length; i++)
                        {
                            if (GameMgr.Instance.player[i].myState)
                            {
                                // Each player gets its own roll from 0 to 59, so buffs 1, 2 and 3
                                // are equally likely; player id 3 always gets buff 1.
                                rate = Random.Range(0, 60);
                                if (GameMgr.Instance.player[i].getId.Equals(3))
                                {
                                    GameMgr.Instance.player[i].SetPetBuff_1(DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                                    Pet2_SetSkill2(GameMgr.Instance.player[i]);
                                }
                                else if (rate < 20)
                                {
                                    GameMgr.Instance.player[i].SetPetBuff_1(DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                                    Pet2_SetSkill2(GameMgr.Instance.player[i]);
                                }
                                else if (rate < 40)
                                {                            
                                    GameMgr.Instance.player[i].SetPetBuff_2(DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                                    Pet2_SetSkill2(GameMgr.Instance.player[i]);
                                }
                                else if (rate < 60)
                                {                            
                                    GameMgr.Instance.player[i].SetPetBuff_3(DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                                    Pet2_SetSkill2(GameMgr.Instance.player[i]);
                                }
                            }
                        }
                        return;
                    }
                }
                // The single chosen player: id 3 always gets buff 1, and anyone else gets the buff
                // picked by the first roll.
                if (plr.getId.Equals(3))
                {
                    plr.SetPetBuff_1(DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                    Pet2_SetSkill2(plr);
                    return;
                }
                // Reuses the first roll, which is below 60 here: 0 to 19 gives buff 1, 20 to 39
                // buff 2 and 40 to 59 buff 3, so 35 gives buff 2.
                if (rDebuff < 20)
                {
                    plr.SetPetBuff_1(DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                    Pet2_SetSkill2(plr);
                }
                else if (rDebuff < 40)
                {
                    plr.SetPetBuff_2(DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                    Pet2_SetSkill2(plr);
                }
                else if (rDebuff < 60)
                {
                    plr.SetPetBuff_3(DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                    Pet2_SetSkill2(plr);
                }
            }
            else
            {
                // Random.Range with int bounds excludes the maximum, so this yields 1, 2 or 3.
                rDebuff = Random.Range(1, 4);
                TestMonster tgMob = GameMgr.Instance.SetTargetMobRan(null);
                EffectMgr.Instance.SetPet2_DeBuff(tgMob.spriteCenter);
                SoundMgr.Instance.PlayEFT("effect_19");

                if (DataMgr.Instance.GetPet(pet.GetIdx()).getLevel() >= DataMgr.Instance.GetPet(pet.GetIdx()).getSkillUnlock(2))
                {
                    int rate = Random.Range(0, 100);
                    if (rate < DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(2))
                    {
                        // When the spread roll succeeds, each living monster gets its own 1 to 3
                        // roll, and the return skips the single-target debuff.
                        for (int i = 0; i < GameMgr.Instance.monster.Length; i++)
                        {
                            if (GameMgr.Instance.monster[i].myState)
                            {
                                rDebuff = Random.Range(1, 4);
                                if (rDebuff.Equals(1))
                                {
                                    GameMgr.Instance.monster[i].SetSkillState(1, DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                                }
                                else if (rDebuff.Equals(2))
                                {
                                    GameMgr.Instance.monster[i].SetSkillState(3, DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                                }
                                else if (rDebuff.Equals(3))
                                {
                                    GameMgr.Instance.monster[i].SetSkillState(4, DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                                }
                            }
                        }
                        return;
                    }
                }

                // Rolls 1, 2 and 3 map to skill states 1, 3 and 4, each with skill 0's value.
                if (rDebuff.Equals(1))
                {
                    tgMob.SetSkillState(1, DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                }
                else if (rDebuff.Equals(2))
                {
                    tgMob.SetSkillState(3, DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                }
                else if (rDebuff.Equals(3))
                {
                    tgMob.SetSkillState(4, DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
                }
            }
        }
    }

    void Pet1_SetEff(TestMonster tg)
    {
        TestMonster target = tg;
        Vector3 pos = target.transform.localPosition;
        // Aims at the sprite centre: the monster's local position raised by its sprite centre's
        // local y.
        pos += Vector3.up * target.spriteCenter.transform.localPosition.y;
        EffectMgr.Instance.SetPet1_FireBall(pet.effPos, pos, false, target);
    }

    public void Pet2_SetSkill2(TestPlayer tg){
        // Needs the second skill (unlock index 1); on a roll below skill 1's value, it adds buff 4
        // with skill 0's value.
        if (DataMgr.Instance.GetPet(pet.GetIdx()).getLevel() >= DataMgr.Instance.GetPet(pet.GetIdx()).getSkillUnlock(1))
        {
            int rate = Random.Range(0, 100);
            if (rate < DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(1))
            {
                tg.SetPetBuff_4(DataMgr.Instance.GetPet(pet.GetIdx()).getSkillValue(0));
            }
        }
    }

    public void AttackToIdle()
    {
        // Returns to idle and clears attackChk, so the pet no longer counts as attacking.
        myAnims.Play("Idle");
        pet.SetAttackCheck(false);
    }
}
