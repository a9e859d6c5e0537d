using UnityEngine;

/// <summary>
/// What RoleModelManager holds for a role: its model prefab (null while it is not loaded) and the
/// version of its downloaded bundle.
/// </summary>
public class RoleModelInfo
{
	public int roleId;
	public GameObject prefab;
	public int version = 1;
}
