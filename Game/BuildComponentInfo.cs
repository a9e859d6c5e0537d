/// <summary>The saved state of a building's BuildComponent: which of its parts are shown.</summary>
[System.Serializable]
public class BuildComponentInfo
{
	public bool[] activeChildren = new bool[0];
}
