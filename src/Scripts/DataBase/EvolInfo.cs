using UnityEngine;

/// <summary>
/// Holds one evolution record. The index, character and name are stored as given; type, attack, HP,
/// need and per are stored only as strings returned by FenvotroEncrypt.XorEncrypt.
/// </summary>
public class EvolInfo
{
    private int     _Idx;
    private int     _iChar;
    private string  _sEvolType;
    private string  _sName;
    private string  _sAtk;
    private string  _sHp;
    private string  _sNeed;
    private string  _sPer;

    public EvolInfo()
    {

    }

    /// <summary>
    /// The integer arguments are encoded here, and the encoded fields stay null until this is
    /// called, so call it before any numeric getter.
    /// </summary>
    public void SetInfo(int idx, int character, int type, string name, int atk, int hp, int need, int per)
    {
        _Idx         = idx;
        _iChar       = character;
        _sEvolType   = FenvotroEncrypt.XorEncrypt(type);
        _sName       = name;
        _sAtk        = FenvotroEncrypt.XorEncrypt(atk);
        _sHp         = FenvotroEncrypt.XorEncrypt(hp);
        _sNeed       = FenvotroEncrypt.XorEncrypt(need);
        _sPer        = FenvotroEncrypt.XorEncrypt(per);
    }

    public int GetIdx()
    {
        return _Idx;
    }

    public int GetCharacterType()
    {
        return _iChar;
    }

    /// <summary>
    /// Each getter decodes its stored string again with XorDecryptInt; no plain integer copy is
    /// kept in the object.
    /// </summary>
    public int GetEvolType()
    {
        return FenvotroEncrypt.XorDecryptInt(_sEvolType);
    }

    public string GetName()
    {
        return _sName;
    }

    public int GetAtk()
    {
        return FenvotroEncrypt.XorDecryptInt(_sAtk);
    }

    public int GetHp()
    {
        return FenvotroEncrypt.XorDecryptInt(_sHp);
    }

    public int GetNeed()
    {
        return FenvotroEncrypt.XorDecryptInt(_sNeed);
    }

    public int GetPer()
    {
        return FenvotroEncrypt.XorDecryptInt(_sPer);
    }
}
