/*
 * Trigger zone that fires once per enable when the object named "Player" enters. It sets
 * PlayerControl's balance-shift flag to isBalance, dispatches a BalanceChangeEvent, and, when
 * isBalance is false, moves the player to track 0.
 */
using UnityEngine;

public class BalanceChanger : MonoBehaviour {
    public bool isBalance = true;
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
                Debug.Log("balanceChangerTrigger:" + isBalance);
                // Disarmed until OnEnable runs again, so repeated contacts don't dispatch the
                // event twice.
                isEnable = false;
                PlayerControl.Instance.isBalanceShift = isBalance;
                GameEventDispatcher.dispatcherEvent(this, new BalanceChangeEvent(isBalance, PlayerControl.Instance));
                
                if( isBalance == false )
                {
                     PlayerControl.Instance.MoveToTargetTrack(0,60);
                }
            }
        }
    }
}
