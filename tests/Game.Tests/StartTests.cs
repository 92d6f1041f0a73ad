/*
 * Starts the game from a saved game with the tutorial done, taps the auto-play button and runs
 * simulated frames until the stage changes, then checks the stage labels, the gold and the server
 * requests sent on start. The second test plays into stage 3, keeps the prefs file and checks that
 * a new World started from it restores the same stage and gold.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game started through the example's scenes, played as a player would (the auto button), on simulated time.
public class StartTests
{
	[Fact]
	public void AutoPlayClearsStageOneAndBeginsStageTwoWithTheClearGold()
	{
		using World w = new World(prefs: World.TutorialDone);
		w.Wait(1f);
		Assert.Equal("1-1", w.Show("MainUI.lbStage"));
		// The first four requests must arrive in this order.
		Assert.Equal(new[] { "/noticelist", "/giftlist", "/game/recvdaily", "/game/attend" }, w.Server.Received.Select(r => r.Key).Take(4));

		w.Tap("PlayMacro.OnClick_Macro");
		double gold = 0;
		// The condition stores the gold on each frame while stage 1 lasts, so gold holds the last
		// stage-1 value; the check allows further income on top of the clear gold.
		Assert.True(w.WaitUntil(() => { if (DataMgr.Instance.GetStage() == 1) gold = DataMgr.Instance.GetGold(); return DataMgr.Instance.GetStage() == 2; }, 60f));
		Assert.True(DataMgr.Instance.GetGold() >= gold + GameMgr.Instance.GetStageData(1).GetClearGold());

		w.Wait(3f);
		Assert.Equal("1-2", w.Show("MainUI.lbStage"));
		Assert.Equal("2m", w.Show("ScreenUI._StageLabel"));
		Assert.Equal("active", w.Show("GameMgr.monster[0]"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void TheSavedGameIsRestoredOnTheNextStart()
	{
		string file;
		double gold = 0;
		using (World w = new World(prefs: World.TutorialDone))
		{
			w.Tap("PlayMacro.OnClick_Macro");
			// on to stage 3, until a monster there falls (its drop saves the gold)
			Assert.True(w.WaitUntil(() => DataMgr.Instance.GetStage() == 3 && GameMgr.Instance.monster.Any(m => m.myState), 60f));
			int alive = GameMgr.Instance.monster.Count(m => m.myState);
			Assert.True(w.WaitUntil(() => GameMgr.Instance.monster.Count(m => m.myState) < alive, 60f));
			gold = DataMgr.Instance.GetGold();
			file = w.PrefsFile;
		}
		using (World w = new World(file))
		{
			w.Wait(1f);
			Assert.Equal("1-3", w.Show("MainUI.lbStage"));
			Assert.Equal("3m", w.Show("ScreenUI._StageLabel"));
			Assert.Equal(gold, DataMgr.Instance.GetGold());
			// The gold label must match the game's own number formatting of the restored value.
			Assert.Equal(FenvotroUtils.ConvertNumberToString(gold), w.Show("MainUI.lbGold"));
			Assert.Equal("inactive", w.Show("GameMgr.blockTuto"));
			Assert.Empty(EngineHost.Errors);
		}
	}
}
