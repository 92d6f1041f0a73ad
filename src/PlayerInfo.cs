/*
 * Holds one hero's fixed table data (id, class, name, base stats, skill ids and texts, story
 * unlock stage) and its changing progress (level, equipped item indices, three particle slot
 * indices, raid HP), and turns them into combat stats. Base stats, level, item and particle
 * indices and current HP are kept as strings made by FenvotroEncrypt.XorEncrypt and decoded on
 * every read, so all access goes through the Get/Set pairs. The stat methods start from the
 * decoded base value plus flat level-table and equipment amounts. They then apply a chain of
 * percentage bonuses read from the DataMgr singleton (treasure, evolution, statue, soul, particle,
 * costume, pet), chosen per hero by a switch on GetId. Level, price and level-up delta methods
 * read the same DataMgr level table, whose entry count is the level cap. The constructor only
 * records skill ids, so SkillInfo objects must be attached with SetSkill afterwards.
 */
using UnityEngine;

public class PlayerInfo 
{
    /// <summary>
    /// Numeric hero id. GetId casts it to GameMgr.PLAYER, and that value picks the branch in every
    /// stat switch and keys the item, particle, treasure and costume lookups.
    /// </summary>
    int _iIdx;
    /// <summary>
    /// Class index. GetClass casts it to select the level-table attack and defence values, while
    /// GetClassIdx passes it raw to the evolution and soul lookups.
    /// </summary>
    int _iClass;
    string _sName;

    /// <summary>
    /// Skill ids, one slot per GameMgr.PlayerLevelType value. The constructor fills only the
    /// STEP_IDX_1, STEP_IDX_10 and STEP_IDX_20 slots and leaves the rest at 0.
    /// </summary>
    int[] _iSkill = new int[(int)GameMgr.PlayerLevelType.max];
    /// <summary>
    /// SkillInfo objects in the same slot layout as _iSkill. Each slot stays null until SetSkill
    /// stores an object there.
    /// </summary>
    SkillInfo[] _skill = new SkillInfo[(int)GameMgr.PlayerLevelType.max];

    /// <summary>
    /// Base stats held as encoded strings. The GetDefault methods decode them back to int on each
    /// call.
    /// </summary>
    string _sDefaultHp;
    string _sDefaultAtk;
    string _sDefaultCriPer;
    string _sDefaultCriDmg;

    string _sContent;
    /// <summary>
    /// Skill description texts in the slot layout of _iSkill. GetSkillContent reads them with a
    /// number one higher than the slot.
    /// </summary>
    string[] _sSkillContent = new string[(int)GameMgr.PlayerLevelType.max];

    //스토리에 따른 영웅 출현 여부 ( 해당 스테이지 넘어감에 따라 +1 씩 해준다. )
    int _iStoryUnLock;

    // 플레이어 레벨
    string _sLevel;

    // 플레이어 아이템
    string _sWeaponIdx;
    /// <summary>
    /// Equipped item indices, encoded like the base stats. The constructor starts each at 0, and
    /// DataMgr resolves them to ItemInfo objects.
    /// </summary>
    string _sDefenceIdx;
    string _sAccessoryIdx;

    // 플레이어 클래스 특성
    string _sParticleIdx_1;
    /// <summary>
    /// Indices of the three particle slots, encoded and starting at 0. GetParticle_1 to
    /// GetParticle_3 resolve them to RaidParticleInfo objects.
    /// </summary>
    string _sParticleIdx_2;
    string _sParticleIdx_3;

    //레이드 관련
    string _sCurrentHp;

