using System.Collections.Generic;

/// <summary>
/// The skills of roles, pets, riders and equipment (table "skillCfg", SkillV2 rows by skillID),
/// loaded by Initialize (DataController at start). getSkill hands out the table's own rows, which
/// the callers set up for a run (ownerType, the level's cooldown and duration); a copy is
/// SkillV2.Clone.
/// </summary>
public class SkillConfigManager
{
	const string SKILL_TABLE = "skillCfg";

	static readonly Dictionary<int, SkillV2> skills = new Dictionary<int, SkillV2>();

	public static void Initialize()
	{
		List<SkillV2> rows = new List<SkillV2>();
		if (FileUtil.loadConfig(SKILL_TABLE, ref rows, OnCfgUpdateResult, false))
		{
			skills.Clear();
			foreach (SkillV2 skill in rows)
			{
				skill.Init();
				skills[skill.skillID] = skill;
			}
		}
	}

	static void OnCfgUpdateResult(string cfgName)
	{
		Initialize();
	}

	/// <summary>The skill's row; null for an id with none.</summary>
	public static SkillV2 getSkill(int skillId)
	{
		SkillV2 skill;
		skills.TryGetValue(skillId, out skill);
		return skill;
	}
}
