// Sprite names (NGUI atlas sprites) and display names of the game's items.
public static class GameData
{
	public static string GetPlayerName(int playerIdx)
	{
		// playerIdx must be 0 to 3. Any other value throws IndexOutOfRangeException.
		return new string[] { "戦士", "弓兵", "魔術士", "僧侶" }[playerIdx];
	}

	/// <summary>
	/// playerIdx 2 with evolType 1 gives "char_2_1".
	/// </summary>
	public static string GetCharacterIconPath(int playerIdx, int evolType) { return "char_" + playerIdx + "_" + evolType; }
	public static string GetCharSoulIconPath(int playerIdx) { return "soul_" + playerIdx; }
	// The caller appends the costume number.
	public static string GetCostumeIconPath(int playerIdx) { return "costume_" + playerIdx + "_"; }
	public static string GetEvolBtnIconPath(int evolType) { return "evol_btn_" + evolType; }
	// The caller appends the evolution type.
	public static string GetEvolPopupIconPath(int playerIdx) { return "evol_" + playerIdx + "_"; }

	/// <summary>
	/// Sprite names embed the enum's numeric values, so renumbering an enum breaks atlas lookups.
	/// For example, class 1, item type 2 and image 3 give "item_1_2_3".
	/// </summary>
	public static string GetItemIconPath(GameMgr.PLAYER playerClass, E_ITEM itemType, int image) { return "item_" + (int)playerClass + "_" + (int)itemType + "_" + image; }
	public static string GetParticleIconPath(E_PARTICLEITEM itemType, int image) { return "particle_" + (int)itemType + "_" + image; }
	public static string GetTreasureIconPath(GameMgr.PLAYER playerClass, E_TREASURE treasure) { return "treasure_" + (int)playerClass + "_" + (int)treasure; }
	public static string GetReviveTreasureIconPath(E_REVIVE_TREASURE treasure) { return "revive_treasure_" + (int)treasure; }
	public static string GetSkillIconPath(E_SKILL skill) { return "skill_" + (int)skill; }
	public static string GetPetIconPath(E_PET pet) { return "pet_" + (int)pet; }
	// A format string: the caller puts the skill number at {0}.
	public static string GetPetSkillIconPath(E_PET pet) { return "pet_" + (int)pet + "_skill_{0}"; }
	// The statue grows a step every 100 total levels, up to 5 steps.
	public static string GetStatueIconPath(int totalLevel) { return "statue_" + System.Math.Min(totalLevel / 100 + 1, 5); }

	public static string GetShopIconPath(E_SHOP shop) { return "shop_" + (int)shop; }
	public static string GetRaidShopIconPath(E_RAIDSHOP shop) { return "raidshop_" + (int)shop; }
	public static string GetRaidQuestIconPath(E_RAIDQUESTICON_TYPE type) { return "raidquest_" + (int)type; }
	public static string GetPresentIconPath(E_PRESENT_TYPE type) { return "present_" + (int)type; }
	public static string GetGoodsPath(E_GOODS goods) { return "goods_" + (int)goods; }

	// Coupon goods type: 1 gold, 2 jewel, 3 point (E_GOODS).
	public static string GetGoodsName(int goodsType)
	{
		// goodsType must be 0 to 3. Any other value throws IndexOutOfRangeException.
		return new string[] { "", "コイン", "肉", "クリスタル" }[goodsType];
	}

	// SOUL_1..SOUL_4 already name the hero.
	public static string GetSoulBoxRewardIconPath(E_SOULBOXREWARD reward, int playerIdx) { return "soulbox_reward_" + (int)reward; }

	public static string GetSoulBoxRewardName(E_SOULBOXREWARD reward)
	{
		// The second and third names are swapped relative to GetGoodsName, so the two tables can't
		// be shared. Indexes outside 0 to 3 throw.
		return new string[] { "", "コイン", "クリスタル", "肉" }[(int)reward];
	}

	public static string GetNaviBgPath(int chapter) { return "navi_bg_" + chapter; }
}