    /// <summary>
    /// Stores the table data and encodes the four base stats. It then resets progress to level 1,
    /// with every item and particle index at 0, so each encoded field holds a string before any
    /// getter runs. The raid HP field is not set here, so SetCurrentHp has to run before
    /// GetCurrentHp.
    /// </summary>
    public PlayerInfo(int idx, int classs, string name, int atk, int hp, int criper, int cridmg, int skill1, int skill2, int skill3, string content, string content1, string content2, string content3, int unlock)
    {
        _iIdx = idx;
        _iClass = classs;
        _sName = name;

        // The three skill ids go into the slots named by PlayerLevelType, the same slots GetSkill1
        // to GetSkill3 read later.
        _iSkill[(int)GameMgr.PlayerLevelType.STEP_IDX_1] = skill1;
        _iSkill[(int)GameMgr.PlayerLevelType.STEP_IDX_10] = skill2;
        _iSkill[(int)GameMgr.PlayerLevelType.STEP_IDX_20] = skill3;

        // Only the encoded form of each base stat is kept; the plain int parameters are not
        // stored.
        _sDefaultHp = FenvotroEncrypt.XorEncrypt(hp);
        _sDefaultAtk = FenvotroEncrypt.XorEncrypt(atk);
        _sDefaultCriPer = FenvotroEncrypt.XorEncrypt(criper);
        _sDefaultCriDmg = FenvotroEncrypt.XorEncrypt(cridmg);

        _sContent = content;
        _sSkillContent[(int)GameMgr.PlayerLevelType.STEP_IDX_1] = content1;
        _sSkillContent[(int)GameMgr.PlayerLevelType.STEP_IDX_10] = content2;
        _sSkillContent[(int)GameMgr.PlayerLevelType.STEP_IDX_20] = content3;

        _iStoryUnLock = unlock;

        // Setters are used instead of plain field writes so that each value is stored in its
        // encoded form.
        SetLevel(1);
        SetWeaponIdx(0);
        SetDefenceIdx(0);
        SetAccessoryIdx(0);
        SetParticleIdx_1(0);
        SetParticleIdx_2(0);
        SetParticleIdx_3(0);
    }

    /// <summary>
    /// GetId and GetClass both cast to GameMgr.PLAYER. GetId drives the stat switches, and GetClass
    /// selects the level-table column.
    /// </summary>
    public GameMgr.PLAYER GetId() { return (GameMgr.PLAYER)_iIdx; }
    public GameMgr.PLAYER GetClass() { return (GameMgr.PLAYER)_iClass; }

    public int GetIdx(){ return _iIdx; }
    public int GetClassIdx(){ return _iClass; }

    public string GetName(){ return _sName; }
    /// <summary>
    /// num indexes the slot array directly, so it must be a PlayerLevelType value. GetSkillContent
    /// below subtracts 1 instead, so content number 1 reads slot 0.
    /// </summary>
    public int GetSkillIdx( int num ){ return _iSkill[num]; }
    public string GetContent(){ return _sContent; }
    public string GetSkillContent(int num){ return _sSkillContent[num - 1]; }

    public bool IsStoryLock()
    {
        // Returns true while the stored unlock stage is at least DataMgr's highest stage. With an
        // unlock stage of 5, a highest stage of 5 is still locked and a highest stage of 6 unlocks
        // the hero.
        return (_iStoryUnLock >= DataMgr.Instance.GetHighStage())?true:false;
    }

    public int GetStoryUnLockStage()
    {
        return _iStoryUnLock;
    }

    /// <summary>
    /// Decoded as int and widened to double, so the HP and attack math below runs in floating
    /// point.
    /// </summary>
    public double GetDefaultHp() { return (double)FenvotroEncrypt.XorDecryptInt(_sDefaultHp); }
    public double GetDefaultAtk() { return (double)FenvotroEncrypt.XorDecryptInt(_sDefaultAtk); }
    public int GetDefaultCriPer() { return FenvotroEncrypt.XorDecryptInt(_sDefaultCriPer); }
    public int GetDefaultCriDmg() { return FenvotroEncrypt.XorDecryptInt(_sDefaultCriDmg); }
    
    /// <summary>
    /// Price of any level from the DataMgr level table, while GetLevelUpPrice uses the current
    /// level.
    /// </summary>
    public double GetLevelPrice(int level)
    {
        return DataMgr.Instance.GetLevelData(level).GetPrice();
    }

    /// <summary>
    /// Reads the level-table entry for the current level itself, not the next one.
    /// </summary>
    public double GetLevelUpPrice()
    {
        int level = GetLevel();
        return DataMgr.Instance.GetLevelData(level).GetPrice();
    }

    public int GetLevel()
    {
        // The level is decoded from its string on every call; no plain int copy is cached.
        int level = FenvotroEncrypt.XorDecryptInt(_sLevel);
        return level;
    }

    public void SetLevel(int value)
    {
        _sLevel = FenvotroEncrypt.XorEncrypt(value);
    }

    public double GetCurrentHp()
    {
        // Raid HP goes through the double overloads of the encoder, unlike the int-based fields.
        double hp = FenvotroEncrypt.XorDecryptDouble(_sCurrentHp);
        return hp;
    }

    public void SetCurrentHp(double value)
    {
        _sCurrentHp = FenvotroEncrypt.XorEncrypt(value);
    }

    public int GetMaxLevel()
    {
        // The cap is the entry count of DataMgr.arrPlayerLevel, so adding rows to that list raises
        // it.
        return DataMgr.Instance.arrPlayerLevel.Count;
    }

