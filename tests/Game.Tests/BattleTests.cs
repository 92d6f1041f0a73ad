using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 8: the battle played by taps on blocks, slots and buttons, and waits, through the example's scenes.
public class BattleTests
{
	static GameMgr Game => GameMgr.Instance;
	static DataMgr Data => DataMgr.Instance;

	// The board takes a tap (no swap, attack or monster turn running).
	static bool Ready() => BlockMgr.Instance.blockCtrl && !Game.playerCtrl && !Game.attackCheck && !Game.macroChk
		&& Game.playerState == GameMgr.PLAYERSTATE.IDLE;

	/// <summary>
	/// Waits up to 30 s for the board to take a tap, failing the test otherwise, then presses the
	/// two blocks a tenth of a second apart.
	/// </summary>
	static void Swap(World w, int x1, int y1, int x2, int y2)
	{
		Assert.True(w.WaitUntil(Ready, 30f));
		w.Tap($"Board.blocks[{x1},{y1}].OnBtnDown");
		w.Wait(0.1f);
		w.Tap($"Board.blocks[{x2},{y2}].OnBtnDown");
	}

	// The board laid by the blocks' CreateItem: rows from the top, 0 sword 1 bow 2 magic 3 heal 4 coin, '.' a background
	// of the other kinds with no line.
	static void Lay(World w, params string[] rows)
	{
		Assert.True(w.WaitUntil(Ready, 30f));
		// free holds the kinds no row uses. For example, rows "0.0....", ".0....." use only
		// swords, so free is 1, 2, 3, 4.
		int[] free = Enumerable.Range(0, 5).Where(k => !rows.Any(r => r.Contains((char)('0' + k)))).ToArray();
		for (int x = 0; x < 7; x++)
			for (int y = 0; y < 7; y++)
			{
				// rows[0] is the top line (y 6). A board given two rows fills y 6 and y 5 and
				// leaves y 4 down to 0 as background.
				char c = 6 - y < rows.Length ? rows[6 - y][x] : '.';
				// Background kinds step by one along x and by two along y. With three or more free
				// kinds, no three neighbours in a row or column match.
				Board.Instance.blocks[x, y].CreateItem(c == '.' ? free[(x + 2 * y) % free.Length] : c - '0');
			}
	}

	// The swap the hint shows (a hinted block and its direction, as the macro does).
	static void HintSwap(World w)
	{
		// Waits for a hinted block that may move. A board with only dontMove hints fails after 30
		// s.
		Assert.True(w.WaitUntil(() => Ready() && BlockMgr.Instance.hintBlockList.Any(x => !x.dontMove), 30f));
		Block b = BlockMgr.Instance.hintBlockList.First(x => !x.dontMove);
		int[] dx = { 0, 1, 0, -1 }, dy = { 1, 0, -1, 0 };	// UP=1, RIGHT, DOWN, LEFT
		// macroBlockDir counts from 1 (UP), so d indexes dx and dy. For example, 2 (RIGHT) gives x
		// + 1.
		int d = b.macroBlockDir - 1, x2 = b.x + dx[d], y2 = b.y + dy[d];
		// A direction that points off the 7 x 7 board is turned around, so the swap goes the other
		// way.
		if (x2 < 0 || x2 > 6 || y2 < 0 || y2 > 6) { x2 = b.x - dx[d]; y2 = b.y - dy[d]; }
		Swap(w, b.x, b.y, x2, y2);
	}

	static void PlayUntil(World w, Func<bool> done)
	{
		// At most 40 hinted swaps, each followed by up to 4 s of waiting for the goal. If the goal
		// is still unmet, the assert below fails.
		for (int i = 0; i < 40 && !done(); i++) { HintSwap(w); w.WaitUntil(done, 4f); }
		Assert.True(done());
	}

	// A saved game set by the game's own setters and saves.
	static string Saved(Action setup)
	{
		using World w = new World(prefs: World.TutorialDone);
		setup();
		PrefsMgr.Instance.SavePlayData();
		return w.PrefsFile;
	}

	/// <summary>
	/// n counts from 1 and tutoStep from 0, so Step(w, 3) waits for tutoStep[2].
	/// </summary>
	static bool Step(World w, int n, float s = 20f) => w.WaitUntil(() => Game.blockTuto.tutoStep[n - 1].activeSelf, s);
	static void Taps(int n) { for (int i = 0; i < n; i++) Commands.TapScreen(); }

