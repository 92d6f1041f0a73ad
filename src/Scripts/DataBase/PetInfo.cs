/*
 * Holds one pet's table data and current level, storing every numeric stat except the index as a
 * FenvotroEncrypt.XorEncrypt string that each getter decodes with XorDecryptInt on every read.
 * SetPetInfo fills the base record and resets the level to 0, PetSkillInfo fills one of three
 * skill slots, and LevelUp or setLevel changes the level. Turn, price and skill values are
 * computed from the current level at read time, so they follow level changes at once. For pet 1,
 * getTurn reads skill slot 1, so that slot should be filled first.
 */
using System;
using UnityEngine;

public class PetInfo
{
    private int     _iIdx;
    private string  _sName;
    private string  _sContent;
    private string  _sPetContent; //펫 설명

    private string  _sTurn;
    private string  _sLvMax;
    private string  _sUnlock_Stage;
    private string  _sPrice;
    private string  _sPrice_Up;
    private string  _sPrice_Max;

    private string  _sLevel;

    /// <summary>
    /// Parallel per-skill arrays indexed 0 to 2 by PetSkillInfo and the skill getters; any other
    /// index throws IndexOutOfRangeException.
    /// </summary>
    private string[] _sSkill_Name       = new string[3];
    private string[] _sSkill_Content    = new string[3];
    private string[] _sSkill_Unlock     = new string[3];
    private string[] _sSkill_Value      = new string[3];
    private string[] _sSkill_ValueUp    = new string[3];
    private string[] _sSkill_ValueMax   = new string[3];

    public PetInfo()
    {
        
    }

    public void SetPetInfo(int idx, string name, string content, string petContent, int turn, int maxlv, int unlockStage, int price, int priceUp, int priceMax)
    {
        _iIdx           = idx;
        _sName          = name;
        _sContent       = content;
        _sPetContent    = petContent;

        _sTurn          = FenvotroEncrypt.XorEncrypt(turn);
        _sLvMax         = FenvotroEncrypt.XorEncrypt(maxlv);
        _sUnlock_Stage  = FenvotroEncrypt.XorEncrypt(unlockStage);
        _sPrice         = FenvotroEncrypt.XorEncrypt(price);
        _sPrice_Up      = FenvotroEncrypt.XorEncrypt(priceUp);
        _sPrice_Max     = FenvotroEncrypt.XorEncrypt(priceMax);

        // Rebuilding a pet's base data also drops it back to level 0.
        setLevel(0);
    }

    public void PetSkillInfo(int idx, string name, string content, int unlock, int value, int valueUp, int valueMax)
    {
        _sSkill_Name[idx]       = name;
        _sSkill_Content[idx]    = content;
        _sSkill_Unlock[idx]     = FenvotroEncrypt.XorEncrypt(unlock);
        _sSkill_Value[idx]      = FenvotroEncrypt.XorEncrypt(value);
        _sSkill_ValueUp[idx]    = FenvotroEncrypt.XorEncrypt(valueUp);
        _sSkill_ValueMax[idx]   = FenvotroEncrypt.XorEncrypt(valueMax);
    }

    public int getIdx() { return _iIdx; }

    public string getName() { return _sName; }

    public string getContent() { return _sContent; }

    public string getPetContent() { return _sPetContent; }

    public int getTurn()
    {
        int iTurn = FenvotroEncrypt.XorDecryptInt(_sTurn);

        
        // Only pet 1 gets a turn reduction, and only once its level reaches skill 1's unlock
        // level; e.g. turn 10 with a skill value of 2 gives 8.
        if (_iIdx.Equals(1) && getLevel() >= getSkillUnlock(1))
        {
            iTurn -= getSkillValue(1);
        }
        

        return iTurn;
    }

    public int getMaxLevel() { return FenvotroEncrypt.XorDecryptInt(_sLvMax); }

    public int getUnlockStage() { return FenvotroEncrypt.XorDecryptInt(_sUnlock_Stage); }

