/// <summary>
/// A pop: moves from startPos to endPos at speed, speeding up by accelerata, while it scales from
/// startScale to endScale; with hideAfterFinish it switches itself off when done (the run HUD's
/// digits).
/// </summary>
public class LTPopUpAnimation : LTSlideScaleAnima
{
	public float speed
	{
		get { return startSpeed; }
		set { startSpeed = value; }
	}

	public float accelerata
	{
		get { return accelerate; }
		set { accelerate = value; }
	}

	public bool hideAfterFinish
	{
		get { return disableAfterIntro; }
		set { disableAfterIntro = value; }
	}
}
