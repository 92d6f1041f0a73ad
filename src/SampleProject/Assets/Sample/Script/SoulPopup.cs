/*
 * Drives a popup offering two soul boxes: one unlocked by watching a rewarded video, the other by
 * a quest counter reaching 100. Update redraws everything once per second, so countdown labels
 * tick while the popup is active. Each Draw method reads timers and counters from DataMgr and
 * flips sprites, label text and colours, and button plus collider enabled states together. A click
 * on the free box plays an ad and, through a callback and coroutine, shows the reward popup and
 * extends the attack time buff.
 */
using UnityEngine;
using System.Collections;

public class SoulPopup : MonoBehaviour {

	// 無料の魂の箱
	public UISprite spFreeAdsBox;
	// クリア魂の箱
	public UISprite spClearBox;
	public UISprite spFreeAdsWait;
	public UISprite spClearWait;
	public UISprite spFreeAdsOpen;
	public UISprite spClearOpen;
	public UIButton btnFreeAdsBox;
	public UIButton btnClearBox;

	public UILabel lbFreeAdsBox;
	public UILabel lbClearBox;

	public SoulBox[] soulBox;
	public SoulCharBox[] soulCharBox;

	
	public SoulRewardPopup rewardPopup;
	public SoulOpenBoxPopup openBoxPopup;

	System.TimeSpan ts;
	/// <summary>
	/// Seconds accumulated since the last redraw; Update resets it to 0 once it reaches 1.
	/// </summary>
	float drawTime = 0;

	void Update(){
		this.drawTime += Time.deltaTime;
		// The leftover fraction is dropped, so a 1.03 s frame still triggers one redraw and
		// restarts from 0.
		if( this.drawTime>=1f ){
			this.drawTime = 0f;
			this.DrawBox();
		}
	}
	/// <summary>
	/// Draws at once on opening rather than waiting up to a second for Update.
	/// </summary>
	public void ShowSoulPopup(){

		SoundMgr.Instance.PlayEFT_OneShot("PopUp", 1f, false);
		this.gameObject.SetActive(true);
		this.DrawBox();
	}

	public void DrawBox(){
		this.DrawSoulChar();
		this.DrawSoulBox();
		this.DrawClearBox();
		this.DrawFreeBox();
	}

	public void DrawFreeBox(){
		// A positive remaining time means the box is still cooling down: it is dimmed, shows the
		// countdown and cannot be clicked.
		if( DataMgr.Instance.GetFreeSoulBoxTime()>0 ){
			this.spFreeAdsBox.alpha = 0.5f;
			this.spFreeAdsWait.gameObject.SetActive(true);
			this.spFreeAdsOpen.gameObject.SetActive(false);
			this.lbFreeAdsBox.text = GetTime(DataMgr.Instance.GetFreeSoulBoxTime());
			this.lbFreeAdsBox.color = new Color(0.16078432f, 0.87058824f, 1f);
			this.btnFreeAdsBox.enabled = false;
			// The collider is disabled alongside the button so taps are not received at all while
			// waiting.
			this.btnFreeAdsBox.GetComponent<BoxCollider>().enabled = false;
		}else{
			this.spFreeAdsBox.alpha = 1f;
			this.spFreeAdsWait.gameObject.SetActive(false);
			this.spFreeAdsOpen.gameObject.SetActive(true);
			this.btnFreeAdsBox.enabled = true;
			this.btnFreeAdsBox.GetComponent<BoxCollider>().enabled = true;
			this.lbFreeAdsBox.text = "動画でゲット";
			this.lbFreeAdsBox.color = new Color(1f, 0.8862745f, 0.1254902f);
		}
	}

