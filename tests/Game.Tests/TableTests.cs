/*
 * Reads the Stage_info and Monster_info text assets through StageData and MonsterData after an
 * EngineHost.Reset. Each test then picks a row with SetNowStage or SetMonsterID and checks that
 * row's getters against fixed values.
 */
using UnityEngine;
using Xunit;

// The shipped tables, read through the game's own readers as GameMgr reads them.
public class TableTests
{
	[Fact]
	public void StageTableIsReadFromTheEncryptedFile()
	{
		EngineHost.Reset();
		StageData stages = new StageData();
		stages.SetStageDataText(Resources.Load<TextAsset>("Stage_info").text);
		// The table ends at stage 1000.
		Assert.Equal(1000, stages.GetMaxStage());

		stages.SetNowStage(1);
		Assert.Equal("1-1", stages.GetName());
		Assert.Equal(0, stages.GetBossChk());
		Assert.Equal(2, stages.GetMobCnt());
		Assert.Equal(30, stages.GetHp());
		Assert.Equal(2, stages.GetBlockGold());
		Assert.Equal(20, stages.GetClearGold());

		stages.SetNowStage(10);
		Assert.Equal("1-10", stages.GetName());
		// Stage 10 is a boss stage: it has a boss HP and also clear rewards in cash and rebirth.
		Assert.Equal(1, stages.GetBossChk());
		Assert.Equal(272, stages.GetBossHp());
		Assert.Equal(2, stages.GetClearCash());
		Assert.Equal(1, stages.GetClearRebirth());
	}

	[Fact]
	public void MonsterTableFindsAnIdAndFallsBackToTheFirstRow()
	{
		EngineHost.Reset();
		MonsterData monsters = new MonsterData();
		monsters.SetMonsterDataText(Resources.Load<TextAsset>("Monster_info").text);

		monsters.SetMonsterID(21);
		Assert.Equal("boss_1", monsters.GetSpriteName());
		Assert.Equal(2, monsters.GetCC(1));
		Assert.Equal(20, monsters.GetCCPer(1));

		// There is no row for 999, so the getters must return the first row's values, mob_1 and a
		// CC of 0.
		monsters.SetMonsterID(999);
		Assert.Equal("mob_1", monsters.GetSpriteName());
		Assert.Equal(0, monsters.GetCC(1));
	}
}
