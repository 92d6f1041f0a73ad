/// <summary>
/// Holds one quest entry. The index and title are stored as plain values. The numeric fields are
/// stored as strings made by MafEncrypt.XorEncrypt, and each getter turns its field back into an
/// int or double with the matching XorDecrypt call. SetQuestInfo has to run first, because until
/// then the encoded fields are null.
/// </summary>
public class QuestInfo {
    public int _Idx;
    public string _Title;
    public string _Value;
    public string _ValueType;
    public string _QuestValue;
    public string _QuestType;

    public string _QuestMaxValue;
    public void SetQuestInfo(int idx, string title, int value, int valueType, double questValue, int questType, double questMaxValue) {
        this._Idx = idx;
        this._Title = title;
        // Value, ValueType and QuestType arrive as ints and are read back with XorDecryptInt,
        // while QuestValue and QuestMaxValue are doubles read with XorDecryptDouble.
        this._Value = MafEncrypt.XorEncrypt(value);
        this._ValueType = MafEncrypt.XorEncrypt(valueType);
        this._QuestValue = MafEncrypt.XorEncrypt(questValue);
        this._QuestType = MafEncrypt.XorEncrypt(questType);
        this._QuestMaxValue = MafEncrypt.XorEncrypt(questMaxValue);
    }
    public int GetIdx() {
            return this._Idx;
    }
    public string GetTitle() {
        return this._Title;
    }
    public int GetValue() {
        return MafEncrypt.XorDecryptInt(this._Value);
    }
    public int GetValueType() {
        return MafEncrypt.XorDecryptInt(this._ValueType);
    }
    public double GetQuestValue() {
        return MafEncrypt.XorDecryptDouble(this._QuestValue);
    }
    public int GetQuestType() {
        return MafEncrypt.XorDecryptInt(this._QuestType);
    }
    public double GetQuestMaxValue() {
        return MafEncrypt.XorDecryptDouble(this._QuestMaxValue);
    }
    public void SetQuestValue(double value) {
        this._QuestValue = MafEncrypt.XorEncrypt(value);
    }
    /// <summary>
    /// Adds a delta to the current progress by decoding it, adding and re-encoding. For example, a
    /// stored 3 plus 2 stores the encoding of 5, and a negative value lowers progress.
    /// </summary>
    public void SetQuestValueAdd(double value) {
        double temp_value = GetQuestValue();
        temp_value += value;
        this._QuestValue = MafEncrypt.XorEncrypt(temp_value);
    }
    public void SetQuestMaxValue(double value) {
        this._QuestMaxValue = MafEncrypt.XorEncrypt(value);
    }
}
