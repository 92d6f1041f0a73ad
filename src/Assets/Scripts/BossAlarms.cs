using UnityEngine;

// The boss warning banner; GameMgr slides the bars and blinks the sprite.
public class BossAlarms : MonoBehaviour
{
	public UISprite alarmBar1;
	public UISprite alarmBar2;
	public UISprite warningSprite;
}
