/// <summary>
/// Stores one raid costume's data. SetInfo keeps the index and name as given. It turns the
/// character id, attack, hp, gem and point into strings with FenvotroEncrypt.XorEncrypt, and each
/// getter decodes its field with XorDecryptInt or XorDecryptDouble. The default constructor leaves
/// every field unset, so SetInfo has to run before any numeric getter.
/// </summary>
public class RaidCostumeInfo
{
    #region 필드

    private int _idx;
    private string _name;
    private string _charId;
    private string _atk;
    private string _hp;
    private string _gem;

    private string _point;

    #endregion 필드

    #region . 생성자

    public RaidCostumeInfo() { }

    #endregion . 생성자

    #region 초기화

    public void SetInfo(int idx, string name, int charId, int atk, int hp, int gem, double point)
    {
        _idx = idx;
        _name = name;
        _charId = FenvotroEncrypt.XorEncrypt(charId);
        _atk = FenvotroEncrypt.XorEncrypt(atk);
        _hp = FenvotroEncrypt.XorEncrypt(hp);
        _gem = FenvotroEncrypt.XorEncrypt(gem);
        _point = FenvotroEncrypt.XorEncrypt(point);
    }

    #endregion 초기화

    #region 정보 조회

    public int GetIdx()
    {
        return _idx;
    }

    public string GetName()
    {
        return _name;
    }

    public int GetCharId()
    {
        return FenvotroEncrypt.XorDecryptInt(_charId);
    }

    public int GetAtk()
    {
        return FenvotroEncrypt.XorDecryptInt(_atk);
    }

    public int GetHp()
    {
        return FenvotroEncrypt.XorDecryptInt(_hp);
    }

    /// <summary>
    /// Decodes the gem argument that was passed to SetInfo. The point argument is read separately,
    /// as a double, by GetPoint.
    /// </summary>
    public int GetRaidPoint()
    {
        return FenvotroEncrypt.XorDecryptInt(_gem);
    }

    public double GetPoint()
    {
        return FenvotroEncrypt.XorDecryptDouble(_point);
    }

    #endregion 정보 조회
}
