/*
 * Tests the shop and the package offers by driving the game through taps, waits and label reads on
 * a World. Shop opens a World on a chosen shop tab, Box finds a shown box by its title, and Buy
 * taps that box's buy button and confirms. Paid lets purchases succeed only inside its block. The
 * tests check the balances and buffs in DataMgr, the requests the server received and the alert
 * texts. Several tests keep a World's prefs file and start a new World from it to check that state
 * survives a restart.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 10: the shop (money through the unpaid billing stand-in, jewels for gold, items and revives, ads) and the package
// offers, played through the example's scenes as a player taps them.
public class ShopTests
{
	// A world past the tutorial, the shop open on a tab (1 items, 2 gold, 3 jewels), the login bonus alert closed.
	static World Shop(string tab, string file = null)
	{
		// A given file resumes a saved game as it stands; otherwise a fresh prefs file holds only
		// the finished tutorial.
		World w = file == null ? new World(prefs: World.TutorialDone) : new World(file);
		// One second of game time passes first, so the alert whose OK is tapped next is up.
		w.Wait(1f);
		w.Tap("PopupMgr.miniAlertPopup.Click_AlertOK");
		w.Tap("MainUI.OnClick_Menu", "Button-Shop");
		// The tab string is appended to the button name, so "3" taps Button-3.
		w.Tap("ShopUI.OnClick_Menu", "Button-" + tab);
		return w;
	}

	// The shown box with that title.
	static string Box(World w, string title)
	{
		// Probes ShopBox[0], ShopBox[1] and so on in order and returns the first path whose title
		// label matches, so with two equal titles the lower index wins.
		for (int n = 0; ; n++) if (w.Show("ShopBox[" + n + "].lbTitle") == title) return "ShopBox[" + n + "]";
	}

	// The box's buy button, then OK on the confirm.
	static void Buy(World w, string title)
	{
		// The buy tap only opens a confirm alert; nothing is paid until its OK is tapped.
		w.Tap(Box(w, title) + ".OnBuy");
		w.Tap("PopupMgr.miniAlertPopup.Click_AlertOK");
		// Half a second lets the purchase result and its alert arrive before the caller asserts.
		w.Wait(0.5f);
	}

	static void Paid(Action purchases)
	{
		// The purchase result is static and shared by every test; the finally block puts back FAIL
		// even when an assertion inside throws, so outside Paid every money purchase fails.
		FenvotroGameCenter.TestPurchaseResult = FenvotroGameCenter.E_PURCHASE_RESULT.SUCCESS;
		try { purchases(); }
		finally { FenvotroGameCenter.TestPurchaseResult = FenvotroGameCenter.E_PURCHASE_RESULT.FAIL; }
	}

	/// <summary>
	/// The tests read the buy button's BoxCollider.enabled to see whether the button has been
	/// switched off.
	/// </summary>
	static bool Collider(Component c) => c.GetComponent<BoxCollider>().enabled;
	/// <summary>
	/// Cuts the index out of a path such as "ShopBox[12]" (from index 8 to before the closing
	/// bracket, giving "12") and uses it in the array FindObjectsOfType returns.
	/// </summary>
	static ShopBox ShopBox(World w, string title) => UnityEngine.Object.FindObjectsOfType<ShopBox>()[int.Parse(Box(w, title)[8..^1])];
	/// <summary>
	/// Read afresh on each use, so every assert sees the current balance.
	/// </summary>
	static long Jewel => DataMgr.Instance.GetJewel();
	static string Alert(World w) => w.Show("PopupMgr.alertPopup.labContent2");
	static string Mini(World w) => w.Show("PopupMgr.miniAlertPopup.labContent1");

	[Fact]
	public void MoneyPurchasesPayNothingUnpaidAndPayOnceWhenPaid()
	{
		using World w = Shop("3");
		// Outside Paid the purchase fails: a failure alert is shown, no jewels are paid, but the
		// product id is still recorded.
		Buy(w, "肉 100個");
		Assert.Equal("[ECD68C]アイテム購入に失敗しました。", Alert(w));
		Assert.Equal("jewel_1", FenvotroGameCenter.Instance.Purchases.Last());
		Assert.Equal(0, Jewel);

		// Both values are taken before the paid purchases, to measure the speed bonus and the box
		// that disappears against them.
		int speed = DataMgr.Instance.GetTimeBuffSpeed();
		int boxes = UnityEngine.Object.FindObjectsOfType<ShopBox>().Length;
		Paid(() =>
		{
			Buy(w, "肉 100個");
			Assert.Equal("[ECD68C]アイテム購入に成功しました。", Alert(w));
			Assert.Equal(100, Jewel);
			// 1800 seconds are added; the lower bound allows two seconds of countdown during the
			// waits.
			Assert.InRange(DataMgr.Instance.GetTimeBuffSpeed(), speed + 1800 - 2, speed + 1800);	// the 30-minute bonus, counting down

			Buy(w, "期間限定 肉 300個");
			// 100 + 300 = 400.
			Assert.Equal(400, Jewel);
			// The limited offer is reported with type "1", and slot 0 of the limit counter is set
			// to 1.
			Assert.Equal("1", w.Server.Received.Last(r => r.Key == "/game/buymonthlygem").Value["type"]);
			Assert.Equal(1, DataMgr.Instance.GetLimitJewel(0));
			Assert.False(Collider(ShopBox(w, "期間限定 肉 300個").btnBuy));	// one time only

			Buy(w, "月定額");	// the monthly pass: the server pays and counts the days
			Assert.Contains(w.Server.Received, r => r.Key == "/game/buydailygem");
			// The pass pays the amount from the server's settings, not a fixed number.
			Assert.Equal(400 + w.Server.Settings.Pass.GemBuy, Jewel);
			Assert.Equal(30, DataMgr.Instance.GetDailyJewel());
			Assert.Equal("29 日", w.Show(Box(w, "月定額") + ".lbBuyPrice"));
			Assert.False(Collider(ShopBox(w, "月定額").btnBuy));

			Buy(w, "スターターパック");
			// The balance before was 400 plus the pass setting, so the absolute 1200 fixes what
			// the pass and this pack pay together.
			Assert.Equal(700 + 500, Jewel);
			Assert.Equal(2000, DataMgr.Instance.GetPoint());
			Assert.Equal(1, DataMgr.Instance.GetPackageStage());
			Assert.Equal(boxes - 1, UnityEngine.Object.FindObjectsOfType<ShopBox>().Length);	// its box is gone
		});
		// Two more seconds, now outside Paid, and the balance is still 1200: nothing is paid late
		// or twice.
		w.Wait(2f);
		Assert.Equal(1200, Jewel);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void JewelsBuyGoldItemsAndRevivesAndTooFewOfferTheJewelShop()
	{
		using World w = Shop("1");
		// With 0 jewels the buy is refused and a prompt offering to go to the shop appears
		// instead.
		Buy(w, "コイン2倍");
		Assert.Equal("肉が不足しています。\nショップに移動しますか?", Mini(w));
		w.Tap("PopupMgr.miniAlertPopup.Click_AlertOK");
		// OK switches the shop to tab 2, where the coin box is bought below, and no gold buff is
		// granted.
		Assert.Equal("2", w.Show("ShopUI._selectTab"));	// the jewel tab
		Assert.Equal(0, DataMgr.Instance.GetTimeBuffGold());

		// The balance is set directly so that the jewel-priced purchases below can go through.
		DataMgr.Instance.SetJewel(1000);
		w.Tap("ShopUI.OnClick_Menu", "Button-2");
		Assert.Equal("コイン 17,250個", w.Show(Box(w, "コインの箱") + ".lbContent"));	// 150 clears of stage 10
		Buy(w, "コインの箱");
		Assert.Equal(17250, DataMgr.Instance.GetGold());
		// 1000 − 250 = 750.
		Assert.Equal(750, Jewel);

		w.Tap("ShopUI.OnClick_Menu", "Button-1");
		Buy(w, "コイン2倍");
		Assert.InRange(DataMgr.Instance.GetTimeBuffGold(), 1798, 1800);
		Buy(w, "進化のかけら");
		// Sums the stones of all four characters' arrays, so exactly one stone in total must have
		// been added.
		Assert.Equal(1, Enumerable.Range(0, 4).Sum(i => DataMgr.Instance.arrPlayerEvolStone[i].Sum()));
		// The gold buff and the stone together cost 400 (750 → 350).
		Assert.Equal(350, Jewel);

		Buy(w, "復活の薬");
		// With nobody dead the revive is refused and nothing is charged: the balance drops by only
		// the 100 of the later revive, 350 → 250.
		Assert.Equal("復活させるキャラクターが\nありません。", Mini(w));
		TestPlayer archer = GameMgr.Instance.player[1];
		// Killing the character at index 1 gives the second revive something to act on.
		archer.PlayerDie();
		Buy(w, "復活の薬");
		w.Wait(2f);
		Assert.True(archer.myState);
		// A bought revive restores full HP.
		Assert.Equal(archer.getMaxHp, archer.getHp);
		Assert.Equal(250, Jewel);
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AdsPayGoldJewelsAndRevivesAndTheOfferListPaysItsPoints()
	{
		using World w = Shop("2");
		string gold = Box(w, "コイン広告");
		Assert.Equal("広告を見てコイン 575個", w.Show(gold + ".lbContent"));
		// NoAds turns both ad networks' availability off only for this tap and turns it back on in
		// a finally block.
		World.NoAds(() => w.Tap(gold + ".OnBuy"));	// no ad to be had: nothing paid, the screen not left waiting
		w.Wait(2f);
		Assert.Equal(0, DataMgr.Instance.GetGold());
		// The inactive network popup shows the screen was not left waiting for an ad that never
		// comes.
		Assert.Equal("inactive", w.Show("PopupMgr.networkPopup"));
		w.Tap(gold + ".OnBuy");
		w.Wait(2f);
		Assert.Equal(575, DataMgr.Instance.GetGold());
		Assert.Equal("広告視聴報酬として\nコイン 575個を獲得しました！", Mini(w));
		// A 1200-second cooldown less about 2 seconds of waiting shows as 19:58, hence the "19:5"
		// prefix.
		Assert.StartsWith("19:5", w.Show(gold + ".lbBuyPrice"));	// the button shows the wait

		w.Tap("ShopUI.OnClick_Menu", "Button-3");
		w.Tap(Box(w, "肉広告") + ".OnBuy");
		w.Wait(1f);
		// The jewel ad pays an amount between 20 and 30, not a fixed sum.
		Assert.InRange(Jewel, 20, 30);
		Assert.InRange(DataMgr.Instance.GetAdsJewelDelay(), 1198, 1200);
		Assert.Equal("inactive", w.Show("PopupMgr.networkPopup"));

		long before = Jewel;
		// The same box's second button pays the offer list's Point value at once.
		w.Tap(Box(w, "肉広告") + ".OnBuyFree1");
		w.Wait(0.5f);
		Assert.Equal(before + FenvotroTnkAds.Point, Jewel);
		Assert.Equal("[ECD68C]広告視聴報酬として肉 " + FenvotroTnkAds.Point + "個が報酬として支給されました。", Alert(w));

		w.Tap("ShopUI.OnClick_Menu", "Button-1");
		TestPlayer priest = GameMgr.Instance.player[3];
		priest.PlayerDie();
		w.Tap(Box(w, "復活広告") + ".OnBuy");
		w.Wait(3f);
		Assert.True(priest.myState);
		// A revive by ad gives 30% of max HP; both sides are rounded so that fractional HP still
		// compares equal.
		Assert.Equal(Math.Round(priest.getMaxHp * 0.3), Math.Round(priest.getHp));
		// The wider range allows up to four seconds of countdown during the three-second wait.
		Assert.InRange(DataMgr.Instance.GetAdsReviveDelay(), 1196, 1200);
		Assert.Equal("inactive", w.Show("PopupMgr.networkPopup"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void AnAdCoolsDownTwentyMinutesAcrossARestartThenPaysAgain()
	{
		// The prefs path has to outlive the first World so the second can start from it.
		string file;
		using (World w = Shop("2"))
		{
			string ad = Box(w, "コイン広告");
			w.Tap(ad + ".OnBuy");
			w.Wait(2f);
			// After an ad has been watched, the buy button itself is disabled.
			Assert.False(ShopBox(w, "コイン広告").btnBuy.enabled);
			w.Tap(ad + ".OnBuy");	// cooling down: no ad, nothing paid
			w.Wait(1f);
			Assert.Equal(575, DataMgr.Instance.GetGold());
			Assert.Equal("inactive", w.Show("PopupMgr.networkPopup"));
			Assert.StartsWith("19:5", w.Show(ad + ".lbBuyPrice"));
			// Taken before Dispose, so the second World loads the same saved game.
			file = w.PrefsFile;
		}
		using (World w = Shop("2", file))
		{
			string ad = Box(w, "コイン広告");
			// The countdown is still shown after the restart, so the cooldown was saved.
			Assert.StartsWith("19:5", w.Show(ad + ".lbBuyPrice"));
			// Cutting the delay to 2 seconds lets the three-second wait below run the cooldown
			// out.
			DataMgr.Instance.SetAdsGoldDelay(2);	// the rest of the 20 minutes
			w.Wait(3f);
			// When the cooldown ends, the label shows the play mark and the button is enabled
			// again.
			Assert.Equal("▶", w.Show(ad + ".lbBuyPrice"));
			Assert.True(ShopBox(w, "コイン広告").btnBuy.enabled);
			double gold = DataMgr.Instance.GetGold();
			w.Tap(ad + ".OnBuy");
			w.Wait(1f);
			Assert.Equal(gold + 575, DataMgr.Instance.GetGold());
			// Paying again restarts the full 1200-second cooldown.
			Assert.InRange(DataMgr.Instance.GetAdsGoldDelay(), 1198, 1200);
		}
	}

	// A saved game at the stage, the growth pack bought or not.
	static string SavedAt(int stage, bool growthPack)
	{
		using World w = new World(prefs: World.TutorialDone);
		// The stage, the highest stage and the growth-pack flag are written straight into the data
		// before the World is disposed.
		DataMgr.Instance.SetStage(stage);
		DataMgr.Instance.SetHighStage(stage, true);
		DataMgr.Instance.SetPackageStage3(growthPack ? 1 : 0, true);
		// The path is returned and then the using statement disposes the World, so a later World
		// never runs at the same time as this one.
		return w.PrefsFile;
	}

	/// <summary>
	/// Builds the path of one row of the growth pack's reward list.
	/// </summary>
	static string Pack(int i, string member) => "PackageInfoPopup.listPack3Box[" + i + "]." + member;

	[Fact]
	public void PackageOffersShowAtTheirStageAndTheGrowthPackIsBoughtThroughBilling()
	{
		using World w = new World(SavedAt(41, false));
		w.Wait(1f);
		// At this stage the offer shown on start is the beginner package, and its buy button leads
		// to shop tab 2.
		Assert.Equal("初心者パッケージ", w.Show("MainUI.objPackagePopup.lbTitle"));
		w.Tap("PackagePopup.OnClick_Buy");
		Assert.Equal("2", w.Show("ShopUI._selectTab"));

		w.Tap("MainUI.OnClick_TopMenu", "Button-Package");
		Assert.Equal("成長パッケージ", w.Show("MainUI.objPackagePopup.lbTitle"));
		w.Tap("PackagePopup.OnClick_Buy");
		w.Tap("PopupMgr.miniAlertPopup.Click_AlertOK");
		w.Wait(0.5f);
		// An unpaid growth pack fails, records the product id "stagepack" and leaves the flag at
		// 0.
		Assert.Equal("[ECD68C]アイテムの購入に失敗しました。", Alert(w));
		Assert.Equal("stagepack", FenvotroGameCenter.Instance.Purchases.Last());
		Assert.Equal(0, DataMgr.Instance.GetPackageStage3());

		w.Tap("MainUI.OnClick_TopMenu", "Button-Package");
		Paid(() =>
		{
			w.Tap("PackagePopup.OnClick_Buy");
			w.Tap("PopupMgr.miniAlertPopup.Click_AlertOK");
			w.Wait(0.5f);
		});
		// The paid purchase sets the flag to 1 and opens the pack's reward list.
		Assert.Equal(1, DataMgr.Instance.GetPackageStage3());
		Assert.Equal("成長パッケージ", w.Show("MainUI.objPackInfoPopup.lbTitle"));
		w.Tap(Pack(0, "OnClick_JewelOk"));
		// The first row pays 3600 jewels from a balance of 0.
		Assert.Equal(3600, Jewel);
		Assert.Equal("肉 3,600個を獲得しました。", Mini(w));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void GrowthRewardsAreClaimedOnlyPastTheirStageAndOnceAndTheMidOfferShowsOncePerRebirth()
	{
		// Stage 141 with the growth pack already bought.
		string file = SavedAt(141, true);
		using (World w = new World(file))
		{
			w.Wait(1f);
			Assert.Equal("中級者パッケージ", w.Show("MainUI.objPackagePopup.lbTitle"));
			// Showing the mid-level offer raises its counter to 1.
			Assert.Equal(1, PlayerPrefs.GetInt("Pack2PopupCnt"));
			w.Tap("PackagePopup.OnClick_Close");
			w.Tap("MainUI.OnClick_TopMenu", "Button-Package");
			// At stage 141 the first two rows can be claimed and the third cannot.
			Assert.Equal(new[] { "True", "True", "False" }, new[] { 0, 1, 2 }.Select(i => w.Show(Pack(i, "collBtn.enabled"))));	// stage 141: past 100 only
			// The claim pays 500 from 0, then the row reads as claimed and its button is switched
			// off.
			w.Tap(Pack(1, "OnClick_JewelOk"));
			Assert.Equal(500, Jewel);
			Assert.Equal("獲得完了", w.Show(Pack(1, "lbPrice")));
			Assert.Equal("False", w.Show(Pack(1, "collBtn.enabled")));
		}
		using (World w = new World(file))
		{
			w.Wait(1f);
			// The second start from the same file shows no offer.
			Assert.Equal("inactive", w.Show("MainUI.objPackagePopup"));	// not twice in one rebirth
			w.Tap("MainUI.OnClick_TopMenu", "Button-Package");
			Assert.Equal("獲得完了", w.Show(Pack(1, "lbPrice")));
			// The claim was saved, and the balance stays at 500 without a second payment.
			Assert.Equal(500, Jewel);
			// With the counter at 5 and Pack2PopupRevive at −1 written, the third start still
			// shows no offer.
			PlayerPrefs.SetInt("Pack2PopupCnt", 5);	// shown five times already, in earlier rebirths
			PlayerPrefs.SetInt("Pack2PopupRevive", -1);
		}
		using (World w = new World(file))
		{
			w.Wait(1f);
			Assert.Equal("inactive", w.Show("MainUI.objPackagePopup"));
		}
	}
}
