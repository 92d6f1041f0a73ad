/*
 * Plays the top menu and the daily jobs through the game's scenes against an in-process server,
 * asserting on shown labels, on DataMgr values and on what the server recorded. Each test builds a
 * World; setting w.Server.Clock moves the server's time, and Pause(true)/Pause(false) around that
 * change makes the game see the time away as a resume. Tests that need a notice, gifts, passes,
 * bans or other players first write a server data file with Data. A test that needs saved state
 * across a restart keeps w.PrefsFile and opens a second World on it. Every test ends by checking
 * that the engine logged no errors.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Issue 11: the top menu and the daily jobs, played through the example's scenes with the stand-in server in-process
// (given its own data file where the job needs the server's notice, gifts or player data).
public class DailyTests
{
	// a server data file with these settings; the rest keep the server's defaults (no notice, no gifts)
	static string Data(string json)
	{
		// A fresh GUID-named file in the temp folder, so tests running side by side never share or
		// overwrite each other's server data.
		string file = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N") + ".json");
		// The caller passes only the members. Wrapping them in braces makes one JSON object, so
		// Data("\"a\":1") writes {"a":1}.
		File.WriteAllText(file, "{" + json + "}");
		return file;
	}

	[Fact]
	public void TheNoticeShowsAtStartUntilDismissedForTodayAndFromTheMenu()
	{
		// file is declared here and filled inside the first using block, so the second World can
		// reopen the prefs the first one saved.
		string data = Data("\"notice\":{\"view\":true,\"text\":\"Maintenance at noon\"}"), file;
		using (World w = new World(prefs: World.TutorialDone, serverData: data))
		{
			w.Wait(1f);
			Assert.Equal("active", w.Show("MainUI.objNoticePopup"));
			Assert.Equal("Maintenance at noon", w.Show("NoticePopup.lbText"));
			// Dismissing for today must be saved to prefs, since only the prefs file carries over
			// to the next World.
			w.Tap("NoticePopup.OnDontNoticeBtn");
			file = w.PrefsFile;
		}
		// The same prefs and the same notice on the server: the popup stays closed because of the
		// saved dismissal, not because the notice is gone.
		using (World w = new World(file, serverData: data))
		{
			w.Wait(1f);
			Assert.Equal("inactive", w.Show("MainUI.objNoticePopup"));
			w.Tap("MainUI.OnClick_TopMenu", "Button-Menu");
			w.Tap("MenuPopup.OnClick_Notice");
			w.Wait(1f);
			Assert.Equal("active", w.Show("MainUI.objNoticePopup"));
			Assert.Empty(EngineHost.Errors);
		}
	}

	[Fact]
	public void AGiftFromTheServerIsClaimedForgottenAndPaidByType()
	{
		// Gift 7 has no player field, while gift 8 names player1. Both still count for player1, as
		// the count of 2 below shows.
		string data = Data("\"gifts\":[{\"idx\":7,\"title\":\"Thanks\",\"type\":1,\"count\":1000,\"second\":86400},"
			+ "{\"idx\":8,\"player\":\"player1\",\"title\":\"Meat\",\"type\":2,\"count\":50,\"second\":3600}]");
		using World w = new World(prefs: World.TutorialDone, serverData: data);
		w.Wait(1f);
		Assert.Equal("2", w.Show("MainUI.lbPresentCnt"));
		w.Tap("MainUI.OnClick_TopMenu", "Button-Present");
		Assert.Equal("Thanks", w.Show("PresentBox[0].textLb"));
		double gold = DataMgr.Instance.GetGold();
		w.Tap("PresentBox[0].OnPresentOkBtn");
		w.Wait(1f);
		// Type 1 pays its count as gold: 1000 more than before the tap.
		Assert.Equal(gold + 1000, DataMgr.Instance.GetGold());
		// The claim is recorded on the server side, so a later start does not offer gift 7 again.
		Assert.Contains(7, w.Server.Players["player1"].ClaimedGifts);
		Assert.Equal("1", w.Show("MainUI.lbPresentCnt"));
		Assert.Equal("Meat", w.Show("PresentBox[0].textLb"));
		long jewel = DataMgr.Instance.GetJewel();
		w.Tap("PresentBox[0].OnPresentOkBtn");
		w.Wait(1f);
		// Type 2 pays jewels, not gold: +50.
		Assert.Equal(jewel + 50, DataMgr.Instance.GetJewel());
		Assert.Equal("0", w.Show("MainUI.lbPresentCnt"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheStartPaysTheMonthlyPassWhileDaysRemainAndTheDaysAttendance()
	{
		// Player1 has 3 days of the jewel pass and 1 day of the raid-point pass. The pass pays 100
		// jewels and 40 raid points a day.
		string data = Data("\"pass\":{\"gemDaily\":100,\"crystalDaily\":40},\"players\":{\"player1\":{\"gemDays\":3,\"crystalDays\":1}}");
		using World w = new World(prefs: World.TutorialDone, serverData: data);
		w.Wait(1f);
		Assert.Equal(100, DataMgr.Instance.GetJewel());
		Assert.Equal(40, DataMgr.Instance.GetRaidPoint());
		// The days left are reported as 3 on day one.
		Assert.Equal(3, DataMgr.Instance.GetDailyJewel());
		Assert.Contains("100 肉を獲得しました。", w.Show("PopupMgr.alertPopup.labContent2"));
		Assert.InRange(DataMgr.Instance.GetTimeBuffSpeed(), 30 * 60 - 5, 30 * 60);	// day 1: 30 minutes of speed
		Assert.Equal("active", w.Show("AttendBox[0].spComplete.gameObject"));
		Assert.Equal("inactive", w.Show("AttendBox[1].spComplete.gameObject"));

		// the next day, within a minute: the jewel pass pays again, the one-day raid-point pass is over
		w.Server.Clock = () => DateTime.Now.AddDays(1);
		// Waiting just over a minute lets the game act on the moved clock without a restart.
		w.Wait(61f);
		// 100 from day one plus 100 from day two. Raid points stay at 40 because the one-day pass
		// has run out.
		Assert.Equal(200, DataMgr.Instance.GetJewel());
		Assert.Equal(40, DataMgr.Instance.GetRaidPoint());
		Assert.Equal(0, DataMgr.Instance.GetDailyRaidPoint());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AfterTenMinutesAwayTheComebackPopupPaysAndTheGameJumpsAhead()
	{
		string file;
		using (World w = new World(prefs: World.TutorialDone))
		{
			w.Wait(1f);
			// A high stage of 40 gives the time away somewhere to go. The stage limit it sets is
			// checked in ComebackGoldStopsAtEightHoursAndStagesAtTheLimit.
			DataMgr.Instance.SetHighStage(40, true);
			double gold = DataMgr.Instance.GetGold();
			// Pausing, moving the clock 15 minutes ahead and resuming looks to the game like a
			// return after 15 minutes.
			EngineHost.Pause(true);
			w.Server.Clock = () => DateTime.Now.AddMinutes(15);
			EngineHost.Pause(false);
			w.Wait(3f);
			Assert.Equal("active", w.Show("MainUI.objComeBackPopup"));
			int stage = DataMgr.Instance.GetStage();
			// 15 minutes away moves the game past stage 10.
			Assert.True(stage > 10);
			Assert.Equal("[D48239]Stage [F3D17E]" + stage + "[D48239]階に到達しました。", w.Show("ComeBackPopup.lbText1"));
			// The label shows exactly the gold gained while away, formatted the way the game
			// formats it.
			Assert.Equal("[F3D17E]" + FenvotroUtils.ConvertNumberToString(DataMgr.Instance.GetGold() - gold) + " [D48239]コインを獲得しました。", w.Show("ComeBackPopup.lbText2"));
			Assert.Equal("active", w.Show("ComeBackPopup.spLock1.gameObject"));	// no crystals without pet 5
			Assert.Equal(GameMgr.Instance.GetStageData(stage).GetName(), w.Show("MainUI.lbStage"));
			file = w.PrefsFile;
		}
		// the game was left 20 minutes ago: the start pays it too
		SecurityPlayerPrefs.SetString("LeaveTime", DateTime.Now.AddMinutes(-20).Ticks.ToString());
		using (World w = new World(file))
		{
			// The stage is read before the wait, so the check below proves the start moved it
			// forward.
			int stage = DataMgr.Instance.GetStage();
			w.Wait(3f);
			Assert.Equal("active", w.Show("MainUI.objComeBackPopup"));
			Assert.True(DataMgr.Instance.GetStage() > stage);
			Assert.Empty(EngineHost.Errors);
		}
	}

	[Fact]
	public void ABannedAccountIsLockedAndSentToTheIntro()
	{
		using World w = new World(prefs: World.TutorialDone, serverData: Data("\"banned\":{\"player1\":3}"));
		// Banned for 3 (a value given as the server's data). The lock shows only after this wait
		// of just over a minute.
		w.Wait(61f);
		Assert.Equal("active", w.Show("PopupMgr.stopPopup"));
		Assert.Equal("利用が停止されたアカウントです。", w.Show("PopupMgr.stopPopup.labContent1"));
		// After the stop popup, another 10 seconds is enough for the game to load scIntro.
		w.Wait(10f);
		Assert.Equal("scIntro", Application.loadedLevelName);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void QuestsCountKillsAndPayEachLevelOnce()
	{
		using World w = new World(prefs: World.TutorialDone);
		w.Tap("PlayMacro.OnClick_Macro");
		// The macro plays on its own until stage 2, up to 60 seconds, so some kills are counted.
		Assert.True(w.WaitUntil(() => DataMgr.Instance.GetStage() == 2, 60f));
		double kills = DataMgr.Instance.GetQuestValue(E_QUEST_TYPE.MONSTER_KILL);
		Assert.True(kills > 0);
		// Tops the kill count up to exactly 100, whatever the play counted. For example, 37 kills
		// plus 63 gives 100.
		DataMgr.Instance.SetQuestValueAdd(E_QUEST_TYPE.MONSTER_KILL, 100 - (long)kills);
		w.Tap("MainUI.OnClick_TopMenu", "Button-Quest");
		w.Wait(0.1f);
		Assert.Equal("100 / 100", w.Show("QuestPopup._listBox[0].lbBarValue"));
		long jewel = DataMgr.Instance.GetJewel();
		w.Tap("QuestPopup._listBox[0].OnQuestClearBtn");
		// Level 1 of the kill quest pays 10 jewels, and the quest moves to level 2.
		Assert.Equal(jewel + 10, DataMgr.Instance.GetJewel());
		Assert.Equal(2, DataMgr.Instance.GetQuestLevel(E_QUEST_TYPE.MONSTER_KILL));
		w.Wait(0.1f);	// the next level, not reached: no button
		Assert.Equal("100 / 1,000", w.Show("QuestPopup._listBox[0].lbBarValue"));
		// With 100 of 1,000, the box's button collider is off, so the box cannot be claimed.
		Assert.False(MainUI.Instance.objQuestPopup.GetComponentInChildren<QuestBox>().btnColl.enabled);

		// "receive all" takes the reached ones only
		DataMgr.Instance.SetQuestValueAdd(E_QUEST_TYPE.MONSTER_KILL, 900);
		w.Wait(0.1f);
		w.Tap("QuestPopup.OnClick_AllClear");
		// 1000 kills reach level 2, which pays 30. MONSTER_ONEKILL was not reached, so it stays at
		// level 1.
		Assert.Equal(jewel + 10 + 30, DataMgr.Instance.GetJewel());
		Assert.Equal(3, DataMgr.Instance.GetQuestLevel(E_QUEST_TYPE.MONSTER_KILL));
		Assert.Equal(1, DataMgr.Instance.GetQuestLevel(E_QUEST_TYPE.MONSTER_ONEKILL));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ANicknameIsCheckedThenTheServersRankingShows()
	{
		using World w = new World(prefs: World.TutorialDone, serverData: Data("\"players\":{\"rival\":{\"nick\":\"Taken\",\"stageTotal\":70}}"));
		w.Wait(1f);
		w.Tap("MainUI.OnClick_TopMenu", "Button-Rank");
		Assert.Equal("active", w.Show("MainUI.objNickNamePopup"));
		NickNamePopup nick = MainUI.Instance.objNickNamePopup;
		// Nothing has been typed yet, and the OK is refused without saving a nick on the server.
		w.Tap("NickNamePopup.OnClick_OK");	// nothing typed: the prompt is no nickname
		w.Wait(1f);
		Assert.Equal("使用できないニックネームです。", nick.lbCommend.text);
		Assert.Null(w.Server.Players["player1"].Nick);
		foreach (string typed in new[] { "", "a b", "a~b", "Taken", "Hero" })
		{
			// Each try sets the input and clears the message, so the assertion reads only this
			// try's answer. Empty, space and tilde are refused as unusable, "Taken" as already
			// used by rival, and "Hero" is accepted.
			nick.uiInput.value = typed;	// what the player typed
			nick.lbCommend.text = "";
			w.Tap("NickNamePopup.OnClick_OK");
			w.Wait(1f);
			if (typed != "Hero")
				Assert.Equal(typed == "Taken" ? "既にご使用中のニックネームです。" : "使用できないニックネームです。", nick.lbCommend.text);
		}
		Assert.Equal("Hero", DataMgr.Instance.GetNickName());
		Assert.Equal("Hero", w.Server.Players["player1"].Nick);
		Assert.Equal("active", w.Show("MainUI.objRankPopup"));
		// The ranking is ordered by stage total: rival's 70 comes first, so the player is second.
		Assert.Equal("Taken", w.Show("RankBox[0].lbName"));
		Assert.Equal("70階", w.Show("RankBox[0].lbValue"));
		Assert.Equal("Hero", w.Show("RankBox[1].lbName"));
		Assert.Equal("2", w.Show("RankPopup.lbMyRank[0]"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void StatueStonesRaiseOrLowerAStatueAndTheBonusFollows()
	{
		using World w = new World(prefs: World.TutorialDone);
		w.Wait(1f);
		// 500 stones. Statue 1 is set to level 45 so its upgrade can fail.
		DataMgr.Instance.SetStatueStone(500, true);
		DataMgr.Instance.SetPlayerStatue(1, 45, true);	// 10 % to rise
		double atk = DataMgr.Instance.GetPlayer(0).GetAtk(true);
		w.Tap("MainUI.OnClick_TopMenu", "Button-Statue");
		w.Tap("StatueBox[0].OnClick_Buy");	// level 0 always rises
		// Level 0 costs 10 stones: 500 becomes 490.
		Assert.Equal(490, DataMgr.Instance.GetStatueStone());
		Assert.Equal(1, DataMgr.Instance.GetPlayerStatue(0));
		Assert.Equal("t_statue_success", w.Show("StatueUpPopup.spTitle"));
		Assert.Equal("強化度 1", w.Show("StatueUpPopup.lbLevel"));
		// The bonus shown is statue 1's level-45 stat plus 0.5 from statue 0's first level.
		Assert.Equal(DataMgr.Instance.GetStatueData(45).GetStat() + 0.5 + "%", w.Show("StatuePopup.lbStatuePer"));
		Assert.True(DataMgr.Instance.GetPlayer(0).GetAtk(true) > atk);

		w.Tap("StatueBox[1].OnClick_Buy");
		int level = DataMgr.Instance.GetPlayerStatue(1);
		// The outcome at level 45 is random, so the test accepts either result but checks that the
		// title and level agree.
		Assert.Equal(level == 46 ? "t_statue_success" : "t_statue_fail", w.Show("StatueUpPopup.spTitle"));
		// The stones are spent whether the upgrade succeeds or fails.
		Assert.Equal(490 - DataMgr.Instance.GetStatueData(45).GetPrice(), DataMgr.Instance.GetStatueStone());
		Assert.Equal("[a18567]+ [f5d556]" + level, w.Show("StatueBox[1].lbLevel"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SoulBoxesComeFromAnAdAHundredClearsAndDropsAndPay()
	{
		using World w = new World(prefs: World.TutorialDone);
		w.Wait(1f);
		w.Tap("MainUI.OnClick_TopMenu", "Button-SoulBox");
		w.Tap("SoulPopup.OnClick_FreeBox");	// the ad, then its box
		w.Wait(2f);
		Assert.Equal("active", w.Show("MainUI.objSoulPopup.rewardPopup"));
		// The ad's box starts a 4-hour wait before the next free box. A couple of seconds may
		// already have passed.
		Assert.InRange(DataMgr.Instance.GetFreeSoulBoxTime(), 4 * 3600 - 2, 4 * 3600);

		DataMgr.Instance.SetClearSoulBoxQuest(100, true);
		w.Tap("SoulPopup.OnClick_ClearBox");
		// 100 clears pay one box and reset the counter to 0. The next clear box then waits an
		// hour.
		Assert.Equal(0, DataMgr.Instance.GetClearSoulBoxQuest());
		Assert.Equal(3600, DataMgr.Instance.GetClearSoulBoxTime());

		DataMgr.Instance.SetDropSoulBox();	// what a stage clear does one time in ten
		// Fixes slot 0's reward to crystals, so the result does not depend on chance.
		DataMgr.Instance.SetSoulBoxReward(0, (int)E_SOULBOXREWARD.POINT, true);
		DataMgr.Instance.SetPlayerSoulCount(0, 1000, true);	// the warrior's soul is full: a crystal box stays crystals
		w.Wait(1.1f);
		// The box's kind comes from slot 0's soul type. Its name and price come from that kind's
		// info.
		SoulBoxInfo box = DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(0));
		Assert.Equal(box.GetName(), w.Show("SoulPopup.soulBox[0].lbName"));
		DataMgr.Instance.SetJewel(1000, true);
		double point = DataMgr.Instance.GetPoint();
		w.Tap("SoulPopup.soulBox[0].OnClick_Open");
		w.Tap("SoulOpenBoxPopup.OnClick_Yes");
		// Opening before the timer ends costs the box's jewel price.
		Assert.Equal(1000 - box.GetPrice(), DataMgr.Instance.GetJewel());
		Assert.True(DataMgr.Instance.GetPoint() > point);
		Assert.Equal("クリスタル", w.Show("SoulRewardPopup.lbName"));
		// Soul type 0 marks the slot as empty after opening.
		Assert.Equal(0, DataMgr.Instance.GetSoulType(0));
		Assert.Empty(EngineHost.Errors);
	}

	// ---- the rules ----

	[Fact]
	public void AttendanceIsPaidOnceADay()
	{
		using World w = new World(prefs: World.TutorialDone);
		w.Wait(1f);
		// The start already paid day 1 and the server recorded it.
		Assert.Equal(1, w.Server.Players["player1"].AttendDay);
		int speed = DataMgr.Instance.GetTimeBuffSpeed();
		w.Tap("MainUI.OnClick_TopMenu", "Button-Menu");
		w.Tap("MenuPopup.OnClick_Attend");	// again today: the days, no reward
		w.Wait(1f);
		// A second attendance on the same day adds nothing. The speed buff only counts down.
		Assert.True(DataMgr.Instance.GetTimeBuffSpeed() <= speed);
		Assert.Equal(0, DataMgr.Instance.GetTimeBuffAtk());
		Assert.Equal("inactive", w.Show("AttendBox[1].spComplete.gameObject"));

		// Moving only the server clock one day ahead lets the same session claim day 2.
		w.Server.Clock = () => DateTime.Now.AddDays(1);
		w.Tap("MenuPopup.OnClick_Attend");
		w.Wait(1f);
		Assert.InRange(DataMgr.Instance.GetTimeBuffAtk(), 30 * 60 - 2, 30 * 60);	// day 2: 30 minutes of attack
		Assert.Equal("active", w.Show("AttendBox[1].spComplete.gameObject"));
		Assert.Equal("inactive", w.Show("AttendBox[2].spComplete.gameObject"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ComebackGoldStopsAtEightHoursAndStagesAtTheLimit()
	{
		using World w = new World(prefs: World.TutorialDone);
		w.Wait(1f);
		// 40 / 2 = 20, and 5 % of the heroes' total levels (4) adds nothing after rounding down.
		DataMgr.Instance.SetHighStage(40, true);	// limit: 40 / 2, plus 5 % of the heroes' levels (4) = stage 20
		foreach (int away in new[] { 10, 20 })
		{
			// The stage the server holds for player1 sets the gold rates; Math.Max keeps it at 1
			// or more.
			StageData s = GameMgr.Instance.GetStageData(Math.Max(1, w.Server.Players["player1"].Stage));
			// 480, 160 and 96 are 480 minutes (eight hours), then a third and a fifth of them. The
			// 10-hour and the 20-hour trips are expected to pay the same, which shows the
			// eight-hour cap.
			long expected = (long)(s.GetBlockGold() * 480) + (long)(s.GetMobGold() * 160) + (long)(s.GetClearGold() * 96);
			double gold = DataMgr.Instance.GetGold();
			EngineHost.Pause(true);
			w.Server.Clock = () => DateTime.Now.AddHours(away);
			EngineHost.Pause(false);
			w.Wait(3f);
			Assert.Equal(gold + expected, DataMgr.Instance.GetGold());
			// Both trips stop at stage 20, the limit.
			Assert.Equal(20, DataMgr.Instance.GetStage());
			Assert.Equal("進行の最大値\nStage 20", w.Show("ComeBackPopup.lbMaxText"));
		}
		Assert.Equal("[D48239]ステージ進行の最大値を\n超過しました。", w.Show("ComeBackPopup.lbText1"));	// the second time: at the limit
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ASoulBoxOpensWhenItsTimeEndsOrAtOnceForItsJewelPrice()
	{
		using World w = new World(prefs: World.TutorialDone);
		w.Wait(1f);
		DataMgr.Instance.SetDropSoulBox();
		DataMgr.Instance.SetDropSoulBox();
		DataMgr.Instance.SetSoulBoxReward(0, (int)E_SOULBOXREWARD.GOLD, true);
		DataMgr.Instance.SetSoulBoxReward(1, (int)E_SOULBOXREWARD.GOLD, true);
		// Both slots hold boxes; slot 0's kind gives the time and price checked below.
		SoulBoxInfo box = DataMgr.Instance.GetSoulBoxInfo((E_SOULBOX)DataMgr.Instance.GetSoulType(0));
		w.Tap("MainUI.OnClick_TopMenu", "Button-SoulBox");
		w.Wait(10f);
		// After about 10 seconds with the popup open, the timer shows the box's full time minus
		// about 10 (±1).
		Assert.InRange(DataMgr.Instance.GetSoulTime(0), box.GetTime() - 11, box.GetTime() - 9);
		Assert.Equal(box.GetPrice().ToString(), w.Show("SoulPopup.soulBox[0].lbPrice"));

		DataMgr.Instance.SetJewel(box.GetPrice() - 1, true);	// one jewel short: the shop is offered, the box stays
		w.Tap("SoulPopup.soulBox[0].OnClick_Open");
		w.Tap("SoulOpenBoxPopup.OnClick_Yes");
		// One jewel short: the box is not opened and no jewels are taken.
		Assert.Equal(box.GetPrice() - 1, DataMgr.Instance.GetJewel());
		Assert.Equal("肉が不足しています。\nショップに移動しますか?", w.Show("PopupMgr.miniAlertPopup.labContent1"));
		Assert.NotEqual(0, DataMgr.Instance.GetSoulType(0));
		DataMgr.Instance.SetJewel(1, true);
		// With exactly the price, the open goes through and leaves 0 jewels.
		w.Tap("SoulOpenBoxPopup.OnClick_Yes");
		Assert.Equal(0, DataMgr.Instance.GetJewel());
		Assert.Equal(0, DataMgr.Instance.GetSoulType(0));

		// the time away runs the other box's timer out: it opens for nothing
		int left = DataMgr.Instance.GetSoulTime(1);
		EngineHost.Pause(true);
		// Moving a minute past slot 1's remaining time ends its timer during the pause.
		w.Server.Clock = () => DateTime.Now.AddSeconds(left + 60);
		EngineHost.Pause(false);
		w.Wait(2f);
		Assert.Equal(0, DataMgr.Instance.GetSoulTime(1));
		Assert.Equal("完了", w.Show("SoulPopup.soulBox[1].lbTime"));
		double gold = DataMgr.Instance.GetGold();
		w.Tap("SoulPopup.soulBox[1].OnClick_Open");
		Assert.True(DataMgr.Instance.GetGold() > gold);
		// A finished box pays gold and costs no jewels.
		Assert.Equal(0, DataMgr.Instance.GetJewel());
		Assert.Equal(0, DataMgr.Instance.GetSoulType(1));
		Assert.Empty(EngineHost.Errors);
	}
}
