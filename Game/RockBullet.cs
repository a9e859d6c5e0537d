/*
 * Rock bullet whose hit damages the first enemy with a matching tag, scaled by the game's
 * bulletAddition. It plays grass death or hurt animations, shows a hit particle upPosition units
 * above itself and returns to FireManager.
 */
using UnityEngine;
public class RockBullet : Bullet {
    public float upPosition = 10f;
    public override void TriggerHit(Collider collider) {
        for (int i = 0; i < npcEnermy.Length; i++) {
            if (npcEnermy[i].tag == collider.tag) {

                // The scaled attack is truncated to int: attack 10 with bulletAddition 1.25 deals
                // 12, and with 1.5 deals 15.
                collider.gameObject.GetComponent<NpcEnermy>().curAtt.health -= (int)(itemAtt.attack * GameManager.instence.bulletAddition);
                // SIR and BOSSCAR enemies are flagged to change road whether or not the hit kills
                // them.
                if (collider.GetComponent<NpcEnermy>().enermyKind == EnermyKind.SIR || collider.GetComponent<NpcEnermy>().enermyKind==EnermyKind.BOSSCAR) {
                    collider.GetComponent<NpcEnermy>().boolChangeRoad = true;
                }
                if (collider.GetComponent<NpcEnermy>().curAtt.health - curAtt.attack <= 0) {
                    collider.gameObject.GetComponent<NpcEnermy>().curAtt.health = 0;
                    collider.transform.parent = null;
                    collider.GetComponent<NpcEnermy>().model.PlayGrassDead();
                    collider.GetComponent<NpcEnermy>().npcState = EnermyState.DEAD_BY_GRASS;

                }
                else {
                    collider.GetComponent<NpcEnermy>().model.PlayGrassHurt();
                }

                if (HitParticle != null) {
                    GameObject hitPar = GameObjectDiction.instance.GetItem(HitParticle.tag);
                    hitPar.transform.position = transform.position+Vector3.up*upPosition;
                    hitPar.GetComponent<ParticleRecycle>().isPause = true;
                }
                if (BoomSound != null) {
                    AudioSource boomSound = SoundManager.instance.GetCurSound(BoomSound, transform);
                }

                // Recycling plus the return make each rock hit at most one enemy.
                FireManager.instance.Recycle(this.gameObject);

                return;
            }
        }
    }
}
