/*
 * Holds one stage row. The name and boss flag are kept plain, while every numeric value is stored
 * as a string from FenvotroEncrypt.XorEncrypt. Each getter decodes its value again on every call.
 * SetInfo fills the scalar values, and SetMonsterInfo fills one of six monster slots.
 */
using UnityEngine;

// Json単体保持
using SimpleJSON;

public class StageDataInfo
{
	private string _name;
	private int _bossChk;

	/// <summary>
	/// Encoded values must be decoded with the matching type: doubles use XorDecryptDouble.
	/// </summary>
	private string _clearGold;

	private string _clearCash;
	private string _clearRebirth;

	private string _blockGold;

	private string _monsterGold;

	private string _bossHp;
	private string _bossAtk;

	private string _monsterHp;
	private string _monsterAtk;
	
	/// <summary>
	/// Encoded from an int, so GetMonsterCnt decodes it with XorDecryptInt.
	/// </summary>
	private string _monsterCnt;
	/// <summary>
	/// These arrays hold exactly 6 slots, so valid idx values are 0–5.
	/// </summary>
	private string[] _monsterTurn = new string[6];
	private string[] _monsterImgID = new string[6];

	public void SetInfo(string name, int bossChk, 
		double clearGold, double clearCash, double clearRebirth, double blockGold, double monsterGold,
		double bossHp, double bossAtk, double monsterHp, double monsterAtk, int monsterCnt)
	{
		this._name = name;
		this._bossChk = bossChk;

		this._clearGold = FenvotroEncrypt.XorEncrypt (clearGold);
		this._clearCash = FenvotroEncrypt.XorEncrypt (clearCash);
		this._clearRebirth = FenvotroEncrypt.XorEncrypt (clearRebirth);
		this._blockGold = FenvotroEncrypt.XorEncrypt (blockGold);
		this._monsterGold = FenvotroEncrypt.XorEncrypt (monsterGold);

		this._bossHp = FenvotroEncrypt.XorEncrypt (bossHp);
		this._bossAtk = FenvotroEncrypt.XorEncrypt (bossAtk);

		this._monsterHp = FenvotroEncrypt.XorEncrypt (monsterHp);
		this._monsterAtk = FenvotroEncrypt.XorEncrypt (monsterAtk);

		this._monsterCnt = FenvotroEncrypt.XorEncrypt (monsterCnt);
	}

	/// <summary>
	/// Called once per slot by StageData after SetInfo; writing a slot again replaces its earlier
	/// values.
	/// </summary>
	public void SetMonsterInfo(int idx, int monsterTurn, int monsterImgID)
	{
		this._monsterTurn[idx] = FenvotroEncrypt.XorEncrypt (monsterTurn);
		this._monsterImgID[idx] = FenvotroEncrypt.XorEncrypt (monsterImgID);
		
	}

	public string GetName(){
		return this._name;
	}

	/// <summary>
	/// Returns the raw value from key G without decoding, because it was stored plain.
	/// </summary>
	public int GetBossChk(){
		return this._bossChk;
	}

	public double GetClearGold(){
		return FenvotroEncrypt.XorDecryptDouble (this._clearGold);
	}

	public double GetClearCash(){
		return FenvotroEncrypt.XorDecryptDouble (this._clearCash);
	}

	public double GetClearRebirth(){
		return FenvotroEncrypt.XorDecryptDouble (this._clearRebirth);
	}

	public double GetBlockGold(){
		return FenvotroEncrypt.XorDecryptDouble (this._blockGold);
	}

	public double GetMonsterGold(){
		return FenvotroEncrypt.XorDecryptDouble (this._monsterGold);
	}

	public double GetBossHp(){
		return FenvotroEncrypt.XorDecryptDouble (this._bossHp);
	}

	public double GetBossAtk(){
		return FenvotroEncrypt.XorDecryptDouble (this._bossAtk);
	}

	public double GetMonsterHp(){
		return FenvotroEncrypt.XorDecryptDouble (this._monsterHp);
	}

	public double GetMonsterAtk(){
		return FenvotroEncrypt.XorDecryptDouble (this._monsterAtk);
	}

	public int GetMonsterCnt(){
		return FenvotroEncrypt.XorDecryptInt (this._monsterCnt);
	}

	/// <summary>
	/// idx is 0-based here; StageData converts from its 1-based slot number before calling.
	/// </summary>
	public int GetMonsterTurn(int idx){
		return FenvotroEncrypt.XorDecryptInt (this._monsterTurn [idx]);
	}

	/// <summary>
	/// Returns the stored value unchanged; StageData.GetMobImgID applies the minimum of 1.
	/// </summary>
	public int GetMonsterImgID(int idx){
		return FenvotroEncrypt.XorDecryptInt (this._monsterImgID [idx]);
	}

}
