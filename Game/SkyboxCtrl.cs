/*
 * Moves the skybox object to the player's position every LateUpdate, after movement.
 */
using UnityEngine;

/// <summary>
/// 天空盒的控制
/// </summary>
public class SkyboxCtrl : MonoBehaviour {
	public Transform tr;

	void Start () {
		tr = this.transform;
	}
	
	void LateUpdate () {
		tr.position = PlayerControl.Instance.trans.position;
	}
}
