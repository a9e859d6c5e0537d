/*
 * Spins the object about its local Y axis at 100 degrees per second, whatever the frame rate.
 */
using UnityEngine;

public class EquipmentRotation : MonoBehaviour {

	public void Update () {
		Vector3 vec= transform.localRotation.eulerAngles;
		vec.y += 100 * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(vec);
	}
}