	public void DrawClearBox(){
		// Same cooldown handling as the free box, followed by a second gate on the quest counter.
		if( DataMgr.Instance.GetClearSoulBoxTime()>0 ){
			this.spClearBox.alpha = 0.5f;
			this.spClearWait.gameObject.SetActive(true);
			this.spClearOpen.gameObject.SetActive(false);
			this.lbClearBox.text = GetTime(DataMgr.Instance.GetClearSoulBoxTime());
			this.lbClearBox.color = new Color(0.16078432f, 0.87058824f, 1f);
			this.btnClearBox.enabled = false;
			this.btnClearBox.GetComponent<BoxCollider>().enabled = false;
		}else{
			this.spClearBox.alpha = 1f;
			this.spClearWait.gameObject.SetActive(false);
			this.spClearOpen.gameObject.SetActive(false);
			// With the timer finished, the button stays off until the counter check below passes.
			this.btnClearBox.enabled = false;
			this.btnClearBox.GetComponent<BoxCollider>().enabled = false;
			this.lbClearBox.color = new Color(1f, 1f, 1f, 1f);
			// Progress shows against a fixed goal of 100, e.g. 37 quests gives "37/100".
			this.lbClearBox.text = string.Format("{0}/{1}", DataMgr.Instance.GetClearSoulBoxQuest(), 100);
			// At 100 or more the open sprite and button are enabled and the progress text is
			// replaced.
			if( DataMgr.Instance.GetClearSoulBoxQuest()>=100 ){
				this.spClearOpen.gameObject.SetActive(true);
				this.btnClearBox.enabled = true;
				this.btnClearBox.GetComponent<BoxCollider>().enabled = true;
				this.lbClearBox.text = "ゲット";
				this.lbClearBox.color = new Color(1f, 0.8862745f, 0.1254902f);
			}
		}
	}

	public void DrawSoulBox(){
		// Assumes the soulBox array holds at least 3 entries; each is told its own index.
		for(int i=0;i<3;++i){
			this.soulBox[i].SetInfo(i);
		}
	}

	public void DrawSoulChar(){
		// Assumes the soulCharBox array holds at least 4 entries.
		for(int i=0;i<4;++i){
			this.soulCharBox[i].SetInfo(i);
		}
	}

	/// <summary>
	/// Formats seconds with TimeSpan, e.g. 3725 becomes "01:02:05" and 90000 becomes "1.01:00:00".
	/// </summary>
	string GetTime(int time){
		this.ts = System.TimeSpan.FromSeconds(time);
		return this.ts.ToString();
	}

	// 貯まった魂の箱
	public void OnClick_ClearBox(){
		// The counter is checked again here, not only through the button state.
		if( DataMgr.Instance.GetClearSoulBoxQuest()>=100 ){
			this.rewardPopup.SetRewardPopup(0, 1);
		}
	}

	// 無料時間なら
	public void OnClick_FreeBox(){

		// Ignores clicks while the cooldown is still running.
		if( DataMgr.Instance.GetFreeSoulBoxTime()>0 ){
			return;
		}

		Repro.Track("ads soulbox click");
		// The first provider is tried before the second; if neither reports availability, the
		// click does nothing.
		if( FenvotroAdfurikun.Instance.IsAvailable() ){
			FenvotroAdfurikun.Instance.ShowMovieReword(FreeBoxAdsCB);
		}else if( FenvotroUnityAds.Instance.IsUnityAdsAvailable() ){
			FenvotroUnityAds.Instance.ShowUnityAds(FreeBoxAdsCB);
		}
	}

    void FreeBoxAdsCB(int result)
    {
        // The coroutine is started by its name as a string, so renaming FreeBoxAdsCoroutine would
        // stop the reward without a compile error.
        StartCoroutine("FreeBoxAdsCoroutine", result);
    }

    IEnumerator FreeBoxAdsCoroutine(int result)
    {
        // Half a second passes before the network popup is hidden and the reward is shown.
        yield return new WaitForSeconds(0.5f);
        PopupMgr.Instance.HideNetworkPopup();
        Debug.Log("無料の魂の箱広告報酬");
        this.rewardPopup.SetRewardPopup(0, 2);
        // The treasure value is truncated to int and added to the current attack buff time only
        // when positive.
        int time = (int)DataMgr.Instance.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_6).GetValue();
        if(time >0)
        {
            DataMgr.Instance.SetTimeBuffAtk(DataMgr.Instance.GetTimeBuffAtk() + time, true);
        }
    }
}
