/*
 * Holds one level's upgrade price plus attack and defence values for each player class. Every
 * number is kept only as the string returned by FenvotroEncrypt.XorEncrypt and is turned back into
 * a long by XorDecryptLong on each getter call. The constructor sets every field at once and no
 * other member writes them.
 */
using UnityEngine;
public class PlayerLevelInfo
{
    int _iIdx;
    int _iLevel;
    string _sUpPrice;
    /// <summary>
    /// Both arrays are sized by GameMgr.PLAYER.ALL and indexed by a PLAYER value cast to int. The
    /// constructor fills the WARRIOR, ARCHER, MAGICIAN and PRIEST slots in order, pairing atk1/def1
    /// with WARRIOR through atk4/def4 with PRIEST.
    /// </summary>
    string[] _sAttack = new string[(int)GameMgr.PLAYER.ALL];
    string[] _sDefence = new string[(int)GameMgr.PLAYER.ALL];

    public PlayerLevelInfo(int idx, int level, long price, long atk1, long def1,long atk2, long def2,long atk3, long def3, long atk4, long def4)
    {
        _iIdx = idx;
        _iLevel = level;
        _sUpPrice = FenvotroEncrypt.XorEncrypt(price);
        _sAttack[(int)GameMgr.PLAYER.WARRIOR] = FenvotroEncrypt.XorEncrypt(atk1);
        _sDefence[(int)GameMgr.PLAYER.WARRIOR] = FenvotroEncrypt.XorEncrypt(def1);
        _sAttack[(int)GameMgr.PLAYER.ARCHER] = FenvotroEncrypt.XorEncrypt(atk2);
        _sDefence[(int)GameMgr.PLAYER.ARCHER] = FenvotroEncrypt.XorEncrypt(def2);
        _sAttack[(int)GameMgr.PLAYER.MAGICIAN] = FenvotroEncrypt.XorEncrypt(atk3);
        _sDefence[(int)GameMgr.PLAYER.MAGICIAN] = FenvotroEncrypt.XorEncrypt(def3);
        _sAttack[(int)GameMgr.PLAYER.PRIEST] = FenvotroEncrypt.XorEncrypt(atk4);
        _sDefence[(int)GameMgr.PLAYER.PRIEST] = FenvotroEncrypt.XorEncrypt(def4);
    }

    public int GetIdx() { return _iIdx; }
    public int GetLevel() { return _iLevel; }

    public long GetPrice()
    {
        long value = FenvotroEncrypt.XorDecryptLong(_sUpPrice);
        return value;
    }

    public long GetAttack(GameMgr.PLAYER id ) { return GetAttack((int)id); }
    public long GetDefence(GameMgr.PLAYER id ) { return GetDefence((int)id); }
    
    /// <summary>
    /// id must be below PLAYER.ALL, otherwise the array access throws IndexOutOfRangeException.
    /// </summary>
    public long GetAttack(int id)
    {
        long value = FenvotroEncrypt.XorDecryptLong(_sAttack[id]);
        return value;
    }

    public long GetDefence(int id)
    {
        long value = FenvotroEncrypt.XorDecryptLong(_sDefence[id]);
        return value;
    }
}
