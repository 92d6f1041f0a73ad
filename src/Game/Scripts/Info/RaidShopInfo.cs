/// <summary>
/// One raid shop entry. Value and type are held encrypted, while the yen price and the iOS price
/// string are held as given.
/// </summary>
public class RaidShopInfo
{
    private int _iIdx; //Index of Shop.

    private string _sName; //Name of shop information.
    private string _sValue; //Item value
    private int _iPrice; //Item price

    private string _sIOSPrice; //Item prices (in USD) (for IOS)

    private string _sType; //Item type
    private string _sContent; //Item information text
    private string _sBillcode; //Item payment code

    // Constructor of RaidShopinfo
    public RaidShopInfo(int idx, string name, int value, int price, string iosPrice, int type, string content)
    {
        _iIdx = idx;
        _sName = name;
        _sValue = FenvotroEncrypt.XorEncrypt(value);
        _iPrice = price;
        _sIOSPrice = iosPrice;
        _sType = FenvotroEncrypt.XorEncrypt(type);
        _sContent = content;
    }

    // Call Shop index
    public int GetIdx()
    {
        return _iIdx;
    }

    // Call Shop index using E_ENUM
    public E_RAIDSHOP GetE_Idx()
    {
        return (E_RAIDSHOP)_iIdx;
    }

    // Call shop name
    public string GetName()
    {
        return _sName;
    }

    // Price with currency sign
    public string GetPrice()
    {
        // The number is formatted by ConvertNumberToString and then the yen sign is appended.
        return FenvotroUtils.ConvertNumberToString(_iPrice) + "円";
    }

    /// <summary>
    /// Returned exactly as passed to the constructor, with no formatting and no currency sign
    /// added.
    /// </summary>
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

    /// <summary>
    /// The constructor does not set the bill code, so it stays null until setBillcode is called.
    /// </summary>
    public void setBillcode(string value) { _sBillcode = value; }
    public string getBillcode() { return _sBillcode; }

    #endregion Set and Get Shop Pay Code
}
