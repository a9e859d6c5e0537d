/// <summary>
/// Speeds a character up for accTime seconds (CharacterEventReceiver starts its state's StartAcc):
/// sent by a speed-up obstacle and by the speed-up skill.
/// </summary>
public class CharacterAccEvent : GameEvent
{
	public const string EVT_TAG = "CHARACTER_ACC_EVT";
	public bool isAcc;
	public float accTime;
	public CharacterControl characterCtrl;

	public CharacterAccEvent(bool isAcc, float accTime, CharacterControl characterCtrl) : base(EVT_TAG)
	{
		this.isAcc = isAcc;
		this.accTime = accTime;
		this.characterCtrl = characterCtrl;
	}
}
