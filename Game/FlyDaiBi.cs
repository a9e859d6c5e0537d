/*
 * When FlyAniEnd runs, hides the daibi_sprite child, waits as long as the flashlight particle
 * system lasts, then destroys this object.
 */
using UnityEngine;
using System.Collections;

public class FlyDaiBi : MonoBehaviour {


	void FlyAniEnd()
	{
		StartCoroutine(DoFlyAniEnd());
	}
	IEnumerator DoFlyAniEnd()
	{
		transform.FindChild("daibi_sprite").gameObject.SetActive(false);
		yield return new WaitForSeconds(transform.FindChild("flashlight").GetComponent<ParticleSystem>().duration);
		Destroy(gameObject);		
	}
}
