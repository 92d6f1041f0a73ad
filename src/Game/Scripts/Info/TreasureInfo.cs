// A treasure of one hero class (or of all heroes, GameMgr.PLAYER.ALL): owned from level 1,
// upgraded with crystals, sold back for the crystals spent on it (half, or all for jewels).
public class TreasureInfo
{
	private int _iIdx;
	private int _iClass;
	private string _sName;

	// value per level (percent, chance or seconds, as the content says)
	private string _sValue;

	// upgrade price at level 0, and what each level adds to it
	private string _sPrice;
	private string _sPriceRate;

	private string _sMaxLv;
	private string _sContent;

	private string _sLevel;

	// the order in which the treasures of a class were picked (1 = first, 0 = not owned)
	private string _sBuyOrder;

	// the crystals spent on this treasure
	private string _sBuyPoint;

	public TreasureInfo(int idx, int classs, string name, double value, long price, long pricerate, int maxlv, string content)
	{
		_iIdx = idx;
		_iClass = classs;
		_sName = name;
		_sValue = FenvotroEncrypt.XorEncrypt(value);
		_sPrice = FenvotroEncrypt.XorEncrypt(price);
		_sPriceRate = FenvotroEncrypt.XorEncrypt(pricerate);
		_sMaxLv = FenvotroEncrypt.XorEncrypt(maxlv);
		_sContent = content;

		// A new treasure is not owned: level 0, no buy order and nothing spent. IsExist stays
		// false until the level is raised.
		SetLevel(0);
		SetBuyOrder(0);
		SetBuyPoint(0);
	}

	public int GetIdx() { return _iIdx; }
	public E_TREASURE GetId() { return (E_TREASURE)_iIdx; }
	public GameMgr.PLAYER GetClass() { return (GameMgr.PLAYER)_iClass; }
	public string GetName() { return _sName; }

	public string GetContent()
	{
		return string.Format(_sContent, GetValue());
	}

	// who the treasure works for
	public string GetContentClass()
	{
		if (GetClass() == GameMgr.PLAYER.ALL)
			return "共用";
		return GameData.GetPlayerName(_iClass) + " 専用";
	}

	public int GetLevel() { return FenvotroEncrypt.XorDecryptInt(_sLevel); }

	public void SetLevel(int level)
	{
		// Only the upper bound is clamped. A level above the maximum is stored as the maximum.
		if (level > GetMaxLevel())
			level = GetMaxLevel();
		_sLevel = FenvotroEncrypt.XorEncrypt(level);
	}

	private int GetMaxLevel() { return FenvotroEncrypt.XorDecryptInt(_sMaxLv); }

	public bool isMaxLevel() { return GetLevel() >= GetMaxLevel(); }

	public bool IsExist() { return GetLevel() > 0; }

	public double GetValue() { return GetValue(GetLevel()); }

	private double GetValue(int level)
	{
		// Linear: the value per level times the level. For example, 0.5 at level 6 gives 3, and
		// level 0 gives 0.
		return FenvotroEncrypt.XorDecryptDouble(_sValue) * level;
	}

	// price of the next level
	public long GetPrice()
	{
		// The price rises by a fixed step per level. For example, a base of 1000 with a rate of
		// 200 at level 3 costs 1000 + 200 * 3 = 1600 for the next level.
		return FenvotroEncrypt.XorDecryptLong(_sPrice) + FenvotroEncrypt.XorDecryptLong(_sPriceRate) * GetLevel();
	}

	public long GetUpgradeValue()
	{
		// The gain of one level, truncated to whole units. A value of 0.5 per level returns 0.
		return (long)(GetValue(GetLevel() + 1) - GetValue());
	}

	public int GetBuyOrder() { return FenvotroEncrypt.XorDecryptInt(_sBuyOrder); }
	public void SetBuyOrder(int order) { _sBuyOrder = FenvotroEncrypt.XorEncrypt(order); }

	public long GetBuyPoint() { return FenvotroEncrypt.XorDecryptLong(_sBuyPoint); }
	public void SetBuyPoint(long point) { _sBuyPoint = FenvotroEncrypt.XorEncrypt(point); }

	// normal sale gives half of the spent crystals back, the reinforced sale all of them
	public long GetSellPoint(bool reinforce)
	{
		if (reinforce)
			return GetBuyPoint();
		// Integer division rounds down, so 7 crystals spent returns 3.
		return GetBuyPoint() / 2;
	}

	// jewels the reinforced sale costs: 10 per level
	public int GetSellReinforceJewel()
	{
		return GetLevel() * 10;
	}
}
