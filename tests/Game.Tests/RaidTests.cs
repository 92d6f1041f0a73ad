/*
 * Plays the raid through a World against the in-process server. The server's per-player record,
 * returned by Me, can be set before entering to fix the boss HP, the wave reached and the free
 * entries already used. At builds a player at a chosen high stage in one World, then starts a
 * second World on its prefs file. Enter and Battle wait on MainUI.raidBtnNum, which reads 0 on the
 * stage, 1 in the raid menu and 2 in battle, together with GameMgr's mode. Fight plays the board
 * until a condition holds. Assertions read request paths in order and the form values of the last
 * request to a given path.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The raid (issue 12) played through the example's scenes, with the stand-in server in-process.
public class RaidTests
{
	// A world whose player has reached the given high stage: set through the game and saved, then a fresh start on that save.
	static World At(int high)
	{
		string file;
		using (World w = new World(prefs: World.TutorialDone))
		{
			// The high stage and current stage are set in the first World, then carried to the
			// returned World through the prefs file.
			DataMgr.Instance.SetHighStage(high);
			DataMgr.Instance.SetStage(high, true);
			file = w.PrefsFile;
		}
		World world = new World(file);
		// Two seconds let the restarted game finish its start before the test acts.
		world.Wait(2f);
		return world;
	}

	static GameServer.Player Me(World w) => w.Server.Players["player1"];
	static string[] Paths(World w) => w.Server.Received.Select(r => r.Key).ToArray();
	static void Ok(World w) => w.Tap("PopupMgr.miniAlertPopup.Click_AlertOK");
	static string Said(World w) => w.Show("PopupMgr.miniAlertPopup.labContent1");

	// The raid button, then the raid menu (the server's check and boss info passed, the fade done).
	static void Enter(World w)
	{
		w.Tap("MainUI.OnClick_TopMenu", "Button-Raid");
		// Ten seconds cover the server's check, the boss info and the fade. The extra second lets
		// the menu settle.
		Assert.True(w.WaitUntil(() => MainUI.Instance.raidBtnNum == 1 && GameMgr.Instance.gameMode == GAMEMODE.RAID, 10f));
		w.Wait(1f);
	}

	// A free entry: the battle is on.
	static void Battle(World w)
	{
		w.Tap("RaidUI.OnClick_Normal");
		// The battle has begun once the button reads 2 and the boss monster's myState is true.
		Assert.True(w.WaitUntil(() => MainUI.Instance.raidBtnNum == 2 && GameMgr.Instance.monster[0].myState, 5f));
	}

	// The player swaps blocks as the board hints (a tap on a hinted block, then on its neighbour) until the condition holds.
	static bool Fight(World w, Func<bool> until, float seconds)
	{
		// The array holds (dx, dy) pairs for directions 1 to 4, indexed at (dir − 1) × 2. For
		// example, direction 2 gives k = 2, so the offset is (1, 0).
		int[] d = { 0, 1, 1, 0, 0, -1, -1, 0 };	// UP, RIGHT, DOWN, LEFT
		return w.WaitUntil(() => {
			BlockMgr b = BlockMgr.Instance;
			GameMgr g = GameMgr.Instance;
			// A swap is tapped only when the board takes input, the player is idle and not acting
			// or attacking, and a hint exists. Otherwise this poll only checks the condition.
			if (b.blockCtrl && g.playerState == GameMgr.PLAYERSTATE.IDLE && !g.playerCtrl && !g.attackCheck && b.hintBlockList.Count > 0)
			{
				Block a = b.hintBlockList[0];
				int k = (a.macroBlockDir - 1) * 2;
				// If there is no block in the hinted direction, the block on the opposite side is
				// used. For example, a hint at (3, 4) with direction 2 swaps with (4, 4), or with
				// (2, 4) when (4, 4) is missing.
				Block n = b.GetFindBlock(a.x + d[k], a.y + d[k + 1]) ?? b.GetFindBlock(a.x - d[k], a.y - d[k + 1]);
				w.Tap("Board.blocks[" + a.x + "," + a.y + "].OnBtnDown");
				w.Tap("Board.blocks[" + n.x + "," + n.y + "].OnBtnDown");
			}
			// The condition is checked on every poll, whether or not a swap was tapped.
			return until();
		}, seconds);
	}

	[Fact]
	public void TheRaidOpensFromHighStage120WithTheServersBossEntriesAndPrice()
	{
		using World w = At(119);
		// At high stage 119 the raid is refused locally: no dungeon_check request is sent and the
		// mode stays NORMAL.
		w.Tap("MainUI.OnClick_TopMenu", "Button-Raid");
		w.Wait(2f);
		Assert.Equal("魔界探検は\nステージ120をクリアしなければなりません。", Said(w));
		Assert.DoesNotContain("/game/dungeon_check", Paths(w));
		Assert.Equal(GAMEMODE.NORMAL, GameMgr.Instance.gameMode);

		DataMgr.Instance.SetHighStage(120, true);	// stage 120 cleared
		Enter(w);
		// The dungeon requests go in order: the check first, then the info.
		Assert.Equal(new[] { "/game/dungeon_check", "/game/dungeon_info" }, Paths(w).Where(p => p.StartsWith("/game/dungeon")));
		Assert.Equal("active", w.Show("RaidUI.raidInfoUI"));
		Assert.Equal("魔界ボス 1", w.Show("RaidInfoUI.lbName"));
		// The server's defaults give three free entries and a jewel price of 50.
		Assert.Equal("残り回数 : 3/3(Max)", w.Show("RaidInfoUI.lbNormalinfo"));
		Assert.Equal("50", w.Show("RaidInfoUI.lbJewelPrice"));
		Assert.Equal("魔界探検 1", w.Show("MainUI.lbStage"));
		Assert.Equal("btn_raid_out", w.Show("MainUI.btnRaid.normalSprite"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AFreeBattleKillsTheBossReportsTheWavePaysAndBringsTheNextBoss()
	{
		using World w = At(120);
		// The HP is set before Enter so the boss info the game fetches carries it.
		Me(w).RaidHp = 60;	// the boss worn down in earlier battles today
		Enter(w);
		double point = DataMgr.Instance.GetPoint();
		Battle(w);
		// A free entry sends gemstart "0", and the server counts one used entry.
		Assert.Equal("0", w.Server.Received.Last(r => r.Key == "/game/dungeon_start").Value["gemstart"]);
		Assert.Equal(1, Me(w).RaidUsed);
		Assert.Equal(60, GameMgr.Instance.monster[0]._GetMyHp());	// the server's boss HP
		Assert.Equal(DataMgr.Instance.GetPlayer(0).GetRaidHp(), GameMgr.Instance.player[0]._GetMyMaxHp());
		// The fight ends when a live boss appears at 5750 HP, which is the next wave's boss after
		// the first one falls.
		Assert.True(Fight(w, () => GameMgr.Instance.monster[0].myState && GameMgr.Instance.monster[0]._GetMyHp() == 5750, 60f));
		// The end report names one monster killed, and the server records wave 1.
		Assert.Equal("1", w.Server.Received.Last(r => r.Key == "/game/dungeon_end").Value["monnum"]);
		Assert.Equal(1, Me(w).RaidWave);
		// Killing the boss pays 10 points.
		Assert.Equal(point + 10, DataMgr.Instance.GetPoint());
		Assert.Equal("魔界ボス 2", w.Show("MainUI.uiRaid.raidInfoUI.lbName"));
		Assert.Equal("魔界探検 2", w.Show("MainUI.lbStage"));

		// the server gone when the next boss falls: the player is told and the game goes back to the stage
		Battle(w);
		// The second boss is set to 60 HP and the server is stopped. Its end report then fails, an
		// alert shows and the game returns to NORMAL mode.
		GameMgr.Instance.monster[0]._SetMyHp(60);	// worn down too
		w.Server.Stop();
		Assert.True(Fight(w, () => GameMgr.Instance.gameMode == GAMEMODE.NORMAL, 60f));
		Assert.Equal("[ECD68C]サーバとの通信に失敗しました。 もう一度お試しください。", w.Show("PopupMgr.alertPopup.labContent2"));
		// The 3 second wait lets the stage label change back.
		w.Wait(3f);
		Assert.Equal(GameMgr.Instance.GetStageData(120).GetName(), w.Show("MainUI.lbStage"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheRaidButtonInBattleStopsItWithTheServerAndFromTheMenuLeavesTheRaid()
	{
		using World w = At(120);
		Enter(w);
		Battle(w);
		// The raid button during a battle asks for confirmation before stopping.
		w.Tap("MainUI.OnClick_TopMenu", "Button-Raid");
		Assert.Equal("本当に中断しますか?", Said(w));
		Ok(w);
		Assert.True(w.WaitUntil(() => MainUI.Instance.raidBtnNum == 1, 10f));
		// Skip(2) drops the check and info sent by Enter. Stopping then sends start, end (monnum
		// 0), and a fresh check and info.
		Assert.Equal(new[] { "/game/dungeon_start", "/game/dungeon_end", "/game/dungeon_check", "/game/dungeon_info" }, Paths(w).Where(p => p.StartsWith("/game/dungeon")).Skip(2));
		Assert.Equal("0", w.Server.Received.Last(r => r.Key == "/game/dungeon_end").Value["monnum"]);
		// The stopped battle still used up one free entry.
		Assert.Equal("残り回数 : 2/3(Max)", w.Show("RaidInfoUI.lbNormalinfo"));

		// The same button from the raid menu leaves the raid and restores the normal stage and its
		// monster.
		w.Tap("MainUI.OnClick_TopMenu", "Button-Raid");
		Assert.True(w.WaitUntil(() => GameMgr.Instance.gameMode == GAMEMODE.NORMAL, 5f));
		w.Wait(3f);
		Assert.Equal(0, MainUI.Instance.raidBtnNum);
		Assert.Equal("inactive", w.Show("MainUI.uiRaid"));
		Assert.Equal(GameMgr.Instance.GetStageData(120).GetName(), w.Show("MainUI.lbStage"));
		Assert.Equal("active", w.Show("GameMgr.monster[0]"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheRaidTabsShowOnePanelEachAndBackClosesThemInBattle()
	{
		using World w = At(120);
		Enter(w);
		// These three arrays line up by index: tab, panel and back-button sprite.
		string[] tabs = { "Battle", "Character", "Effect", "RaidShop", "Costume" };
		string[] panels = { "raidInfoUI", "raidCharInfoUI", "raidCharEffUI", "raidShopUI", "raidCostume" };
		string[] sprites = { "battle", "character", "particle", "shop", "costume" };
		for (int i = 0; i < tabs.Length; i++)
		{
			w.Tap("RaidUI.OnClick_RaidMenu", "Button-" + tabs[i]);
			for (int k = 0; k < panels.Length; k++)
				Assert.Equal(k == i ? "active" : "inactive", w.Show("RaidUI." + panels[k]));
			// Outside battle a tab gives the "_on2" sprite; in battle it gives "_on".
			Assert.Equal("btn_raid_" + sprites[i] + "_on2", w.Show("RaidUI.btnBack.normalSprite"));
		}
		// Outside battle, Back leaves the open panel in place.
		w.Tap("RaidUI.OnClick_Back");	// out of battle the menu stays
		Assert.Equal("active", w.Show("RaidUI.raidCostume"));

		w.Tap("RaidUI.OnClick_RaidMenu", "Button-Character");
		// Character info box [2] shows player 2's raid attack and HP.
		Assert.Equal(FenvotroUtils.ConvertNumberToString(DataMgr.Instance.GetPlayer(2).GetRaidAtk()), w.Show("RaidCharInfo.arrCharInfoBox[2].lbAtk"));
		Assert.Equal(FenvotroUtils.ConvertNumberToString(DataMgr.Instance.GetPlayer(2).GetRaidHp()), w.Show("RaidCharInfo.arrCharInfoBox[2].lbHp"));
		Battle(w);
		w.Tap("RaidUI.OnClick_RaidMenu", "Button-Character");
		Assert.Equal("btn_raid_character_on", w.Show("RaidUI.btnBack.normalSprite"));
		// In battle, Back closes the panel and its backdrop.
		w.Tap("RaidUI.OnClick_Back");
		Assert.Equal("inactive", w.Show("RaidUI.raidCharInfoUI"));
		Assert.Equal("inactive", w.Show("MainUI.objBackBG"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AnAuraOfTheChosenHeroIsBoughtWithRaidPointsWornTakenOffAndMadePassive()
	{
		using World w = At(120);
		Enter(w);
		DataMgr.Instance.SetRaidPoint(500, true);
		w.Tap("RaidUI.OnClick_RaidMenu", "Button-Effect");
		// Button-4 selects player index 3, which is the index used by arrParticle_2[3] and
		// GetPlayer(3) below.
		w.Tap("RaidCharEffUI.OnClick_Menu", "Button-4");	// the priest
		w.Tap("RaidCharEffUI.effBox[1].On_Click_Change");	// his ground aura
		Assert.Equal("active", w.Show("RaidUI.raidCharEffUI.detailPopup"));
		RaidParticleInfo aura = DataMgr.Instance.arrParticle_2[3][0];
		Assert.Equal(aura.GetContent(), w.Show("RaidParticleDetail.parListBox[0].lbContent"));
		Assert.Equal("100", w.Show("RaidParticleDetail.parListBox[0].lbBtnPrice"));

		// Buying the aura costs 100 of the 500 points and wears it at once, storing its index as
		// 1, with 0 meaning none worn.
		w.Tap("RaidParticleDetail.parListBox[0].On_Click_Buy");
		Ok(w);
		Assert.Equal(400, DataMgr.Instance.GetRaidPoint());
		Assert.Equal(1, DataMgr.Instance.GetPlayer(3).GetParticleIdx_2());
		Assert.Equal("active", w.Show("EffectMgr.raidParticle_2[3,0]"));
		Assert.Equal(aura.GetName(), w.Show("RaidCharEffUI.effBox[1].lbTitle"));
		Assert.Equal("btn_wear_ing", w.Show("RaidParticleDetail.parListBox[0].btnBuy.normalSprite"));

		// A second tap on the worn aura takes it off.
		w.Tap("RaidParticleDetail.parListBox[0].On_Click_Buy");	// off
		Assert.Equal(0, DataMgr.Instance.GetPlayer(3).GetParticleIdx_2());
		Assert.Equal("inactive", w.Show("EffectMgr.raidParticle_2[3,0]"));
		Assert.Equal("未着用", w.Show("RaidCharEffUI.effBox[1].lbTitle"));

		// The passive costs 300 here, bringing 400 down to 100, and raises the aura's buy state to
		// 2.
		w.Tap("RaidParticleDetail.parListBox[0].On_Click_PassiveBuy");
		Ok(w);
		Assert.Equal(100, DataMgr.Instance.GetRaidPoint());
		Assert.Equal(2, aura.GetBuy());
		Assert.Equal("btn_passive_apply", w.Show("RaidParticleDetail.parListBox[0].btnPassiveBuy.normalSprite"));

		// The second aura costs 200 and only 100 points are left, so the purchase is refused and
		// stays unbought.
		w.Tap("RaidParticleDetail.parListBox[1].On_Click_Buy");	// 200: too few
		Ok(w);
		Assert.Equal("魔界石が不足しています。", Said(w));
		Assert.Equal(0, DataMgr.Instance.arrParticle_2[3][1].GetBuy());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheRaidShopPaysRaidPointsOnlyForAPaidPurchaseAndTellsTheServer()
	{
		using World w = At(120);
		Enter(w);
		w.Tap("RaidUI.OnClick_RaidMenu", "Button-RaidShop");
		// Purchases fail unless TestPurchaseResult is set, so the first buy shows the failure and
		// pays nothing.
		w.Tap("RaidShopUI._arrRaidShopBox[1].OnBuy");	// 100 raid points, once a week
		Ok(w);
		w.Wait(1f);
		Assert.Equal("[ECD68C]アイテムの購入に失敗しました。", w.Show("PopupMgr.alertPopup.labContent2"));
		Assert.Equal(0, DataMgr.Instance.GetRaidPoint());
		try
		{
			// The finally block puts FAIL back so later tests see failing purchases.
			FenvotroGameCenter.TestPurchaseResult = FenvotroGameCenter.E_PURCHASE_RESULT.SUCCESS;
			w.Tap("RaidShopUI._arrRaidShopBox[1].OnBuy");
			Ok(w);
			Assert.True(w.WaitUntil(() => Paths(w).Contains("/game/buyweeklycrystal"), 5f));
			Assert.Equal(100, DataMgr.Instance.GetRaidPoint());
			Assert.Equal(1, DataMgr.Instance.GetRaidPointShop(0));
			// The weekly buy reports type "1" to the server; the item then shows the strengthen
			// sprite.
			Assert.Equal("1", w.Server.Received.Last(r => r.Key == "/game/buyweeklycrystal").Value["type"]);
			Assert.Equal("btn_strengthen", w.Show("RaidShopUI._arrRaidShopBox[1].btnBuy.normalSprite"));

			// The monthly pass pays the server's CrystalBuy at once, sets the daily raid point to
			// 30 and records 30 days on the server.
			w.Tap("RaidShopUI._arrRaidShopBox[0].OnBuy");	// the monthly pass
			Ok(w);
			Assert.True(w.WaitUntil(() => DataMgr.Instance.GetDailyRaidPoint() == 30, 5f));
			Assert.Equal(100 + w.Server.Settings.Pass.CrystalBuy, DataMgr.Instance.GetRaidPoint());
			Assert.Equal(30, Me(w).CrystalDays);
			// The label shows 29 days right after the purchase.
			Assert.Equal("29 日", w.Show("RaidShopUI._arrRaidShopBox[0].lbBtnPrice"));
		}
		finally { FenvotroGameCenter.TestPurchaseResult = FenvotroGameCenter.E_PURCHASE_RESULT.FAIL; }
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ACostumeIsBoughtWithRaidPointsAndCrystalsAndWornByTheHero()
	{
		using World w = At(120);
		Enter(w);
		DataMgr.Instance.SetRaidPoint(500, true);
		// The setter adds its argument, so this brings the points to exactly 5000.
		DataMgr.Instance.SetPoint(5000 - DataMgr.Instance.GetPoint(), true);
		double atk = DataMgr.Instance.GetPlayer(1).GetRaidAtk();
		w.Tap("RaidUI.OnClick_RaidMenu", "Button-Costume");
		w.Tap("RaidCharCostume.OnClick_Menu", "Button-2");	// the archer
		// Costume [1] costs more raid points and crystals than the 500 and 5000 held, so it is
		// refused.
		w.Tap("RaidCharCostume.costumeBox[1].onClick_Buy");	// 1500 / 20000: too dear
		Ok(w);
		Assert.Equal("魔界石とクリスタルが\n不足しています。", Said(w));
		// Costume [0] costs exactly 500 raid points and 5000 points, leaving both at zero.
		w.Tap("RaidCharCostume.costumeBox[0].onClick_Buy");
		Ok(w);
		Assert.Equal(0, DataMgr.Instance.GetRaidPoint());
		Assert.Equal(0, DataMgr.Instance.GetPoint());
		Assert.Equal(1, DataMgr.Instance.GetPlayerCostumeEquip(1));
		// The archer with the costume on uses animator [5]; with it off, his own [1]. Wearing it
		// also raises his raid attack.
		Assert.Same(AnimsMgr.Instance.playerAnims[5], GameMgr.Instance.player[1].myAnim.runtimeAnimatorController);
		Assert.True(DataMgr.Instance.GetPlayer(1).GetRaidAtk() > atk);
		Assert.Equal("btn_wear_ing", w.Show("RaidCharCostume.costumeBox[0].btnBuy.normalSprite"));

		w.Tap("RaidCharCostume.costumeBox[0].onClick_Buy");	// off
		Assert.Equal(0, DataMgr.Instance.GetPlayerCostumeEquip(1));
		Assert.Same(AnimsMgr.Instance.playerAnims[1], GameMgr.Instance.player[1].myAnim.runtimeAnimatorController);
		Assert.Equal("btn_wear", w.Show("RaidCharCostume.costumeBox[0].btnBuy.normalSprite"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ClearingRaidWavesReachesARaidQuestWhichPaysOnce()
	{
		using World w = At(120);
		// Starting at wave 9 with 60 boss HP makes wave 10 one quick kill away.
		Me(w).RaidWave = 9;
		Me(w).RaidHp = 60;
		Enter(w);
		Assert.Equal(9, DataMgr.Instance.GetRaidQuestValue(E_RAIDQUEST_TYPE.RAID_CLEAR));
		double jewel = DataMgr.Instance.GetJewel();
		Battle(w);
		Assert.True(Fight(w, () => Me(w).RaidWave == 10, 60f));
		w.Wait(1f);
		// Reaching wave 10 completes the first raid quest and pays 50 jewels on its own, with a
		// notice.
		Assert.Equal(10, DataMgr.Instance.GetRaidQuestValue(E_RAIDQUEST_TYPE.RAID_CLEAR));
		Assert.Equal(jewel + 50, DataMgr.Instance.GetJewel());
		Assert.Equal("魔界探検 10 到達\n報酬を受け取りました。", Said(w));

		w.Tap("MainUI.OnClick_TopMenu", "Button-RaidQuest");
		Assert.Equal("10/10", w.Show("RaidQuestPopup._listBox[0].lbBarValue"));
		Assert.Equal("btn_raidquest_completion", w.Show("RaidQuestPopup._listBox[0].spBtn"));
		Assert.Equal("10/20", w.Show("RaidQuestPopup._listBox[1].lbBarValue"));
		// Running the quest check again pays nothing more.
		MainUI.Instance.objRaidQuestPopup.SetRaidQuestClearCheck();
		Assert.Equal(jewel + 50, DataMgr.Instance.GetJewel());
		Assert.Empty(EngineHost.Errors);
	}

	// Rules: the jewel price is the server's; too few jewels never reach the server; the server refuses a free entry
	// when none is left, and lets a paid one in.
	[Fact]
	public void APaidEntryCostsTheServersPriceAndIsRefusedWithTooFewJewels()
	{
		using World w = At(120);
		// The price is set on the server before Enter so the info shows it.
		w.Server.Settings.Raid.Gem = 30;
		Enter(w);
		Assert.Equal("30", w.Show("RaidInfoUI.lbJewelPrice"));
		// This brings the jewels to 20, below the price of 30.
		DataMgr.Instance.SetJewel(20 - DataMgr.Instance.GetJewel(), true);
		w.Tap("RaidUI.OnClick_Jewel");
		Assert.Equal("本当に魔界に入りますか？", Said(w));
		Ok(w);
		// Too few jewels are refused locally, so no dungeon_start request is sent.
		Assert.Equal("肉が不足しています。\nショップに移動しますか?", Said(w));
		Assert.DoesNotContain("/game/dungeon_start", Paths(w));

		// The server sees all three free entries used and refuses the free entry; the game stays
		// in the raid menu.
		Me(w).RaidUsed = 3;	// the free entries went on another device
		w.Tap("RaidUI.OnClick_Normal");
		w.Wait(1f);
		Assert.Equal("魔界に入ることができません。", Said(w));
		Assert.Equal(1, MainUI.Instance.raidBtnNum);

		// Adding 20 jewels makes 40; the paid entry takes 30, leaving 10, and sends gemstart "1".
		DataMgr.Instance.SetJewel(20, true);
		w.Tap("RaidUI.OnClick_Jewel");
		Ok(w);
		Assert.True(w.WaitUntil(() => MainUI.Instance.raidBtnNum == 2, 5f));
		Assert.Equal("1", w.Server.Received.Last(r => r.Key == "/game/dungeon_start").Value["gemstart"]);
		Assert.Equal(10, DataMgr.Instance.GetJewel());
		Assert.True(w.WaitUntil(() => Paths(w).Contains("/game/save"), 5f));
		Assert.Empty(EngineHost.Errors);
	}

	// Rule: killing the last wave's boss ends the raid: the clear point is paid, the server told, the entry buttons say cleared.
	[Fact]
	public void TheLastWaveEndsTheRaid()
	{
		using World w = At(120);
		// Wave 99 with 10 boss HP puts the 100th boss, which is the last, one kill away.
		Me(w).RaidWave = 99;
		Me(w).RaidHp = 10;
		Enter(w);
		Assert.Equal("魔界ボス 100", w.Show("RaidInfoUI.lbName"));
		double point = DataMgr.Instance.GetPoint();
		Battle(w);
		Assert.True(Fight(w, () => Me(w).RaidWave == 100, 60f));
		Assert.True(w.WaitUntil(() => MainUI.Instance.raidBtnNum == 1, 10f));
		w.Wait(2f);
		// Clearing the last wave pays 1000 points.
		Assert.Equal(point + 1000, DataMgr.Instance.GetPoint());
		// The entry button then shows the cleared text and the off sprite.
		Assert.Equal("クリア", w.Show("RaidInfoUI.lbBtnText_1"));
		Assert.Equal("btn_combat_entry_off", w.Show("RaidInfoUI.btnNormal.normalSprite"));
		Assert.Empty(EngineHost.Errors);
	}
}