    public bool IsMaxLevel()
    {
        int level = GetLevel();
        int maxlevel = DataMgr.Instance.arrPlayerLevel.Count;
        // The comparison is >=, so a stored level above the table size also counts as maxed.
        if (level >= maxlevel)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Raises the level by exactly one and does nothing once IsMaxLevel is true, so repeated calls
    /// stop at the table count.
    /// </summary>
    public void LevelUp()
    {
        if( IsMaxLevel() )
        {
            return ;
        }

        int level = GetLevel(); 
        level++;
        SetLevel(level);
    }

    /// <summary>
    /// Adds several levels at once and clamps the result to GetMaxLevel. At level 48 with a cap of
    /// 50, adding 5 stores 50.
    /// </summary>
    public void SetLevelUp(int level)
    {
        if (IsMaxLevel())
        {
            return;
        }

        int nowlevel = GetLevel();
        nowlevel = Mathf.Min(nowlevel + level, GetMaxLevel());
        SetLevel(nowlevel);
    }

    /// <summary>
    /// Uses the current level. The int overload lets level-up previews evaluate other levels.
    /// </summary>
    public double GetAtk(bool noBuff = false)
    {
        return GetAtk(GetLevel(), noBuff);
    }

    #region ====== 능력치 접근 ======
    /// <summary>
    /// Builds attack in two stages. The flat part is the decoded base attack, plus the level-table
    /// attack for this class at the given level, plus the equipped weapon's value. Each later bonus
    /// is applied as total += total * fraction, which multiplies the total by (1 + fraction).
    /// Because these are products, their order does not change the result, but every flat amount
    /// must be added before the first one. Example: flat 100, a 20% treasure gives 120, and a 10%
    /// evolution gives 132; swapping the two still gives 132.
    /// </summary>
    public double GetAtk(int level, bool noBuff = false)
    {
        double totalatk = GetDefaultAtk();
        totalatk += (double)(DataMgr.Instance.GetLevelData(level).GetAttack(GetClass()));
        totalatk += GetWeapon().getValue();

        double percentValue = 0;
        switch (GetId())
        {
            case GameMgr.PLAYER.WARRIOR:
                // Treasure IDX_1 and the evolution, statue and soul values come in as percents and
                // are divided by 100. The particle values below are multiplied in as they are, so
                // they already act as fractions.
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_1).GetValue() / 100.0;
                totalatk += totalatk * percentValue;

                totalatk += totalatk * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetAtk() / 100.0;
                totalatk += totalatk * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 홀리나이트 공격력 상승 소울효과
                totalatk += totalatk * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 홀리나이트 공격력 상승 파티클효과
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_2);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_3);

