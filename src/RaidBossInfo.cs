/*
 * Stores one raid boss's stats and its CC table, encoding every value except index and name with
 * FenvotroEncrypt.XorEncrypt and decoding it on each getter call. The object is created empty.
 * SetRaidBossInfo then fills the base stats, and SetRaidBossCC is called once per CC slot.
 */
using UnityEngine;

public class RaidBossInfo   
{
    int _idx;
    string _name;
    string _bossId;
    string _clearPoint;
    string _blockGold;
    string _bossHp;
    string _bossAtk;

    /// <summary>
    /// The three parallel arrays are sized by GameMgr.BossCCNum.MAX. Slot k of each array belongs
    /// to the same entry and is written together by SetRaidBossCC.
    /// </summary>
    string[] _cc = new string[(int)GameMgr.BossCCNum.MAX];
    string[] _ccPer = new string[(int)GameMgr.BossCCNum.MAX];
    string[] _ccTurn = new string[(int)GameMgr.BossCCNum.MAX];

    public RaidBossInfo()
    {

    }

    public void SetRaidBossInfo(int idx, string name, int bossId, long clearPoint, long blockGold, long bossHp, long bossAtk)
    {
        _idx = idx;
        _name = name;
        // bossId arrives as an int and is read back with XorDecryptInt, while the other stats are
        // longs read with XorDecryptLong, so each decoder matches the type encoded here.
        _bossId = FenvotroEncrypt.XorEncrypt(bossId);
        _clearPoint = FenvotroEncrypt.XorEncrypt(clearPoint);
        _blockGold = FenvotroEncrypt.XorEncrypt(blockGold);
        _bossHp = FenvotroEncrypt.XorEncrypt(bossHp);
        _bossAtk = FenvotroEncrypt.XorEncrypt(bossAtk);
    }

    public void SetRaidBossCC(int idx, int cc,  int ccPer, int ccTurn)
    {

        // idx is used directly as a zero-based slot, valid from 0 to BossCCNum.MAX - 1.
        _cc[idx] = FenvotroEncrypt.XorEncrypt(cc);
        _ccPer[idx] = FenvotroEncrypt.XorEncrypt(ccPer);
        _ccTurn[idx] = FenvotroEncrypt.XorEncrypt(ccTurn);
    }



    public int GetIdx()
    {
        return _idx;
    }

    public string GetName()
    {
        return _name;
    }

    public long GetBossHp()
    {
        return FenvotroEncrypt.XorDecryptLong(_bossHp);
    }

    public long GetBossAtk()
    {
        return FenvotroEncrypt.XorDecryptLong(_bossAtk);
    }

    public long GetClearPoint()
    {
        return FenvotroEncrypt.XorDecryptLong(_clearPoint);
    }

    public long GetBlockGold()
    {
        return FenvotroEncrypt.XorDecryptLong(_blockGold);
    }

    public int GetBossId()
    {
        return FenvotroEncrypt.XorDecryptInt(_bossId);
    }

    public int GetCC(int idx)
    {
         // The CC getters count idx from 1, so idx 1 reads slot 0, and idx 0 would index -1 and
         // throw.
         return FenvotroEncrypt.XorDecryptInt(_cc[idx - 1]);
    }

    public int GetCCPer(int idx)
    {
        return FenvotroEncrypt.XorDecryptInt(_ccPer[idx - 1]);
    }

    public int GetCCTurn(int idx)
    {
        return FenvotroEncrypt.XorDecryptInt(_ccTurn[idx - 1]);
    }
}
