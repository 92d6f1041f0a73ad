/*
 * Each time the popup is enabled, it picks one of three promoted apps at random and shows that
 * app's banner and name. appRan stores the pick, so the store button opens the listing for the
 * same app.
 */
using UnityEngine;

public class ClosePopup : MonoBehaviour
{
	public UILabel lb_Close_AppName;
	public UISprite sp_Close_Bg;
	private int appRan;

	private string[] appName = new[] { "中年騎士ヤスヒロ", "英雄ヤスヒロ", "NOT ALONE" };

	private void OnEnable()
	{
		// The integer Range excludes its upper bound, so it returns 0, 1 or 2, which index appName
		// and the sprite cases.
		appRan = UnityEngine.Random.Range(0, 3);
		sp_Close_Bg.spriteName = GetAppSpriteName(appRan);
		lb_Close_AppName.text = appName[appRan];
	}

	public void On_Click_Store()
	{
		if (appRan.Equals(0))
		{
			Application.OpenURL("market://details?id=com.garrorel.moneyhero");
		}
		else if (appRan.Equals(1))
		{
			Application.OpenURL("market://details?id=com.garrorel.sallyslaw");
		}
		else
		{
			Application.OpenURL("market://details?id=com.garrorel.notalone");
		}
	}

	private string GetAppSpriteName(int appIdx)
	{
		if (appIdx.Equals(0))
		{
			return "advertise_close_1";
		}

		if (appIdx.Equals(1))
		{
			return "advertise_close_2";
		}

		if (appIdx.Equals(2))
		{
			return "advertise_close_3";
		}

		// An index outside 0 to 2 gives an empty sprite name.
		return string.Empty;
	}
}
