/// <summary>
/// No explicit values, so Normal is 0 and reordering changes stored numbers.
/// </summary>
public enum EggType
{
	/// <summary>
	/// 普通蛋
	/// </summary>
	Normal, 

	/// <summary>
	/// 高级蛋
	/// </summary>
	Advanced,
}
