using UnityEngine;

/// <summary>
/// The device's class: a phone with less than lowMemorySize MB of memory is a low one, where the
/// run leaves out its costly effects (broken obstacles' bursts, the sun).
/// </summary>
public static class QualityManager
{
	public static int lowMemorySize = 1024;

	public static bool isLow
	{
		get { return SystemInfo.systemMemorySize < lowMemorySize; }
	}
}
