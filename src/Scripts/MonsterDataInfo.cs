/*
 * Holds one monster table row: index, name and sprite name as plain values, and two CC slots whose
 * CC, CCPer and CCTurn numbers are stored encrypted with FenvotroEncrypt and decrypted again on
 * every read.
 */
using UnityEngine;

public class MonsterDataInfo
{
    int _idx;
    string _name;
    string _spriteName;

    /// <summary>
    /// Each array has exactly two slots, so idx in the CC setter and getters must be 0 or 1.
    /// </summary>
    string[] _cc = new string[2];
    string[] _ccPer = new string[2];
    string[] _ccTurn = new string[2];

    public void SetMonsterInfo( int idx , string name , string spriteName )
    {
        _idx = idx;
        _name = name;
        _spriteName = spriteName;
    }

    public void SetMonsterCC( int idx , int cc , int ccPer , int ccTurn )
    {
        _cc[idx] = FenvotroEncrypt.XorEncrypt( cc );
        _ccPer[idx] = FenvotroEncrypt.XorEncrypt( ccPer );
        _ccTurn[idx] = FenvotroEncrypt.XorEncrypt( ccTurn );
    }

    public int GetIdx()
    {
        return _idx;
    }

    public string GetName()
    {
        return _name;
    }

    public string GetSpriteName()
    {
        return _spriteName;
    }

    public int GetCC( int idx )
    {
        return FenvotroEncrypt.XorDecryptInt( _cc[idx] );
    }

    public int GetCCPer( int idx )
    {
        return FenvotroEncrypt.XorDecryptInt( _ccPer[idx] );
    }

    public int GetCCTurn( int idx )
    {
        return FenvotroEncrypt.XorDecryptInt( _ccTurn[idx] );
    }
}
