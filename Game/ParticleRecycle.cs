/*
 * Plays a pooled particle on enable and returns it to the pool after showTime seconds of running
 * game time. It can copy followParent's position each frame.
 */
using UnityEngine;

public class ParticleRecycle : MonoBehaviour {

    public float showTime;
    public bool isfollow = false;
    public bool isPause=false;
    public Transform followParent;
    private float curTime;

    void OnEnable() {
        gameObject.particleSystem.Play();
        curTime = 0f;
        // Follow is cleared on enable, so callers must set isfollow after taking the object from
        // the pool.
        isfollow = false;
    }
    // Update is called once per frame
    void Update() {

        if (GameManager.gameState != GameState.START) {
            return;
        }

        if (isfollow) {
            transform.position = followParent.position;
        }
        
        curTime += Time.deltaTime;
        if (curTime >= showTime) {
            GameObjectDiction.instance.AddItem(this.gameObject);
        }

    }
}
