/*
 * Fills in and shows a summary: the stage reached, coins earned, the point and jewel rewards,
 * seconds per stage and the maximum stage. The point and jewel lines depend on PET_5's level
 * compared with its skill unlock thresholds 1 and 2. Below a threshold, the line shows a lock
 * sprite and an explanatory message instead of the amount.
 */
using UnityEngine;

public class ComeBackPopup : MonoBehaviour
{
	public   UISprite       spLock1;
	public   UISprite       spLock2;
	public   UILabel        lbText1;
	public   UILabel        lbText2;
	public   UILabel        lbText3;
	public   UILabel        lbText4;
	public   UILabel        lbTimeText;
	public   UILabel        lbMaxText;

	/// <summary>
	/// point and jewel default to 0. maxCheck swaps the stage and reward lines for a message that
	/// the maximum has been exceeded.
	/// </summary>
	public void ShowComeBackPopup( int stage, int stageTime, int maxStage, long gold, long point = 0, long jewel = 0, bool maxCheck = false )
	{
		if( maxCheck )
		{
			lbText1.text = "[D48239]ステージ進行の最大値を\n超過しました。";
			lbText3.text = "[D48239]ステージ進行の最大値を\n超過しました。";
			lbText4.text = "[D48239]ステージ進行の最大値を\n超過しました。";
		}
		else
		{
			lbText1.text = string.Format( "[D48239]Stage [F3D17E]{0}[D48239]階に到達しました。", stage );
			if( DataMgr.Instance.GetPet( E_PET.PET_5 ).getLevel() >= DataMgr.Instance.GetPet( E_PET.PET_5 ).getSkillUnlock( 1 ) )
			{
				lbText3.text = string.Format( "[F3D17E]{0} [D48239]クリスタルを獲得しました。", MafUtils.ConvertNumberToString( point ) );
				spLock1.gameObject.SetActive( false );
			}
			if( DataMgr.Instance.GetPet( E_PET.PET_5 ).getLevel() >= DataMgr.Instance.GetPet( E_PET.PET_5 ).getSkillUnlock( 2 ) )
			{
				lbText4.text = string.Format( "[F3D17E]{0} [D48239]肉を獲得しました。", MafUtils.ConvertNumberToString( jewel ) );
				spLock2.gameObject.SetActive( false );
			}
		}
		
		// This check runs in both branches, so the lock state always matches PET_5. With maxCheck
		// set and the pet unlocked, the lock is hidden but the exceeded message stays.
		if( DataMgr.Instance.GetPet( E_PET.PET_5 ).getLevel() < DataMgr.Instance.GetPet( E_PET.PET_5 ).getSkillUnlock( 1 ) )
		{
			lbText3.text = "[EDEAE8]クリスタルを取得するには、\nポラリスの妖精の覚醒が必要です。";
			spLock1.gameObject.SetActive( true );
		}
		else
		{
			spLock1.gameObject.SetActive( false );
		}
		
		if( DataMgr.Instance.GetPet( E_PET.PET_5 ).getLevel() < DataMgr.Instance.GetPet( E_PET.PET_5 ).getSkillUnlock( 2 ) )
		{
			lbText4.text = "[EDEAE8]肉を取得するには、\nポラリスの妖精の祝祭が必要です。";
			spLock2.gameObject.SetActive( true );
		}
		else
		{
			spLock2.gameObject.SetActive( false );
		}
		
		lbText2.text   = string.Format( "[F3D17E]{0} [D48239]コインを獲得しました。", MafUtils.ConvertNumberToString( gold ) );
		// stageTime is written as plain seconds, so 12 gives "1Stage 12" followed by the seconds
		// suffix.
		lbTimeText.text = "1Stage " + stageTime + "秒　所要";
		lbMaxText.text  = string.Format( "進行の最大値\nStage {0}", maxStage );
		
		gameObject.SetActive( true );
	}
}
