/// <summary>
/// Holds an index and a double stored as a MafEncrypt string, decoded on each read.
/// </summary>
public class EvolGetInfo
{
	private int _Idx = 0;
	private string _sValue;
	public void SetInfo(int idx, double value)
	{
		_Idx = idx;
		_sValue = MafEncrypt.XorEncrypt(value);
	}
	
	public int GetIdx()
	{
		return _Idx;
	}

	public double GetValue()
	{
		return MafEncrypt.XorDecryptDouble(_sValue);
	}
}
