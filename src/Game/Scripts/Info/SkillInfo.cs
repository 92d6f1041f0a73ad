/*
 * Stores one skill's table data and current level, and works out its effective numbers from shared
 * game state. The constructor encodes most numeric fields and sets level 1. Until setClass is
 * called, _eClass holds the enum's default value, and getValue and getCCTurn choose their particle
 * bonuses by that class. getValue scales the base value by level, then adds particle levels from
 * DataMgr and treasure bonuses that depend on GameMgr's game mode. getExplanation and getUpValue
 * are built on getValue. Nothing is cached, so every result follows the current DataMgr and
 * GameMgr state.
 */
using UnityEngine;

public class SkillInfo
{
    /// <summary>
    /// 스킬 고유번호
    /// </summary>
    private int _iIdx;

    /// <summary>
    /// 기술 이름
    /// </summary>
    private string _sName;

    /// <summary>
    /// 아이콘 리소스 번호
    /// </summary>
    private int _iImage;

    /// <summary>
    /// 버튼 형태
    /// </summary>
    private int _iType;

    /// <summary>
    /// 재사용 대기 시간 (ms)
    /// </summary>
    private string _sTurn;

    /// <summary>
    /// 스킬 사용대상
    /// </summary>
    private string _sTarget;

    /// <summary>
    /// 버프 여부
    /// </summary>
    private string _sBuff;

    /// <summary>
    /// 이상상태 부여
    /// </summary>
    private string _sCC;

    /// <summary>
    /// 이상상태 부여 확률
    /// </summary>
    private string _sCCPer;

    /// <summary>
    /// 이상상태 지속 시간
    /// </summary>
    private string _sCCTurn;

    /// <summary>
    /// 발동되는 수치 value
    /// </summary>
    private string _sValue;

    /// <summary>
    /// 레벨업 증가
    /// </summary>
    private string _sUpValue;

    /// <summary>
    /// 레벨 업 가격
    /// </summary>
    private string _sUpPrice;

    /// <summary>
    /// 레벨 업 가격 비율
    /// </summary>
    private string _sUpPriceRate;

    /// <summary>
    /// 최고 레벨
    /// </summary>
    private string _sMaxLv;

    /// <summary>
    /// 스킬 설명
    /// </summary>
    private string _sContent;

    /// <summary>
    /// 해당캐릭터의 스킬인가?
    /// </summary>
    private GameMgr.PLAYER _eClass;

    /// <summary>
    /// 스킬 현재레벨
    /// </summary>
    private string _sLevel;

    #region . 생성자

    /// <summary>
    /// _iIdx, _sName, _iImage, _iType and _sContent are kept as given, and every other number is
    /// encoded. setLevel(1) runs last, so a new skill starts at level 1 rather than 0, where
    /// getValue would return 0.
    /// </summary>
    public SkillInfo(int idx, string name, int image, int type, int turn, int target, int buff, int cc, double ccper, int ccturn, double value, double upvalue, int upprice, int uppricerate, int maxlv, string content)
    {
        _iIdx = idx;
        _sName = name;
        _iImage = image;
        _iType = type;
        _sTurn = FenvotroEncrypt.XorEncrypt(turn);
        _sTarget = FenvotroEncrypt.XorEncrypt(target);
        _sBuff = FenvotroEncrypt.XorEncrypt(buff);
        _sCC = FenvotroEncrypt.XorEncrypt(cc);
        _sCCPer = FenvotroEncrypt.XorEncrypt(ccper);
        _sCCTurn = FenvotroEncrypt.XorEncrypt(ccturn);
        _sValue = FenvotroEncrypt.XorEncrypt(value);
        _sUpValue = FenvotroEncrypt.XorEncrypt(upvalue);
        _sUpPrice = FenvotroEncrypt.XorEncrypt(upprice);
        _sUpPriceRate = FenvotroEncrypt.XorEncrypt(uppricerate);
        _sMaxLv = FenvotroEncrypt.XorEncrypt(maxlv);
        _sContent = content;

        setLevel(1);
    }

    #endregion . 생성자

    #region . 아이디 관련 GET

