/// <summary>
/// Stores one statue row. SetInfo keeps the index as given and encodes the int percent and the
/// double stat and price with XorEncrypt. The getters decode percent as int and stat and price as
/// double, so they depend on SetInfo having run first.
/// </summary>
public class StatueInfo
{
    private int _Idx;

    private string _sPer;

    private string _sStat;

    private string _sPrice;

    public StatueInfo() { }

    public void SetInfo(int idx, int per, double stat, double price)
    {
        _Idx = idx;
        _sPer = FenvotroEncrypt.XorEncrypt(per);
        _sStat = FenvotroEncrypt.XorEncrypt(stat);
        _sPrice = FenvotroEncrypt.XorEncrypt(price);
    }

    public int GetIdx()
    {
        return _Idx;
    }

    public int GetPercent()
    {
        return FenvotroEncrypt.XorDecryptInt(_sPer);
    }

    public double GetStat()
    {
        return FenvotroEncrypt.XorDecryptDouble(_sStat);
    }

    public double GetPrice()
    {
        return FenvotroEncrypt.XorDecryptDouble(_sPrice);
    }
}
