/*
 * One-shot trigger zone: when the object named "Player" enters, it copies isRowing onto
 * PlayerControl and dispatches a RowingChangeEvent.
 */
using UnityEngine;

public class RowingChanger : MonoBehaviour {
    public bool isRowing = true;
    private bool isEnable = false;

    void OnEnable() {
        isEnable = true;
    }

    void OnDisable() {
        isEnable = false;
    }

    void OnTriggerEnter(Collider col) {
        if (isEnable == false) return;

        if (col.CompareTag("Player")) {
            //	检查碰撞物体名称以排除植物对角色造成的碰撞
            if (col.gameObject.name == "Player") {
                Debug.Log("RowingChangerTrigger:" + isRowing);
                // Cleared here and set again only by OnEnable, so the zone fires once per enable.
                isEnable = false;
                PlayerControl.Instance.isRowing = isRowing;
                GameEventDispatcher.dispatcherEvent(this, new RowingChangeEvent(isRowing, PlayerControl.Instance));
            }
        }
    }
}
