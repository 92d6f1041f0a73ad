public class RaidShopInfo
{
    private int _sIdx; //Index of Shop.

    private string _sName; //Name of shop information.
    private string _sValue; //Item value
    private int _sPrice; //Item price

    private string _sIOSPrice; //Item prices (in USD) (for IOS)

    private string _sType; //Item type
    private string _sContent; //Item information text
    private string _sBillcode; //Item payment code

    // Constructor of RaidShopinfo
    public RaidShopInfo(int idx, string name, int value, int price, string iosPrice, int type, string content)
    {
        _sIdx = idx;
        _sName = name;
        _sValue = FenvotroEncrypt.XorEncrypt(value);
        _sPrice = price;
        _sIOSPrice = iosPrice;
        _sType = FenvotroEncrypt.XorEncrypt(type);
        _sContent = content;
    }

    // Call Shop index
    public int GetIdx()
    {
        return _sIdx;
    }

    // Call Shop index using E_ENUM
    public E_RAIDSHOP GetE_Idx()
    {
        return (E_RAIDSHOP)_sIdx;
    }

    // Call shop name
    public string GetName()
    {
        return _sName;
    }

    // Price with currency sign
    public string GetPrice()
    {
        return FenvotroUtils.ConvertNumberToString(_sPrice) + "円";
    }

    public string GetIosPrice()
    {
        return _sIOSPrice;
    }

    // Return shop content
    public string GetContent()
    {
        return _sContent;
    }

    /// <summary>
    ///  Return item value
    /// </summary>
    public int GetValue()
    {
        int value = FenvotroEncrypt.XorDecryptInt(_sValue);
        return value;
    }

    /// <summary>
    /// Return item type
    /// </summary>
    public int GetType()
    {
        int type = FenvotroEncrypt.XorDecryptInt(_sType);
        return type;
    }

    #region Set and Get Shop Pay Code

    public void setBillcode(string value) { _sBillcode = value; }
    public string getBillcode() { return _sBillcode; }

    #endregion Set and Get Shop Pay Code
}
