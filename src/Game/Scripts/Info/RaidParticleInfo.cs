// A raid aura of a hero (kind ONE, GROUND or BOTTOM), bought with raid points.
// Buy state: 0 not bought, 1 bought (works while worn), 2 passive bought (works worn or not).
public class RaidParticleInfo
{
	private int _iIdx;
	private int _iClass;
	private int _iType;
	private int _iImage;
	private string _sName;
	private string _sContent;
	private string _sPrice;
	private string _sPassivePrice;

	// its effects in percent (or turns, levels): DataMgr.GetParticleValue / GetParticleValue_2
	private string _sValue;
	private string _sValue2;

	private string _sBuy;

	public RaidParticleInfo(int idx, int classs, int type, int image, string name, string content, int price, int passivePrice, double value, double value2)
	{
		_iIdx = idx;
		_iClass = classs;
		_iType = type;
		_iImage = image;
		_sName = name;
		_sContent = content;
		_sPrice = FenvotroEncrypt.XorEncrypt(price);
		_sPassivePrice = FenvotroEncrypt.XorEncrypt(passivePrice);
		_sValue = FenvotroEncrypt.XorEncrypt(value);
		_sValue2 = FenvotroEncrypt.XorEncrypt(value2);
		// Every aura starts in state 0, not bought.
		SetBuy(0);
	}

	public int GetIdx() { return _iIdx; }
	public GameMgr.PLAYER GetClass() { return (GameMgr.PLAYER)_iClass; }
	public E_PARTICLEITEM GetItemType() { return (E_PARTICLEITEM)_iType; }
	public int GetImage() { return _iImage; }
	public string GetName() { return _sName; }

	public string GetContent()
	{
		return string.Format(_sContent, GetValue(), GetValue2());
	}

	public int GetPrice() { return FenvotroEncrypt.XorDecryptInt(_sPrice); }
	public int GetPassivePrice() { return FenvotroEncrypt.XorDecryptInt(_sPassivePrice); }

	public double GetValue() { return FenvotroEncrypt.XorDecryptDouble(_sValue); }
	public double GetValue2() { return FenvotroEncrypt.XorDecryptDouble(_sValue2); }

	public int GetBuy() { return FenvotroEncrypt.XorDecryptInt(_sBuy); }
	public void SetBuy(int state) { _sBuy = FenvotroEncrypt.XorEncrypt(state); }

	// the aura works: its passive is bought, or its hero wears it
	public bool GetUseCheck()
	{
		// A bought passive works whether it is worn or not, so the worn slots are not looked at.
		if (GetBuy() == 2)
			return true;

		// Each kind has its own slot on the hero. ONE is compared with slot 1 and GROUND with slot
		// 2.
		PlayerInfo player = DataMgr.Instance.GetPlayer(GetClass());
		if (GetItemType() == E_PARTICLEITEM.ONE)
			return player.GetParticleIdx_1() == _iIdx;
		if (GetItemType() == E_PARTICLEITEM.GROUND)
			return player.GetParticleIdx_2() == _iIdx;
		// BOTTOM, and any other kind, is compared with slot 3.
		return player.GetParticleIdx_3() == _iIdx;
	}
}
