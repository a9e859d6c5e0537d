/// <summary>
/// A skill's effect for the player's SkillControl to apply for duration seconds (SkillManager sends
/// one for each kind of skill it is given).
/// </summary>
public class UsePetSkillEvent : GameEvent
{
	public const string EVT_TAG = "UsePetSkillEvent";
	public SkillType skillType;
	public float duration;

	public UsePetSkillEvent(SkillType skillType, float duration) : base(EVT_TAG)
	{
		this.skillType = skillType;
		this.duration = duration;
	}
}
