/// <summary>
/// Holds an index plus a type and a value that are stored only as MafEncrypt.XorEncrypt strings and
/// decoded to ints on each read.
/// </summary>
public class DailyInfo
{
	private int _Idx = 0;
	
	private string _sType;
	private string _sValue;
	
	public void SetInfo(int idx, int type, int value)
	{
		_Idx = idx;
		_sType = MafEncrypt.XorEncrypt(type);
		_sValue = MafEncrypt.XorEncrypt(value);
	}
	
	
	public int GetIdx()
	{
		return _Idx;
	}
	
	
	public int GetValueType()
	{
		return MafEncrypt.XorDecryptInt(_sType);
	}

	public int GetValue()
	{
		return MafEncrypt.XorDecryptInt(_sValue);
	}
}
