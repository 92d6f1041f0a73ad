/*
 * Holds the monster table parsed from JSON plus one chosen monster ID, and answers name, sprite
 * and CC lookups for that ID. The ID is kept only in FenvotroEncrypt's encrypted string form and
 * is decoded on every lookup. SetMonsterDataText must run before any getter. Each getter scans the
 * table for the row whose No equals the ID and falls back to the first row if none matches.
 */
using UnityEngine;
using SimpleJSON;

public class MonsterData
{
    string monsterID;

    public void SetMonsterID( int monsterId )
    {
        // Stores the ID minus one and every getter adds one back after decoding, so the round trip
        // returns the value passed here: 5 is stored as 4 and read back as 5.
        SetMonsterIDEnc( monsterId - 1 );
    }

    private void SetMonsterIDEnc( int id )
    {
        monsterID = FenvotroEncrypt.XorEncrypt( id );
    }

    private int GetMonsterIDEnc()
    {
        return FenvotroEncrypt.XorDecryptInt( monsterID );
    }

    MonsterDataInfo[] monsterData;

    public void SetMonsterDataText( string text )
    {
        JSONNode jn = JSON.Parse( text );
        monsterData = new MonsterDataInfo[jn.Count];

        int _idx;
        string _name;
        string _spriteName;
        // Scratch arrays reused for every row; SetMonsterCC receives plain int copies, so later
        // rows do not overwrite earlier ones.
        int[] _cc = new int[2];
        int[] _ccPer = new int[2];
        int[] ccTurn = new int[2];

        for( int i = 0 ; i < jn.Count ; i++ )
        {
            MonsterDataInfo data = new MonsterDataInfo();
            _idx = jn[i]["No"].AsInt;
            _name = (string)jn[i]["Name"];
            _spriteName = (string)jn[i]["Sprite_Name"];
            data.SetMonsterInfo( _idx , _name , _spriteName );


            // Reads keys CC1, CC_pro1 and CC_turn1 into slot 0, then CC2, CC_pro2 and CC_turn2
            // into slot 1.
            for( int j = 0 ; j < 2 ; j++ )
            {
                _cc[j] = jn[i]["CC" + (j + 1)].AsInt;
                _ccPer[j] = jn[i]["CC_pro" + (j + 1)].AsInt;
                ccTurn[j] = jn[i]["CC_turn" + (j + 1)].AsInt;
                data.SetMonsterCC( j , _cc[j] , _ccPer[j] , ccTurn[j] );
            }
            monsterData[i] = data;
        }
    }

    public string GetName()
    {
        int tempNum = GetMonsterIDEnc() + 1;

        for( int i = 0 ; i < monsterData.Length ; i++ )
        {
            if( tempNum.Equals( monsterData[i].GetIdx() ) )
            {
                return monsterData[i].GetName();
            }
        }

        // No row matched, so the first row answers; an empty table throws here instead.
        return monsterData[0].GetName();
    }

    public string GetSpriteName()
    {
        int tempNum = GetMonsterIDEnc() + 1;

        for( int i = 0 ; i < monsterData.Length ; i++ )
        {
            if( tempNum.Equals( monsterData[i].GetIdx() ) )
            {
                return monsterData[i].GetSpriteName();
            }
        }

        return monsterData[0].GetSpriteName();
    }

    /// <summary>
    /// ccNum is 1-based, so 1 or 2 selects slot 0 or 1 of the matched row.
    /// </summary>
    public int GetCC( int ccNum )
    {
        int tempNum = GetMonsterIDEnc() + 1;

        for( int i = 0 ; i < monsterData.Length ; i++ )
        {
            if( tempNum.Equals( monsterData[i].GetIdx() ) )
            {
                return monsterData[i].GetCC( ccNum - 1 );
            }
        }

        return monsterData[0].GetCC( ccNum - 1 );
    }

    public int GetCCPer( int ccNum )
    {
        int tempNum = GetMonsterIDEnc() + 1;

        for( int i = 0 ; i < monsterData.Length ; i++ )
        {
            if( tempNum.Equals( monsterData[i].GetIdx() ) )
            {
                return monsterData[i].GetCCPer( ccNum - 1 );
            }
        }

        return monsterData[0].GetCCPer( ccNum - 1 );
    }

    public int GetCCTurn( int ccNum )
    {
        int tempNum = GetMonsterIDEnc() + 1;

        for( int i = 0 ; i < monsterData.Length ; i++ )
        {
            if( tempNum.Equals( monsterData[i].GetIdx() ) )
            {
                return monsterData[i].GetCCTurn( ccNum - 1 );
            }
        }

        return monsterData[0].GetCCTurn( ccNum - 1 );
    }
}
