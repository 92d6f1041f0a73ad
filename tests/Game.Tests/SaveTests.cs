using System.Globalization;
using UnityEngine;
using Xunit;

// The player's saved state (DataMgr joined to PrefsMgr): kept in the PlayerPrefs file across a restart, carried by the
// cloud save, a new game's start; then the DataMgr rules that rebirth, gold drops and soul boxes rest on.
public class SaveTests
{
	// A game some way on, each change saved through its DataMgr setter or PrefsMgr.Save*.
	static void Play()
	{
		DataMgr d = DataMgr.Instance;
		d.SetStage(37, true);
		d.SetHighStage(52, true);
		d.SetGold(12345, true);
		d.SetJewel(321, true);
		d.SetPoint(4567, true);
		d.SetRaidPoint(89, true);
		d.SetStatueStone(12, true);
		d.GetPlayer(GameMgr.PLAYER.ARCHER).SetLevel(17);
		// PlayerInfo.SetLevel takes no save flag, so the player data is saved as a whole here;
		// without it the restart would find the archer at level 1.
		PrefsMgr.Instance.SavePlayerData();
		d.GetPet(E_PET.PET_2).setLevel(3);
		PrefsMgr.Instance.SavePetData();
		TreasureInfo t = d.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_5);
		t.SetLevel(4);
		t.SetBuyOrder(1);
		t.SetBuyPoint(900);
		PrefsMgr.Instance.SaveTreasureData();
		// Only slot 1 gets a box, so AssertPlayed expects slots 0 and 2 to stay empty: {0, 4, 0}.
		d.SetSoulBoxType(1, (E_SOULBOX)4, true);
		d.SetSoulBoxTime(1, 7000, true);
		d.SetSoulBoxReward(1, (int)E_SOULBOXREWARD.JEWEL, true);
		// The .5 makes the saved text carry a decimal separator, which the de-DE run in
		// ASavedGameComesBackIdenticalOnTheNextStart must read back as 4567.5.
		d.SetQuestValue(E_QUEST_TYPE.GET_POINT, 4567.5);
		// The value is added to the current one; from a fresh game that gives the 2 asserted
		// below.
		d.SetQuestValueAdd(E_QUEST_TYPE.REVIVE, 2, true);
	}

	static void AssertPlayed()
	{
		DataMgr d = DataMgr.Instance;
		// Assert.Equal on object arrays compares each boxed element with Equals, so the types must
		// match too: stage and high stage are int, gold, point and stone double, jewel and raid
		// point long.
		Assert.Equal(new object[] { 37, 52, 12345.0, 321L, 4567.0, 89L, 12.0 },
			new object[] { d.GetStage(), d.GetHighStage(), d.GetGold(), d.GetJewel(), d.GetPoint(), d.GetRaidPoint(), d.GetStatueStone() });
		Assert.Equal(17, d.GetPlayer(GameMgr.PLAYER.ARCHER).GetLevel());
		// The warrior was never changed, so it must still be at level 1.
		Assert.Equal(1, d.GetPlayer(GameMgr.PLAYER.WARRIOR).GetLevel());
		Assert.Equal(3, d.GetPet(E_PET.PET_2).getLevel());
		TreasureInfo t = d.GetTreasure(GameMgr.PLAYER.WARRIOR, E_TREASURE.IDX_5);
		Assert.Equal(new long[] { 4, 1, 900 }, new long[] { t.GetLevel(), t.GetBuyOrder(), t.GetBuyPoint() });
		// Exactly one treasure exists: the one set in Play.
		Assert.Equal(1, d.GetTreasureExistCountAll());
		Assert.Equal(new[] { 0, 4, 0 }, d.arrSoulBoxType);
		Assert.Equal(7000, d.GetSoulTime(1));
		Assert.Equal((int)E_SOULBOXREWARD.JEWEL, d.GetSoulReward(1));
		Assert.Equal(new[] { 2, 4567.5 }, new[] { d.GetQuestValue(E_QUEST_TYPE.REVIVE), d.GetQuestValue(E_QUEST_TYPE.GET_POINT) });
	}

	[Fact]
	public void ASavedGameComesBackIdenticalOnTheNextStart()
	{
		// The culture is kept and restored in finally, so other tests in the same process never
		// run under de-DE.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");	// a device writing 4567,5
		try { SavedAndStarted(); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	static void SavedAndStarted()
	{
		string file, saved;
		using (World w = new World(prefs: World.TutorialDone))
		{
			w.Wait(1f);
			Play();
			saved = PrefsMgr.Instance.SaveCloudData();	// every saved value of DataMgr, as text
			file = w.PrefsFile;
		}
		using (World w = new World(file))
		{
			AssertPlayed();
			// The same text after the restart shows that no saved value was lost or changed,
			// beyond the ones AssertPlayed checks.
			Assert.Equal(saved, PrefsMgr.Instance.SaveCloudData());
			w.Wait(1f);
			Assert.Equal(GameMgr.Instance.GetStageData(37).GetName(), w.Show("MainUI.lbStage"));
			Assert.Equal(FenvotroUtils.ConvertNumberToString(12345), w.Show("MainUI.lbGold"));
			Assert.Empty(EngineHost.Errors);
		}
	}

	[Fact]
	public void ACloudSaveReplacesAFreshGameAndStaysAfterTheReload()
	{
		string cloud;
		using (World w = new World(prefs: World.TutorialDone))
		{
			Play();
			cloud = PrefsMgr.Instance.SaveCloudData();
		}
		using (World w = new World(prefs: World.TutorialDone))
		{
			// the fresh game is up (between its once-a-second ticks) and has earned a little: the cloud save replaces it
			w.Wait(1.5f);
			// Changes to the fresh game made before the load; the equal text below shows the cloud
			// save overwrote them.
			DataMgr.Instance.SetGold(500, true);
			DataMgr.Instance.GetPet(E_PET.PET_4).setLevel(1);
			PrefsMgr.Instance.LoadCloudData(cloud);
			Assert.Equal(cloud, PrefsMgr.Instance.SaveCloudData());

			// as MenuPopup.RecvLoadData: scene 1 again, its DataMgr loads what LoadCloudData saved
			object before = DataMgr.Instance;
			Application.LoadLevel(1);
			// The cast to object compares references and goes past UnityEngine.Object's ==
			// overload; a new instance means the scene really reloaded.
			Assert.True(w.WaitUntil(() => (object)DataMgr.Instance != before, 5f));
			AssertPlayed();
			Assert.Equal(cloud, PrefsMgr.Instance.SaveCloudData());
			w.Wait(1f);
			Assert.Empty(EngineHost.Errors);
		}
	}

	[Fact]
	public void AFreshGameStartsAtInitDataValues()
	{
		using World w = new World();
		DataMgr d = DataMgr.Instance;
		// The same types as in AssertPlayed; the eighth value is the revive count, an int.
		Assert.Equal(new object[] { 1, 1, 0.0, 0L, 0.0, 0L, 0.0, 0 },
			new object[] { d.GetStage(), d.GetHighStage(), d.GetGold(), d.GetJewel(), d.GetPoint(), d.GetRaidPoint(), d.GetStatueStone(), d.GetReviveCount() });
		for (int i = 0; i < 4; i++)
		{
			PlayerInfo p = d.GetPlayer(i);
			Assert.Equal(new[] { 1, 1, 1, 1, 0, 0, 0, 0 }, new[] { p.GetLevel(), p.GetSkill1().getLevel(), p.GetSkill2().getLevel(), p.GetSkill3().getLevel(),
				p.GetWeaponIdx(), d.GetPlayerEvol(i), d.GetPlayerStatue(i), d.GetPlayerCostumeEquip(i) });
			// Every character starts at full health.
			Assert.Equal(p.GetHp(), p.GetCurrentHp());
		}
		Assert.All(d.arrPet, p => Assert.Equal(0, p.getLevel()));
		Assert.Equal(0, d.GetTreasureExistCountAll());
		Assert.All(d.arrReviveTreasure, t => Assert.Equal(0, t.GetLevel()));
		Assert.Equal(new[] { 0, 0, 0 }, d.arrSoulBoxType);
		// Quest levels start at 1, not 0.
		Assert.All(d.arrQuest, level => Assert.Equal(1, level));
		Assert.Equal(0, d.GetTimeBuffGold());

		w.Wait(1f);
		Assert.Equal("1-1", w.Show("MainUI.lbStage"));
		Assert.Equal("0", w.Show("MainUI.lbGold"));
		Assert.Empty(EngineHost.Errors);
	}

	// rebirth crystals (revive popup, pet 3) and the gold buff (every gold drop)
	[Fact]
	public void RevivePointFollowsStageAndReviveTreasuresAndTheGoldBuffDoubles()
	{
		using World w = new World(prefs: World.TutorialDone);
		DataMgr d = DataMgr.Instance;
		d.SetStage(99);
		// Stage 99 gives no crystals, while an explicit stage of 100 gives 100.
		Assert.Equal(0, d.GetRevivePoint());
		Assert.Equal(100, d.GetRevivePoint(100));
		d.arrReviveTreasure[0].SetLevel(2);	// +10 % a level
		d.arrReviveTreasure[1].SetLevel(1);	// +5 per 100 stages a level
		d.arrReviveTreasure[2].SetLevel(3);	// +2 % of the stage skipped a level
		d.SetStage(250);
		// 250 from the stage, 50 as 20 % of 250 from treasure 0 at level 2, and 2 * 5 for two
		// whole hundreds of stages from treasure 1 at level 1: 310.
		Assert.Equal(250 + 50 + 2 * 5, d.GetRevivePoint());
		Assert.Equal(16, d.GetReviveItemPer());

		Assert.Equal(1.0, d.GetGoldBuffRate());
		// Any gold buff time left, here 60 seconds, doubles the rate.
		d.SetTimeBuffGold(60);
		Assert.Equal(2.0, d.GetGoldBuffRate());
	}

	[Fact]
	public void ASoulBoxDropsIntoAFreeSlotAndSoulsStopAtThirtyPercent()
	{
		using World w = new World(prefs: World.TutorialDone);
		DataMgr d = DataMgr.Instance;
		// false leaves slot 0 unsaved; the drop below goes into the first free slot, 1.
		d.SetSoulBoxType(0, (E_SOULBOX)5, false);
		d.SetDropSoulBox();
		Assert.Equal(5, d.GetSoulType(0));
		int type = d.GetSoulType(1);
		Assert.InRange(type, 3, 5);	// a bought-kind box, not the free or clear one
		// A new box's timer starts at its type's full time.
		Assert.Equal(d.GetSoulBoxInfo((E_SOULBOX)type).GetTime(), d.GetSoulTime(1));
		Assert.InRange(d.GetSoulReward(1), (int)E_SOULBOXREWARD.GOLD, (int)E_SOULBOXREWARD.SOUL_4);
		Assert.Equal(0, d.GetSoulType(2));

		d.SetDropSoulBox();
		// Clones, so the comparisons below are against a snapshot and not the same arrays.
		int[] types = (int[])d.arrSoulBoxType.Clone(), times = (int[])d.arrSoulBoxTime.Clone();
		Assert.DoesNotContain(0, types);
		d.SetDropSoulBox();	// all full: nothing changes
		Assert.Equal(types, d.arrSoulBoxType);
		Assert.Equal(times, d.arrSoulBoxTime);
		System.Array.Clear(d.arrSoulBoxType, 0, 3);
		// Slot 0 was set unsaved yet comes back as well, so a drop saves all three slots.
		PrefsMgr.Instance.LoadSoulBoxData();	// the drops were saved
		Assert.Equal(types, d.arrSoulBoxType);

		// 100 souls give 3.0 and 1000 give 30.0, so 0.03 per soul; 5000 still gives 30.0, the cap.
		d.SetPlayerSoulCount(0, 100, false);
		Assert.Equal(3.0, d.GetPlayerSoulValue(0));
		d.SetPlayerSoulCount(0, 1000, false);
		Assert.Equal(30.0, d.GetPlayerSoulValue(0));
		d.SetPlayerSoulCount(0, 5000, false);
		Assert.Equal(30.0, d.GetPlayerSoulValue(0));
	}
}