	/// <summary>
	/// Plays the block tutorial step by step. A second World, started from the first one's prefs
	/// file, checks that the end was saved.
	/// </summary>
	[Fact]
	public void J2_TheBlockTutorialIsPlayedByTapsToItsEndOnce()
	{
		string file;
		using (World w = new World())
		{
			Assert.True(Step(w, 1));
			Swap(w, 3, 4, 4, 4);	// four swords: a skill icon
			Assert.True(Step(w, 2));
			Taps(2);
			Assert.True(Step(w, 3, 1f));
			Taps(1);	// step 3 waits for the slot's press
			// Taps alone don't reach step 4 within a second.
			Assert.False(Step(w, 4, 1f));
			Assert.True(Game.blockTuto.tutoStep[2].activeSelf);
			w.Tap("SkillUI.slot[0].OnClick_Slot");
			Taps(1);
			Assert.True(Step(w, 4, 1f));
			Swap(w, 3, 4, 3, 3);	// the match fires the slot
			Assert.True(Step(w, 5));
			Taps(3);
			Assert.True(Step(w, 7, 1f));
			Taps(3);
			// tutoStep[7] is step 8.
			PlayUntil(w, () => Game.blockTuto.tutoStep[7].activeSelf);	// free play clears 1-1
			Taps(3);
			w.Wait(0.5f);
			Swap(w, 2, 2, 2, 1);	// four in a row
			Assert.True(Step(w, 9));
			Swap(w, 3, 4, 3, 3);	// a T
			Assert.True(Step(w, 10));
			Swap(w, 3, 4, 3, 3);	// five in a row: the monsters of 1-2 still stand
			Assert.True(Step(w, 11));
			Taps(1);
			PlayUntil(w, () => Game.blockTuto.tutoStep[11].activeSelf);	// on to the auto button
			Assert.Equal("active", w.Show("ScreenUI.macro"));
			w.Tap("PlayMacro.OnClick_Macro");
			Assert.True(Step(w, 13, 1f));
			Taps(1);
			Assert.Equal(9999, PlayerPrefs.GetInt("TutorialBlock"));
			Assert.Equal("inactive", w.Show("GameMgr.blockTuto"));
			Assert.Equal("PLAYGUIDE", w.Show("ComicPopup._eComic"));
			Assert.Empty(EngineHost.Errors);
			file = w.PrefsFile;
		}
		// A new start from the saved prefs must not show the tutorial again.
		using (World w = new World(file))
		{
			w.Wait(1f);
			Assert.Equal(("inactive", "active"), (w.Show("GameMgr.blockTuto"), w.Show("ScreenUI.macro")));
		}
	}

