/*
 * Loads the game's JSON tables from Resources into lists grouped by hero, class, slot or kind, and
 * holds the player's progress in fields that other scripts reach through the static Instance.
 * Numbers that the game counts from 1 (pets, costumes, auras, treasures, soul boxes, quest levels)
 * are turned into list indexes by subtracting 1 at each getter. Setters change memory only; a true
 * isSave then asks PrefsMgr to write the one blob that holds that value. Pausing or quitting
 * stores a leave timestamp, and the next Awake turns it into the comeback seconds and stage.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The game's tables (src/Resources/*_info.txt, JSON arrays) and the player's state that PrefsMgr saves and loads.
/// Awake: tables, then a new game (InitData), then the saved game (PrefsMgr.LoadData).
/// Currency setters add their value; the other setters set it. A setter's isSave saves its PrefsMgr blob.
/// </summary>
public class DataMgr : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake and never cleared, so Instance is null until this object has woken.
	/// </summary>
	private static DataMgr _instance = null;
	public static DataMgr Instance {
		get {
			return _instance;
		}
	}

	// stage where rebirth pays crystals (tutorial MAIN_1)
	private const int REVIVE_STAGE = 100;
	// a soul adds 0.03 % attack, up to 30 %
	private const double SOUL_VALUE = 0.03;
	private const double SOUL_VALUE_MAX = 30;

	#region tables
	/// <summary>
	/// Row i belongs to level i + 1, which is how GetLevelData reads it.
	/// </summary>
	public List<PlayerLevelInfo> arrPlayerLevel = new List<PlayerLevelInfo>();
	public List<PetInfo> arrPet = new List<PetInfo>();
	public List<ShopInfo> arrShop = new List<ShopInfo>();
	public List<RaidShopInfo> arrRaidShop = new List<RaidShopInfo>();
	public List<RaidBossInfo> arrRaidBoss = new List<RaidBossInfo>();
	public List<RaidQuestInfo> arrRaidQuestInfo = new List<RaidQuestInfo>();
	public List<ReviveTreasureInfo> arrReviveTreasure = new List<ReviveTreasureInfo>();
	// per class WARRIOR..PRIEST, and ALL (4)
	public List<TreasureInfo>[] arrTreasure = new List<TreasureInfo>[5];
	// the same treasures again, for the illustrated book's level preview
	public List<TreasureInfo> arrTreasureBook = new List<TreasureInfo>();
	public List<EvolInfo>[] arrEvol = new List<EvolInfo>[4];
	public List<StatueInfo> arrStatue = new List<StatueInfo>();
	public List<DailyInfo> arrDaily = new List<DailyInfo>();
	// raid auras per hero: ONE, GROUND, BOTTOM
	public List<RaidParticleInfo>[] arrParticle_1 = new List<RaidParticleInfo>[4];
	public List<RaidParticleInfo>[] arrParticle_2 = new List<RaidParticleInfo>[4];
	public List<RaidParticleInfo>[] arrParticle_3 = new List<RaidParticleInfo>[4];

	/// <summary>
	/// Heroes in Player_info file order; the index is the GameMgr.PLAYER value, and InitData resets
	/// entries 0 to 3.
	/// </summary>
	private List<PlayerInfo> _arrPlayer = new List<PlayerInfo>();
	// per hero and slot (E_ITEM)
	private List<ItemInfo>[,] _arrItem = new List<ItemInfo>[4, 3];
	/// <summary>
	/// One list per hero, filled from RaidCostume_info by CharId in file order; costume number n is
	/// entry n - 1.
	/// </summary>
	private List<RaidCostumeInfo>[] _arrCostume = new List<RaidCostumeInfo>[4];
	// per quest kind (E_QUEST_TYPE), one row per quest level
	private List<QuestInfo>[] _arrQuestInfo;
	/// <summary>
	/// Scanned front to back by GetEvolGetPercent, which keeps the last row whose Idx is at or
	/// below the stage, so rows are expected in ascending Idx order.
	/// </summary>
	private List<EvolGetInfo> _arrEvolGet = new List<EvolGetInfo>();
	/// <summary>
	/// Read the same way by GetStatueStoneData.
	/// </summary>
	private List<StatueStoneInfo> _arrStatueStone = new List<StatueStoneInfo>();
	// index = E_SOULBOX - 1
	private List<SoulBoxInfo> _arrSoulBox = new List<SoulBoxInfo>();
	#endregion

	#region player state
	/// <summary>
	/// The stage, currency and revive values are kept as strings made by XorEncrypt and decoded
	/// through the matching XorDecrypt call on every get.
	/// </summary>
	private string _sStage;
	private string _sHighStage;
	private string _sGold;
	private string _sJewel;
	private string _sPoint;
	private string _sRaidPoint;
	private string _sStatueStone;
	private string _sReviveCount;
	/// <summary>
	/// Minutes in total across sessions; SetTotalPlayTime adds to it.
	/// </summary>
	private int _iTotalPlayTime;
	private int _iCurrentPlayTime;
	private int _iReviewCheck;
	private int _iPackageStage, _iPackageStage2, _iPackageStage3, _iPackageStage4;
	/// <summary>
	/// These fixed-size arrays are zeroed by InitData and then overwritten from the save; their
	/// lengths bound the indexes that the getters accept.
	/// </summary>
	public int[] arrLimitJewel = new int[6];
	public int[] arrRaidPointShop = new int[4];
	public int[] arrPack3Data = new int[7];
	public int[] arrPack4Data = new int[5];
	// one clear flag per stage % 10
	public int[] arrPet3Stage = new int[10];

	/// <summary>
	/// The hero's current evolution type, an index into arrEvol[hero].
	/// </summary>
	private int[] _arrPlayerEvol = new int[4];
	public List<int>[] arrPlayerEvolStone = new List<int>[4];
	/// <summary>
	/// Kept as a double; GetPlayerSoulValue turns it into a capped percent.
	/// </summary>
	private double[] _arrPlayerSoulCount = new double[4];
	/// <summary>
	/// An index into arrStatue, clamped by SetPlayerStatue.
	/// </summary>
	private int[] _arrPlayerStatue = new int[4];
	/// <summary>
	/// Per hero, one 0/1 entry for each costume row, so it is indexed by costume number - 1.
	/// </summary>
	public List<int>[] arrPlayerCostume = new List<int>[4];
	// equipped costume number, 0 none
	private int[] _arrPlayerCostumeEquip = new int[4];

	// skill slots 1..6
	private bool[] _arrSkillSlot = new bool[7];

	// seconds left
	private int _iTimeBuffGold, _iTimeBuffSpeed, _iTimeBuffAtk;
	/// <summary>
	/// Ad cool-downs in seconds, set as given and not added.
	/// </summary>
	private int _iAdsGoldDelay, _iAdsJewelDelay, _iAdsReviveDelay, _iAdsSpeedDelay;

	// quest level per kind (1 = the first row), and the kind's counter
	public int[] arrQuest;
	/// <summary>
	/// Sized in LoadTables to the number of quest kinds, which can be larger than the four
	/// E_QUEST_TYPE names.
	/// </summary>
	private double[] _arrQuestValue;
	// raid quest: the last paid step per kind, and the kind's value
	public int[] arrRaidQuest = new int[1];
	/// <summary>
	/// Both raid quest arrays have one entry, so only E_RAIDQUEST_TYPE value 0 can be indexed.
	/// </summary>
	private int[] _arrRaidQuestValue = new int[1];

	/// <summary>
	/// Seconds until the free soul box; the setter floors it at 0.
	/// </summary>
	private int _iFreeSoulBoxTime;
	// clear box: time left, stage clears counted, reward
	public int[] arrClearSoulBox = new int[3];
	/// <summary>
	/// E_SOULBOX value of each of the three slots; SetDropSoulBox treats NONE as an empty slot.
	/// </summary>
	public int[] arrSoulBoxType = new int[3];
	public int[] arrSoulBoxTime = new int[3];
	public int[] arrSoulBoxReward = new int[3];

	/// <summary>
	/// Coupon codes already used; IsCouponUsed matches them exactly.
	/// </summary>
	public List<string> arrCouponData = new List<string>();
	#endregion

	#region session state (not saved)
	/// <summary>
	/// Session fields are filled at run time by setters and are not written by any save call in
	/// this class.
	/// </summary>
	private string _sNickName;
	private int _iComebackStage, _iComebackStagePass, _iComebackTime, _iOutCount;
	private int _iDailyJewel, _iDailyRaidPoint;
	private int _iRaidWave, _iRaidPrice;
	private double _dRaidBossHp;
	/// <summary>
	/// Nothing in this class changes it, so GetInspect returns 0 unless another script writes the
	/// field.
	/// </summary>
	private int _iInspect = 0;

	/// <summary>
	/// Each ranking has 100 entries made up front, so a caller can fill any of ranks 0 to 99
	/// without a null check.
	/// </summary>
	public RankInfo[] stageTotalRank = NewRank();
	public RankInfo[] stageHighRank = NewRank();
	public RankInfo[] reviveRank = NewRank();
	public RankInfo[] raidRank = NewRank();
	#endregion

	/// <summary>
	/// Order matters: the tables must exist before InitData sizes per-row lists from them, and
	/// InitData must zero the state before the save is loaded on top of it.
	/// </summary>
	void Awake()
	{
		// Set first, so any call through Instance during the loads below already finds this
		// object.
		_instance = this;
		// Also sizes arrQuest and _arrQuestValue, which InitData loops over.
		LoadTables();
		InitData();
		// Loads after InitData; because currency setters add, a loaded amount lands on 0 instead
		// of on a stale value.
		PrefsMgr.Instance.LoadData();

		// the time away since the game was last left, paid at start (MainUI.SetOutGold)
		string left = SecurityPlayerPrefs.GetString("LeaveTime", string.Empty);
		// An empty string means no leave time was stored, as after a normal resume.
		if (left != string.Empty)
		{
			// The stored value is DateTime ticks; for example, leaving 90 minutes ago gives 5400
			// seconds. A string that long.Parse cannot read throws here, before the later steps
			// run.
			SetComebackTime((int)(System.DateTime.Now - new System.DateTime(long.Parse(left))).TotalSeconds);
			// Runs after LoadData, so it records the saved stage and not the stage 1 that InitData
			// set.
			SetComebackStage(GetStage());
			// Cleared so the same absence is not paid again on the next Awake.
			SecurityPlayerPrefs.SetString("LeaveTime", string.Empty);
		}
	}

	// left: now; back (the server's comeback time pays that): none
	void OnApplicationPause(bool pause)
	{
		// true writes the current ticks that Awake reads; false clears them, so only a pause that
		// is not resumed before the next start counts as time away.
		SecurityPlayerPrefs.SetString("LeaveTime", pause ? System.DateTime.Now.Ticks.ToString() : string.Empty);
	}

	void OnApplicationQuit()
	{
		// Quitting is stored like a pause, so time after a quit also counts at the next start.
		OnApplicationPause(true);
	}

	static RankInfo[] NewRank()
	{
		// Allocated with all 100 entries already created.
		RankInfo[] arr = new RankInfo[100];
		for (int i = 0; i < arr.Length; i++)
			arr[i] = new RankInfo();
		return arr;
	}

	static JSONNode LoadTable(string name)
	{
		// The asset name is the file name without extension; a missing asset makes .text throw a
		// NullReferenceException here.
		return JSON.Parse(Resources.Load<TextAsset>(name).text);
	}

	/// <summary>
	/// Goes through a double and casts to long, so 1.9 gives 1 and -1.9 gives -1, and whole numbers
	/// above 2^53 lose exactness.
	/// </summary>
	static long L(JSONNode n) { return (long)n.AsDouble; }

	#region tables
	void LoadTables()
	{
		// Each loop below reads one JSON array; t.Count is its row count, so an empty array leaves
		// the list empty.
		JSONNode t = LoadTable("PlayerLevel_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			JSONNode a = r["Atk"], d = r["Def"];
			// Level is passed twice; Atk and Def are four-element arrays, one stat per hero index
			// 0 to 3.
			arrPlayerLevel.Add(new PlayerLevelInfo(r["Level"].AsInt, r["Level"].AsInt, L(r["Price"]),
				L(a[0]), L(d[0]), L(a[1]), L(d[1]), L(a[2]), L(d[2]), L(a[3]), L(d[3])));
		}

		// Skills keyed by their Idx so that Player_info can look them up; a repeated Idx keeps the
		// later row.
		Dictionary<int, SkillInfo> skills = new Dictionary<int, SkillInfo>();
		t = LoadTable("Skill_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			skills[r["Idx"].AsInt] = new SkillInfo(r["Idx"].AsInt, r["Name"], r["Image"].AsInt, r["Type"].AsInt, r["Turn"].AsInt, r["Target"].AsInt,
				r["Buff"].AsInt, r["CC"].AsInt, r["CCPer"].AsDouble, r["CCTurn"].AsInt, r["Value"].AsDouble, r["UpValue"].AsDouble,
				r["UpPrice"].AsInt, r["UpPriceRate"].AsInt, r["MaxLv"].AsInt, r["Content"]);
		}

		t = LoadTable("Player_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			PlayerInfo info = new PlayerInfo(r["Idx"].AsInt, r["Class"].AsInt, r["Name"], r["Atk"].AsInt, r["Hp"].AsInt, r["CriPer"].AsInt, r["CriDmg"].AsInt,
				r["Skill1"].AsInt, r["Skill2"].AsInt, r["Skill3"].AsInt, r["Content"], r["Content1"], r["Content2"], r["Content3"], r["Unlock"].AsInt);
			// Each hero's three skills are tied to player levels 1, 10 and 20 through the
			// PlayerLevelType values; a skill Idx not in Skill_info throws KeyNotFoundException.
			info.SetSkill(skills[r["Skill1"].AsInt], (int)GameMgr.PlayerLevelType.STEP_IDX_1);
			info.SetSkill(skills[r["Skill2"].AsInt], (int)GameMgr.PlayerLevelType.STEP_IDX_10);
			info.SetSkill(skills[r["Skill3"].AsInt], (int)GameMgr.PlayerLevelType.STEP_IDX_20);
			_arrPlayer.Add(info);
		}

		t = LoadTable("Pet_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			PetInfo info = new PetInfo();
			info.SetPetInfo(r["Idx"].AsInt, r["Name"], r["Content"], r["PetContent"], r["Turn"].AsInt, r["MaxLv"].AsInt, r["Unlock"].AsInt,
				r["Price"].AsInt, r["PriceUp"].AsInt, r["PriceMax"].AsInt);
			// Exactly three skill entries are read for every pet; fewer in the JSON give empty
			// nodes.
			for (int k = 0; k < 3; k++)
			{
				JSONNode s = r["Skill"][k];
				info.PetSkillInfo(k, s["Name"], s["Content"], s["Unlock"].AsInt, s["Value"].AsInt, s["ValueUp"].AsInt, s["ValueMax"].AsInt);
			}
			arrPet.Add(info);
		}

		t = LoadTable("Shop_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			ShopInfo info = new ShopInfo(r["Idx"].AsInt, r["Name"], r["Count"].AsInt, r["Price"].AsInt, r["PriceType"].AsInt, r["Content"], r["IosPrice"]);
			info.setBillcode(r["Billcode"]);
			arrShop.Add(info);
		}

		t = LoadTable("RaidShop_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			RaidShopInfo info = new RaidShopInfo(r["Idx"].AsInt, r["Name"], r["Value"].AsInt, r["Price"].AsInt, r["IosPrice"], r["Type"].AsInt, r["Content"]);
			info.setBillcode(r["Billcode"]);
			arrRaidShop.Add(info);
		}

		t = LoadTable("RaidBoss_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			RaidBossInfo info = new RaidBossInfo();
			info.SetRaidBossInfo(r["Idx"].AsInt, r["Name"], r["BossId"].AsInt, L(r["ClearPoint"]), L(r["BlockGold"]), L(r["BossHp"]), L(r["BossAtk"]));
			// Reads BossCCNum.MAX entries, each an array of three numbers.
			for (int k = 0; k < (int)GameMgr.BossCCNum.MAX; k++)
			{
				JSONNode cc = r["CC"][k];
				info.SetRaidBossCC(k, cc[0].AsInt, cc[1].AsInt, cc[2].AsInt);
			}
			arrRaidBoss.Add(info);
		}

		// The lists exist before filling because rows are added by CharId, and each CharId must be
		// between 0 and 3.
		for (int i = 0; i < 4; i++)
			_arrCostume[i] = new List<RaidCostumeInfo>();
		t = LoadTable("RaidCostume_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			RaidCostumeInfo info = new RaidCostumeInfo();
			info.SetInfo(r["Idx"].AsInt, r["Name"], r["CharId"].AsInt, r["Atk"].AsInt, r["Hp"].AsInt, r["Gem"].AsInt, r["Point"].AsDouble);
			_arrCostume[info.GetCharId()].Add(info);
		}

		t = LoadTable("RaidQuest_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			RaidQuestInfo info = new RaidQuestInfo();
			info.SetQuestInfo(r["Idx"].AsInt, r["Title"], r["QuestType"].AsInt, r["QuestValue"].AsInt, r["RewardType"].AsInt, r["RewardValue"].AsInt);
			arrRaidQuestInfo.Add(info);
		}

		t = LoadTable("Quest_info");
		List<QuestInfo> quests = new List<QuestInfo>();
		// The kind count is the highest QuestType plus 1; QuestType values 0 and 8 give 9 kinds,
		// with empty lists for any kinds in between.
		int kinds = 0;
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			QuestInfo info = new QuestInfo();
			info.SetQuestInfo(r["Idx"].AsInt, r["Title"], r["Value"].AsInt, r["ValueType"].AsInt, r["QuestValue"].AsDouble, r["QuestType"].AsInt, r["QuestMaxValue"].AsDouble);
			quests.Add(info);
			kinds = Mathf.Max(kinds, info.GetQuestType() + 1);
		}
		_arrQuestInfo = new List<QuestInfo>[kinds];
		for (int i = 0; i < kinds; i++)
			_arrQuestInfo[i] = quests.FindAll(x => x.GetQuestType() == i);
		// arrQuest holds levels and _arrQuestValue holds counters, one of each per kind.
		arrQuest = new int[kinds];
		_arrQuestValue = new double[kinds];

		t = LoadTable("ReviveTreasure_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			arrReviveTreasure.Add(new ReviveTreasureInfo(r["Idx"].AsInt, r["Name"], r["Function"].AsInt, r["Class"].AsInt, r["Value"].AsDouble,
				r["Price"].AsInt, r["PriceRate"].AsInt, r["MaxLv"].AsInt, r["Content"]));
		}

		for (int i = 0; i < 5; i++)
			arrTreasure[i] = new List<TreasureInfo>();
		t = LoadTable("Treasure_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			// Two separate objects per row: the first is the owned treasure whose level InitData
			// and the save change, the second belongs to the illustrated book.
			arrTreasure[r["Class"].AsInt].Add(NewTreasure(r));
			arrTreasureBook.Add(NewTreasure(r));
		}
		// Book entries are pinned at level 1 for the preview and are not touched by InitData.
		for (int i = 0; i < arrTreasureBook.Count; i++)
			arrTreasureBook[i].SetLevel(1);

		for (int i = 0; i < 4; i++)
			arrEvol[i] = new List<EvolInfo>();
		t = LoadTable("Evol_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			EvolInfo info = new EvolInfo();
			info.SetInfo(r["Idx"].AsInt, r["Char"].AsInt, r["Type"].AsInt, r["Name"], r["Atk"].AsInt, r["Hp"].AsInt, r["Need"].AsInt, r["Per"].AsInt);
			// Grouped by the row's character type, which must be between 0 and 3.
			arrEvol[info.GetCharacterType()].Add(info);
		}

		t = LoadTable("EvolGet_info");
		for (int i = 0; i < t.Count; i++)
		{
			EvolGetInfo info = new EvolGetInfo();
			info.SetInfo(t[i]["Idx"].AsInt, t[i]["Value"].AsDouble);
			_arrEvolGet.Add(info);
		}

		t = LoadTable("Daily_info");
		for (int i = 0; i < t.Count; i++)
		{
			DailyInfo info = new DailyInfo();
			info.SetInfo(t[i]["Idx"].AsInt, t[i]["Type"].AsInt, t[i]["Value"].AsInt);
			arrDaily.Add(info);
		}

		t = LoadTable("Statue_info");
		for (int i = 0; i < t.Count; i++)
		{
			StatueInfo info = new StatueInfo();
			info.SetInfo(t[i]["Idx"].AsInt, t[i]["Per"].AsInt, t[i]["Stat"].AsDouble, t[i]["Price"].AsDouble);
			arrStatue.Add(info);
		}

		t = LoadTable("StatueStone_info");
		for (int i = 0; i < t.Count; i++)
		{
			StatueStoneInfo info = new StatueStoneInfo();
			info.SetInfo(t[i]["Idx"].AsInt, t[i]["Value"].AsInt);
			_arrStatueStone.Add(info);
		}

		t = LoadTable("SoulBox_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			SoulBoxInfo info = new SoulBoxInfo();
			info.SetInfo(r["Idx"].AsInt, r["Name"], r["Per"].AsInt, r["Time"].AsInt, r["Price"].AsInt, r["Soul"].AsInt, r["MaxJewel"].AsInt,
				r["Gold"].AsInt, r["Point"].AsDouble, r["Jewel"].AsInt);
			_arrSoulBox.Add(info);
		}

		// equipment rows are grades; each grade makes "Levels" steps
		for (int h = 0; h < 4; h++)
			for (int k = 0; k < 3; k++)
				_arrItem[h, k] = new List<ItemInfo>();
		t = LoadTable("Item_info");
		// First pass: totals the levels of every grade per hero and slot, so each item can carry
		// the last index of its whole list.
		int[,] maxIdx = new int[4, 3];
		for (int i = 0; i < t.Count; i++)
			maxIdx[t[i]["Class"].AsInt, t[i]["Type"].AsInt] += t[i]["Levels"].AsInt;
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			int h = r["Class"].AsInt, k = r["Type"].AsInt;
			List<ItemInfo> list = _arrItem[h, k];
			// Second pass: each grade row turns into Levels items, numbered by their position in
			// the list.
			for (int lv = 1; lv <= r["Levels"].AsInt; lv++)
			{
				// Example: weapon grades with Levels 10 and 5 give 15 items, max index 14; the
				// second grade's level 3 is item 12, with value Value + UpValue * 2 and price
				// Price + UpPrice * 2.
				list.Add(new ItemInfo(list.Count, h, k, r["Image"].AsInt, lv, maxIdx[h, k] - 1, r["Name"], r["Content"],
					r["Value"].AsDouble + r["UpValue"].AsDouble * (lv - 1), r["Value2"].AsDouble + r["UpValue2"].AsDouble * (lv - 1),
					L(r["Price"]) + L(r["UpPrice"]) * (lv - 1)));
			}
		}

		for (int i = 0; i < 4; i++)
		{
			arrParticle_1[i] = new List<RaidParticleInfo>();
			arrParticle_2[i] = new List<RaidParticleInfo>();
			arrParticle_3[i] = new List<RaidParticleInfo>();
		}
		t = LoadTable("RaidParticle_info");
		for (int i = 0; i < t.Count; i++)
		{
			JSONNode r = t[i];
			RaidParticleInfo info = new RaidParticleInfo(r["Idx"].AsInt, r["Class"].AsInt, r["Type"].AsInt, r["Image"].AsInt, r["Name"], r["Content"],
				r["Price"].AsInt, r["PassivePrice"].AsInt, r["Value"].AsDouble, r["Value2"].AsDouble);
			// Type 1 to 3 picks the aura list through Type - 1, and Class picks the hero.
			GetParticleList(r["Type"].AsInt - 1)[r["Class"].AsInt].Add(info);
		}
	}

	static TreasureInfo NewTreasure(JSONNode r)
	{
		return new TreasureInfo(r["Idx"].AsInt, r["Class"].AsInt, r["Name"], r["Value"].AsDouble, L(r["Price"]), L(r["PriceRate"]), r["MaxLv"].AsInt, r["Content"]);
	}

	/// <summary>
	/// Any kind other than 0 and 1 maps to the third list.
	/// </summary>
	List<RaidParticleInfo>[] GetParticleList(int kind)
	{
		if (kind == 0) return arrParticle_1;
		if (kind == 1) return arrParticle_2;
		return arrParticle_3;
	}
	#endregion

	#region lifecycle / account
	// a new game; the currencies start at 0 because loading a save adds to them
	public void InitData()
	{
		// Plain setters without isSave, so a new game writes nothing until something saves.
		SetStage(1);
		SetHighStage(1);
		_sGold = FenvotroEncrypt.XorEncrypt(0);
		_sJewel = FenvotroEncrypt.XorEncrypt(0);
		_sPoint = FenvotroEncrypt.XorEncrypt(0);
		_sRaidPoint = FenvotroEncrypt.XorEncrypt(0);
		_sStatueStone = FenvotroEncrypt.XorEncrypt(0);
		SetReviveCount(0);
		_iTotalPlayTime = 0;
		_iReviewCheck = 0;
		_iPackageStage = _iPackageStage2 = _iPackageStage3 = _iPackageStage4 = 0;
		System.Array.Clear(arrLimitJewel, 0, arrLimitJewel.Length);
		System.Array.Clear(arrRaidPointShop, 0, arrRaidPointShop.Length);
		System.Array.Clear(arrPack3Data, 0, arrPack3Data.Length);
		System.Array.Clear(arrPack4Data, 0, arrPack4Data.Length);
		System.Array.Clear(arrPet3Stage, 0, arrPet3Stage.Length);

		// Resets the four heroes; _arrPlayer must hold at least four rows.
		for (int i = 0; i < 4; i++)
		{
			PlayerInfo player = _arrPlayer[i];
			player.SetLevel(1);
			player.SetWeaponIdx(0);
			player.SetDefenceIdx(0);
			player.SetAccessoryIdx(0);
			player.SetParticleIdx_1(0);
			player.SetParticleIdx_2(0);
			player.SetParticleIdx_3(0);
			player.GetSkill1().setLevel(1);
			player.GetSkill2().setLevel(1);
			player.GetSkill3().setLevel(1);

			_arrPlayerEvol[i] = 0;
			// One zeroed stone counter per evolution row of the hero, so the list length follows
			// Evol_info.
			arrPlayerEvolStone[i] = new List<int>(new int[arrEvol[i].Count]);
			_arrPlayerSoulCount[i] = 0;
			_arrPlayerStatue[i] = 0;
			// One zeroed ownership flag per costume row of the hero.
			arrPlayerCostume[i] = new List<int>(new int[_arrCostume[i].Count]);
			_arrPlayerCostumeEquip[i] = 0;

			// Every aura of the hero is marked as not bought.
			for (int k = 0; k < arrParticle_1[i].Count; k++) arrParticle_1[i][k].SetBuy(0);
			for (int k = 0; k < arrParticle_2[i].Count; k++) arrParticle_2[i][k].SetBuy(0);
			for (int k = 0; k < arrParticle_3[i].Count; k++) arrParticle_3[i][k].SetBuy(0);
		}

		// Level 0 for each pet row.
		for (int i = 0; i < arrPet.Count; i++)
			arrPet[i].setLevel(0);

		for (int i = 0; i < 5; i++)
		{
			for (int k = 0; k < arrTreasure[i].Count; k++)
			{
				arrTreasure[i][k].SetLevel(0);
				arrTreasure[i][k].SetBuyOrder(0);
				arrTreasure[i][k].SetBuyPoint(0);
			}
		}
		for (int i = 0; i < arrReviveTreasure.Count; i++)
			arrReviveTreasure[i].SetLevel(0);

		// Opens slots 1 to 6; slot 0 is left false.
		for (int i = 1; i < _arrSkillSlot.Length; i++)
			_arrSkillSlot[i] = true;

		_iTimeBuffGold = _iTimeBuffSpeed = _iTimeBuffAtk = 0;
		_iAdsGoldDelay = _iAdsJewelDelay = _iAdsReviveDelay = _iAdsSpeedDelay = 0;

		// Level 1 points at the first row of the kind; every kind, including those past
		// E_QUEST_TYPE, gets a zero counter.
		for (int i = 0; i < arrQuest.Length; i++)
		{
			arrQuest[i] = 1;
			SetInitQuestValue((E_QUEST_TYPE)i, 0);
		}
		System.Array.Clear(arrRaidQuest, 0, arrRaidQuest.Length);
		System.Array.Clear(_arrRaidQuestValue, 0, _arrRaidQuestValue.Length);

		_iFreeSoulBoxTime = 0;
		System.Array.Clear(arrClearSoulBox, 0, arrClearSoulBox.Length);
		System.Array.Clear(arrSoulBoxType, 0, arrSoulBoxType.Length);
		System.Array.Clear(arrSoulBoxTime, 0, arrSoulBoxTime.Length);
		System.Array.Clear(arrSoulBoxReward, 0, arrSoulBoxReward.Length);

		arrCouponData.Clear();

		// the heroes start with full hp
		for (int i = 0; i < 4; i++)
			_arrPlayer[i].SetCurrentHp(_arrPlayer[i].GetHp());
	}

	public string GetNickName() { return _sNickName; }
	public void SetNickName(string nickName) { _sNickName = nickName; }

	// no Game Center sign-in: the device id is the account
	public bool IsGuest() { return !FenvotroGameCenter.Instance.IsSignedIn(); }

	public int GetReviewCheck() { return _iReviewCheck; }
	/// <summary>
	/// The one setter here whose value has no default parameter; saving goes into the play-data
	/// blob.
	/// </summary>
	public void SetReviewCheck(int value, bool isSave = false)
	{
		_iReviewCheck = value;
		if (isSave) PrefsMgr.Instance.SavePlayData();
	}
	#endregion

	#region stage / progress
	/// <summary>
	/// Decoded on every read; SetStage replaces the value, unlike the currency setters.
	/// </summary>
	public int GetStage() { return FenvotroEncrypt.XorDecryptInt(_sStage); }
	public void SetStage(int stage, bool isSave = false)
	{
		_sStage = FenvotroEncrypt.XorEncrypt(stage);
		if (isSave) PrefsMgr.Instance.SavePlayData();
	}

	public int GetHighStage() { return FenvotroEncrypt.XorDecryptInt(_sHighStage); }
	public void SetHighStage(int stage, bool isSave = false)
	{
		_sHighStage = FenvotroEncrypt.XorEncrypt(stage);
		if (isSave) PrefsMgr.Instance.SavePlayData();
	}

	/// <summary>
	/// A fixed 100; GetRevivePoint pays nothing below it.
	/// </summary>
	public int GetReviveStage() { return REVIVE_STAGE; }

	// minutes played; the setter adds
	public int GetTotalPlayTime() { return _iTotalPlayTime; }
	public void SetTotalPlayTime(int minutes, bool isSave = false)
	{
		_iTotalPlayTime += minutes;
		if (isSave) PrefsMgr.Instance.SavePlayData();
	}

	// minutes played in this session; the setter adds
	public void SetCurrentPlayTime(int minutes) { _iCurrentPlayTime += minutes; }
	public int GetCurrentPlayTime() { return _iCurrentPlayTime; }

	/// <summary>
	/// The comeback values are filled by Awake from the leave time and are not saved.
	/// </summary>
	public int GetComebackStage() { return _iComebackStage; }
	public void SetComebackStage(int stage) { _iComebackStage = stage; }
	public int GetComebackStagePass() { return _iComebackStagePass; }
	public void SetComebackStagePass(int stageCnt) { _iComebackStagePass = stageCnt; }
	public int GetComebackTime() { return _iComebackTime; }
	public void SetComebackTime(int time) { _iComebackTime = time; }

	// seconds since the server last answered the connect check
	public int GetOutCount() { return _iOutCount; }
	public void SetOutCount(int count) { _iOutCount = count; }
	public void SetOutCountAdd(int count) { _iOutCount += count; }

	// statue stones a clear of the stage gives: the row with the highest start stage <= stage
	public int GetStatueStoneData(int stage)
	{
		// Example with rows Idx 1 → 1, 50 → 2, 100 → 3: stage 75 keeps 2; a stage below every Idx
		// gives 0.
		int value = 0;
		for (int i = 0; i < _arrStatueStone.Count; i++)
			if (_arrStatueStone[i].GetIdx() <= stage) value = _arrStatueStone[i].GetValue();
		return value;
	}

	// percent chance of an evolution stone on a clear of the stage, by the same rule
	public float GetEvolGetPercent(int stage)
	{
		// Uses the same last-matching-row rule as GetStatueStoneData, on EvolGet_info, and returns
		// 0 below the first row.
		double value = 0;
		for (int i = 0; i < _arrEvolGet.Count; i++)
			if (_arrEvolGet[i].GetIdx() <= stage) value = _arrEvolGet[i].GetValue();
		return (float)value;
	}

	/// <summary>
	/// stageIdx is stage % 10, between 0 and 9.
	/// </summary>
	public int GetPet3_StageData(int stageIdx) { return arrPet3Stage[stageIdx]; }
	public void SetPet3_StageData(int stageIdx, int value, bool isSave = false)
	{
		arrPet3Stage[stageIdx] = value;
		if (isSave) PrefsMgr.Instance.SavePet3StageData();
	}

	public void InitPet3StageData(bool isSave)
	{
		// Zeroes all ten flags; saving goes to the pet-3 blob only.
		System.Array.Clear(arrPet3Stage, 0, arrPet3Stage.Length);
		if (isSave) PrefsMgr.Instance.SavePet3StageData();
	}
	#endregion

	#region currencies (the setters add)
	public double GetGold() { return FenvotroEncrypt.XorDecryptDouble(_sGold); }
	/// <summary>
	/// Adds: with 250 gold, SetGold(-100) leaves 150; no lower bound is checked here.
	/// </summary>
	public void SetGold(double value, bool isSave = false)
	{
		_sGold = FenvotroEncrypt.XorEncrypt(GetGold() + value);
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}

	/// <summary>
	/// The one way in this class to set gold outright instead of adding to it; it does not save.
	/// </summary>
	public void InitGold() { _sGold = FenvotroEncrypt.XorEncrypt(0); }

	// gold is doubled while the gold buff runs
	public double GetGoldBuffRate() { return GetTimeBuffGold() > 0 ? 2.0 : 1.0; }

	public long GetJewel() { return FenvotroEncrypt.XorDecryptLong(_sJewel); }
	/// <summary>
	/// Adds like SetGold, in whole numbers.
	/// </summary>
	public void SetJewel(long value, bool isSave = false)
	{
		_sJewel = FenvotroEncrypt.XorEncrypt(GetJewel() + value);
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}

	public double GetPoint() { return FenvotroEncrypt.XorDecryptDouble(_sPoint); }
	public void SetPoint(double value, bool isSave = false)
	{
		_sPoint = FenvotroEncrypt.XorEncrypt(GetPoint() + value);
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}

	public long GetRaidPoint() { return FenvotroEncrypt.XorDecryptLong(_sRaidPoint); }
	public void SetRaidPoint(long value, bool isSave = false)
	{
		_sRaidPoint = FenvotroEncrypt.XorEncrypt(GetRaidPoint() + value);
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}

	public double GetStatueStone() { return FenvotroEncrypt.XorDecryptDouble(_sStatueStone); }
	public void SetStatueStone(double value, bool isSave = false)
	{
		_sStatueStone = FenvotroEncrypt.XorEncrypt(GetStatueStone() + value);
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}

	// monthly-pass days left, as the server tells
	public int GetDailyJewel() { return _iDailyJewel; }
	public void SetDailyJewel(int days) { _iDailyJewel = days; }
	public int GetDailyRaidPoint() { return _iDailyRaidPoint; }
	public void SetDailyRaidPoint(int days) { _iDailyRaidPoint = days; }

	// one-time offers bought (1) or not (0)
	public int GetLimitJewel(int idx) { return arrLimitJewel[idx]; }
	public void SetLimitJewel(int idx, int value, bool isSave = false)
	{
		arrLimitJewel[idx] = value;
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}

	public int GetRaidPointShop(int idx) { return arrRaidPointShop[idx]; }
	public void SetRaidPointShop(int idx, int value, bool isSave = false)
	{
		arrRaidPointShop[idx] = value;
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}
	#endregion

	#region players
	/// <summary>
	/// Both pairs of overloads return the same list entry, either by index or by enum.
	/// </summary>
	public PlayerInfo GetPlayer(int playerIdx) { return _arrPlayer[playerIdx]; }
	public PlayerInfo GetPlayer(GameMgr.PLAYER player) { return _arrPlayer[(int)player]; }
	public PlayerInfo GetPlayerData(int playerIdx) { return _arrPlayer[playerIdx]; }
	public PlayerInfo GetPlayerData(GameMgr.PLAYER player) { return _arrPlayer[(int)player]; }

	public PlayerLevelInfo GetLevelData(int level)
	{
		// Clamped into the table: level 0 reads row 0, and a level past the end reads the last
		// row.
		return arrPlayerLevel[Mathf.Clamp(level, 1, arrPlayerLevel.Count) - 1];
	}

	/// <summary>
	/// idx is the list index across all grades (0 = first level of the first grade), as built in
	/// LoadTables.
	/// </summary>
	public ItemInfo GetWeapon(GameMgr.PLAYER player, int idx) { return _arrItem[(int)player, (int)E_ITEM.WEAPON][idx]; }
	public ItemInfo GetDefense(GameMgr.PLAYER player, int idx) { return _arrItem[(int)player, (int)E_ITEM.DEFENCE][idx]; }
	public ItemInfo GetAccessory(GameMgr.PLAYER player, int idx) { return _arrItem[(int)player, (int)E_ITEM.ACCESSORY][idx]; }

	public bool IsSkillSlot(int idx) { return _arrSkillSlot[idx]; }
	/// <summary>
	/// Saved to its own blob through SaveSkillSlot.
	/// </summary>
	public void SetSkillSlot(int idx, bool open, bool isSave)
	{
		_arrSkillSlot[idx] = open;
		if (isSave) PrefsMgr.Instance.SaveSkillSlot();
	}
	#endregion

	#region evolution / souls / statues
	public List<EvolInfo> GetEvol(int playerIdx) { return arrEvol[playerIdx]; }
	public EvolInfo GetEvolData(int playerIdx, int evolType) { return arrEvol[playerIdx][evolType]; }

	public int GetPlayerEvol(int playerIdx) { return _arrPlayerEvol[playerIdx]; }
	/// <summary>
	/// Stores the type index outright; it does not check that the stones are enough.
	/// </summary>
	public void SetPlayerEvol(int playerIdx, int evolType, bool isSave)
	{
		_arrPlayerEvol[playerIdx] = evolType;
		if (isSave) PrefsMgr.Instance.SavePlayerData();
	}

	public int GetPlayerEvolStone(int playerIdx, int evolType) { return arrPlayerEvolStone[playerIdx][evolType]; }
	public void SetPlayerEvolStone(int playerIdx, int evolType, int count, bool isSave)
	{
		arrPlayerEvolStone[playerIdx][evolType] = count;
		if (isSave) PrefsMgr.Instance.SaveEvolStoneData();
	}

	// one stone of a random hero and evolution that still needs stones
	public void SetPlayerEvolStoneBuy(bool isSave)
	{
		// Each candidate is hero * 100 + evolution, so the scheme holds only while a hero has
		// fewer than 100 evolution rows.
		List<int> open = new List<int>();
		for (int i = 0; i < 4; i++)
			for (int k = 0; k < arrEvol[i].Count; k++)
				if (GetPlayerEvolStone(i, k) < GetEvolData(i, k).GetNeed())
					open.Add(i * 100 + k);
		// When every stone is already complete, nothing changes and nothing is saved.
		if (open.Count == 0)
			return;

		// Example: a pick of 203 adds one stone to hero 2, evolution 3.
		int pick = open[Random.Range(0, open.Count)];
		SetPlayerEvolStone(pick / 100, pick % 100, GetPlayerEvolStone(pick / 100, pick % 100) + 1, isSave);
	}

	// attack and hp percent from the hero's souls
	public double GetPlayerSoulValue(int playerIdx)
	{
		// Example: 500 souls give 500 * 0.03 = 15.0 percent; 1500 souls would give 45, which is
		// capped at 30.
		return System.Math.Min(System.Math.Round(_arrPlayerSoulCount[playerIdx] * SOUL_VALUE, 2), SOUL_VALUE_MAX);
	}

	public double GetPlayerSoulCount(int playerIdx) { return _arrPlayerSoulCount[playerIdx]; }
	public void SetPlayerSoulCount(int playerIdx, double count, bool isSave)
	{
		_arrPlayerSoulCount[playerIdx] = count;
		if (isSave) PrefsMgr.Instance.SavePlayerData();
	}

	public StatueInfo GetStatueData(int level) { return arrStatue[level]; }

	public int GetPlayerStatue(int playerIdx) { return _arrPlayerStatue[playerIdx]; }
	public void SetPlayerStatue(int playerIdx, int level, bool isSave)
	{
		// Kept inside the table rows, so adding past the top stays at the last level.
		_arrPlayerStatue[playerIdx] = Mathf.Clamp(level, 0, arrStatue.Count - 1);
		if (isSave) PrefsMgr.Instance.SavePlayerData();
	}

	public void SetPlayerStatueAdd(int playerIdx, int add, bool isSave)
	{
		// add may be negative; the clamp stops the level at 0.
		SetPlayerStatue(playerIdx, GetPlayerStatue(playerIdx) + add, isSave);
	}

	public int GetPlayerStatueTotalLevel()
	{
		int total = 0;
		for (int i = 0; i < 4; i++)
			total += GetPlayerStatue(i);
		return total;
	}

	// percent every hero gains: the four statues' stats added
	public double GetPlayerStatueTotalStat()
	{
		double total = 0;
		// Level 0 reads row 0 too, so its stat counts for each hero.
		for (int i = 0; i < 4; i++)
			total += GetStatueData(GetPlayerStatue(i)).GetStat();
		return total;
	}
	#endregion

	#region costumes
	public List<RaidCostumeInfo> GetCostumeData(int playerIdx) { return _arrCostume[playerIdx]; }

	// percent of the costume number costumeIdx (0 none): attack for OS_IDLE, hp for OS_SPAWN
	public int GetCostumeValue(GameMgr.PLAYER player, int costumeIdx, int objState)
	{
		// Costume number 0 means none worn and gives 0.
		if (costumeIdx < 1)
			return 0;
		RaidCostumeInfo info = _arrCostume[(int)player][costumeIdx - 1];
		// Any state other than OS_IDLE returns the hp value.
		return objState == (int)GameMgr.ObjState.OS_IDLE ? info.GetAtk() : info.GetHp();
	}

	// owned (1) or not (0)
	public int GetPlayerCostume(int playerIdx, int costumeIdx) { return arrPlayerCostume[playerIdx][costumeIdx]; }
	public void SetPlayerCostume(int playerIdx, int costumeIdx, int value, bool isSave)
	{
		arrPlayerCostume[playerIdx][costumeIdx] = value;
		if (isSave) PrefsMgr.Instance.SaveCostumeData();
	}

	public int GetPlayerCostumeEquip(int playerIdx) { return _arrPlayerCostumeEquip[playerIdx]; }
	public void SetPlayerCostumeEquip(int playerIdx, int costumeNum, bool isSave)
	{
		_arrPlayerCostumeEquip[playerIdx] = costumeNum;
		if (isSave) PrefsMgr.Instance.SavePlayerData();
	}
	#endregion

	#region pets (numbered 1..5, as PET_1..PET_5)
	/// <summary>
	/// Pet numbers start at 1, so pet 1 is row 0.
	/// </summary>
	public PetInfo GetPet(int petIdx) { return arrPet[petIdx - 1]; }
	public PetInfo GetPet(E_PET pet) { return GetPet((int)pet); }
	#endregion

	#region treasures / revive
	public TreasureInfo GetTreasure(GameMgr.PLAYER player, E_TREASURE treasure)
	{
		// The hero enum doubles as the class index 0 to 4, and treasure numbers start at 1.
		return arrTreasure[(int)player][(int)treasure - 1];
	}

	public int GetTreasureExistCount(GameMgr.PLAYER player)
	{
		// Counts the treasures whose IsExist is true in that class list.
		return arrTreasure[(int)player].FindAll(x => x.IsExist()).Count;
	}

	public int GetTreasureExistCountAll()
	{
		int count = 0;
		// Casts 0 to 4 to PLAYER so the shared ALL list is counted as well.
		for (int i = 0; i < 5; i++)
			count += GetTreasureExistCount((GameMgr.PLAYER)i);
		return count;
	}

	ReviveTreasureInfo GetReviveTreasure(E_REVIVE_TREASURE treasure)
	{
		// Revive treasure numbers start at 1.
		return arrReviveTreasure[(int)treasure - 1];
	}

	// crystals a rebirth at the stage (0: the current one) gives: one per stage from the revive stage on,
	// + revive treasure 1 percent, + revive treasure 2 per 100 stages
	public long GetRevivePoint(int stage = 0)
	{
		// Stage 0 means the current stage.
		if (stage == 0)
			stage = GetStage();
		if (stage < GetReviveStage())
			return 0;

		// Example: stage 250, treasure 1 at 10 and treasure 2 at 5: 250 + 25 = 275, plus (250 /
		// 100 = 2) * 5 = 285. The stage / 100 is integer division.
		double point = stage;
		point += point * GetReviveTreasure(E_REVIVE_TREASURE.IDX_1).GetValue() / 100.0;
		point += (stage / 100) * GetReviveTreasure(E_REVIVE_TREASURE.IDX_2).GetValue();
		return (long)point;
	}

	// percent of the stage the rebirth skip starts at: 10 + revive treasure 3
	public int GetReviveItemPer()
	{
		// The treasure value is truncated to int before it is added.
		return 10 + (int)GetReviveTreasure(E_REVIVE_TREASURE.IDX_3).GetValue();
	}

	public int GetReviveCount() { return FenvotroEncrypt.XorDecryptInt(_sReviveCount); }
	/// <summary>
	/// Replaces the count outright and saves with the play data.
	/// </summary>
	public void SetReviveCount(int count, bool isSave = false)
	{
		_sReviveCount = FenvotroEncrypt.XorEncrypt(count);
		if (isSave) PrefsMgr.Instance.SavePlayData();
	}
	#endregion

	#region raid
	// wave 0 is the first boss
	public RaidBossInfo GetRaid(int wave) { return arrRaidBoss[wave]; }

	public int GetRaidWave() { return _iRaidWave; }
	public void SetRaidWave(int wave) { _iRaidWave = wave; }
	public double GetRaidBossHp() { return _dRaidBossHp; }
	public void SetRaidBossHp(double hp) { _dRaidBossHp = hp; }
	public int GetRaidPrice() { return _iRaidPrice; }
	public void SetRaidPrice(int price) { _iRaidPrice = price; }

	// aura number idx of the hero (0: none worn)
	public RaidParticleInfo GetParticle_1(GameMgr.PLAYER player, int idx) { return idx < 1 ? null : arrParticle_1[(int)player][idx - 1]; }
	public RaidParticleInfo GetParticle_2(GameMgr.PLAYER player, int idx) { return idx < 1 ? null : arrParticle_2[(int)player][idx - 1]; }
	public RaidParticleInfo GetParticle_3(GameMgr.PLAYER player, int idx) { return idx < 1 ? null : arrParticle_3[(int)player][idx - 1]; }

	// the effect of the hero's aura (valueType 0 ONE, 1 GROUND, 2 BOTTOM; particleIdx its number) as a fraction
	// (0.05 = 5 %, or 0.01 per turn or level), 0 while it does not work (GetUseCheck)
	public float GetParticleValue(int valueType, GameMgr.PLAYER player, int particleIdx)
	{
		// particleIdx must be 1 or more here; valueType picks the list as in GetParticleList.
		// Example: a value of 5 returns 0.05.
		RaidParticleInfo info = GetParticleList(valueType)[(int)player][particleIdx - 1];
		return info.GetUseCheck() ? (float)(info.GetValue() / 100.0) : 0f;
	}

	// the aura's second effect, the same way
	public float GetParticleValue_2(int valueType, GameMgr.PLAYER player, int particleIdx)
	{
		RaidParticleInfo info = GetParticleList(valueType)[(int)player][particleIdx - 1];
		return info.GetUseCheck() ? (float)(info.GetValue2() / 100.0) : 0f;
	}
	#endregion

	#region quests
	// the row of the quest level; past the last level the last row
	public QuestInfo GetQuest(E_QUEST_TYPE type, int level)
	{
		// A kind past the number found in LoadTables throws here.
		List<QuestInfo> list = _arrQuestInfo[(int)type];
		// Example: with 3 rows, level 5 reads row index 2 and level 0 reads row 0.
		QuestInfo info = list[Mathf.Clamp(level, 1, list.Count) - 1];
		// Writes the current counter into the shared row object before returning it, so each
		// caller sees the latest value.
		info.SetQuestValue(GetQuestValue(type));
		return info;
	}

	public int GetQuestLevel(E_QUEST_TYPE type) { return arrQuest[(int)type]; }
	public int GetQuestMaxLevel(E_QUEST_TYPE type) { return _arrQuestInfo[(int)type].Count; }

	public double GetQuestValue(E_QUEST_TYPE type) { return _arrQuestValue[(int)type]; }
	public void SetQuestValue(E_QUEST_TYPE type, double value) { _arrQuestValue[(int)type] = value; }

	public void SetQuestValueAdd(E_QUEST_TYPE type, long add, bool isSave = false)
	{
		// Adds without a cap; a negative add lowers the counter.
		_arrQuestValue[(int)type] += add;
		if (isSave) PrefsMgr.Instance.SaveQuestData();
	}

	// the reward is taken: on to the next level (the counter goes on)
	public void SetClearQuestValue(E_QUEST_TYPE type, bool isSave)
	{
		arrQuest[(int)type]++;
		if (isSave) PrefsMgr.Instance.SaveQuestData();
	}

	public void SetInitQuestLevel(E_QUEST_TYPE type, int level) { arrQuest[(int)type] = level; }
	public void SetInitQuestValue(E_QUEST_TYPE type, double value) { _arrQuestValue[(int)type] = value; }

	// quest kinds past the four E_QUEST_TYPE names (Quest_info QuestType); their values never go down
	const int QUEST_PLAYER_LEVEL = 4, QUEST_PLAYER_STAT = 5, QUEST_EQUIP = 6, QUEST_TREASURE = 7, QUEST_NOLEVEL_STAGE = 8;

	void SetQuestValueMax(int type, double value)
	{
		// Only raises the counter. type indexes _arrQuestValue directly, so Quest_info must define
		// kinds up to 8 for these constants.
		if (value > _arrQuestValue[type])
			_arrQuestValue[type] = value;
	}

	// equipment and treasure quests read the upgrades again (after an upgrade or a sale)
	public void SetInitQuestValue(bool isSave = false)
	{
		// The sum of the three item indexes of the four heroes, each index counting one upgrade
		// step.
		double equip = 0;
		for (int i = 0; i < 4; i++)
			equip += GetPlayer(i).GetWeaponIdx() + GetPlayer(i).GetDefenceIdx() + GetPlayer(i).GetAccessoryIdx();
		SetQuestValueMax(QUEST_EQUIP, equip);

		// The levels of the treasures in all five class lists.
		double treasure = 0;
		for (int i = 0; i < 5; i++)
			for (int k = 0; k < arrTreasure[i].Count; k++)
				treasure += arrTreasure[i][k].GetLevel();
		SetQuestValueMax(QUEST_TREASURE, treasure);

		if (isSave) PrefsMgr.Instance.SaveQuestData();
	}

	// the heroes' levels added
	public void QuestAllPlayerLevel()
	{
		int total = 0;
		for (int i = 0; i < 4; i++)
			total += GetPlayer(i).GetLevel();
		SetQuestValueMax(QUEST_PLAYER_LEVEL, total);
		// Saves on every call, even when the value did not rise.
		PrefsMgr.Instance.SaveQuestData();
	}

	// the hero's attack
	public void QuestPlayerStat(GameMgr.PLAYER player)
	{
		SetQuestValueMax(QUEST_PLAYER_STAT, GetPlayer(player).GetAtk(true));
		PrefsMgr.Instance.SaveQuestData();
	}

	// the stage reached while every hero is still level 1
	public void QuestNoLevelStage()
	{
		// Any hero above level 1 ends the call without saving.
		for (int i = 0; i < 4; i++)
			if (GetPlayer(i).GetLevel() > 1)
				return;
		SetQuestValueMax(QUEST_NOLEVEL_STAGE, GetStage());
		PrefsMgr.Instance.SaveQuestData();
	}

	/// <summary>
	/// Levels and values index the one-element raid quest arrays.
	/// </summary>
	public int GetRaidQuestLevel(E_RAIDQUEST_TYPE type) { return arrRaidQuest[(int)type]; }
	public void SetRaidQuestLevel(E_RAIDQUEST_TYPE type, int level, bool isSave)
	{
		arrRaidQuest[(int)type] = level;
		if (isSave) PrefsMgr.Instance.SaveRaidQuestData();
	}

	public int GetRaidQuestValue(E_RAIDQUEST_TYPE type) { return _arrRaidQuestValue[(int)type]; }
	public void SetRaidQuestValue(E_RAIDQUEST_TYPE type, int value, bool isSave)
	{
		_arrRaidQuestValue[(int)type] = value;
		if (isSave) PrefsMgr.Instance.SaveRaidQuestData();
	}

	// attendance day 0 = the first
	public DailyInfo GetDaily(int day) { return arrDaily[day]; }
	#endregion

	#region soul boxes
	public int GetFreeSoulBoxTime() { return _iFreeSoulBoxTime; }
	/// <summary>
	/// A negative value is stored as 0.
	/// </summary>
	public void SetFreeSoulBoxTime(int seconds) { _iFreeSoulBoxTime = Mathf.Max(seconds, 0); }

	/// <summary>
	/// arrClearSoulBox holds 0 time, 1 clear count and 2 reward; these helpers give each entry a
	/// name.
	/// </summary>
	public int GetClearSoulBoxTime() { return arrClearSoulBox[0]; }
	public void SetClearSoulBoxTime(int seconds, bool isSave) { SetClearSoulBox(0, Mathf.Max(seconds, 0), isSave); }
	public int GetClearSoulBoxQuest() { return arrClearSoulBox[1]; }
	public void SetClearSoulBoxQuest(int count, bool isSave) { SetClearSoulBox(1, count, isSave); }
	public int GetClearSoulBoxReward() { return arrClearSoulBox[2]; }
	public void SetClearSoulBoxReward(int reward, bool isSave) { SetClearSoulBox(2, reward, isSave); }

	public int GetClearSoulBox(int idx) { return arrClearSoulBox[idx]; }
	public void SetClearSoulBox(int idx, int value, bool isSave)
	{
		arrClearSoulBox[idx] = value;
		if (isSave) PrefsMgr.Instance.SaveSoulBoxData();
	}

	public int GetSoulType(int boxIdx) { return arrSoulBoxType[boxIdx]; }
	public void SetSoulBoxType(int boxIdx, E_SOULBOX type, bool isSave)
	{
		arrSoulBoxType[boxIdx] = (int)type;
		if (isSave) PrefsMgr.Instance.SaveSoulBoxData();
	}

	public int GetSoulTime(int boxIdx) { return arrSoulBoxTime[boxIdx]; }
	public void SetSoulBoxTime(int boxIdx, int seconds, bool isSave)
	{
		arrSoulBoxTime[boxIdx] = Mathf.Max(seconds, 0);
		if (isSave) PrefsMgr.Instance.SaveSoulBoxData();
	}

	public int GetSoulReward(int boxIdx) { return arrSoulBoxReward[boxIdx]; }
	public void SetSoulBoxReward(int boxIdx, int reward, bool isSave)
	{
		arrSoulBoxReward[boxIdx] = reward;
		if (isSave) PrefsMgr.Instance.SaveSoulBoxData();
	}

	public SoulBoxInfo GetSoulBoxInfo(E_SOULBOX type) { return _arrSoulBox[(int)type - 1]; }

	// a stage clear drops a box into the first free slot: a box past BOX_CLEAR by its Per weight,
	// its opening time, and a reward by the soul box odds (gold 40, crystals 30, jewels 20, a hero's souls 10)
	public void SetDropSoulBox()
	{
		// The first slot holding the NONE value; with all three slots filled, no box drops and
		// nothing is saved.
		int slot = System.Array.IndexOf(arrSoulBoxType, (int)E_SOULBOX.NONE);
		if (slot < 0)
			return;

		// _arrSoulBox index is the E_SOULBOX value - 1, so starting at BOX_CLEAR's value leaves
		// that box's own row out of the draw.
		int weight = 0;
		for (int i = (int)E_SOULBOX.BOX_CLEAR; i < _arrSoulBox.Count; i++)
			weight += _arrSoulBox[i].GetPer();
		int roll = Random.Range(0, weight);
		int box = (int)E_SOULBOX.BOX_CLEAR;
		// Weighted pick: with weights 5, 3 and 2 (total 10) and a roll of 6, the first row takes
		// 5, leaving 1, which falls in the second row.
		while (roll >= _arrSoulBox[box].GetPer())
		{
			roll -= _arrSoulBox[box].GetPer();
			box++;
		}

		// Roll 0 to 99: under 40 gold, 40 to 69 POINT, 70 to 89 jewel, 90 and up one of the four
		// hero souls at random.
		roll = Random.Range(0, 100);
		E_SOULBOXREWARD reward = E_SOULBOXREWARD.GOLD;
		if (roll >= 90) reward = E_SOULBOXREWARD.SOUL_1 + Random.Range(0, 4);
		else if (roll >= 70) reward = E_SOULBOXREWARD.JEWEL;
		else if (roll >= 40) reward = E_SOULBOXREWARD.POINT;

		// box + 1 turns the row index back into its E_SOULBOX value.
		arrSoulBoxType[slot] = box + 1;
		arrSoulBoxTime[slot] = _arrSoulBox[box].GetTime();
		arrSoulBoxReward[slot] = (int)reward;
		// Always saves, as the drop changes all three slot arrays.
		PrefsMgr.Instance.SaveSoulBoxData();
	}
	#endregion

	#region shop / packages
	// 0: no store review going on
	public int GetInspect() { return _iInspect; }

	/// <summary>
	/// The package-stage setters replace the value and save with the game data.
	/// </summary>
	public int GetPackageStage() { return _iPackageStage; }
	public void SetPackageStage(int value, bool isSave = false)
	{
		_iPackageStage = value;
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}

	public int GetPackageStage2() { return _iPackageStage2; }
	public void SetPackageStage2(int value, bool isSave = false)
	{
		_iPackageStage2 = value;
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}

	public int GetPackageStage3() { return _iPackageStage3; }
	public void SetPackageStage3(int value, bool isSave = false)
	{
		_iPackageStage3 = value;
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}

	public int GetPackageStage4() { return _iPackageStage4; }
	public void SetPackageStage4(int value, bool isSave = false)
	{
		_iPackageStage4 = value;
		if (isSave) PrefsMgr.Instance.SaveGameData();
	}

	/// <summary>
	/// The pack data save to their own blobs, one per pack.
	/// </summary>
	public int GetPack3Data(int idx) { return arrPack3Data[idx]; }
	public void SetPack3Data(int idx, int value, bool isSave)
	{
		arrPack3Data[idx] = value;
		if (isSave) PrefsMgr.Instance.SavePack3Data();
	}

	public int GetPack4Data(int idx) { return arrPack4Data[idx]; }
	public void SetPack4Data(int idx, int value, bool isSave)
	{
		arrPack4Data[idx] = value;
		if (isSave) PrefsMgr.Instance.SavePack4Data();
	}
	#endregion

	#region time buffs (seconds left)
	/// <summary>
	/// Buff setters replace the seconds left; they do not add.
	/// </summary>
	public int GetTimeBuffGold() { return _iTimeBuffGold; }
	public void SetTimeBuffGold(int seconds, bool isSave = false)
	{
		_iTimeBuffGold = seconds;
		if (isSave) PrefsMgr.Instance.SaveTimeBuffData();
	}

	public int GetTimeBuffSpeed() { return _iTimeBuffSpeed; }
	public void SetTimeBuffSpeed(int seconds, bool isSave = false)
	{
		_iTimeBuffSpeed = seconds;
		if (isSave) PrefsMgr.Instance.SaveTimeBuffData();
	}

	public int GetTimeBuffAtk() { return _iTimeBuffAtk; }
	public void SetTimeBuffAtk(int seconds, bool isSave = false)
	{
		_iTimeBuffAtk = seconds;
		if (isSave) PrefsMgr.Instance.SaveTimeBuffData();
	}
	#endregion

	#region ad cool-downs (seconds)
	/// <summary>
	/// Ad delay setters replace the value and save through SaveAdsTimeData.
	/// </summary>
	public int GetAdsGoldDelay() { return _iAdsGoldDelay; }
	public void SetAdsGoldDelay(int seconds, bool isSave = false)
	{
		_iAdsGoldDelay = seconds;
		if (isSave) PrefsMgr.Instance.SaveAdsTimeData();
	}

	public int GetAdsJewelDelay() { return _iAdsJewelDelay; }
	public void SetAdsJewelDelay(int seconds, bool isSave = false)
	{
		_iAdsJewelDelay = seconds;
		if (isSave) PrefsMgr.Instance.SaveAdsTimeData();
	}

	public int GetAdsReviveDelay() { return _iAdsReviveDelay; }
	public void SetAdsReviveDelay(int seconds, bool isSave = false)
	{
		_iAdsReviveDelay = seconds;
		if (isSave) PrefsMgr.Instance.SaveAdsTimeData();
	}

	public int GetAdsSpeedDelay() { return _iAdsSpeedDelay; }
	public void SetAdsSpeedDelay(int seconds, bool isSave = false)
	{
		_iAdsSpeedDelay = seconds;
		if (isSave) PrefsMgr.Instance.SaveAdsTimeData();
	}
	#endregion

	/// <summary>
	/// An exact, case-sensitive match against the codes already stored.
	/// </summary>
	public bool IsCouponUsed(string coupon) { return arrCouponData.Contains(coupon); }
}
