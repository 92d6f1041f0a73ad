// One row of a ranking list (DataMgr.stageTotalRank, stageHighRank, reviveRank, raidRank); rank 0 is an empty row.
public class RankInfo
{
	/// <summary>
	/// Plain public fields that are set directly. Nothing here checks rank, name or score.
	/// </summary>
	public int rank;
	public string name;
	public int score;
}