    /// <summary>
    /// 스킬 고유번호 타입제공
    /// </summary>
    /// <returns></returns>
    public E_SKILL getId()
    {
        return (E_SKILL)_iIdx;
    }

    /// <summary>
    /// 스킬 고유번호
    /// </summary>
    /// <returns></returns>
    public int getIdx()
    {
        return _iIdx;
    }

    #endregion . 아이디 관련 GET

    #region . 스킬 정보

    /// <summary>
    /// 스킬 이름
    /// </summary>
    public string getName()
    {
        return _sName;
    }

    /// <summary>
    /// 아이콘 리소스 번호
    /// </summary>
    /// <returns></returns>
    public int getImage()
    {
        return _iImage;
    }

    /// <summary>
    /// 스킬 버튼 형태
    /// </summary>
    /// <returns></returns>
    public int getType()
    {
        return _iType;
    }

    /// <summary>
    /// 재사용 대기 시간 (ms)
    /// </summary>
    /// <returns></returns>
    public int getTurn()
    {
        return FenvotroEncrypt.XorDecryptInt(_sTurn);
    }

    /// <summary>
    /// 스킬 사용대상
    /// </summary>
    public int getTarget()
    {
        return FenvotroEncrypt.XorDecryptInt(_sTarget);
    }

    /// <summary>
    /// 스킬 버프 여부
    /// </summary>
    public int getBuff()
    {
        return FenvotroEncrypt.XorDecryptInt(_sBuff);
    }

    /// <summary>
    /// 이상상태 부여여부
    /// </summary>
    /// <returns></returns>
    public int getCC()
    {
        return FenvotroEncrypt.XorDecryptInt(_sCC);
    }

    /// <summary>
    /// 스킬 최대 레벨
    /// </summary>
    public int getMaxLevel()
    {
        return FenvotroEncrypt.XorDecryptInt(_sMaxLv);
    }

    /// <summary>
    /// 스킬설명
    /// </summary>
    public string getContent()
    {
        return _sContent;
    }

    /// <summary>
    /// Set my skill level
    /// </summary>
    public void setLevel(int value)
    {
        // Stores the value as given, with no clamp to getMaxLevel. IsMaxLevel returns true for any
        // level at or above the maximum.
        _sLevel = FenvotroEncrypt.XorEncrypt(value);
    }

    /// <summary>
    /// Return my current level
    /// </summary>
    public int getLevel()
    {
        return FenvotroEncrypt.XorDecryptInt(_sLevel);
    }

    /// <summary>
    /// Set character class of this skill
    /// </summary>
    public void setClass(GameMgr.PLAYER eid)
    {
        _eClass = eid;
    }

    /// <summary>
    /// Call character class
    /// </summary>
    public GameMgr.PLAYER getClass()
    {
        return _eClass;
    }

    /// <summary>
    /// Return of skill description
    /// </summary>
    /// <returns></returns>
    public string getExplanation()
    {
        // Each skill id passes a different argument list to string.Format: for example, IDX_1
        // supplies {0} value, {1} chance and {2} duration, while IDX_4 supplies only {0}. If
        // _sContent for an id uses a higher placeholder index than its arguments cover,
        // string.Format throws a FormatException. Any id not listed returns an empty string.
        switch (getId())
        {
            case E_SKILL.IDX_1:
                // The value is cast to long before formatting, so a fractional value such as 12.9
                // is shown as 12.
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()), getCCPer(), getCCTurn());