    public int getPrice() 
    {
        int iPrice      = FenvotroEncrypt.XorDecryptInt(_sPrice);
        int iPriceUp    = FenvotroEncrypt.XorDecryptInt(_sPrice_Up);
        int iLevel      = getLevel();
        int iPriceMake  ;
        // Level 0 costs the base price; from level 1 the price is priceUp times level, without the
        // base price, capped at the max price. E.g. priceUp 50, max 120: level 2 gives 100, level
        // 3 gives 150, which is capped to 120.
        if (iLevel < 1)
            return iPrice;

        iPriceMake      = iPriceUp * iLevel;
        if (iPriceMake >= getPrice_Max())
            return getPrice_Max();
        else 
            return iPriceMake;
    }

    public int getPrice_Up() 
    {
        return FenvotroEncrypt.XorDecryptInt(_sPrice_Up); 
    }

    public int getPrice_Max() { return FenvotroEncrypt.XorDecryptInt(_sPrice_Max); }

    /// <summary>
    /// No range check here; only LevelUp stops at the max level.
    /// </summary>
    public void setLevel(int value) { _sLevel = FenvotroEncrypt.XorEncrypt(value); }

    public int getLevel() { return FenvotroEncrypt.XorDecryptInt(_sLevel); }

    public void LevelUp()
    {
        // At the max level the call does nothing.
        if (getLevel() >= getMaxLevel())
            return;

        int iLevel = getLevel();
        iLevel += 1;

        setLevel(iLevel);
    }

    public string getSkillName(int idx) { return _sSkill_Name[idx]; }

    public string getSkillContent(int idx) { return _sSkill_Content[idx]; }

    public int getSkillUnlock(int idx) { return FenvotroEncrypt.XorDecryptInt(_sSkill_Unlock[idx]); }

    public int getSkillValue(int idx)
    {
        int iValue      = FenvotroEncrypt.XorDecryptInt(_sSkill_Value[idx]);
        int iValueUp    = FenvotroEncrypt.XorDecryptInt(_sSkill_ValueUp[idx]);
        int iLevel      = getLevel();
        int iResult     = 0;
        int iMakeValue;
        // Slot 2 of pets 1, 2 and 3 gets a flat bonus from treasure IDX_7, IDX_8 or IDX_9
        // respectively, truncated to int; other slots and pets get 0.
        if (idx == 2)
        {
            if (_iIdx.Equals(1))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_7).GetValue() != 0d)
                    iResult = (int)DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_7).GetValue();
            }
            else if (_iIdx.Equals(2))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_8).GetValue() != 0d)
                    iResult = (int)DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_8).GetValue();
            }
            else if (_iIdx.Equals(3))
            {
                if (DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_9).GetValue() != 0d)
                    iResult = (int)DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_9).GetValue();
            }
        }
        
        

        // At level 0 or 1, or while the level has not passed the skill's unlock level, the result
        // is the base value plus the bonus.
        if (iLevel <= 1)
            return iValue + iResult;

        // Otherwise each level past unlock adds valueUp, capped at valueMax before the bonus is
        // added. E.g. value 10, up 2, unlock 3, max 20: level 6 gives 16, and level 9 would give
        // 22 but returns 20.
        iMakeValue = iValue + ((iLevel - getSkillUnlock(idx)) * iValueUp);

        if ((iLevel - getSkillUnlock(idx)) <= 0)
            return iValue + iResult;

        if (iMakeValue >= getSkillValueMax(idx))
            return getSkillValueMax(idx) + iResult;
        else return iMakeValue + iResult;
    }

    public int getSkillValueUp(int idx) { return FenvotroEncrypt.XorDecryptInt(_sSkill_ValueUp[idx]); }

    public int getSkillValueMax(int idx) { return FenvotroEncrypt.XorDecryptInt(_sSkill_ValueMax[idx]); }

}
