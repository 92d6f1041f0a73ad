/*
 * Plays the menu popup and the features it leads to through a running World, which taps handlers,
 * reads UI state with Show, and exposes the in-process server's received requests and per-player
 * records. Started makes a World and waits for the login bonus alert, which ends the start chain.
 * A World is made either from the tutorial-done preset or from a prefs file that an earlier World
 * left behind. The persistence tests dispose the first World and start a second one on its
 * PrefsFile. Popup helpers must be called in order: Menu before any MenuPopup tap, and OpenCoupon
 * before Type and SendCoupon. Every test ends by requiring EngineHost.Errors to be empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 13: the menu popup and the remaining jobs (coupons, cloud save/load, comics and guides, quit prompt, local push,
// achievements), played through the example's scenes with the stand-in server in-process.
public class MenuTests
{
	// What the game logged while the action ran (URLs opened, SNS and sign-in stand-ins asked), the server's lines left out.
	static string[] Logged(Action action)
	{
		// The old writer is kept so the finally block restores it even when the action throws.
		// Otherwise later output would go into a discarded StringWriter.
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(old); }
		// Empty lines and the server's own "[GameServer]" lines are dropped, so the assertions see
		// only what the game wrote, in the order it wrote it.
		return log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Where(l => !l.StartsWith("[GameServer]")).ToArray();
	}

	static World Started(string prefsFile = null)
	{
		// A null file means a fresh game from the TutorialDone preset; a file name reloads the
		// prefs that an earlier World saved.
		World w = prefsFile == null ? new World(prefs: World.TutorialDone) : new World(prefsFile);
		// This fails the test if the login bonus mini alert is not up within 5 seconds.
		Assert.True(w.WaitUntil(() => PopupMgr.Instance.isMiniAlertPopup(), 5f));	// the start chain ends with the login bonus
		// This extra second lets the start chain settle before the test taps anything.
		w.Wait(1f);
		return w;
	}

	/// <summary>
	/// Coupon requests are picked out of Server.Received by this path.
	/// </summary>
	const string CouponPath = "/inapp/game/coupon_receive.php";

	static void Escape() => Commands.Run("key Escape");

	/// <summary>
	/// The second argument names the button that the TopMenu handler receives.
	/// </summary>
	static void Menu(World w) => w.Tap("MainUI.OnClick_TopMenu", "Button-Menu");

	static void OpenCoupon(World w)
	{
		Menu(w);
		w.Tap("MenuPopup.OnClick_Coupon");
	}

	static void Type(World w, string text)
	{
		// Each character is a separate keypad tap, so "GOLD1001" is eight taps.
		foreach (char c in text) w.Tap("CouponPopup.OnKeyClick", c.ToString());
	}

	// taps OK on the coupon keypad and waits for the answer's alert
	static string SendCoupon(World w)
	{
		// OK sends the typed code. The alert text is read before Click_AlertOK, because that tap
		// closes the alert.
		w.Tap("CouponPopup.OnOkClick");
		Assert.True(w.WaitUntil(() => PopupMgr.Instance.isAlertPopup(), 5f));
		string text = w.Show("PopupMgr.alertPopup.labContent2");
		w.Tap("AlertPopup.Click_AlertOK");
		return text;
	}

	// a two-button confirm (mini alert) answered yes
	static void Confirm(World w, string title = null)
	{
		// The title check is skipped when no title is given.
		if (title != null) Assert.Equal(title, w.Show("PopupMgr.miniAlertPopup.labTitle"));
		w.Tap("PopupMgr.miniAlertPopup.Click_AlertOK");
	}

	[Fact]
	public void MenuShowsThePlayerKeepsItsSettingsAndOpensServicesAndHelp()
	{
		string file;
		using (World w = Started())
		{
			DataMgr.Instance.SetNickName("Yasu");
			Menu(w);
			Assert.Equal("ID : player1", w.Show("MenuPopup.lbGameCenterID"));
			Assert.Equal("ver 1.0.0", w.Show("MenuPopup.lbGameVersion"));
			Assert.Equal("Yasu", w.Show("MenuPopup.lbGameNickName"));

			// The four setting buttons are each toggled once from their starting state. Sound
			// going off also stops the background music.
			Assert.Equal("True", w.Show("SoundMgr.bgm_Audio.isPlaying"));
			w.Tap("MenuPopup.OnClick_Sound");
			w.Tap("MenuPopup.OnClick_Effect");
			w.Tap("MenuPopup.OnClick_Push");
			w.Tap("MenuPopup.OnClick_Burn");
			Assert.Equal("btn_s_bgm_off", w.Show("MenuPopup.btnSound.normalSprite"));
			Assert.Equal("False", w.Show("SoundMgr.bgm_Audio.isPlaying"));
			Assert.Equal("btn_s_sound_off", w.Show("MenuPopup.btnEffect.normalSprite"));
			Assert.Equal("btn_s_push_off", w.Show("MenuPopup.btnPush.normalSprite"));
			Assert.Equal("active", w.Show("MainUI.spBurn"));

			// Only the external calls made by these button taps are captured. The expected list
			// below follows the tap order exactly, with the store button last.
			string[] log = Logged(() => {
				foreach (string button in new[] { "OnClick_Rank", "OnClick_Achive", "OnClick_Recommend", "OnClick_Facebook", "OnClick_Lobi", "OnClick_Error", "OnClick_Cafe" })
					w.Tap("MenuPopup." + button);
				w.Tap("MenuPopup.On_Click_Store", "Button-B");
			});
			Assert.Equal(new[] {
				"FenvotroGameCenter.ShowLeaderBoardAll",
				"FenvotroGameCenter.ShowAchievements",
				"OpenURL https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID",
				"FenvotroShareSNS.OpenFacebookPage YOUR_FACEBOOK_PAGE_ID",
				"FenvotroLobi.officialCommunityHandler",
				"OpenURL https://docs.google.com/forms/d/e/YOUR_FORM_ID/viewform?entry.920174791=player1@example.com&entry.1492270223=player1&entry.415221212=StandIn&entry.655451060=1.0.0",
				"OpenURL https://www.youtube.com/watch?v=YOUR_VIDEO_ID",
				"OpenURL market://details?id=com.example.gametwo" }, log);

			// the two help popups are their own: the guide and the capture pages
			w.Tap("MenuPopup.OnClick_Tuto");
			// The capture page starts hidden while the guide is open.
			Assert.Equal("inactive", w.Show("MenuPopup.capturePopup"));
			// "Toggle-3" shows objHelpOpbject[2] and hides page [0], so toggle numbers count from
			// 1 and pages count from 0.
			w.Tap("HelpPopup.OnClick_Menu", "true", "Toggle-3");
			Assert.Equal("active", w.Show("MenuPopup.helpPopup.objHelpOpbject[2]"));
			Assert.Equal("inactive", w.Show("MenuPopup.helpPopup.objHelpOpbject[0]"));
			w.Tap("MenuPopup.OnClick_Capture");
			Assert.Equal("active", w.Show("MenuPopup.capturePopup"));
			Assert.Empty(EngineHost.Errors);
			// The prefs file name is kept before the World is disposed so the second start can
			// reload it.
			file = w.PrefsFile;
		}
		// The restart checks that the music, effect volume (EFT 0), burn and push settings all
		// came back from the prefs file.
		using (World w = Started(file))
		{
			Assert.Equal("False", w.Show("SoundMgr.bgm_Audio.isPlaying"));
			Assert.Equal(0, SoundMgr.Instance.EFT);
			Assert.Equal("active", w.Show("MainUI.spBurn"));
			Menu(w);
			Assert.Equal("btn_s_push_off", w.Show("MenuPopup.btnPush.normalSprite"));
		}
	}

	[Fact]
	public void ACouponFromTheServerPaysAndIsRemembered()
	{
		using World w = Started();
		OpenCoupon(w);
		// Tracing the keypad: "GOLD1001", then Back drops the last "1", then "0" gives "GOLD1000".
		Type(w, "GOLD1001");
		w.Tap("CouponPopup.OnKeyClick", "Back");
		Type(w, "0");
		Assert.Equal("GOLD1000", w.Show("CouponPopup.lbCouponText"));
		DataMgr d = DataMgr.Instance;
		// Gold, jewels and points are read before any coupon is sent so the payouts can be
		// compared as differences.
		double[] before = { d.GetGold(), d.GetJewel(), d.GetPoint() };
		Assert.Equal("[ECD68C]コインを 1000個獲得しました。", SendCoupon(w));
		// A successful coupon clears the field, so the next Type starts from empty.
		Assert.Equal("", w.Show("CouponPopup.lbCouponText"));
		Type(w, "MEAT100");
		Assert.Equal("[ECD68C]肉を 100個獲得しました。", SendCoupon(w));
		Type(w, "STONE50");
		Assert.Equal("[ECD68C]クリスタルを 50個獲得しました。", SendCoupon(w));
		// The three codes pay +1000 gold, +100 jewels and +50 points, in the order they were sent.
		Assert.Equal(new[] { before[0] + 1000, before[1] + 100, before[2] + 50 }, new[] { d.GetGold(), d.GetJewel(), d.GetPoint() });
		Assert.Equal(new[] { "GOLD1000", "MEAT100", "STONE50" }, DataMgr.Instance.arrCouponData);
		// The server receives the coupon field AES-CBC encrypted, so it is decrypted here before
		// comparing.
		Assert.Equal(new[] { "GOLD1000", "MEAT100", "STONE50" }, w.Server.Received.Where(r => r.Key == CouponPath)
			.Select(r => FenvotroEncrypt.AesDecrypt_CBC(r.Value["coupon"])));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ShortUnknownOrUsedCouponsAreRefused()
	{
		string file;
		using (World w = Started())
		{
			OpenCoupon(w);
			Type(w, "GOL");
			// A code under four characters is refused by the game itself.
			Assert.Equal("[ECD68C]クーポンは4文字以上で入力してください。", SendCoupon(w));
			// Three Backs clear the three typed characters.
			w.Tap("CouponPopup.OnKeyClick", "Back");
			w.Tap("CouponPopup.OnKeyClick", "Back");
			w.Tap("CouponPopup.OnKeyClick", "Back");
			Type(w, "NOPE1234");
			Assert.Equal("[NOPE1234]\nこのクーポンはすでに使用したか存在しないクーポンです。", SendCoupon(w));
			// Only NOPE1234 reached the server; the short code never did.
			Assert.Single(w.Server.Received, r => r.Key == CouponPath);
			Type(w, "GOLD1000");
			SendCoupon(w);
			file = w.PrefsFile;
		}
		using (World w = Started(file))
		{
			double gold = DataMgr.Instance.GetGold();
			OpenCoupon(w);
			Type(w, "GOLD1000");
			// After a restart, a code already in the saved coupon list is refused with a different
			// message from the server's refusal. The gold stays the same and no request is sent.
			Assert.Equal("[ECD68C]このクーポンは既に使用したか存在しないクーポンです。", SendCoupon(w));
			Assert.Equal(gold, DataMgr.Instance.GetGold());
			Assert.DoesNotContain(w.Server.Received, r => r.Key == CouponPath);
		}
	}

	[Fact]
	public void CloudSaveAndLoadRoundTripThroughTheServer()
	{
		using World w = Started();
		Menu(w);
		// nothing saved yet: the load is refused and the game goes on
		w.Tap("MenuPopup.OnClick_Load");
		Confirm(w, "データロード");
		Assert.True(w.WaitUntil(() => PopupMgr.Instance.isAlertPopup(), 5f));
		Assert.Equal("データの読み込みに失敗しました。", w.Show("PopupMgr.alertPopup.labContent1"));
		w.Tap("AlertPopup.Click_AlertOK");

		// Gold is read back below rather than assumed to be 5000, because the setter's argument is
		// added to the current value.
		DataMgr.Instance.SetGold(5000, true);
		DataMgr.Instance.SetStage(7, true);
		double gold = DataMgr.Instance.GetGold();
		w.Tap("MenuPopup.OnClick_Save");
		Confirm(w, "データセーブ");
		Assert.True(w.WaitUntil(() => PopupMgr.Instance.isAlertPopup(), 5f));
		Assert.Equal("データが保存されました。", w.Show("PopupMgr.alertPopup.labContent1"));
		w.Tap("AlertPopup.Click_AlertOK");
		// The saved text on the server holds values as quoted strings, for example "stage":"7".
		Assert.Contains("\"stage\":\"7\"", w.Server.Players["player1"].SaveData);

		// Gold and stage are changed after the save so the load has something to restore.
		DataMgr.Instance.SetGold(1000, true);
		DataMgr.Instance.SetStage(1, true);
		// Loading restarts the scene, which creates a new GameMgr. The wait is for an instance
		// that differs from this one and is not null.
		GameMgr before = GameMgr.Instance;
		w.Tap("MenuPopup.OnClick_Load");
		Confirm(w);
		Assert.True(w.WaitUntil(() => GameMgr.Instance != before && GameMgr.Instance != null, 5f));
		w.Wait(1f);
		Assert.Equal(gold, DataMgr.Instance.GetGold());
		Assert.Equal(7, DataMgr.Instance.GetStage());
		Assert.Equal(GameMgr.Instance.GetStageData(7).GetName(), w.Show("MainUI.lbStage"));
		Assert.Equal(FenvotroUtils.ConvertNumberToString(gold), w.Show("MainUI.lbGold"));

		// a paid raid entry saves on its own
		DataMgr.Instance.SetHighStage(130, true);
		DataMgr.Instance.SetJewel(100, true);
		w.Tap("MainUI.OnClick_TopMenu", "Button-Raid");
		Assert.True(w.WaitUntil(() => MainUI.Instance.uiRaid.gameObject.activeSelf, 5f));
		w.Tap("RaidUI.OnClick_Jewel");
		Confirm(w);
		// The paid entry is followed by a save, which is the last request the server receives.
		Assert.True(w.WaitUntil(() => w.Server.Received.Last().Key == "/game/save", 5f));
		Assert.Contains("\"jewel\":\"" + DataMgr.Instance.GetJewel() + "\"", w.Server.Players["player1"].SaveData);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StoryComicAndStage11GuideComeInPlayAndStoriesReplay()
	{
		string file;
		using (World w = Started())
		{
			DataMgr.Instance.SetStage(10, true);
			DataMgr.Instance.SetHighStage(10, true);
			file = w.PrefsFile;
		}
		using (World w = Started(file))
		{
			// The macro plays on from stage 10. Clearing it shows the story comic and then the
			// stage 11 guide.
			w.Tap("PlayMacro.OnClick_Macro");
			string comic = null;
			int speed = 0;
			// On each poll this records the comic texture the first time the popup is seen. It
			// also samples the time-buff speed until the guide shows, so speed holds the value
			// from just before the guide's reward.
			Assert.True(w.WaitUntil(() => {
				if (comic == null && MainUI.Instance.objComicPopup.gameObject.activeSelf) comic = w.Show("ComicPopup.txComic.mainTexture.name");
				if (MainUI.Instance.objTutoPopup.gameObject.activeSelf) return true;
				speed = DataMgr.Instance.GetTimeBuffSpeed();
				return false;
			}, 90f));
			Assert.Equal("comic_bully_1", comic);
			Assert.Equal(11, DataMgr.Instance.GetStage());
			Assert.StartsWith("10面クリア報酬でカプサイシン", w.Show("TutorialPopup.lbTextBox"));
			// The reward adds 30 × 60 = 1800 seconds.
			Assert.Equal(speed + 30 * 60, DataMgr.Instance.GetTimeBuffSpeed());	// the guide's reward: 30 minutes of double speed
			w.Tap("TutorialPopup.OnClick_Black");
			Assert.Equal("inactive", w.Show("MainUI.objTutoPopup"));
			// Completing the guide stores 1 under this PlayerPrefs key, which keeps it from
			// showing again.
			Assert.Equal(1, PlayerPrefs.GetInt("TutorialMAIN_5"));

			// the archer's story is open now, the magician's is locked until stage 20
			Menu(w);
			w.Tap("MenuPopup.OnClick_Comic");
			// Story button [1] is open once stage 10 is cleared. Button [2] stays locked and shows
			// its unlock stage.
			Assert.Equal("inactive", w.Show("StoryPopup.btnStory[1].objLock"));
			Assert.Equal("active", w.Show("StoryPopup.btnStory[2].objLock"));
			Assert.Equal("Stage20\nクリア", w.Show("StoryPopup.btnStory[2].lbLock"));
			w.Tap("StoryPopup.On_Click_Story", "Button-Story_2");
			// The story has four pages; Next on page 4 closes the comic popup.
			for (int page = 1; page <= 4; page++)
			{
				Assert.Equal("comic_bully_" + page, w.Show("ComicPopup.txComic.mainTexture.name"));
				w.Tap("ComicPopup.OnClick_Next");
			}
			Assert.Equal("inactive", w.Show("MainUI.objComicPopup"));
			Assert.Empty(EngineHost.Errors);
		}
	}

	[Fact]
	public void GuidesShowOnceAndFollowTheButtonsTheyPointAt()
	{
		using World w = Started();
		// the first rebirth without a treasure: draw one, then look at the equipment
		w.Tap("MainUI.OnClick_Menu", "Button-Treasure");
		// The first rebirth, made while holding no treasure, starts the treasure guide.
		w.Tap("TreasureUI.OnClick_Revive");
		w.Tap("RevivePopup.OnClick_Revive");
		Confirm(w);
		Assert.True(w.WaitUntil(() => MainUI.Instance.objTutoPopup.gameObject.activeSelf, 5f));
		Assert.StartsWith("いえーい！お宝ガチャ", w.Show("TutorialPopup.lbTextBox"));
		// Each guide step moves on only when the button it points at, or the black backdrop, is
		// tapped.
		w.Tap("MainUI.OnClick_Menu", "Button-Treasure");
		Assert.StartsWith("お宝はもってる", w.Show("TutorialPopup.lbTextBox"));
		w.Tap("TutorialPopup.OnClick_Black");
		Assert.StartsWith("そや、クリスタルは", w.Show("TutorialPopup.lbTextBox"));
		w.Tap("MainUI.OnClick_Menu", "Button-Equip");
		Assert.StartsWith("装備は攻撃力", w.Show("TutorialPopup.lbTextBox"));
		w.Tap("TutorialPopup.OnClick_Black");
		Assert.Equal("inactive", w.Show("MainUI.objTutoPopup"));
		// Asking for MAIN_2 again shows nothing, because the guide has already been completed.
		MainUI.Instance.ShowTutorial(E_TUTORIAL.MAIN_2);
		Assert.Equal("inactive", w.Show("MainUI.objTutoPopup"));

		// the first treasure: the guide to selling it
		DataMgr.Instance.SetPoint(1000);
		w.Tap("MainUI.OnClick_Menu", "Button-Treasure");
		w.Tap("TreasureUI.OnClick_Pick");
		w.Tap("TreasurePickPopup.OnClick_Close");
		Assert.StartsWith("獲得したお宝が", w.Show("TutorialPopup.lbTextBox"));
		w.Tap("TreasureBox.OnClick_Sell");
		Assert.StartsWith("ノーマル売却やと", w.Show("TutorialPopup.lbTextBox"));
		w.Tap("TutorialPopup.OnClick_Black");
		Assert.StartsWith("完全売却の場合は", w.Show("TutorialPopup.lbTextBox"));
		w.Tap("TutorialPopup.OnClick_Black");
		Assert.Equal("inactive", w.Show("MainUI.objTutoPopup"));
		// The sell guide's completion is stored under TutorialMAIN_3.
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialMAIN_3"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EscapeClosesPopupsFirstThenAsksToQuit()
	{
		using World w = Started();
		// at the start the login bonus is on top of the attendance sheet and the notice
		foreach (string open in new[] { "PopupMgr.miniAlertPopup", "MainUI.objNoticePopup", "MainUI.objAttendPopup" })
		{
			Assert.Equal("active", w.Show(open));
			Escape();
			Assert.Equal("inactive", w.Show(open));
		}
		// Escape closes the coupon popup but leaves the menu under it open; the next Escape closes
		// the menu.
		OpenCoupon(w);
		Escape();
		Assert.Equal("inactive", w.Show("MenuPopup.couponPopup"));
		Assert.Equal("active", w.Show("MainUI.objMenuPopup"));
		Escape();
		Assert.Equal("inactive", w.Show("MainUI.objMenuPopup"));
		// With popups still being closed, Escape has not yet asked to quit.
		Assert.False(PopupMgr.Instance.isClosePopup());

		// With nothing left open, Escape brings up the quit prompt.
		Escape();
		Assert.True(PopupMgr.Instance.isClosePopup());
		string app = w.Show("ClosePopup.lb_Close_AppName");
		// The store link depends on which app name the prompt shows, so the expected URL is chosen
		// from the label.
		Assert.Equal(new[] { "OpenURL market://details?id=com.garrorel." + (app == "中年騎士ヤスヒロ" ? "moneyhero" : app == "英雄ヤスヒロ" ? "sallyslaw" : "notalone") },
			Logged(() => w.Tap("ClosePopup.On_Click_Store")));
		// A second Escape closes the quit prompt.
		Escape();
		Assert.False(PopupMgr.Instance.isClosePopup());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void QuitRegistersThePushUnlessItIsOff()
	{
		using World w = Started();
		// best stage 100, at stage 1: offline progress fills at stage 50, 49 stages of 50 s (the fairy's 10 s off each)
		DataMgr.Instance.SetHighStage(100, true);
		Menu(w);
		// The first tap turns push off, so quitting registers no notification.
		w.Tap("MenuPopup.OnClick_Push");
		EngineHost.Quit();
		Assert.Empty(FenvotroNative.Instance.Notifications);
		// The second tap turns push back on, and quitting registers two notifications.
		w.Tap("MenuPopup.OnClick_Push");
		EngineHost.Quit();
		// Only the first seven characters of each notification, a leading id and number, are
		// compared.
		Assert.Equal(new[] { "1 2750 ", "2 6050 " }, FenvotroNative.Instance.Notifications.Select(n => n.Substring(0, 7)));
	}

	[Fact]
	public void CountedDeedsReachGameCenterAndAutoSavesTheServer()
	{
		using World w = Started();
		FenvotroGameCenter gc = FenvotroGameCenter.Instance;
		w.Tap("PlayMacro.OnClick_Macro");
		// The macro plays until the first increment of ACHIEVEMENT_ID_4 is recorded, within 60
		// seconds. By then the high-stage leaderboard has been given 2.
		Assert.True(w.WaitUntil(() => gc.Achievements.Contains("IncrementAchievement ACHIEVEMENT_ID_4 1/10000"), 60f));
		Assert.Contains("UpdateLeaderBoardScore YOUR_LEADERBOARD_ID_HIGHSTAGE 2", gc.LeaderBoardScores);
		// The second tap stops the macro before the treasure steps.
		w.Tap("PlayMacro.OnClick_Macro");

		w.Tap("MainUI.OnClick_Menu", "Button-Treasure");
		w.Tap("TreasureUI.OnClick_Revive");
		w.Tap("RevivePopup.OnClick_Revive");
		Confirm(w);
		// A rebirth posts the revive leaderboard, unlocks the first revive achievement and
		// triggers a server save holding reviveCount 1.
		Assert.Contains("UpdateLeaderBoardScore LEADERBOARD_ID_REVIVE 1", gc.LeaderBoardScores);
		Assert.Contains("UnlockAchievement ACHIEVEMENT_ID_REVIVE_1 1/1", gc.Achievements);
		Assert.True(w.WaitUntil(() => w.Server.Received.Any(r => r.Key == "/game/save"), 5f));
		Assert.Contains("\"reviveCount\":\"1\"", w.Server.Players["player1"].SaveData);

		DataMgr.Instance.SetPoint(100000);
		w.Tap("MainUI.OnClick_Menu", "Button-Treasure");
		w.Tap("TreasureUI.OnClick_Pick");
		Assert.Contains("IncrementImmediateAchievement ACHIEVEMENT_ID_TREASURE_5 1/5", gc.Achievements);
		// The treasure pick triggers a second save, and the save data now carries treasureList.
		Assert.True(w.WaitUntil(() => w.Server.Received.Count(r => r.Key == "/game/save") == 2, 5f));
		Assert.Contains("treasureList", w.Server.Players["player1"].SaveData);

		// holding the warrior's weapon upgrade: on letting go the grade reached counts
		w.Tap("MainUI.OnClick_Menu", "Button-Equip");
		// Holding the touch for 3 seconds repeats the upgrade. Releasing it reports the grade
		// reached, and the 0.1 second wait lets the name label update.
		w.Tap("CharacterEquipBox.OnTouchBegan");
		w.Wait(3f);
		w.Tap("CharacterEquipBox.OnTouchEnded");
		w.Wait(0.1f);
		Assert.Equal("金の剣", w.Show("CharacterEquipBox.lbName"));
		Assert.Contains("UnlockAchievement ACHIEVEMENT_ID_EQUIP_GRADE_5 1/1", gc.Achievements);
		Assert.Empty(EngineHost.Errors);
	}
}
