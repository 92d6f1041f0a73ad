/*
 * Holds one present entry, which one SetPresentInfo call fills and the getters read back. The type
 * and value integers are kept only in XOR-encoded string form through MafEncrypt and are decoded
 * again on every read. Index, time and text are stored as given.
 */
using UnityEngine;

public class PresentInfo : MonoBehaviour
{
    private int _Idx;

    private int _Time;
    private string _Type;
    private string _Value;
    private string _Title;
    private string _Text;
    public void SetPresentInfo(int idx, int type, int time, int value, string title, string text)
    {
        _Idx = idx;
        // The type is stored encoded, and GetType and GetType_E decode it on each call, so the
        // plain number is never kept in a field.
        _Type = MafEncrypt.XorEncrypt(type);
        _Time = time;
        _Value = MafEncrypt.XorEncrypt(value);
        _Title = title;
        _Text = text;
    }
    public int GetIdx() {
            return this._Idx;
    }
    public int GetType()
    {
        return MafEncrypt.XorDecryptInt(this._Type);
    }
    /// <summary>
    /// Each comparison uses the enum member's GetHashCode, which for an int-based enum equals its
    /// underlying value, so a decoded 2 matches whichever member has value 2. A number that matches
    /// none of the listed members falls through to GOLD.
    /// </summary>
    public E_PRESENT_TYPE GetType_E() {
        int type = MafEncrypt.XorDecryptInt(this._Type);
        if (type.Equals(E_PRESENT_TYPE.GOLD.GetHashCode()))
        {
                return E_PRESENT_TYPE.GOLD;
        }
        else if(type.Equals(E_PRESENT_TYPE.JEWEL.GetHashCode()))
        {
                return E_PRESENT_TYPE.JEWEL;
        }
        else if (type.Equals(E_PRESENT_TYPE.POINT.GetHashCode()))
        {
                return E_PRESENT_TYPE.POINT;
        }
        else if (type.Equals(E_PRESENT_TYPE.SKILLAUTO.GetHashCode()))
        {
                return E_PRESENT_TYPE.SKILLAUTO;
        }
        else if (type.Equals(E_PRESENT_TYPE.GAMESPEED.GetHashCode()))
        {
                return E_PRESENT_TYPE.GAMESPEED;
        }
        else if (type.Equals(E_PRESENT_TYPE.GOLDBUFF.GetHashCode()))
        {
                return E_PRESENT_TYPE.GOLDBUFF;
        }
        else if (type.Equals(E_PRESENT_TYPE.ATKBUFF.GetHashCode()))
        {
                return E_PRESENT_TYPE.ATKBUFF;
        }
        else if (type.Equals(E_PRESENT_TYPE.HPBUFF.GetHashCode()))
        {
                return E_PRESENT_TYPE.HPBUFF;
        }
        else if (type.Equals(E_PRESENT_TYPE.RAIDPOINT.GetHashCode()))
        {
                return E_PRESENT_TYPE.RAIDPOINT;
        }
        else
        {
		    return E_PRESENT_TYPE.GOLD;
    	}
    }
    public int GetTime() {
            return this._Time;
    }
    public int GetValue() {
        return MafEncrypt.XorDecryptInt(this._Value);
    }
    public string GetTitle() {
            return "ポラリス";
    }
    public string GetText() {
            return this._Text;
    }
}
