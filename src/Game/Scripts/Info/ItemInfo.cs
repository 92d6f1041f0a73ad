// One step of a hero's weapon, defence or accessory. A hero holds the index of his current step;
// upgrading moves to the next index. Steps come in grades (image, the stars) of several levels.
public class ItemInfo
{
	private int _iIdx;
	private int _iClass;
	private int _iType;
	private int _iImage;
	private int _iLevel;
	private int _iMaxIdx;
	private string _sName;
	private string _sContent;

	// weapon: attack, defence: hp, accessory: two percentages
	private string _sValue;
	private string _sValue2;

	// price of the next step: crystals, or jewels for the accessory
	private string _sPrice;

	public ItemInfo(int idx, int classs, int type, int image, int level, int maxidx, string name, string content, double value, double value2, long price)
	{
		_iIdx = idx;
		_iClass = classs;
		_iType = type;
		_iImage = image;
		_iLevel = level;
		_iMaxIdx = maxidx;
		_sName = name;
		_sContent = content;
		// Value, value2 and price are held only in encrypted form. Each getter decrypts them again
		// on every call.
		_sValue = FenvotroEncrypt.XorEncrypt(value);
		_sValue2 = FenvotroEncrypt.XorEncrypt(value2);
		_sPrice = FenvotroEncrypt.XorEncrypt(price);
	}

	public int GetIdx() { return _iIdx; }
	public GameMgr.PLAYER GetClass() { return (GameMgr.PLAYER)_iClass; }
	public E_ITEM GetItemType() { return (E_ITEM)_iType; }
	public string GetName() { return _sName; }
	public int GetImage() { return _iImage; }
	public int GetLevel() { return _iLevel; }

	public string getContent()
	{
		// _sContent is a format string. {0} takes value and {1} takes value2.
		return string.Format(_sContent, getValue(), getValue2());
	}

	/// <summary>
	/// Uses &gt;= so that an index at or past the last step both count as fully upgraded.
	/// </summary>
	public bool IsMaxLevel() { return _iIdx >= _iMaxIdx; }

	public long getPrice() { return FenvotroEncrypt.XorDecryptLong(_sPrice); }
	public double getValue() { return FenvotroEncrypt.XorDecryptDouble(_sValue); }
	public double getValue2() { return FenvotroEncrypt.XorDecryptDouble(_sValue2); }
}
