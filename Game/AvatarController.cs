using UnityEngine;

/// <summary>
/// 控制模型表现
/// </summary>
public class AvatarController : MonoBehaviour 
{
	
	public ModelControl model;
	
	/// <summary>
	/// Update is empty, so the model reference is only held here and drives nothing per frame.
	/// </summary>
	void Update()
	{
	}
}