            case E_SKILL.IDX_2:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()), getCCTurn());

            case E_SKILL.IDX_3:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()), getCCTurn());

            case E_SKILL.IDX_4:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()));

            case E_SKILL.IDX_5:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()), getCCPer(), getCCTurn());

            case E_SKILL.IDX_6:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()));

            case E_SKILL.IDX_7:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()));

            case E_SKILL.IDX_8:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()), getCCPer());

            case E_SKILL.IDX_9:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()), getCCPer(), getCCTurn());

            case E_SKILL.IDX_10:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()), getCCPer(), getCCTurn());

            case E_SKILL.IDX_11:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()), getCCPer(), getCCTurn());

            case E_SKILL.IDX_12:
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString((long)getValue()));

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Return Skill current level value
    /// </summary>
    /// <returns></returns>
    public double getValue()
    {
        // Uses the stored level, so a skill at level 0 shows a value of 0.
        return getValue(getLevel());
    }

    // Calculate skill value for the given level
    public double getValue(int level)
    {
        // Level 0 returns 0 at once, before any particle or treasure bonus, including the raid
        // treasure.
        if (level == 0)
        {
            return 0;
        }

        // In raid mode the level passed in is replaced by 1, but the particle bonuses below are
        // still added to it.
        if (GameMgr.Instance.gameMode == GAMEMODE.RAID)
        {
            level = 1;
        }
        // Particle bonuses raise the level, not the value. GetParticleValue is multiplied by 100
        // and truncated, so 0.05 adds 5 levels, and with an upvalue of 2 that adds 10 to the
        // value. Only the class and skill pairs listed get a bonus. PRIEST and every other id get
        // none.
        switch (getClass())
        {
            case GameMgr.PLAYER.WARRIOR:
                {
                    switch (getId())
                    {
                        case E_SKILL.IDX_5:
                            level += (int)(DataMgr.Instance.GetParticleValue(1, getClass(), 2) * 100);
                            break;

                        case E_SKILL.IDX_9:
                            level += (int)(DataMgr.Instance.GetParticleValue(1, getClass(), 3) * 100);
                            break;
                    }
                }
                break;

            case GameMgr.PLAYER.ARCHER:
                {
                    switch (getId())
                    {
                        case E_SKILL.IDX_7:
                            level += (int)(DataMgr.Instance.GetParticleValue(1, getClass(), 2) * 100);
                            break;

                        case E_SKILL.IDX_11:
                            level += (int)(DataMgr.Instance.GetParticleValue(1, getClass(), 3) * 100);
                            break;
                    }
                }
                break;

            case GameMgr.PLAYER.MAGICIAN:
                {
                    switch (getId())
                    {
                        case E_SKILL.IDX_6:
                            level += (int)(DataMgr.Instance.GetParticleValue(1, getClass(), 2) * 100);
                            break;

                        case E_SKILL.IDX_10:
                            level += (int)(DataMgr.Instance.GetParticleValue(1, getClass(), 3) * 100);
                            break;
                    }
                }
                break;

            case GameMgr.PLAYER.PRIEST: break;
        }

        double value = FenvotroEncrypt.XorDecryptDouble(_sValue);
        double upvalue = FenvotroEncrypt.XorDecryptDouble(_sUpValue);

        // Grows linearly from the base value: base 100, upvalue 10 and level 5 give 100 + 10 * 4 =
        // 140.
        value += (upvalue * (level - 1));
        // Mode bonuses are added after the level scaling, so they are flat and do not grow with
        // level. In normal mode only IDX_12 gets the priest treasure bonus. Raid mode adds one
        // raid treasure per skill.
        if (GameMgr.Instance.gameMode == GAMEMODE.NORMAL)
        {
            if (getId() == E_SKILL.IDX_12)
            {
                value += DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_5).GetValue();
            }
        }
        else if (GameMgr.Instance.gameMode == GAMEMODE.RAID)
        {
            value += GetRaidTreasureValue();
        }
        return value;
    }

    /// <summary>
    /// 스킬 이상상태 부여할 때 확률
    /// </summary>
    public double getCCPer()
    {
        // Adds a flat treasure bonus to the base chance for five skills, and IDX_5 and IDX_9 read
        // the same warrior treasure. There is no game-mode check here, so these bonuses apply in
        // every mode.
        double ccper = FenvotroEncrypt.XorDecryptDouble(_sCCPer);

        if (getId() == E_SKILL.IDX_1)
        {
            ccper += DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_3).GetValue();
        }
        else if (getId() == E_SKILL.IDX_6)
        {
            ccper += DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_4).GetValue();
        }
        else if (getId() == E_SKILL.IDX_8)
        {
            ccper += DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_4).GetValue();
        }
        else if (getId() == E_SKILL.IDX_5)
        {
            ccper += DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_8).GetValue();
        }
        else if (getId() == E_SKILL.IDX_9)
        {
            ccper += DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_8).GetValue();
        }

        return ccper;
    }

    /// <summary>
    /// 스킬 이상상태 지속 시간
    /// </summary>
    public int getCCTurn()
    {
        // The particle bonus is multiplied by 100 and truncated as in getValue, but it is added
        // straight to the duration: a particle value of 0.5 would add 50. Only the listed class
        // and skill pairs get it.
        int ccturn = FenvotroEncrypt.XorDecryptInt(_sCCTurn);

        switch (getClass())
        {
            case GameMgr.PLAYER.WARRIOR:
                {
                    switch (getId())
                    {
                        case E_SKILL.IDX_1:
                            ccturn += (int)(DataMgr.Instance.GetParticleValue(1, getClass(), 1) * 100);
                            break;
                    }
                }
                break;

            case GameMgr.PLAYER.ARCHER:
                {
                    switch (getId())
                    {
                        case E_SKILL.IDX_3:
                            ccturn += (int)(DataMgr.Instance.GetParticleValue(1, getClass(), 1) * 100);
                            break;
                    }
                }
                break;

            case GameMgr.PLAYER.MAGICIAN:
                {
                    switch (getId())
                    {
                        case E_SKILL.IDX_2:
                            ccturn += (int)(DataMgr.Instance.GetParticleValue(1, getClass(), 1) * 100);
                            break;
                    }
                }
                break;

            case GameMgr.PLAYER.PRIEST: break;
        }

        return ccturn;
    }

    /// <summary>
    /// 스킬 레벨 업 가격
    /// </summary>
    /// <returns></returns>
    public long getPrice()
    {
        // Grows by compounding: with upprice 1000 and uppricerate 10, level 3 runs two steps, 1000
        // to 1100 to 1210. Level 1 or below runs no step and returns the base price. The result is
        // truncated to long.
        double price = FenvotroEncrypt.XorDecryptDouble(_sUpPrice);
        double pricerate = FenvotroEncrypt.XorDecryptDouble(_sUpPriceRate) / 100;
        int level = getLevel() - 1;

        for(int i = 0; i < level; i++)
        {
            price += (price * pricerate);
        }
        return (long)price;
    }

    /// <summary>
    /// 스킬 레벨별 증가값
    /// </summary>
    public double getUpValue()
    {
        // Both values come from getValue, so flat treasure bonuses cancel out. In raid mode both
        // calls use level 1, so the result is 0 whenever the current level is 1 or more. At level
        // 0 it is the full level 1 value, because getValue returns 0 for level 0.
        double value   = getValue();
        double upvalue = getValue(getLevel() + 1);

        return upvalue -= value;
    }

    /// <summary>
    /// is this my max level?
    /// </summary>
    /// <returns></returns>
    public bool IsMaxLevel()
    {
        if (getLevel() >= getMaxLevel())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Add the value of the raid treasure
    /// </summary>
    private double GetRaidTreasureValue()
    {
        UnityEngine.Debug.Log(getId());
        // Each of the twelve skill ids maps to one treasure of its own class. Any other id adds 0.
        if (getId() == E_SKILL.IDX_1)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_11).GetValue();
        }
        else if (getId() == E_SKILL.IDX_2)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_10).GetValue();
        }
        else if (getId() == E_SKILL.IDX_3)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_10).GetValue();
        }
        else if (getId() == E_SKILL.IDX_4)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_9).GetValue();
        }
        else if (getId() == E_SKILL.IDX_5)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_12).GetValue();
        }
        else if (getId() == E_SKILL.IDX_6)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_11).GetValue();
        }
        else if (getId() == E_SKILL.IDX_7)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_11).GetValue();
        }
        else if (getId() == E_SKILL.IDX_8)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_10).GetValue();
        }
        else if (getId() == E_SKILL.IDX_9)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_13).GetValue();
        }
        else if (getId() == E_SKILL.IDX_10)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.MAGICIAN, E_TREASURE.IDX_12).GetValue();
        }
        else if (getId() == E_SKILL.IDX_11)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ARCHER, E_TREASURE.IDX_12).GetValue();
        }
        else if (getId() == E_SKILL.IDX_12)
        {
            return DataMgr.Instance.GetTreasure(GameMgr.PLAYER.PRIEST, E_TREASURE.IDX_11).GetValue();
        }

        return 0;
    }

    #endregion . 스킬 정보
}
