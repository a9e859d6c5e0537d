/*
 * Short-lived explosion area taken from a pool. While its box collider is on, each enemy entering
 * it takes curAtt.attack damage or dies, and the object returns to the pool once its life time
 * ends.
 */
using UnityEngine;
public class BoomBox : ItemBase {
    public float curTimeLife=0f;

    public float hurtTimeLife=0f;

    public override void Reset() {
        base.Reset();
        GetComponent<BoxCollider>().enabled = true;
        curTimeLife = 0f;
    }

    /// <summary>
    /// The player root is ignored. An enemy whose health would stay above zero is damaged;
    /// otherwise it is killed. For example, health 30 and attack 30 gives 0, which kills.
    /// </summary>
    void OnTriggerEnter(Collider collider) {
        if (collider.name=="Player_Root") return;
        if (collider.GetComponent<NpcEnermy>().enermyKind!=EnermyKind.NONE) {
            if (collider.GetComponent<NpcEnermy>().curAtt.health - curAtt.attack > 0) {
                collider.GetComponent<NpcEnermy>().curAtt.health -= curAtt.attack;
                collider.GetComponent<NpcEnermy>().model.PlayBoomHurt();

            }
            else {
                collider.GetComponent<NpcEnermy>().npcState = EnermyState.DEAD_BY_BULLET;
                collider.transform.parent = null;
                collider.GetComponent<NpcEnermy>().curAtt.health = 0;
                collider.GetComponent<NpcEnermy>().model.PlayBoomDead();


            }
        }
        if (collider.GetComponent<NpcEnermy>().enermyKind == EnermyKind.SIR || collider.GetComponent<NpcEnermy>().enermyKind == EnermyKind.BOSSCAR) {
            collider.GetComponent<NpcEnermy>().boolChangeRoad = true;
        }
    }

    public override void CopyToUpdate() {
        if (curTimeLife >= itemAtt.lifeTime) {
            GameObjectDiction.instance.AddItem(this.gameObject);
        }
        // Damage is dealt only during the first hurtTimeLife seconds. The collider then stays off
        // until Reset enables it again.
        if (curTimeLife >= hurtTimeLife) {
            GetComponent<BoxCollider>().enabled = false;
        }
        curTimeLife += Time.deltaTime;
    }
}