	/// <summary>
	/// Stage 1 with the tutorial done. A swap with no line, then a sword match, then hinted play
	/// until a hero is hit and 1-1 is cleared.
	/// </summary>
	[Fact]
	public void J3_AMatchAttacksAMissSwapsBackAndAClearBeginsTheNextStage()
	{
		using World w = new World(prefs: World.TutorialDone);
		// Two swords on the top line with one under the gap. Moving (1,5) up to (1,6) lines up
		// three.
		Lay(w, "0.0....", ".0.....");
		int[] turns = Game.monster.Select(m => m.getTurn).ToArray();
		Block moved = Board.Instance.blocks[5, 0];
		Swap(w, 5, 0, 6, 0);	// no line: it swaps back and costs no turn
		w.Wait(2f);
		// The very same block object is back in its cell, not a new one.
		Assert.Same(moved, Board.Instance.blocks[5, 0]);
		Assert.Equal(turns, Game.monster.Select(m => m.getTurn).ToArray());

		double mobHp = Game.monster.Sum(m => m.getHp);
		Swap(w, 1, 5, 1, 6);	// three swords: the warrior hits
		Assert.True(w.WaitUntil(Ready, 20f));
		Assert.True(Game.monster.Sum(m => m.getHp) < mobHp);

		double gold = 0, cleared = 0;
		bool hit = false;	// the monsters' turns hit the heroes; the clear pays the stage's gold
		// At most 40 hinted swaps, stopping once a hero has lost HP and the clear's gold has been
		// seen.
		for (int i = 0; i < 40 && !(hit && cleared > 0); i++)
		{
			HintSwap(w);
			w.WaitUntil(() =>
			{
				hit |= Game.player.Any(p => p.getHp < p.getMaxHp);
				// During stage 1, gold tracks the latest total. The first reading after the stage
				// changes gives what the clear paid.
				if (Data.GetStage() == 1) gold = Data.GetGold();
				else if (cleared == 0) cleared = Data.GetGold() - gold;
				// Returning false makes the wait sample every frame for its whole 4 s.
				return false;
			}, 4f);
		}
		Assert.True(hit);
		// cleared also holds any gold paid between the two readings, hence >= rather than ==.
		Assert.True(cleared >= Game.GetStageData(1).GetClearGold());
		Assert.Equal(("1-2", "2m"), (w.Show("MainUI.lbStage"), w.Show("ScreenUI._StageLabel")));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void J4_MatchedCoinsPayTheStagesBlockGoldTimesTheBuffs()
	{
		using World w = new World(prefs: World.TutorialDone);
		Data.SetTimeBuffGold(600, true);	// x 2
		Data.GetTreasure(GameMgr.PLAYER.ALL, E_TREASURE.IDX_3).SetLevel(2);	// +10 %
		// Moving (2,5) up to (2,6) lines up four coins on the top line.
		Lay(w, "44.4...", "..4....");
		double gold = Data.GetGold();
		Swap(w, 2, 5, 2, 6);
		Assert.True(w.WaitUntil(() => Data.GetGold() != gold, 3f));
		// The cast drops the fraction: 4 x 2 x 2 x 1.1 = 17.6 pays 17.
		Assert.Equal(gold + (long)(4 * 2 * 2 * 1.1), Data.GetGold());	// 4 coins x 2 (1-1's block gold)
		Assert.Equal("4", w.Show("ScreenUI.bCoinCntLabel"));
		Assert.Empty(EngineHost.Errors);
	}

	// A match's shape makes its hero's skill icon in the next open slot: 4 in a row skill 1, L/T skill 2, 5 skill 3.
	[Fact]
	public void MatchShapesMakeTheirHerosSkillIcons()
	{
		using World w = new World(prefs: World.TutorialDone);
		SkillSlot[] slot = Game.skillUI.slot;
		// Waits for slot n's icon, then checks its hero, skill id, skill number and sprite.
		void Check(int n, int hero, E_SKILL skill, int skillNum)
		{
			Assert.True(w.WaitUntil(() => slot[n].spIcon.gameObject.activeSelf, 3f));
			Assert.Equal((hero, (int)skill, skillNum), (slot[n].playerID, slot[n].skillID, slot[n].skillNum));
			Assert.Equal(GameData.GetSkillIconPath(skill), slot[n].spIcon.spriteName);
		}
		Lay(w, "1.1....", ".1.....");	// three bows: no icon
		Swap(w, 1, 5, 1, 6);
		w.Wait(1f);
		Assert.False(slot[0].slotSkillChk);
		Lay(w, "11.1...", "..1....");
		Swap(w, 2, 5, 2, 6);
		Check(0, 1, Data.GetPlayer(1).GetSkill1().getId(), 1);
		// Moving the top magic block down makes three across y 5 and three down x 2, which is a T.
		Lay(w, "..2....", ".2.2...", "..2....", "..2....");
		Swap(w, 2, 6, 2, 5);
		Check(1, 2, Data.GetPlayer(2).GetSkill2().getId(), 2);
		Lay(w, "33.33..", "..3....");
		Swap(w, 2, 5, 2, 6);
		// skillNum is 1 for four in a row, 2 for an L or T and 5 for five.
		Check(2, 3, Data.GetPlayer(3).GetSkill3().getId(), 5);
		Assert.Empty(EngineHost.Errors);
	}

	// A tap arms a filled slot (not a locked or empty one, nor a second of one skill); the next match fires it.
	[Fact]
	public void J5_ATappedSkillSlotFiresItsSkillWithTheNextMatch()
	{
		using World w = new World(prefs: World.TutorialDone);
		Data.SetSkillSlot(1, false, true);	// the first slot locked
		SkillSlot[] slot = Game.skillUI.slot;
		// With slot 0 locked, the two shield icons land in slots 1 and 2.
		for (int n = 1; n <= 2; n++)
		{
			Lay(w, "00.0...", "..0....");	// the warrior's shield icon
			Swap(w, 2, 5, 2, 6);
			Assert.True(w.WaitUntil(() => slot[n].spIcon.gameObject.activeSelf, 3f));
		}
		Assert.True(w.WaitUntil(Ready, 20f));
		// Taps the locked slot 0, the empty slot 3, then 1 and 2. Only slot 1 arms, as slot 2
		// holds the same skill.
		foreach (int n in new[] { 0, 3, 1, 2 }) w.Tap($"SkillUI.slot[{n}].OnClick_Slot");
		Assert.Equal(new[] { false, true, false, false }, slot.Take(4).Select(s => s.skillPress));
		Assert.Equal("active", w.Show("SkillUI.slot[1].objPress"));
		Assert.Equal(0, Game.player[0]._GetShieldBuffTurn());

		// A bow match, not a sword one, still fires the armed warrior slot.
		Lay(w, "1.1....", ".1.....");
		Swap(w, 1, 5, 1, 6);
		Assert.True(w.WaitUntil(() => Game.player[0]._GetShieldBuffTurn() > 0, 3f));
		// Firing empties slot 1; slot 2 keeps its icon.
		Assert.Equal(("inactive", "active"), (w.Show("SkillUI.slot[1].spIcon.gameObject"), w.Show("SkillUI.slot[2].spIcon.gameObject")));
		Assert.Empty(EngineHost.Errors);
	}

	// Auto-play swaps by itself and, in its skill mode, arms the filled slots; a second tap stops it.
	[Fact]
	public void J6_AutoPlayPlaysUsesFilledSlotsAndStopsOnTheSecondTap()
	{
		using World w = new World(prefs: World.TutorialDone);
		Lay(w, "00.0...", "..0....");
		Swap(w, 2, 5, 2, 6);
		Assert.True(w.WaitUntil(() => Game.skillUI.slot[0].spIcon.gameObject.activeSelf, 3f));
		w.Tap("PlayMacro.OnClick_Macro");
		Assert.Equal("btn_auto_on", w.Show("PlayMacro.sprite"));
		Assert.True(w.WaitUntil(() => Game.player[0]._GetShieldBuffTurn() > 0, 20f));
		Assert.True(w.WaitUntil(() => Data.GetStage() > 1, 60f));
		w.Tap("PlayMacro.OnClick_Macro");
		Assert.Equal("btn_auto_off", w.Show("PlayMacro.sprite"));
		Assert.True(w.WaitUntil(Ready, 30f));
		// The board once auto-play has stopped. Five idle seconds must leave every block as it
		// was.
		int[] items = Board.Instance.blocks.Cast<Block>().Select(b => b.blockItem).ToArray();
		w.Wait(5f);
		Assert.Equal(items, Board.Instance.blocks.Cast<Block>().Select(b => b.blockItem));
		Assert.Empty(EngineHost.Errors);
	}

	// 1-10: the boss alarm, the boss's HP bar following its HP, and its fall paying the stage's jewels and crystals.
	[Fact]
	public void BossStageShowsTheAlarmAndTheBossHpAndPaysItsClear()
	{
		using World w = new World(Saved(() =>
		{
			Data.SetStage(10);
			for (int i = 0; i < 4; i++) Data.GetPlayer(i).SetLevelUp(20);
			PrefsMgr.Instance.SavePlayerData();
		}));
		Assert.True(w.WaitUntil(() => Game.bossAlarm.gameObject.activeSelf, 2f));
		TestMonster boss = Game.monster[0];
		Assert.Equal((TestMonster.MONSTER_TYPE.BOSS, "active"), (boss.mobType, w.Show("GameMgr.monster[0].bossIcon")));
		(long jewel, double point) = (Data.GetJewel(), Data.GetPoint());
		w.Tap("PlayMacro.OnClick_Macro");
		Assert.True(w.WaitUntil(() => boss.getHp < boss.getMaxHp, 30f));
		// The bar's fill is HP over max HP, checked to three decimals.
		Assert.Equal((float)(boss.getHp / boss.getMaxHp), boss.hpBar.fillAmount, 3);
		Assert.True(w.WaitUntil(() => Data.GetStage() == 11, 60f));
		Assert.Equal((jewel + 2, point + 1), (Data.GetJewel(), Data.GetPoint()));	// Stage_info E, F
		Assert.Empty(EngineHost.Errors);
	}

	// 49-2's monsters are far too strong: the party falls, the game-over fade runs, play resumes a stage back.
	[Fact]
	public void J8_APartyWipeFadesAndPlayResumesAStageBack()
	{
		using World w = new World(Saved(() => Data.SetStage(492)));
		w.Tap("PlayMacro.OnClick_Macro");
		float fade = 0;
		// Keeps the darkest fade alpha seen on any frame. Done once stage 492 has fallen back to
		// 491.
		bool Faded() { fade = Math.Max(fade, Game.screenUI.gameoverFade.color.a); return Data.GetStage() == 491; }
		Assert.True(w.WaitUntil(Faded, 90f));
		Assert.DoesNotContain(Game.player, p => p.myState);
		// "&& false" keeps Faded sampling for the full 5 s, so the fade's peak is caught.
		w.WaitUntil(() => Faded() && false, 5f);
		Assert.Equal(1f, fade);
		Assert.Equal("491m", w.Show("ScreenUI._StageLabel"));
		Assert.All(Game.player, p => Assert.True(p.myState && p.getHp == p.getMaxHp));
		Assert.Contains(Game.monster, m => m.myState);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AWipeStepsBackAStageButNotBelowTheChaptersFirst()
	{
		using World w = new World(prefs: World.TutorialDone);
		// 10 falls to 9, but 1, 11 and 491 stay, as each is the first stage of its chapter.
		foreach ((int from, int to) in new[] { (1, 1), (2, 1), (10, 9), (11, 11), (12, 11), (491, 491) })
		{
			Data.SetStage(from);
			Game.GameOverReStartGame();
			w.Wait(2.5f);
			Assert.Equal(to + "m", w.Show("ScreenUI._StageLabel"));
		}
	}

	// The ad bubble over a hero (every 300 s for 60 s) pays jewels; a dead hero's tap opens the shop's item tab;
	// the stage label and the navigator switch on taps.
	[Fact]
	public void J9_J10_J11_AdBubbleDeadHeroAndStageNavigator()
	{
		using World w = new World(Saved(() => { Data.GetPlayer(3).SetCurrentHp(0); PrefsMgr.Instance.SavePlayerGameData(); }));
		w.Wait(1f);
		Assert.DoesNotContain(Game.player, p => p.btnAds.activeSelf);
		EngineHost.FrameStep = 0.5f;	// an idle screen: long frames pass the five minutes quickly
		w.Wait(300f);
		EngineHost.FrameStep = 1f / 30f;
		// FindIndex gives -1 when no hero shows the bubble.
		int hero = Array.FindIndex(Game.player, p => p.btnAds.activeSelf);
		long jewel = Data.GetJewel();
		w.Tap("PopupMgr.miniAlertPopup.Click_AlertOK");	// the day's attendance reward, seen
		World.NoAds(() => w.Tap($"GameMgr.player[{hero}].On_Click_Ads"));	// no ad to be had: nothing, and the screen not left waiting
		w.Wait(2f);
		Assert.Equal(jewel, Data.GetJewel());
		Assert.Equal("inactive", w.Show("PopupMgr.networkPopup"));
		EngineHost.FrameStep = 0.5f;	// the bubble comes again five minutes on
		w.Wait(300f);
		EngineHost.FrameStep = 1f / 30f;
		hero = Array.FindIndex(Game.player, p => p.btnAds.activeSelf);
		w.Tap($"GameMgr.player[{hero}].On_Click_Ads");
		Assert.True(w.WaitUntil(() => PopupMgr.Instance.isMiniAlertPopup(), 3f));
		long paid = Data.GetJewel() - jewel;
		Assert.InRange(paid, 5, 15);
		Assert.Contains("肉 " + paid + "個", w.Show("PopupMgr.miniAlertPopup.labContent1"));
		Assert.Equal("inactive", w.Show($"GameMgr.player[{hero}].btnAds"));

		w.Tap("GameMgr.player[3].OnCharacterSkillBtn");
		Assert.Equal("active", w.Show("MainUI.uiShop"));
		Assert.Equal(new[] { true, false, false }, MainUI.Instance.uiShop.shopTable.Take(3).Select(t => t.gameObject.activeSelf));
		w.Tap("MainUI.OnClick_Back");

		foreach ((string tap, string navi, string stage) in new[] { ("Sprite-StageBG", "active", "inactive"), ("Sprite-Navi", "inactive", "active") })
		{
			w.Tap("MainUI.OnClick_TopMenu", tap);
			w.Wait(0.5f);
			Assert.Equal((navi, stage), (w.Show("MainUI.objNavi"), w.Show("MainUI.objStage")));
		}
		Assert.Empty(EngineHost.Errors);
	}

	// Pets open past their stages (50, 150, 250) and act on their turns: the dragon's fire hits for half the heroes'
	// attack, the squirrel buffs a hero; the orbit pays the stage x 10 % crystals on a clear.
	[Fact]
	public void J12_OwnedPetsActOnTheirTurnsAndTheOrbitPaysCrystalsOnAClear()
	{
		using World w = new World(Saved(() => Data.SetStage(251)));
		w.Wait(1f);
		// From stage 251, the pets of stages 50, 150 and 250 are at level 1; the other two stay at
		// 0.
		Assert.Equal(new[] { 1, 1, 1, 0, 0 }, Data.arrPet.Select(p => p.getLevel()));
		Assert.Equal(("active", "inactive"), (w.Show("GameMgr.pet[2]"), w.Show("GameMgr.pet[3]")));
		w.Tap("PlayMacro.OnClick_Macro");
		// Half the four heroes' summed attack, truncated and printed with no decimals, as a damage
		// label shows it.
		string Fire() => ((long)(Enumerable.Range(0, 4).Sum(i => Data.GetPlayer(i).GetAtk(true)) * 0.5)).ToString("#0");
		Assert.True(w.WaitUntil(() => Game.dmgLabel.Any(l => l.gameObject.activeSelf && l.GetComponent<UILabel>().text == Fire()), 120f));
		Assert.True(w.WaitUntil(() => Game.player.Any(p => p._GetPetBuff_1Turn() + p._GetPetBuff_2Turn() + p._GetPetBuff_3Turn() > 0), 90f));

		for (int i = 0; i < 4; i++) Data.GetPlayer(i).SetLevelUp(150);
		double point = Data.GetPoint();
		Assert.True(w.WaitUntil(() => Data.GetStage() == 252, 60f));
		// 251 x 10 % = 25.1, of which 25 is paid.
		Assert.Equal(point + 25, Data.GetPoint());	// 26-1 pays no crystals of its own
		Assert.Empty(EngineHost.Errors);
	}

	// A hit does the attack (treasure bonus in) +-5 %, a critical one times the critical damage. The warrior alone
	// (the others fallen) with treasures: +50 % attack, +25 % critical chance, +100 % critical damage.
	[Fact]
	public void HitsDoTheAttackWithTreasureBonusesAndCriticalsTimesTheCriticalDamage()
	{
		double atk = 0;
		using World w = new World(Saved(() =>
		{
			Data.SetStage(49);
			// atk is the warrior's attack times 1.5, the +50 % of IDX_1 at level 10. setup sets
			// atk before the World below starts.
			atk = Data.GetPlayer(0).GetAtk() * 1.5;
			foreach ((E_TREASURE t, int level) in new[] { (E_TREASURE.IDX_1, 10), (E_TREASURE.IDX_9, 50), (E_TREASURE.IDX_10, 20) })
				Data.GetTreasure(GameMgr.PLAYER.WARRIOR, t).SetLevel(level);
			PrefsMgr.Instance.SaveTreasureData();
			for (int i = 1; i < 4; i++) Data.GetPlayer(i).SetCurrentHp(0);
			PrefsMgr.Instance.SavePlayerGameData();
		}));
		List<double> hits = new List<double>();
		double[] hp = new double[10];
		bool Watch()
		{
			for (int i = 0; i < 10; i++)
			{
				double now = Game.monster[i].myState ? Game.monster[i].getHp : 0;
				// Each HP drop of a living monster, as a multiple of atk. A monster falling to 0
				// is left out, as its drop may be cut short by its remaining HP.
				if (now > 0 && now < hp[i]) hits.Add((hp[i] - now) / atk);
				hp[i] = now;
			}
			return false;
		}
		// Up to 12 rounds, until both a plain hit (under 2) and a critical one (over 2) are seen.
		for (int i = 0; i < 12 && !(hits.Any(r => r < 2) && hits.Any(r => r > 2)); i++)
		{
			Lay(w, "00.00..", "..0....");	// five swords: three hits
			Swap(w, 2, 5, 2, 6);
			w.WaitUntil(Watch, 4f);
		}
		Assert.True(hits.Any(r => r < 2) && hits.Any(r => r > 2));
		// Plain hits are 1 +- 5 %, so 0.95 to 1.05. Criticals are 2.5 times that range, so 2.375
		// to 2.625.
		Assert.All(hits, r => Assert.True(r >= 0.95 && r <= 1.05 || r >= 2.375 && r <= 2.625, r.ToString()));
		Assert.Empty(EngineHost.Errors);
	}
}
