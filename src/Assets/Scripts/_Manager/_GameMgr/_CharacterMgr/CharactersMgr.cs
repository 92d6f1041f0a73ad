/*
 * Keeps one character's damage, HP, max HP and five status counters as strings made by
 * FenvotroEncrypt, decoding them on each read and encoding again on each write, and shows the HP
 * ratio in hpBar's fill. _SetInitInfo should run first: it sets HP equal to max HP, resets the
 * statuses and marks the character alive, after which _SetMyHpAddMin applies signed changes.
 */
using UnityEngine;

public class CharactersMgr : MonoBehaviour {

	public UISprite hpBar;
	public UILabel	hpLabel;
	public UILabel  levelLabel;
	public bool myState = true;       //캐릭터 파괴 체크

	protected int myId;
	string myDmg;
	string myHp, myMaxHp;
	string _provoChk;
	string _stunChk, _silenceChk,_chaosChk,_poisonChk;

	public double getDmg{
		get{ return FenvotroEncrypt.XorDecryptDouble( myDmg );}
	}
	public double getHp{
		get{ return FenvotroEncrypt.XorDecryptDouble( myHp );}
	}
	public double getMaxHp{
		get{ return FenvotroEncrypt.XorDecryptDouble ( myMaxHp );}
	}
	public int getId{
		get{ return myId;}
	}

	public void _SetInitInfo(double dmg, double maxHp){
		myDmg = FenvotroEncrypt.XorEncrypt ( dmg );
		myMaxHp = FenvotroEncrypt.XorEncrypt ( maxHp );
		// Copies the already encoded max HP string, so HP starts full without a second encoding.
		myHp = myMaxHp;
		hpBar.fillAmount = 1;
		myState = true;

		_SetInitState ();

	}

	public void _SetInfo(double dmg, double maxHp){
		myDmg = FenvotroEncrypt.XorEncrypt ( dmg );
		myMaxHp = FenvotroEncrypt.XorEncrypt ( maxHp );
	}

	public void _SetMyDmg(double dmg){
		myDmg = FenvotroEncrypt.XorEncrypt ( dmg );
	}

	public void _SetMyHp(double hp, bool hpBarChk = true){
		myHp = FenvotroEncrypt.XorEncrypt ( hp );
		if( hpBarChk ){
			// The fill is the new hp over the decoded max, e.g. 30 of 120 gives 0.25.
			hpBar.fillAmount = (float)(hp / _GetMyMaxHp());
		}
	}

	/// <summary>
	/// Adds dmg, so negative values hurt and positive values heal, then clamps to the range 0 to
	/// max. E.g. hp 50, max 100: dmg -70 gives -20, clamped to 0 and myState becomes false; dmg +80
	/// gives 130, clamped to 100.
	/// </summary>
	public void _SetMyHpAddMin(double dmg, bool hpBarChk = true){
		var _hp = FenvotroEncrypt.XorDecryptDouble(myHp);
		var _maxHp = FenvotroEncrypt.XorDecryptDouble(myMaxHp);
		_hp += dmg;
		if( _hp >= _maxHp ){
			_hp = _maxHp;
		} else if( _hp <= 0 ) {
			_hp = 0;
			myState = false;
		}

		if( hpBarChk ){
			hpBar.fillAmount = (float)(_hp / _maxHp);
		}

		// Encoded only after clamping, so the stored HP stays within range.
		myHp = FenvotroEncrypt.XorEncrypt ( _hp );
	}

	public void _SetMyMaxHp(double maxHp){
		myMaxHp = FenvotroEncrypt.XorEncrypt ( maxHp );
		// Current HP is left as it is; only the bar ratio uses the new max.
		hpBar.fillAmount = (float)( _GetMyHp() / maxHp );
	}

	public double _GetMyDmg(){
		return FenvotroEncrypt.XorDecryptDouble( myDmg );
	}
	public double _GetMyHp(){
		return FenvotroEncrypt.XorDecryptDouble( myHp );
	}
	public double _GetMyMaxHp(){
		return FenvotroEncrypt.XorDecryptDouble( myMaxHp );
	}


	/// <summary>
	/// Sets all five status counters to an encoded zero; _SetInitInfo calls this.
	/// </summary>
	public void _SetInitState(){

		_provoChk = FenvotroEncrypt.XorEncrypt( 0 );
		_stunChk = FenvotroEncrypt.XorEncrypt( 0 );
		_silenceChk = FenvotroEncrypt.XorEncrypt( 0 );
		_chaosChk = FenvotroEncrypt.XorEncrypt( 0 );
		_poisonChk = FenvotroEncrypt.XorEncrypt( 0 );

	}
	public void _SetProvoChk(int value){
		_provoChk = FenvotroEncrypt.XorEncrypt( value );
	}
	public void _SetStunChk(int value){
		_stunChk = FenvotroEncrypt.XorEncrypt ( value );
	}

	public void _SetSilenceChk(int value){
		_silenceChk = FenvotroEncrypt.XorEncrypt ( value );
	}

	public void _SetChaosChk(int value){
		_chaosChk = FenvotroEncrypt.XorEncrypt ( value );
	}
	public void _SetPoisonChk(int value){
		_poisonChk = FenvotroEncrypt.XorEncrypt ( value );
	}

	/// <summary>
	/// The getters decode with the int variant, matching the int values that the setters encode.
	/// </summary>
	public int _GetProvoChk(){
		return FenvotroEncrypt.XorDecryptInt( _provoChk );
	}
	public int _GetStunChk(){
		return FenvotroEncrypt.XorDecryptInt ( _stunChk );
	}
	public int _GetSilenceChk(){
		return FenvotroEncrypt.XorDecryptInt ( _silenceChk );
	}
	public int _GetChaosChk(){
		return FenvotroEncrypt.XorDecryptInt ( _chaosChk );
	}
	public int _GetPoisonChk(){
		return FenvotroEncrypt.XorDecryptInt ( _poisonChk );
	}
}
