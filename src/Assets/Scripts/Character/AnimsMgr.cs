using UnityEngine;

// Holds the animator controllers and hit sprites of the heroes (per hero and costume) and of the pets; the scene fills the arrays.
public class AnimsMgr : MonoBehaviour
{
	private static AnimsMgr _instance = null;
	public static AnimsMgr Instance { get { return _instance; } }

	// Element costumeIdx * 4 + hero (GameMgr.PLAYER order); costume 0 is the hero's own look.
	public RuntimeAnimatorController[] playerAnims;
	public Sprite[] playerHitSprites;

	// One per pet, 0-based pet index.
	public RuntimeAnimatorController[] petAnims;

	void Awake()
	{
		_instance = this;
	}

	public RuntimeAnimatorController GetPlayerAnimatorCtrl(int playerId, int costumeIdx)
	{
		return playerAnims[costumeIdx * (int)GameMgr.PLAYER.ALL + playerId];
	}

	public Sprite GetPlayerHitSprite(int playerId, int costumeIdx)
	{
		return playerHitSprites[costumeIdx * (int)GameMgr.PLAYER.ALL + playerId];
	}
}
