/// <summary>
/// Describes one shop entry built from table values. The constructor encodes count and price with
/// XorEncrypt and then sorts the entry into a shop type by its index range. getCount uses that type
/// to choose between the stored count and a gold amount based on the current stage's clear gold.
/// getContent puts that amount into the text of the ad and gold entries. The bill code stays null
/// until setBillcode is called.
/// </summary>
public class ShopInfo
{
    /// <summary>
    /// 상점 고유번호
    /// </summary>
    private int _iIdx;

    /// <summary>
    /// 이름
    /// </summary>
    private string _sName;

    /// <summary>
    /// 갯수
    /// </summary>
    private string _sCount;

    /// <summary>
    /// 가격
    /// </summary>
    private string _sPrice;

    /// <summary>
    /// 가격 타입
    /// </summary>
    private int _iPriceType;

    /// <summary>
    /// 내용
    /// </summary>
    private string _sContent;

    /// <summary>
    /// 가격 (달러 버전)
    /// </summary>
    private string _sIOSPrice;

    private string _sBillcode;  //Item payment code
    /// <summary>
    /// Only SetType writes this, during construction. GetShopType returns it as stored.
    /// </summary>
    private E_SHOP_TYPE _eShopType;

    #region . 생성자

    public ShopInfo(int idx, string name, int count, int price, int pricetype, string content, string iosPrice)
    {
        _iIdx = idx;
        _sName = name;
        _sCount = FenvotroEncrypt.XorEncrypt(count);
        _sPrice = FenvotroEncrypt.XorEncrypt(price);
        _iPriceType = pricetype;
        _sContent = content;
        _sIOSPrice = iosPrice;

        // Has to run after _iIdx is assigned, because the type is chosen from the index range.
        SetType();
    }

    #endregion . 생성자

    #region . Index 관련 GET

    public E_SHOP getId()
    {
        return (E_SHOP)_iIdx;
    }

    public int getIdx()
    {
        return _iIdx;
    }

    #endregion . Index 관련 GET

    public string getName()
    {
        return _sName;
    }

    public string getContent()
    {
        switch ((E_SHOP)_iIdx)
        {
            case E_SHOP.ADS_GOLD:
            case E_SHOP.ADS_JEWEL:
            case E_SHOP.GOLD1:
            case E_SHOP.GOLD2:
                // For these four entries, the result of getCount fills the {0} placeholder in
                // _sContent, after ConvertNumberToString has formatted it.
                return string.Format(_sContent, FenvotroUtils.ConvertNumberToString(getCount()));

            default:
                return _sContent;
        }
    }

    public E_GOODS getPriceType()
    {
        return (E_GOODS)_iPriceType;
    }

    /// <summary>
    /// GOLD entries multiply the stage gold: with a stage gold of 1000, GOLD1 returns 25000 and
    /// GOLD2 returns 150000. ETC entries return five times the stage gold for ADS_GOLD and a fixed
    /// 20 for any other id. JEWEL and ITEM entries decode the stored count.
    /// </summary>
    public double getCount()
    {
        if (GetShopType() == E_SHOP_TYPE.GOLD)
        {
            double value = GetGoldValue();
            if (getId() == E_SHOP.GOLD1)
            {
                value *= 25;
            }
            else if (getId() == E_SHOP.GOLD2)
            {
                value *= 150;
            }
            return value;
        }
        else if (GetShopType() == E_SHOP_TYPE.ETC)
        {
            if (getId() == E_SHOP.ADS_GOLD)
            {
                double value = GetGoldValue() * 5;
                return value;
            }
            return 20;
        }

        return FenvotroEncrypt.XorDecryptInt(_sCount);
    }

    public int getPrice()
    {
        return FenvotroEncrypt.XorDecryptInt(_sPrice);
    }

    public string getIosPrice()
    {
        return _sIOSPrice;
    }

    #region Set and Get Shop Pay Code

    public void setBillcode(string value) { _sBillcode = value; }
    public string getBillcode() { return _sBillcode; }

    #endregion Set and Get Shop Pay Code

    /// <summary>
    /// Define shop type according to serial number
    /// </summary>
    private void SetType()
    {
        // The ranges include both ends. Any index outside them, such as 1016 or 3001, becomes ETC.
        if (1001 <= _iIdx && _iIdx <= 1015)
        {
            _eShopType = E_SHOP_TYPE.JEWEL;
        }
        else if (2001 <= _iIdx && _iIdx <= 2002)
        {
            _eShopType = E_SHOP_TYPE.GOLD;
        }
        else if (3002 <= _iIdx && _iIdx <= 3007)
        {
            _eShopType = E_SHOP_TYPE.ITEM;
        }
        else
        {
            _eShopType = E_SHOP_TYPE.ETC;
        }
    }

    public E_SHOP_TYPE GetShopType()
    {
        return _eShopType;
    }

    /// <summary>
    /// 골드
    /// </summary>
    private double GetGoldValue()
    {
        int tStage = DataMgr.Instance.GetStage();
        // Integer division rounds the stage up to the next multiple of 10: stages 1 to 10 give 10,
        // stage 11 gives 20, and stage 20 gives 20. Stage 0 also gives 10, because -1 / 10
        // truncates to 0.
        int tClearStage = ((tStage - 1) / 10) + 1;      //클리어가능한 스테이지
        int tStageTemp = tClearStage * 10;       //10배수로 맞추기
        double _value = GameMgr.Instance.GetStageData(tStageTemp).GetClearGold();

        return _value;
    }
}
