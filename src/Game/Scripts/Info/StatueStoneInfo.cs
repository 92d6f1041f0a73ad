/// <summary>
/// Stores an index and one value. SetInfo encodes the value with XorEncrypt, and GetValue decodes
/// it back to int.
/// </summary>
public class StatueStoneInfo
{
    private int _Idx;

    private string _sValue;

    public StatueStoneInfo() {}

    public void SetInfo(int idx, int value)
    {
        _Idx = idx;
        _sValue = FenvotroEncrypt.XorEncrypt(value);
    }

    public int GetIdx()
    {
        return _Idx;
    }

    public int GetValue()
    {
        return FenvotroEncrypt.XorDecryptInt(_sValue);
    }
}
