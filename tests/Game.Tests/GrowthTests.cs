/*
 * Plays the bottom bar's growth menus through the game's scenes: heroes, skills, equipment,
 * treasures, rebirth and pets. Open starts a World, accepts the login bonus and opens a menu. Hold
 * presses an upgrade button for a time, and longer holds buy more levels while the currency lasts.
 * Each test gives itself currencies with DataMgr setters, first checks that the job is refused
 * without enough, then checks spending, levels and labels against the numbers worked out in the
 * test. Sum adds up per-stage clear rewards for the rebirth checks, and Owned finds the one
 * treasure held.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The growth menus of the bottom bar, played through the example's scenes: heroes, skills, equipment, treasures,
// rebirth and pets. Currencies come from the game's own setters; each job is also tried without enough of them.
public class GrowthTests
{
	static DataMgr D => DataMgr.Instance;
	/// <summary>
	/// Colour-tagged prefixes of the level labels, and the text of the not-enough-jewels prompt, so
	/// the assertions can compare whole labels.
	/// </summary>
	const string HeroLv = "[a18567]Lv.[f5d556]", Lv = "[FAECC9]レベル [FFFFFF]", NoJewels = "肉が不足しています。\nショップに移動しますか?";

	// holds a box's upgrade button, then lets go
	static void Hold(World w, string box, float seconds)
	{
		// Levels are bought while the touch is held, so the time between began and ended sets how
		// many are tried.
		w.Tap(box + ".OnTouchBegan");
		w.Wait(seconds);
		w.Tap(box + ".OnTouchEnded");
		// A short wait so the labels refresh before the caller reads them.
		w.Wait(0.1f);
	}

	static void Yes(World w) { w.Tap("AlertPopup.Click_AlertOK"); w.Wait(0.1f); }

	// a game past the tutorial (or the saved one in the file), the login bonus taken, the menu open
	static World Open(string menu, string file = null)
	{
		// With a file, the saved game is reopened instead of a fresh one past the tutorial.
		World w = file == null ? new World(prefs: World.TutorialDone) : new World(file);
		// Fails the test if the login bonus prompt does not appear within 5 seconds. Accepting it
		// clears it before the menu is used.
		Assert.True(w.WaitUntil(() => PopupMgr.Instance.isMiniAlertPopup(), 5f));	// the login bonus
		Yes(w);
		w.Tap("MainUI.OnClick_Menu", menu);
		w.Wait(0.1f);
		return w;
	}

	// a clear reward added over the stages 1..to
	static long Sum(int to, System.Func<StageData, double> f) => Enumerable.Range(1, to).Sum(i => (long)f(GameMgr.Instance.GetStageData(i)));

	[Fact]
	public void HeroLevelsUpWithGoldByHoldAndByTheFastButtonAndIsSaved()
	{
		string file;
		using (World w = Open("Button-Character"))
		{
			file = w.PrefsFile;
			Hold(w, "CharacterBox", 1f);	// no gold
			Assert.Equal(HeroLv + "1", w.Show("CharacterBox.lbLevel"));
			// With no gold the level stays at 1, and the next level shows a price of 10.
			Assert.Equal("10", w.Show("CharacterBox.lbUpPrice"));

			D.SetGold(100000, true);
			string atk = w.Show("CharacterBox.lbAtk");
			// The fast button is hidden at level 1.
			Assert.Equal("inactive", w.Show("CharacterBox.btnUpgrade_2"));
			Hold(w, "CharacterBox", 1.2f);
			Assert.Equal(HeroLv + "11", w.Show("CharacterBox.lbLevel"));
			// 100,000 − 137 = 99,863, the label below.
			Assert.Equal(100000 - 137, D.GetGold());	// levels 1..10 of the level table
			Assert.Equal("99,863", w.Show("MainUI.lbGold"));
			Assert.NotEqual(atk, w.Show("CharacterBox.lbAtk"));

			// after a few level-ups the fast button offers as many levels as the gold pays for
			Assert.Equal("active", w.Show("CharacterBox.btnUpgrade_2"));
			Assert.Equal("レベル +86", w.Show("CharacterBox.lbUpValue_2"));
			// 86 more levels for 94,285: 99,863 − 94,285 leaves 5,578.
			Assert.Equal("94,285", w.Show("CharacterBox.lbUpPrice_2"));
			w.Tap("CharacterBox.OnClick_FastLevelUp");
			Assert.Equal(HeroLv + "97", w.Show("CharacterBox.lbLevel"));
			Assert.Equal(5578, D.GetGold());
			Assert.Empty(EngineHost.Errors);
		}
		// A new World on the same prefs file shows the level and gold were saved.
		using (World w = Open("Button-Character", file))
		{
			Assert.Equal(HeroLv + "97", w.Show("CharacterBox.lbLevel"));
			Assert.Equal("5,578", w.Show("MainUI.lbGold"));
		}
	}

	[Fact]
	public void HeroDetailsShowStatsSkillsAndTheStoryOnceUnlocked()
	{
		using World w = Open("Button-Character");
		w.Tap("CharacterBox[1].OnClick_Detail");	// the archer
		Assert.Equal(Lv + "1", w.Show("CharacterDetailPopup.lbLevel"));
		// The detail adds the weapon's part, 5, in its own colour after the box's attack.
		Assert.Equal(w.Show("CharacterBox[1].lbAtk") + "[FF7138](5)", w.Show("CharacterDetailPopup.lbAtk"));	// with the weapon's part
		Assert.Equal("ホークアイ", w.Show("CharacterDetailPopup.lbSkillName"));
		w.Tap("CharacterDetailPopup.OnClick_Skill", "Button-3");
		Assert.Equal("カオスアロー", w.Show("CharacterDetailPopup.lbSkillName"));
		Assert.Equal("敵を混乱させる矢を放ちます。", w.Show("CharacterDetailPopup.lbSkillInfo"));

		// the archer's story opens after stage 10
		Assert.Equal("btn_lock", w.Show("CharacterDetailPopup.btnStory.normalSprite"));
		Assert.Equal("False", w.Show("CharacterDetailPopup.btnStory.enabled"));
		// 11 is past stage 10. Tapping Detail again rebuilds the popup with the new high stage.
		D.SetHighStage(11);
		w.Tap("CharacterBox[1].OnClick_Detail");
		Assert.Equal("True", w.Show("CharacterDetailPopup.btnStory.enabled"));
		w.Tap("CharacterDetailPopup.OnClick_Story");
		Assert.Equal("active", w.Show("ComicPopup.gameObject"));
		Assert.Equal("INTRO_2", w.Show("ComicPopup._eComic"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EvolutionNeedsItsStonesAndChangesIconAndStats()
	{
		using World w = Open("Button-Character");
		w.Tap("CharacterBox[1].OnClick_Evol");
		Assert.Equal("ブロンズ", w.Show("EvolBox[1].lbType"));
		// Bronze needs 5 stones and none are held, so the tap below changes nothing.
		Assert.Equal("0/5", w.Show("EvolBox[1].lbBtnCount"));
		Assert.Equal("piece_lack", w.Show("EvolBox[1].btnBuy.normalSprite"));
		w.Tap("EvolBox[1].OnClick_Buy");
		Assert.Equal(0, D.GetPlayerEvol(1));

		D.SetPlayerEvolStone(1, 1, 5, true);	// as five stage-clear drops
		w.Tap("CharacterBox[1].OnClick_Evol");
		Assert.Equal("btn_wear", w.Show("EvolBox[1].btnBuy.normalSprite"));
		double atk = D.GetPlayer(1).GetAtk();
		w.Tap("EvolBox[1].OnClick_Buy");
		Assert.Equal(1, D.GetPlayerEvol(1));
		Assert.Equal("btn_wear_ing", w.Show("EvolBox[1].btnBuy.normalSprite"));
		Assert.Equal("char_1_1", w.Show("CharacterBox[1].spChar"));
		// Compared through the game's own number formatting, so rounding matches the label.
		Assert.Equal(FenvotroUtils.ConvertNumberToString(atk * 1.1), w.Show("CharacterBox[1].lbAtk"));	// bronze: +10 %
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SkillLevelsUpWithGold()
	{
		using World w = Open("Button-Skill");
		w.Tap("CharacterSkillUI.OnClick_Menu", "Button-2");	// the archer's skills
		Assert.Equal("ホークアイ", w.Show("CharacterSkillBox.lbName"));
		Hold(w, "CharacterSkillBox", 0.5f);	// no gold
		Assert.Equal(Lv + "1", w.Show("CharacterSkillBox.lbLevel"));

		D.SetGold(1000, true);
		Hold(w, "CharacterSkillBox", 0.5f);
		// 1000 gold pays levels 2 and 3 (100, then 110). 121 for the next is 10 % more again.
		Assert.Equal(Lv + "3", w.Show("CharacterSkillBox.lbLevel"));
		Assert.Equal("クリティカルダメージが32%上がります(3ターン)。", w.Show("CharacterSkillBox.lbContent"));
		Assert.Equal("121", w.Show("CharacterSkillBox.lbUpPrice"));
		Assert.Equal(1000 - 100 - 110, D.GetGold());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void EquipmentTakesCrystalsOrJewelsAfterAConfirm()
	{
		using World w = Open("Button-Equip");
		w.Tap("CharacterEquipUI.OnClick_Menu", "Button-3");	// the magician
		Assert.Equal("木の杖", w.Show("CharacterEquipBox.lbName"));
		// With no crystals the weapon stays at level 1.
		Hold(w, "CharacterEquipBox", 0.5f);	// no crystals
		Assert.Equal(Lv + "1", w.Show("CharacterEquipBox.lbLevel"));

		D.SetPoint(100, true);
		Hold(w, "CharacterEquipBox", 0.5f);
		Assert.Equal(Lv + "3", w.Show("CharacterEquipBox.lbLevel"));
		Assert.Equal("9", w.Show("CharacterEquipBox.lbValue"));
		// Levels 2 and 3 cost 20 and 25 crystals: 100 − 45 = 55.
		Assert.Equal(100 - 20 - 25, D.GetPoint());

		// the accessory asks first, and not without jewels
		long price = D.GetPlayer(2).GetAccessory().getPrice();
		Hold(w, "CharacterEquipBox[2]", 0.1f);
		// With no jewels the accessory does not even ask.
		Assert.False(PopupMgr.Instance.isMiniAlertPopup());
		D.SetJewel(price, true);
		Hold(w, "CharacterEquipBox[2]", 0.1f);
		Assert.Equal("購入しますか?", w.Show("AlertPopup.labContent1"));
		Yes(w);
		Assert.Equal(Lv + "2", w.Show("CharacterEquipBox[2].lbLevel"));
		// Exactly the price was given, so nothing is left.
		Assert.Equal(0, D.GetJewel());

		// past the tenth level the next grade: one more star
		D.GetPlayer(2).SetWeaponIdx(9);
		D.SetPoint(100, true);
		// Reopening the magician's tab rebuilds the box after the direct change.
		w.Tap("CharacterEquipUI.OnClick_Menu", "Button-3");
		Hold(w, "CharacterEquipBox", 0.1f);
		Assert.Equal("active", w.Show("CharacterEquipBox.spStarS[1].gameObject"));
		Assert.Empty(EngineHost.Errors);
	}

	/// <summary>
	/// Flattens every treasure group. SingleOrDefault throws if more than one treasure is owned, so
	/// each test keeps at most one.
	/// </summary>
	static TreasureInfo Owned() => D.arrTreasure.SelectMany(l => l).SingleOrDefault(t => t.IsExist());

	[Fact]
	public void TreasuresAreDrawnUpgradedPreviewedSoldAndRevived()
	{
		using World w = Open("Button-Treasure");
		Assert.Equal("100", w.Show("TreasureUI.lbPickPrice"));
		w.Tap("TreasureUI.OnClick_Pick");	// no crystals
		Assert.Equal("クリスタルが不足しています。", w.Show("AlertPopup.labContent1"));
		Yes(w);
		Assert.Null(Owned());

		// draw: 100 crystals for the first; the game is saved to the server
		D.SetPoint(1000, true);
		w.Tap("TreasureUI.OnClick_Pick");
		TreasureInfo t = Owned();
		Assert.Equal(t.GetName() + "を獲得しました。", w.Show("TreasurePickPopup.lbContent1"));
		// The next draw costs 200, as one treasure is now owned.
		Assert.Equal("200", w.Show("TreasureUI.lbPickPrice"));
		// The draw triggers a save request to the server within 3 seconds.
		Assert.True(w.WaitUntil(() => w.Server.Received.Any(r => r.Key == "/game/save"), 3f));
		w.Tap("TreasurePickPopup.OnClick_Close");

		// upgrade: 50 crystals, then 25 more each level
		Hold(w, "TreasureBox", 0.5f);
		Assert.Equal("[F8E4AC]" + t.GetName() + " [F5DA38]Lv.3", w.Show("TreasureBox.lbName"));
		// Draw 100, level 2 75, level 3 100: 1000 − 275 = 725.
		Assert.Equal(1000 - 100 - 75 - 100, D.GetPoint());

		// the book previews levels on its own copy and counts what is owned
		w.Tap("TreasureUI.OnClick_Illustrated");
		Assert.Equal("1", w.Show("IllustratedPopup.lbTotalCount"));
		// The book's box is found by the treasure's name, so the right entry is opened whatever
		// slot the draw filled.
		w.Tap("IllustratedBox[" + D.arrTreasureBook.FindIndex(b => b.GetName() == t.GetName()) + "].OnClick_Icon");
		Assert.Equal(t.GetName(), w.Show("IllustratedPopup.lbTreasureName"));
		w.Tap("IllustratedPopup.OnClick_Plus");
		w.Tap("IllustratedPopup.OnClick_Plus");
		w.Tap("IllustratedPopup.OnClick_Minus");
		Assert.Equal("Lv.2", w.Show("IllustratedPopup.lbTreasureLevel"));
		// Plus, plus, minus from level 1 shows Lv.2 on the copy; the owned treasure stays at 3.
		Assert.Equal(3, t.GetLevel());
		// A second tap closes the book.
		w.Tap("TreasureUI.OnClick_Illustrated");

		// sell normally: half the 275 crystals back, the treasure is gone
		w.Tap("TreasureBox.OnClick_Sell");
		w.Tap("TreasureSellPopup.OnClick_Sell");
		Yes(w);
		Assert.Null(Owned());
		// Half of 275 is 137.5, and 137 comes back.
		Assert.Equal(725 + 137, D.GetPoint());
		// With nothing owned, the draw price is back to 100.
		Assert.Equal("100", w.Show("TreasureUI.lbPickPrice"));

		// revive treasures cost jewels, after the confirm
		w.Tap("TreasureUI.OnClick_Menu", "Button-6");
		Assert.Equal("100", w.Show("ReviveTreasureBox.lbUpgradePrice"));
		w.Tap("ReviveTreasureBox.OnClick_Upgrade");
		// The confirm comes first; only then is the missing jewels prompt shown.
		Yes(w);
		Assert.Equal(NoJewels, w.Show("AlertPopup.labContent1"));
		w.Tap("AlertPopup.Click_AlertCancel");
		D.SetJewel(100, true);
		w.Tap("ReviveTreasureBox.OnClick_Upgrade");
		Yes(w);
		Assert.Equal("[F8E4AC]転生の聖杯 [F5DA38]Lv.1", w.Show("ReviveTreasureBox.lbName"));
		Assert.Equal(0, D.GetJewel());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ReinforcedRebirthWithSkipDoublesCrystalsResetsHeroesAndRestartsFurther()
	{
		using World w = Open("Button-Treasure");
		D.SetStage(150);
		D.GetPlayer(0).SetLevel(50);
		D.GetPlayer(0).GetSkill1().setLevel(5);
		D.SetGold(5000, true);
		// 10 % of 150 is 15, so the skip starts there and skips the rewards of stages 1..14. Its
		// price is twice their jewel rewards.
		long skip = 2 * Sum(14, s => s.GetClearCash());	// the skip starts at 10 % of stage 150
		// 300 for the reinforced rebirth plus the skip, minus one.
		D.SetJewel(300 + skip - 1, true);

		w.Tap("TreasureUI.OnClick_Revive");
		Assert.Equal("150", w.Show("RevivePopup.lbGetPoint"));
		Assert.Equal(FenvotroUtils.ConvertNumberToString(skip), w.Show("RevivePopup.lbReItemPrice"));
		Assert.Equal("(ステージ 15で開始)", w.Show("RevivePopup.lbReItemStage"));
		w.Tap("RevivePopup.OnClick_ReItem");
		w.Tap("RevivePopup.OnClick_ReinforceRevive");
		Yes(w);
		Assert.Equal(NoJewels, w.Show("AlertPopup.labContent1"));	// one jewel short
		w.Tap("AlertPopup.Click_AlertCancel");
		// The refused rebirth leaves the revive count at 0.
		Assert.Equal(0, D.GetReviveCount());

		D.SetJewel(1, true);
		w.Tap("RevivePopup.OnClick_ReinforceRevive");
		Yes(w);
		Assert.Equal(1, D.GetReviveCount());
		Assert.Equal(15, D.GetStage());
		// 150 points doubled to 300, plus the rebirth points of the 14 skipped stages. Jewels and
		// gold are only those stages' rewards, so the 5000 gold was reset.
		Assert.Equal(300 + Sum(14, s => s.GetClearRebirth()), D.GetPoint());
		Assert.Equal(Sum(14, s => s.GetClearCash()), D.GetJewel());
		Assert.Equal(Sum(14, s => s.GetClearGold()), D.GetGold());
		Assert.Equal(1, D.GetPlayer(0).GetLevel());
		Assert.Equal(1, D.GetPlayer(0).GetSkill1().getLevel());
		// The rebirth sends a connectcheck request to the server.
		Assert.Contains(w.Server.Received, r => r.Key == "/game/connectcheck");

		w.Wait(3f);
		Assert.Equal(GameMgr.Instance.GetStageData(15).GetName(), w.Show("MainUI.lbStage"));
		// The screen shows the new stage 15, not 150.
		Assert.Equal("15m", w.Show("ScreenUI._StageLabel"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void PetsAreBoughtAndLevelledWithJewelsAndJoinTheBattle()
	{
		using World w = Open("Button-Pet");
		Assert.Equal("[FAECC9]Stage [FFFFFF]50 クリア", w.Show("PetBox.lbLevel"));
		Assert.Equal("300", w.Show("PetBox.lbPrice"));
		// The price is 300 but no jewels are held, so the buy below leaves the pet at level 0 and
		// out of battle.
		Assert.Equal("btn_strengthen", w.Show("PetBox.btnUpgrade.normalSprite"));	// no jewels
		w.Tap("PetBox.OnClick_Buy");
		Yes(w);
		Assert.Equal(0, D.GetPet(1).getLevel());
		Assert.Equal("inactive", w.Show("GameMgr.pet[0]"));

		D.SetJewel(1000, true);
		w.Tap("PetBox.OnClick_Buy");
		Yes(w);
		Assert.Equal(Lv + "1", w.Show("PetBox.lbLevel"));
		// The first level costs 300: 1000 − 300 = 700. The next costs 100.
		Assert.Equal(700, D.GetJewel());
		Assert.Equal("active", w.Show("GameMgr.pet[0]"));
		Assert.Equal("PET_1", w.Show("ComicPopup._eComic"));
		w.Tap("PetBox.OnClick_Buy");
		Yes(w);
		Assert.Equal(Lv + "2", w.Show("PetBox.lbLevel"));
		Assert.Equal(600, D.GetJewel());

		w.Tap("PetBox.OnClick_Detail");
		Assert.Equal("ブレス", w.Show("PetDetailPopup.lbSkillName[0]"));
		Assert.Equal("5ターンごとに攻撃力60%の炎を吐きます。", w.Show("PetDetailPopup.lbSkillText[0]"));
		Assert.Equal("inactive", w.Show("PetDetailPopup.spSkillLock[0].gameObject"));
		Assert.Equal("active", w.Show("PetDetailPopup.spSkillLock[1].gameObject"));	// from level 3
		Assert.Empty(EngineHost.Errors);
	}

	// ---- the rules these jobs rest on ----

	[Fact]
	public void LevelPricesGrowAndStopAtTheMaxLevel()
	{
		using World w = Open("Button-Character");
		PlayerInfo hero = D.GetPlayer(0);
		hero.SetLevel(299);	// the level table's last step
		// Enough gold for one last level, not a second one.
		D.SetGold(6e9, true);
		w.Tap("MainUI.OnClick_Menu", "Button-Character");
		Assert.Equal("5,706,446,503", w.Show("CharacterBox.lbUpPrice"));
		Hold(w, "CharacterBox", 1f);
		Assert.Equal(300, hero.GetLevel());
		// The price is taken exactly, and the hold stops at 300.
		Assert.Equal(6e9 - 5706446503, D.GetGold());
		Assert.Equal("active", w.Show("CharacterBox.objMax"));

		// the fast button near the max level offers the levels left, at their prices
		PlayerInfo archer = D.GetPlayer(1);
		archer.SetLevel(285);
		D.SetGold(1e12, true);
		w.Tap("MainUI.OnClick_Menu", "Button-Character");
		// The hold spends part of the gold. from is where it stopped, and the fast button must
		// offer the rest.
		Hold(w, "CharacterBox[1]", 1.2f);
		int from = archer.GetLevel();
		// The prices of the levels from `from` to 299, added up; for example, from = 290 adds 10
		// prices.
		double left = Enumerable.Range(from, 300 - from).Sum(archer.GetLevelPrice);
		Assert.Equal("レベル +" + (300 - from), w.Show("CharacterBox[1].lbUpValue_2"));
		Assert.Equal(FenvotroUtils.ConvertNumberToString(left), w.Show("CharacterBox[1].lbUpPrice_2"));
		double gold = D.GetGold();
		w.Tap("CharacterBox[1].OnClick_FastLevelUp");
		Assert.Equal(300, archer.GetLevel());
		Assert.Equal(gold - left, D.GetGold());

		// a skill: +10 % a level, up to level 100
		SkillInfo skill = D.GetPlayer(1).GetSkill1();
		skill.setLevel(99);
		double price = 100;
		// Multiplies 100 by 1.1 ninety-eight times, for the price of level 99 to 100.
		for (int i = 1; i < 99; i++) price += price * 0.1;
		w.Tap("MainUI.OnClick_Menu", "Button-Skill");
		w.Tap("CharacterSkillUI.OnClick_Menu", "Button-2");
		Assert.Equal(FenvotroUtils.ConvertNumberToString((long)price), w.Show("CharacterSkillBox.lbUpPrice"));
		gold = D.GetGold();
		Hold(w, "CharacterSkillBox", 1f);
		Assert.Equal(100, skill.getLevel());
		Assert.Equal(gold - (long)price, D.GetGold());
		Assert.Equal("active", w.Show("CharacterSkillBox.objMax"));

		// a pet: 100 a level (up to 1000), up to level 10
		PetInfo pet = D.GetPet(1);
		pet.setLevel(9);
		D.SetJewel(2000, true);
		w.Tap("MainUI.OnClick_Menu", "Button-Pet");
		// Level 9 to 10 costs 900: 2000 − 900 = 1100.
		Assert.Equal("900", w.Show("PetBox.lbPrice"));
		w.Tap("PetBox.OnClick_Buy");
		Yes(w);
		Assert.Equal(10, pet.getLevel());
		Assert.Equal(1100, D.GetJewel());
		Assert.Equal("active", w.Show("PetBox.btnMax"));
		// At the max level the upgrade button's collider is switched off.
		Assert.False(((PetBox)Object.FindObjectsOfType(typeof(PetBox))[0]).btnUpgrade.GetComponent<BoxCollider>().enabled);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void SaleRefundsHalfTheCrystalsOrAllForJewels()
	{
		using World w = Open("Button-Treasure");
		D.SetPoint(100, true);
		w.Tap("TreasureUI.OnClick_Pick");
		w.Tap("TreasurePickPopup.OnClick_Close");
		// 175 pays the two upgrades (75 + 100) and nothing more, so 0 is left.
		D.SetPoint(175, true);
		Hold(w, "TreasureBox", 0.5f);	// to level 3: 100 + 75 + 100 crystals spent
		Assert.Equal(0, D.GetPoint());

		w.Tap("TreasureBox.OnClick_Sell");
		// Half of 275, rounded down.
		Assert.Equal("137", w.Show("TreasureSellPopup.lbGetPrice"));	// the normal sale
		Assert.Equal("30", w.Show("TreasureSellPopup.lbReinforceGem"));	// 10 jewels a level
		w.Tap("TreasureSellPopup.OnClick_ReinforceSell");
		Yes(w);
		Assert.Equal(NoJewels, w.Show("AlertPopup.labContent1"));
		w.Tap("AlertPopup.Click_AlertCancel");
		// Without the 30 jewels the treasure stays.
		Assert.NotNull(Owned());

		D.SetJewel(30, true);
		w.Tap("TreasureSellPopup.OnClick_ReinforceSell");
		Yes(w);
		Assert.Null(Owned());
		// The jewel sale gives back all 275 crystals.
		Assert.Equal(275, D.GetPoint());
		Assert.Equal(0, D.GetJewel());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void RebirthPointsAndTheSkipFollowStageAndReviveTreasures()
	{
		using World w = Open("Button-Treasure");
		D.SetStage(99);
		w.Tap("TreasureUI.OnClick_Revive");
		// Stage 99 gives no rebirth points.
		Assert.Equal("0", w.Show("RevivePopup.lbGetPoint"));

		D.SetStage(250);
		D.arrReviveTreasure[0].SetLevel(2);	// +20 %
		D.arrReviveTreasure[1].SetLevel(1);	// +5 each 100 stages
		D.arrReviveTreasure[2].SetLevel(5);	// the skip: 10 + 10 %
		w.Tap("TreasureUI.OnClick_Revive");
		// 250 × 1.2 = 300, plus 5 for each of the two full hundreds, gives 310.
		Assert.Equal("310", w.Show("RevivePopup.lbGetPoint"));
		Assert.Equal("チェックの際、転生するステージの 20%をスキップ", w.Show("RevivePopup.lbReItemText"));
		Assert.Equal("(ステージ 50で開始)", w.Show("RevivePopup.lbReItemStage"));
		// 20 % of 250 skips to stage 50; the price is twice the jewel rewards of stages 1..49.
		Assert.Equal(FenvotroUtils.ConvertNumberToString(2 * Sum(49, s => s.GetClearCash())), w.Show("RevivePopup.lbReItemPrice"));

		w.Tap("RevivePopup.OnClick_Revive");
		Yes(w);
		Assert.Equal(310, D.GetPoint());
		// Without the skip checked, the normal rebirth restarts at stage 1.
		Assert.Equal(1, D.GetStage());
		Assert.Empty(EngineHost.Errors);
	}
}
