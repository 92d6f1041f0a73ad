/// <summary>
/// Upgradeable revive treasure. Level, value, price and max level are held XOR-encoded, and value
/// and price are derived from the current level on every read.
/// </summary>
public class ReviveTreasureInfo
{
    /// <summary>
    /// Index
    /// </summary>
    private int _iIdx;

    /// <summary>
    /// Item Name
    /// </summary>
    private string _sName;

    /// <summary>
    /// Item Function
    /// </summary>
    private int _iFunction;

    /// <summary>
    /// Character Class
    /// </summary>
    private int _iClass;

    /// <summary>
    /// Value
    /// </summary>
    private string _sValue;

    /// <summary>
    /// Acquisition Price
    /// </summary>
    private string _sPrice;

    /// <summary>
    /// Acquisition Rate per Level
    /// </summary>
    private string _sPriceRate;

    /// <summary>
    /// Maximum Level
    /// </summary>
    private string _sMaxLv;

    /// <summary>
    /// Content
    /// </summary>
    private string _sContent;

    /// <summary>
    /// Item Level
    /// </summary>
    private string _sLevel;

    /// <summary>
    /// Selection node
    /// </summary>
    private ReviveTreasureBox _box;

    #region . 생성자

    /// <summary>
    /// Order matters here: SetLevel clamps against GetMaxLv, so _sMaxLv must be encoded before
    /// SetLevel(0) runs. Every item therefore starts at level 0.
    /// </summary>
    public ReviveTreasureInfo(int idx, string name, int function, int classs, double value, int price, int pricerate, int maxlv, string content)
    {
        _iIdx = idx;
        _sName = name;
        _iFunction = function;
        _iClass = classs;
        _sContent = content;
        _sValue = FenvotroEncrypt.XorEncrypt(value);
        _sPrice = FenvotroEncrypt.XorEncrypt(price);
        _sPriceRate = FenvotroEncrypt.XorEncrypt(pricerate);
        _sMaxLv = FenvotroEncrypt.XorEncrypt(maxlv);
        SetLevel(0);
    }

    #endregion . 생성자

    #region . Index 관련 GET 메서드

    /// <summary>
    /// Index
    /// </summary>
    public int GetIdx()
    {
        return _iIdx;
    }

    /// <summary>
    /// Index(Enumerator)
    /// </summary>
    public E_REVIVE_TREASURE GetId()
    {
        return (E_REVIVE_TREASURE)_iIdx;
    }

    #endregion . Index 관련 GET 메서드

    #region . Item 관련 GET 메서드

    /// <summary>
    /// Name
    /// </summary>
    public string GetName()
    {
        return _sName;
    }

    /// <summary>
    /// Function
    /// </summary>
    public int GetFunction()
    {
        return _iFunction;
    }

    /// <summary>
    /// Character class this item belongs
    /// </summary>
    public GameMgr.PLAYER GetClass()
    {
        return (GameMgr.PLAYER)_iClass;
    }

    /// <summary>
    /// Item Value: Return item's current level value
    /// </summary>
    public double GetValue()
    {
        return GetValue(GetLevel());
    }

    /// <summary>
    /// Item Value: Value depending on level
    /// </summary>
    public double GetValue(int level)
    {
        double value = FenvotroEncrypt.XorDecryptDouble(_sValue);
        // Value grows linearly from zero. For example, base 0.5 at level 4 gives 2.0, and level 0
        // gives 0.
        return value * level;
    }

    /// <summary>
    /// Acquisition Price: Return item's current level acquisition price.
    /// </summary>
    public long GetPrice()
    {
        double price = FenvotroEncrypt.XorDecryptDouble(_sPrice);
        double pricerate = FenvotroEncrypt.XorDecryptDouble(_sPriceRate);

        int level = GetLevel();

        // Adds the per-level rate once per level, so price = base + rate × level. For example,
        // base 100, rate 20 and level 3 give 160. The cast to long drops any fraction.
        for (int i = 0; i < level; i++)
        {
            price += pricerate;
        }
        return (long)price;
    }

    /// <summary>
    /// Maximum level
    /// </summary>
    public int GetMaxLv()
    {
        int maxLv = FenvotroEncrypt.XorDecryptInt(_sMaxLv);
        return maxLv;
    }

    /// <summary>
    /// Content
    /// </summary>
    public string GetContent()
    {
        // _sContent is a format string whose {0} receives the current level value. Any placeholder
        // index above 0 makes string.Format throw.
        return string.Format(_sContent, GetValue());
    }

    /// <summary>
    /// Upgrade Value
    /// </summary>
    public double GetUpgradeValue()
    {
        double value = GetValue();
        double upvalue = GetValue(GetLevel() + 1);

        // Because value scales linearly with level, this difference equals the base per-level
        // value (0.5 in the example above).
        return upvalue -= value;
    }

    /// <summary>
    /// Check if item is at maximum level
    /// </summary>
    public bool IsMaxLevel()
    {
        // Uses <=, so a max level of 0 counts as maxed from the start.
        if (GetMaxLv() <= GetLevel())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Current level
    /// </summary>
    public int GetLevel()
    {
        return FenvotroEncrypt.XorDecryptInt(_sLevel);
    }

    /// <summary>
    /// 레벨 설정
    /// </summary>
    /// <param name="level"></param>
    public void SetLevel(int level)
    {
        // Only the upper bound is clamped. A level above max is stored as max, and a negative
        // level is stored unchanged.
        if (level > GetMaxLv())
        {
            level = GetMaxLv();
        }

        _sLevel = FenvotroEncrypt.XorEncrypt(level);
    }

    #endregion . Item 관련 GET 메서드

    #region Set and Get Selection Node Information

    public void SetReviveTreasureBox(ReviveTreasureBox box) { _box = box; }

    public ReviveTreasureBox GetReviveTreasureBox() { return _box; }

    #endregion Set and Get Selection Node Information
}
