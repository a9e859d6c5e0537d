/*
 * Single-use trigger: the first time a boss collider enters, it calls BossIsCatchUpPlayer and
 * disables itself.
 */
using UnityEngine;

public class BossStopBox : MonoBehaviour {

    public static BossStopBox instence;

    public GameObject[] boss;

    [HideInInspector]
    public bool boxEnable = true;

    void Awake() {
        instence = this;
    }

    void Start() {
        boxEnable = true;
    }

    void OnTriggerEnter(Collider collider) {

        if (!boxEnable) return;
        // A collider passes when its name contains any boss prefab name. An empty boss array skips
        // the loop and lets any collider pass.
        for (int a = 0; a < boss.Length; a++) {
            if (collider.name.Contains(boss[a].name)) {
                break;
            }

            if (a >= boss.Length - 1) {
                return;
            }
        }
        collider.GetComponent<NpcEnermy>().BossIsCatchUpPlayer();
        boxEnable = false;
    }
}
