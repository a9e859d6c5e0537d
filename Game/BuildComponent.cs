using UnityEngine;

/// <summary>
/// A building with parts that are shown or not as the road's editor left them (its children); the
/// BuildGroup saves and restores that with the building.
/// </summary>
public class BuildComponent : MonoBehaviour
{
	public void Serialize(BuildComponentInfo info)
	{
		info.activeChildren = new bool[transform.childCount];
		for (int i = 0; i < info.activeChildren.Length; i++)
			info.activeChildren[i] = transform.GetChild(i).gameObject.activeSelf;
	}

	public void Deserialize(BuildComponentInfo info)
	{
		if (info == null || info.activeChildren == null)
			return;
		for (int i = 0; i < info.activeChildren.Length && i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(info.activeChildren[i]);
	}
}
