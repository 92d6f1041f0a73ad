// Skill number (SkillInfo idx 1..12, three per hero; PlayerSkillMgr.SetSkill switches on the same numbers).
public enum E_SKILL
{
	/// <summary>
	/// Starts at 1 so a SkillInfo idx casts straight to a member. No member has the value 0.
	/// </summary>
	IDX_1 = 1,
	IDX_2,
	IDX_3,
	IDX_4,
	IDX_5,
	IDX_6,
	IDX_7,
	IDX_8,
	IDX_9,
	IDX_10,
	IDX_11,
	IDX_12
}
