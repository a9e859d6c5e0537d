// Stand-in for the vendor's analytics SDK component (LogSender): records what it was sent.
using System.Collections.Generic;
using UnityEngine;

public class LogSender : MonoBehaviour
{
	public static readonly List<string> Sent = new List<string>();

	public bool initialized;

	public void Initialize()
	{
		initialized = true;
		Sent.Add("Initialize");
	}
}
