/// <summary>
/// Stores one soul box row. SetInfo keeps the index and name as given and encodes the chance, open
/// time, instant-open price and the four reward amounts with XorEncrypt. The getters decode those
/// fields. GetValue picks the reward amount for a reward type and falls back to the soul amount.
/// The constructor leaves every field unset, so SetInfo has to run before any numeric getter.
/// </summary>
public class SoulBoxInfo
{
    /// <summary>
    /// 상자 번호
    /// </summary>
    private int _idx;

    /// <summary>
    /// 이름
    /// </summary>
    private string _name;

    /// <summary>
    /// 보상 확률
    /// </summary>
    private string _per;

    /// <summary>
    /// Time required to open
    /// </summary>
    private string _time;

    /// <summary>
    /// Price Required to Open Instantly
    /// </summary>
    private string _openPrice;

    /// <summary>
    /// 영혼
    /// </summary>
    private string _soulValue;

    /// <summary>
    /// 최대 보상 보석 적용 (*수량)
    /// </summary>
    private string _maxJewel;

    /// <summary>
    /// 골드 적용 (*Gold/초)
    /// </summary>
    private string _goldValue;

    /// <summary>
    /// 조각 적용 (*Mana)
    /// </summary>
    private string _pointValue;

    /// <summary>
    /// 보석 수량
    /// </summary>
    private string _jewelValue;

    #region . 생성자

    public SoulBoxInfo()
    {
    }

    #endregion . 생성자

    #region . 초기화

    public void SetInfo(int idx, string name, int per, int time, int price, int soulValue, int maxJewel, int goldValue, double pointValue, int jewelValue)
    {
        _idx = idx;
        _name = name;
        _per = FenvotroEncrypt.XorEncrypt(per);
        _time = FenvotroEncrypt.XorEncrypt(time);
        _openPrice = FenvotroEncrypt.XorEncrypt(price);
        _soulValue = FenvotroEncrypt.XorEncrypt(soulValue);
        _maxJewel = FenvotroEncrypt.XorEncrypt(maxJewel);
        _goldValue = FenvotroEncrypt.XorEncrypt(goldValue);
        // pointValue is the only double argument. GetPointValue decodes it as a double, while
        // GetValue(POINT) decodes the same string with XorDecryptInt.
        _pointValue = FenvotroEncrypt.XorEncrypt(pointValue);
        _jewelValue = FenvotroEncrypt.XorEncrypt(jewelValue);
    }

    #endregion . 초기화

    public int GetIndex()
    {
        return _idx;
    }

    public string GetName()
    {
        return _name;
    }

    public int GetPer()
    {
        return FenvotroEncrypt.XorDecryptInt(_per);
    }

    public int GetTime()
    {
        return FenvotroEncrypt.XorDecryptInt(_time);
    }

    public int GetPrice()
    {
        return FenvotroEncrypt.XorDecryptInt(_openPrice);
    }

    public int GetSoulValue()
    {
        return FenvotroEncrypt.XorDecryptInt(_soulValue);
    }

    public int GetMaxJewel()
    {
        return FenvotroEncrypt.XorDecryptInt(_maxJewel);
    }

    public int GetGoldValue()
    {
        return FenvotroEncrypt.XorDecryptInt(_goldValue);
    }

    public double GetPointValue()
    {
        return FenvotroEncrypt.XorDecryptDouble(_pointValue);
    }

    public int GetJewelValue()
    {
        return FenvotroEncrypt.XorDecryptInt(_jewelValue);
    }

    /// <summary>
    /// GOLD, POINT and JEWEL each read their own field. Any other reward type returns the soul
    /// amount, so a new reward type needs its own branch to return anything else.
    /// </summary>
    public int GetValue(E_SOULBOXREWARD type)
    {
        if (type == E_SOULBOXREWARD.GOLD)
        {
            return FenvotroEncrypt.XorDecryptInt(_goldValue);
        }
        else if (type == E_SOULBOXREWARD.POINT)
        {
            return FenvotroEncrypt.XorDecryptInt(_pointValue);
        }
        else if (type == E_SOULBOXREWARD.JEWEL)
        {
            return FenvotroEncrypt.XorDecryptInt(_jewelValue);
        }

        return FenvotroEncrypt.XorDecryptInt(_soulValue);
    }
}
