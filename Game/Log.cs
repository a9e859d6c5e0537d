using UnityEngine;

/// <summary>The game's short log calls: e logs an error.</summary>
public static class Log
{
	public static void e(string message)
	{
		Debug.LogError(message);
	}
}
