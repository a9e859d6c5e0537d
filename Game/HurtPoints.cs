/*
 * Keeps two hurt points, index 0 on the left and 1 on the right. Normal enemies on layer 20 that
 * enter this trigger are snapped to a point, marked ONCAR and shown with a lock sprite. Each
 * running frame, a side holding more than one enemy has all of them killed with the on-car death
 * animation, and a side whose first enemy is dead is emptied. NpcManager's enableToHitByFinger
 * flags and the lock sprites then follow whether each side still holds an enemy.
 */
using UnityEngine;
using System.Collections.Generic;
public class HurtPoints : MonoBehaviour {

    public static HurtPoints instance;

    public List<NpcEnermy> leftNpc;
    public List<NpcEnermy> rightNpc;

    public Transform[] hurtPointTrans;

    public GameObject[] lockSprite;

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {
        leftNpc = new List<NpcEnermy>();
        rightNpc = new List<NpcEnermy>();
    }

    // Update is called once per frame
    void Update() {
        if (GameManager.gameState != GameState.START) {
            return;
        }

        // AddNpc accepts an arrival while a side holds at most one enemy. A second enemy is
        // therefore seated, and both are killed here on the next frame.
        if (leftNpc.Count > 1) {
            for (int a = 0; a < leftNpc.Count; a++) {
                leftNpc[a].curAtt.health = 0;
                leftNpc[a].model.PlayDeadOnCar();
            }
            leftNpc.Clear();
        }
        if (rightNpc.Count > 1) {
            for (int a = 0; a < rightNpc.Count; a++) {
                rightNpc[a].curAtt.health = 0;
                rightNpc[a].model.PlayDeadOnCar();
            }
            rightNpc.Clear();
        }
        if (leftNpc.Count != 0) {
            if (leftNpc[0].isDead) leftNpc.Clear();
            NpcManager.instance.enableToHitByFinger[0] = true;
        } else {
            NpcManager.instance.enableToHitByFinger[0] = false;
        }
        if (rightNpc.Count != 0) {
            if (rightNpc[0].isDead) rightNpc.Clear();
            NpcManager.instance.enableToHitByFinger[1] = true;
        } else {
            NpcManager.instance.enableToHitByFinger[1] = false;
        }

        // The last assignment per side decides the flag: it is true exactly when the list is
        // non-empty after the clears above.
        if (leftNpc.Count > 0) NpcManager.instance.enableToHitByFinger[0] = true;
        else { lockSprite[0].SetActive(false); NpcManager.instance.enableToHitByFinger[0] = false; }
        if (rightNpc.Count > 0) NpcManager.instance.enableToHitByFinger[1] = true;
        else { lockSprite[1].SetActive(false); NpcManager.instance.enableToHitByFinger[1] = false; }
    }

    /// <summary>
    /// The side comes from the enemy's wantHurtPoint. For -1, or for a side already holding two
    /// enemies, the newcomer is killed with the grass death instead of being seated.
    /// </summary>
    void AddNpc(int _index,NpcEnermy _npc) {
        switch (_index) {
            case 0:
                if (leftNpc.Count > 1) {            
                    _npc.curAtt.health = 0;
                    _npc.npcState = EnermyState.DEAD_BY_GRASS;
                    _npc.model.PlayGrassDead();
                    return;
                }
                leftNpc.Add(_npc);
                break;
            case 1:
                if (rightNpc.Count > 1) {
                    _npc.curAtt.health = 0;
                    _npc.npcState = EnermyState.DEAD_BY_GRASS;
                    _npc.model.PlayGrassDead();
                    return;
                }
                rightNpc.Add(_npc);
                break;
            case -1:
                _npc.curAtt.health = 0;
                _npc.npcState = EnermyState.DEAD_BY_GRASS;
                _npc.model.PlayGrassDead();
                return;
        }


        _npc.transform.position = hurtPointTrans[_index].position;
        _npc.GetComponent<NpcEnermy>().npcState = EnermyState.ONCAR;

        NpcManager.instance.isHurtPointClear[_index] = false;
        NpcManager.instance.NpcOnHurtPoint[_index] = _npc.gameObject;
        // The enemy's CharacterController is turned off and its BoxCollider turned on while it
        // sits at the point.
        _npc.GetComponent<CharacterController>().enabled = false;
        _npc.GetComponent<BoxCollider>().enabled = true;
        _npc.GetComponent<NpcEnermy>().model.isStartToPlay = true;
        _npc.GetComponent<NpcEnermy>().model.PlayJumpToCar();
        _npc.GetComponent<NpcEnermy>().hurtPoint = _index;
        _npc.GetComponentInChildren<ModelControl>().index = _index;

        // The lock sprite's scale tween restarts each time an enemy is seated.
        lockSprite[_index].SetActive(true);
        lockSprite[_index].GetComponent<TweenScale>().ResetToBeginning();
        lockSprite[_index].GetComponent<TweenScale>().PlayForward();

    }

    void OnTriggerEnter(Collider collider) {

        if (collider.gameObject.layer != 20) {
            return;
        }
        if (collider.GetComponent<NpcEnermy>().enermyKind != EnermyKind.NORMOL) {
            return;
        }

        AddNpc(collider.GetComponent<NpcEnermy>().wantHurtPoint,collider.GetComponent<NpcEnermy>());
    }

}
