// Stand-in for the vendor's Android channel SDK component (AldeniaSDK): answers as a device
// without the channel service would, and records what it was sent.
using System.Collections.Generic;
using UnityEngine;

public class AldeniaSDK : MonoBehaviour
{
	public static readonly List<string> Calls = new List<string>();

	public bool initialized;

	public void initSDK()
	{
		initialized = true;
		Calls.Add("initSDK");
	}

	// The operator channel of this device: neither China Mobile (IsCX, IsCM) nor its MM store (IsCMMM).
	public bool IsCM()
	{
		return false;
	}

	public bool IsCX()
	{
		return false;
	}

	public bool IsCMMM()
	{
		return false;
	}
}
