using Galnevia.Common;

/// <summary>
/// A skill a card holds: its id (short form) and its level, the skill's place in its SKILL_GROUPS
/// group (1 when the skill is in no group).
/// </summary>
public class SkillItem
{
	public int SkillID { get; private set; }

	public int Level { get; private set; }

	public static SkillItem Create(int skillID, bool isFullID)
	{
		SkillItem item = new SkillItem { SkillID = isFullID ? ConstDataUtil.FullToHalf(skillID) : skillID, Level = 1 };
		DataRow row = ConstDataReader.Instance.GetRow((int)ConstDataTables.SKILL_GROUPS, "n_SKILL", item.SkillID);
		if (row != null)
		{
			SKILL_GROUPS[] group = ConstDataReader.Instance.GetRows<SKILL_GROUPS>((int)ConstDataTables.SKILL_GROUPS, "n_GROUP", row.Field<int>("n_GROUP"));
			item.Level = System.Array.FindIndex(group, r => r.n_SKILL == item.SkillID) + 1;
		}
		return item;
	}
}
