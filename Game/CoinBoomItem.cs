/*
 * Spins the child coin around this object each frame during START, optionally pulls this object
 * toward the player, and deactivates it when an object named "Player" enters its trigger; OnEnable
 * resets it for reuse.
 */
using UnityEngine;

public class CoinBoomItem : MonoBehaviour {

	private void OnEnable() {
		isStartMoveToPlayer = false;
		coin.RotateAround(transform.position, transFormZhou, Random.Range(0f, 180f));
	}



	public TweenPosition tweenPosition;

	[HideInInspector]
	public Vector3 transFormZhou = Vector3.up;

	[HideInInspector]
	public bool isStartMoveToPlayer = false;

	[HideInInspector]
	public float lerpValue = 0.2f;

	[HideInInspector]
	public float roundSpeed = 0f;

	private float curRoundSpeed = 0f;

	public Transform coin;

	private void Update() {
		if (GameManager.gameState != GameState.START) { 

		}else {
		// Added once per frame and not scaled by time, so the spin keeps speeding up while
		// roundSpeed is nonzero.
		curRoundSpeed += roundSpeed;
		coin.RotateAround(transform.position, transFormZhou, curRoundSpeed * Time.deltaTime);
			
		if (isStartMoveToPlayer) {
				transform.position = Vector3.Lerp(transform.position, NpcManager.instance.player.position, lerpValue);
		}
		}
	}

	private void OnTriggerEnter(Collider collider) {
		if (collider.name != "Player")return;

		gameObject.SetActive(false);
	}
}