                // The costume bonus is looked up with the OS_IDLE state for attack, whereas the HP
                // methods use OS_SPAWN.
                totalatk += totalatk * (DataMgr.Instance.GetCostumeValue(GetId(),
                     DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_IDLE) / 100f);
                break;
            case GameMgr.PLAYER.ARCHER:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_1).GetValue() / 100.0;
                totalatk += totalatk * percentValue;

                totalatk += totalatk * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetAtk() / 100.0;
                totalatk += totalatk * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 본캐방망이 공격력 상승 소울효과
                totalatk += totalatk * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 본캐방망이 공격력 상승 파티클효과
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_2);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_3);

                totalatk += totalatk * (DataMgr.Instance.GetCostumeValue(GetId(),
                     DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_IDLE) / 100f);
                break;
            case GameMgr.PLAYER.MAGICIAN:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_1).GetValue() / 100.0;
                totalatk += totalatk * percentValue;

                totalatk += totalatk * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetAtk() / 100.0;
                totalatk += totalatk * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 마법소녀 공격력 상승 소울효과
                totalatk += totalatk * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 마법소녀 공격력 상승 파티클효과
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_2);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_3);

                totalatk += totalatk * (DataMgr.Instance.GetCostumeValue(GetId(),
                     DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_IDLE) / 100f);
                break;
            case GameMgr.PLAYER.PRIEST:
            	// The priest branch applies only the EP_IDX_1 and EP_IDX_3 particle values to
            	// attack.
            	percentValue = DataMgr.Instance.GetTreasure (GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_1).GetValue () / 100.0;
            	totalatk += totalatk * percentValue;
                        
            	totalatk += totalatk * DataMgr.Instance.GetEvolData (GetClassIdx (), DataMgr.Instance.GetPlayerEvol (GetClassIdx ())).GetAtk () / 100.0;
            	totalatk += totalatk * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 성모 공격력 상승 소울효과
                totalatk += totalatk * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 성모 공격력 상승 파티클효과
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
            	totalatk += totalatk * DataMgr.Instance.GetParticleValue (0, GetId (), (int)E_PARTICLE.EP_IDX_3);

            	totalatk += totalatk * (DataMgr.Instance.GetCostumeValue (GetId (),
                     DataMgr.Instance.GetPlayerCostumeEquip ((int)GetId ()), (int)GameMgr.ObjState.OS_IDLE) / 100f);
            	break;
            // Any other id gets no class bonus, leaving only the flat part, the pet bonus and the
            // final multipliers.
            default:
                break;
        }

        // 애완동물(Pet_4) 계산 로직
        if (DataMgr.Instance.GetPet(E_PET.PET_4).getLevel() > 0)
        {
            // Applies only when PET_4 has a level above 0, using its first skill value as a
            // percent. A value of 10 raises the running total by 10%.
            totalatk += totalatk * (DataMgr.Instance.GetPet(E_PET.PET_4).getSkillValue(0) / 100.0f);
        }

        // Unless noBuff is set, an active time buff doubles everything accumulated so far.
        if (false == noBuff && DataMgr.Instance.GetTimeBuffAtk() > 0)
        {
            totalatk *= 2;
        }

        // A further 10% is added when GameMgr.Instance.macroChk is false; when it is true, this
        // step is skipped.
        if (false == GameMgr.Instance.macroChk)
        {
            totalatk += totalatk * 0.1;
        }

        return totalatk;
    }


    /// <summary>
    /// Repeats GetAtk's chain with three differences. The level-table attack always comes from
    /// level 1, whatever the hero's level. The warrior branch adds one more particle value from
    /// group 2. The time buff and the 10% step take no noBuff parameter and no macroChk check.
    /// </summary>
    public double GetRaidAtk()
    {
        double totalatk = GetDefaultAtk();
        totalatk += (double)(DataMgr.Instance.GetLevelData(1).GetAttack(GetClass()));
        totalatk += GetWeapon().getValue();

        double percentValue = 0;
        switch (GetId())
        {
            case GameMgr.PLAYER.WARRIOR:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_1).GetValue() / 100.0;
                totalatk += totalatk * percentValue;

                totalatk += totalatk * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetAtk() / 100.0;
                totalatk += totalatk * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 홀리나이트 공격력 상승 소울효과
                totalatk += totalatk * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 홀리나이트 공격력 상승 파티클효과
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_2);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_3);
                // A raid-only warrior bonus from particle group 2, slot EP_IDX_2, multiplied on
                // top of the three group-0 values.
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(2, GetId(), (int)E_PARTICLE.EP_IDX_2);

                totalatk += totalatk * (DataMgr.Instance.GetCostumeValue(GetId(),
                     DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_IDLE) / 100f);
                break;
            case GameMgr.PLAYER.ARCHER:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_1).GetValue() / 100.0;
                totalatk += totalatk * percentValue;

                totalatk += totalatk * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetAtk() / 100.0;
                totalatk += totalatk * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 본캐방망이 공격력 상승 소울효과
                totalatk += totalatk * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 본캐방망이 공격력 상승 파티클효과
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_2);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_3);

                totalatk += totalatk * (DataMgr.Instance.GetCostumeValue(GetId(),
                     DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_IDLE) / 100f);
                break;
            case GameMgr.PLAYER.MAGICIAN:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_1).GetValue() / 100.0;
                totalatk += totalatk * percentValue;

                totalatk += totalatk * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetAtk() / 100.0;
                totalatk += totalatk * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 마법소녀 공격력 상승 소울효과
                totalatk += totalatk * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 마법소녀 공격력 상승 파티클효과
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_2);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_3);

                totalatk += totalatk * (DataMgr.Instance.GetCostumeValue(GetId(),
                     DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_IDLE) / 100f);
                break;
            case GameMgr.PLAYER.PRIEST:
                percentValue = DataMgr.Instance.GetTreasure (GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_1).GetValue () / 100.0;
                totalatk += totalatk * percentValue;
                        
                totalatk += totalatk * DataMgr.Instance.GetEvolData (GetClassIdx (), DataMgr.Instance.GetPlayerEvol (GetClassIdx ())).GetAtk () / 100.0;
                totalatk += totalatk * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 성모 공격력 상승 소울효과
                totalatk += totalatk * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 성모 공격력 상승 파티클효과
                totalatk += totalatk * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
                totalatk += totalatk * DataMgr.Instance.GetParticleValue (0, GetId (), (int)E_PARTICLE.EP_IDX_3);

                totalatk += totalatk * (DataMgr.Instance.GetCostumeValue (GetId (),
                     DataMgr.Instance.GetPlayerCostumeEquip ((int)GetId ()), (int)GameMgr.ObjState.OS_IDLE) / 100f);
                break;
        }

        // 애완동물(Pet_4) 계산 로직
        if (DataMgr.Instance.GetPet(E_PET.PET_4).getLevel() > 0)
        {
            totalatk += totalatk * (DataMgr.Instance.GetPet(E_PET.PET_4).getSkillValue(0) / 100.0f);
        }

        // Doubles whenever the time buff is active, since this method has no way to leave the buff
        // out.
        if (DataMgr.Instance.GetTimeBuffAtk() > 0)
        {
            totalatk *= 2;
        }

        totalatk += totalatk * 0.1;

        // The cast to long drops the fractional part before the value is widened back to double,
        // so 1234.9 comes back as 1234.
        return (long)totalatk;
    }

    public double GetHp(bool noBuff = false)
    {
        // HP at the current level; the level overload holds the full chain.
        return GetHp(GetLevel(), noBuff);
    }

    /// <summary>
    /// Follows the same flat-then-percent pattern as attack. The flat part comes from the level
    /// table's defence value and the equipped defence item, and the percent part reads treasure
    /// IDX_2 and the evolution HP value. The chain ends after the pet bonus, with no time buff
    /// doubling and no 10% step.
    /// </summary>
    public double GetHp(int level, bool noBuff = false)
    {
        double totalHp = GetDefaultHp();
        totalHp += (double)(DataMgr.Instance.GetLevelData(level).GetDefence(GetClass()));
        totalHp += GetDefence().getValue();

        double percentValue = 0;
        switch (GetId())
        {
            case GameMgr.PLAYER.WARRIOR:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_2).GetValue() / 100.0;
                totalHp += totalHp * percentValue;

                totalHp += totalHp * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetHp() / 100.0;
                totalHp += totalHp * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 홀리나이트 체력 상승 소울효과
                totalHp += totalHp * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 홀리나이트 체력 상승 파티클효과
                totalHp += totalHp * DataMgr.Instance.GetParticleValue_2(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
                // The costume HP bonus uses the OS_SPAWN state.
                totalHp += totalHp * (DataMgr.Instance.GetCostumeValue(GetId(),
                    DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_SPAWN) / 100f);
                break;
            // Archer HP takes its particle bonus from GetParticleValue_2 slot EP_IDX_2, where
            // warrior and magician use slot EP_IDX_1.
            case GameMgr.PLAYER.ARCHER:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_2).GetValue() / 100.0;
                totalHp += totalHp * percentValue;

                totalHp += totalHp * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetHp() / 100.0;
                totalHp += totalHp * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 본캐방망이 체력 상승 소울효과
                totalHp += totalHp * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 본캐방망이 체력 상승 파티클효과
                totalHp += totalHp * DataMgr.Instance.GetParticleValue_2(0, GetId(), (int)E_PARTICLE.EP_IDX_2);
                totalHp += totalHp * (DataMgr.Instance.GetCostumeValue(GetId(),
                     DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_SPAWN) / 100f);
                break;
            case GameMgr.PLAYER.MAGICIAN:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_2).GetValue() / 100.0;
                totalHp += totalHp * percentValue;

                totalHp += totalHp * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetHp() / 100.0;
                totalHp += totalHp * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 마법소녀 체력 상승 소울효과
                totalHp += totalHp * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 마법소녀 체력 상승 파티클효과
                totalHp += totalHp * DataMgr.Instance.GetParticleValue_2(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
                totalHp += totalHp * (DataMgr.Instance.GetCostumeValue(GetId(),
                     DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_SPAWN) / 100f);
                break;
            case GameMgr.PLAYER.PRIEST:
                // The priest branch adds two particle bonuses: GetParticleValue slot EP_IDX_2 and
                // GetParticleValue_2 slot EP_IDX_3.
                percentValue = DataMgr.Instance.GetTreasure (GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_2).GetValue () / 100.0;
                totalHp += totalHp * percentValue;
                        
                totalHp += totalHp * DataMgr.Instance.GetEvolData (GetClassIdx (), DataMgr.Instance.GetPlayerEvol (GetClassIdx ())).GetHp () / 100.0;
                totalHp += totalHp * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 성모 체력 상승 소울효과
                totalHp += totalHp * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 성모 체력 상승 파티클효과
                totalHp += totalHp * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_2);
                totalHp += totalHp * DataMgr.Instance.GetParticleValue_2 (0, GetId (), (int)E_PARTICLE.EP_IDX_3);

                totalHp += totalHp * (DataMgr.Instance.GetCostumeValue (GetId (),
                     DataMgr.Instance.GetPlayerCostumeEquip ((int)GetId ()), (int)GameMgr.ObjState.OS_SPAWN) / 100f);
                break;
            default:
                break;
        }

        // 애완동물(Pet_4) 계산 로직
        if (DataMgr.Instance.GetPet(E_PET.PET_4).getLevel() > 0)
        {
            // The same PET_4 percentage boosts HP as well as attack.
            totalHp += totalHp * (DataMgr.Instance.GetPet(E_PET.PET_4).getSkillValue(0) / 100.0f);
        }

        return totalHp;
    }

    /// <summary>
    /// Same as GetHp except that the level-table defence always comes from level 1. The switch has
    /// no default branch, which makes no difference because the default in GetHp only breaks.
    /// </summary>
    public double GetRaidHp()
    {
        double totalHp = GetDefaultHp();
        totalHp += (double)(DataMgr.Instance.GetLevelData(1).GetDefence(GetClass()));
        totalHp += GetDefence().getValue();

        double percentValue = 0;
        switch (GetId())
        {
            case GameMgr.PLAYER.WARRIOR:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_2).GetValue() / 100.0;
                totalHp += totalHp * percentValue;

                totalHp += totalHp * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetHp() / 100.0;
                totalHp += totalHp * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 홀리나이트 체력 상승 소울효과
                totalHp += totalHp * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 홀리나이트 체력 상승 파티클효과
                totalHp += totalHp * DataMgr.Instance.GetParticleValue_2(0, GetId(), (int)E_PARTICLE.EP_IDX_1);
                totalHp += totalHp * (DataMgr.Instance.GetCostumeValue(GetId(),
                    DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_SPAWN) / 100f);
                break;
            case GameMgr.PLAYER.ARCHER:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_2).GetValue() / 100.0;
                totalHp += totalHp * percentValue;

                totalHp += totalHp * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetHp() / 100.0;
                totalHp += totalHp * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 본캐방망이 체력 상승 소울효과
                totalHp += totalHp * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 본캐방망이 체력 상승 파티클효과
                totalHp += totalHp * DataMgr.Instance.GetParticleValue_2(0, GetId(), (int)E_PARTICLE.EP_IDX_2);
                totalHp += totalHp * (DataMgr.Instance.GetCostumeValue(GetId(),
                     DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_SPAWN) / 100f);
                break;
            case GameMgr.PLAYER.MAGICIAN:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_2).GetValue() / 100.0;
                totalHp += totalHp * percentValue;

                totalHp += totalHp * DataMgr.Instance.GetEvolData(GetClassIdx(), DataMgr.Instance.GetPlayerEvol(GetClassIdx())).GetHp() / 100.0;
                totalHp += totalHp * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 마법소녀 체력 상승 소울효과
                totalHp += totalHp * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 마법소녀 체력 상승 파티클효과
                totalHp += totalHp * DataMgr.Instance.GetParticleValue_2(0, GetId (), (int)E_PARTICLE.EP_IDX_1);
                totalHp += totalHp * (DataMgr.Instance.GetCostumeValue(GetId(),
                     DataMgr.Instance.GetPlayerCostumeEquip((int)GetId()), (int)GameMgr.ObjState.OS_SPAWN) / 100f);
                break;
            case GameMgr.PLAYER.PRIEST:
                percentValue = DataMgr.Instance.GetTreasure (GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_2).GetValue () / 100.0;
                totalHp += totalHp * percentValue;
                        
                totalHp += totalHp * DataMgr.Instance.GetEvolData (GetClassIdx (), DataMgr.Instance.GetPlayerEvol (GetClassIdx ())).GetHp () / 100.0;
                totalHp += totalHp * (DataMgr.Instance.GetPlayerStatueTotalStat() / 100.0);

                // 성모 체력 상승 소울효과
                totalHp += totalHp * (DataMgr.Instance.GetPlayerSoulValue(GetClassIdx()) / 100.0);

                // 성모 체력 상승 파티클효과
                totalHp += totalHp * DataMgr.Instance.GetParticleValue(0, GetId(), (int)E_PARTICLE.EP_IDX_2);
                totalHp += totalHp * DataMgr.Instance.GetParticleValue_2 (0, GetId (), (int)E_PARTICLE.EP_IDX_3);

                totalHp += totalHp * (DataMgr.Instance.GetCostumeValue (GetId (),
                     DataMgr.Instance.GetPlayerCostumeEquip ((int)GetId ()), (int)GameMgr.ObjState.OS_SPAWN) / 100f);
                break;
        }

        // 애완동물(Pet_4) 계산 로직
        if (DataMgr.Instance.GetPet(E_PET.PET_4).getLevel() > 0)
        {
            totalHp += totalHp * (DataMgr.Instance.GetPet(E_PET.PET_4).getSkillValue(0) / 100.0f);
        }

        // Unlike GetRaidAtk, this result keeps its fractional part.
        return totalHp;
    }

    /// <summary>
    /// Critical chance is additive, not multiplied: treasure values are added as percentage points.
    /// Particle values are scaled by 100 first, so a particle value of 0.05 adds 5 points. Warrior
    /// reads treasure IDX_9, archer and magician read IDX_3, and priest and any other id return the
    /// decoded default unchanged.
    /// </summary>
    public double GetCriPer()
    {
        double total = GetDefaultCriPer();
        double percentValue = 0;
        switch (GetId())
        {
            case GameMgr.PLAYER.WARRIOR:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_9).GetValue();
                total += percentValue;

                // 관문 크리티컬 확률 증가
                total += DataMgr.Instance.GetParticleValue_2(0, GetId(), (int)E_PARTICLE.EP_IDX_2) * 100.0f;
                break;
            case GameMgr.PLAYER.ARCHER:
                // The archer gets only its treasure bonus here, with no particle bonus.
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_3).GetValue();
                total += percentValue;
                break;
            case GameMgr.PLAYER.MAGICIAN:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_3).GetValue();
                total += percentValue;

                // 관문 크리티컬 확률 증가
                total += DataMgr.Instance.GetParticleValue_2(0, GetId(), (int)E_PARTICLE.EP_IDX_2) * 100.0f;
                break;

            case GameMgr.PLAYER.PRIEST:
            	break;

            default:
                break;
        }

        return total;
    }

    /// <summary>
    /// Uses the same additive pattern as GetCriPer, with treasure IDX_10 for warrior, IDX_4 for
    /// archer and IDX_7 for magician. Each is followed by particle slot EP_IDX_3 scaled by 100, and
    /// priest keeps the default.
    /// </summary>
    public double GetCriDmg()
    {
        double total = GetDefaultCriDmg();
        double percentValue = 0;

        switch( GetId() )
        {
            case GameMgr.PLAYER.WARRIOR:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_10).GetValue();
                total += percentValue;

                // 관문 크리티컬 데미지 증가
                total += DataMgr.Instance.GetParticleValue_2(0, GetId(), (int)E_PARTICLE.EP_IDX_3) * 100.0f;
                break;
            case GameMgr.PLAYER.ARCHER:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_4).GetValue();
                total += percentValue;

                // 관문 크리티컬 데미지 증가
                total += DataMgr.Instance.GetParticleValue_2(0, GetId(), (int)E_PARTICLE.EP_IDX_3) * 100.0f;
                break;
            case GameMgr.PLAYER.MAGICIAN:
                percentValue = DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_7).GetValue();
                total += percentValue;

                // 관문 크리티컬 데미지 증가
                total += DataMgr.Instance.GetParticleValue_2(0, GetId(), (int)E_PARTICLE.EP_IDX_3) * 100.0f;
                break;
            case GameMgr.PLAYER.PRIEST:
            	break;
            default:
                break;
        }

        return total;
    }
    #endregion ====== 능력치 접근 ======

    #region ====== 업그레이드 확인 부분 ======
    public double GetLevelUpHp()
    {
        // Preview for the current level, compared with the level below it.
        return GetLevelUpHp(GetLevel());
    }

    public double GetLevelUpAtk()
    {
        return GetLevelUpAtk(GetLevel());
    }

    public double GetLevelUpHp(int level)
    {
        // The full HP at level minus the full HP at level - 1, so every percentage in the chain
        // also scales the difference. At level 1 this asks the level table for entry 0.
        double beforeHp = GetHp(level-1);
        double afterHp = GetHp(level);
        return afterHp - beforeHp;
    }

    public double GetLevelUpAtk( int level )
    {
        // Both calls leave noBuff false, so an active time buff and the 10% step are in both
        // values and enlarge the shown gain. If attack is 200 at level 9 and 230 at level 10, this
        // returns 30.
        double beforeAtk = GetAtk(level-1);
        double afterAtk = GetAtk(level);
        return afterAtk - beforeAtk;
    }
    #endregion ====== 업그레이드 확인 부분 ======

    #region ====== 스킬 ======
    public void SetSkill( SkillInfo info, int num )
    {
        // Stamps the hero id onto the SkillInfo before storing it. num must be the PlayerLevelType
        // slot that GetSkill1 to GetSkill3 read, since a skill in any other slot is stored but not
        // returned by them.
        info.setClass(GetId());
        _skill[num] = info;
    }
    
    public SkillInfo GetSkill1()
    {
        // Returns null until SetSkill has filled the STEP_IDX_1 slot; the next two getters do the
        // same for their slots.
        return _skill[(int)GameMgr.PlayerLevelType.STEP_IDX_1];
    }

    public SkillInfo GetSkill2()
    {
        return _skill[(int)GameMgr.PlayerLevelType.STEP_IDX_10];
    }

    public SkillInfo GetSkill3()
    {
        return _skill[(int)GameMgr.PlayerLevelType.STEP_IDX_20];
    }

    #endregion ====== 스킬 ======

    #region ====== 아이템 ======
    public int GetWeaponIdx()
    {
        // Item indices are decoded like the level. The index stored by SetWeaponIdx is what
        // GetWeapon and the stat methods resolve.
        int iItemIdx = FenvotroEncrypt.XorDecryptInt(_sWeaponIdx);
        return iItemIdx;
    }

    public void SetWeaponIdx(int atkidx)
    {
        _sWeaponIdx = FenvotroEncrypt.XorEncrypt(atkidx);
    }

    public int GetDefenceIdx()
    {
        int iItemIdx = FenvotroEncrypt.XorDecryptInt(_sDefenceIdx);
        return iItemIdx;
    }

    public void SetDefenceIdx(int defidx)
    {
        _sDefenceIdx = FenvotroEncrypt.XorEncrypt(defidx);
    }
    
    public int GetAccessoryIdx()
    {
        int iItemIdx = FenvotroEncrypt.XorDecryptInt(_sAccessoryIdx);
        return iItemIdx;
    }

    public void SetAccessoryIdx(int accidx)
    {
        _sAccessoryIdx = FenvotroEncrypt.XorEncrypt(accidx);
    }

    public ItemInfo GetWeapon()
    {
        // Resolved fresh from DataMgr by hero id and decoded index on every call. GetAtk and
        // GetRaidAtk add its getValue as flat attack.
        return DataMgr.Instance.GetWeapon(GetId(), GetWeaponIdx());
    }

    public ItemInfo GetDefence()
    {
        // GetHp and GetRaidHp add this item's getValue as flat HP.
        return DataMgr.Instance.GetDefense(GetId(), GetDefenceIdx());
    }
    
    public ItemInfo GetAccessory()
    {
        // Resolved like the weapon, but none of the stat methods in this class read it.
        return DataMgr.Instance.GetAccessory(GetId(), GetAccessoryIdx());
    }
    #endregion ====== 아이템 ======

    #region ====== 파티클 ======
    public int GetParticleIdx_1()
    {
        // Particle slot indices are decoded on every read and start at 0 from the constructor.
        int iItemIdx = FenvotroEncrypt.XorDecryptInt(_sParticleIdx_1);
        return iItemIdx;
    }

    public void SetParticleIdx_1(int paridx_1)
    {
        _sParticleIdx_1 = FenvotroEncrypt.XorEncrypt(paridx_1);
    }

    public int GetParticleIdx_2()
    {
        int iItemIdx = FenvotroEncrypt.XorDecryptInt(_sParticleIdx_2);
        return iItemIdx;
    }

    public void SetParticleIdx_2(int paridx_2)
    {
        _sParticleIdx_2 = FenvotroEncrypt.XorEncrypt(paridx_2);
    }

    public int GetParticleIdx_3()
    {
        int iItemIdx = FenvotroEncrypt.XorDecryptInt(_sParticleIdx_3);
        return iItemIdx;
    }

    public void SetParticleIdx_3(int paridx_3)
    {
        _sParticleIdx_3 = FenvotroEncrypt.XorEncrypt(paridx_3);
    }

    public RaidParticleInfo GetParticle_1()
    {
        // Each slot resolves through its own DataMgr getter, using the hero id and that slot's
        // decoded index.
        return DataMgr.Instance.GetParticle_1(GetId(), GetParticleIdx_1());
    }

    public RaidParticleInfo GetParticle_2()
    {
        return DataMgr.Instance.GetParticle_2(GetId(), GetParticleIdx_2());
    }

    public RaidParticleInfo GetParticle_3()
    {
        return DataMgr.Instance.GetParticle_3(GetId(), GetParticleIdx_3());
    }
    #endregion ====== 파티클 ======

    #region ====== 경험치 ======
    public void SetExp(double exp)
    {
    }
    
    public double GetExp()
    {
        return 0;
    }
    
    public double GetMaxExp()
    {
        return 0;
    }
    #endregion ====== 경험치 ======

}
