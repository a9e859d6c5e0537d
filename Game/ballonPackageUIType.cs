/// <summary>
/// The balloon package's offers whose progress CallsManager keeps: the lucky cat (kept a day) and
/// the new player's package.
/// </summary>
public enum ballonPackageUIType
{
	newer = 0,
	luckyCat = 1,
}
