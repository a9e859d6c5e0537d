/*
 * Haystack bullet whose hit damages the first matching enemy and sends SIR and BOSSCAR enemies to
 * change road. It plays grass death or hurt animations and attaches a hit particle that follows
 * the haystack.
 */
using UnityEngine;
public class GrassHaystack : Bullet {
    /// <summary>
    /// Unlike Bullet.TriggerHit, this does not recycle the haystack on a hit. It keeps moving and
    /// can hit other enemies until its life time runs out in Bullet's update.
    /// </summary>
    public override void TriggerHit(Collider collider) {
        for (int i = 0; i < npcEnermy.Length; i++) {
            if (npcEnermy[i].tag == collider.tag) {
                collider.gameObject.GetComponent<NpcEnermy>().curAtt.health -= itemAtt.attack;
                if (collider.GetComponent<NpcEnermy>().enermyKind == EnermyKind.SIR || collider.GetComponent<NpcEnermy>().enermyKind == EnermyKind.BOSSCAR) {
                    collider.GetComponent<NpcEnermy>().boolChangeRoad = true;
                }
                // Compares health after damage, so the enemy dies once it reaches zero.
                if (collider.GetComponent<NpcEnermy>().curAtt.health <= 0) {
                    collider.transform.parent = null;
                    collider.GetComponent<NpcEnermy>().model.PlayGrassDead();
                    collider.GetComponent<NpcEnermy>().npcState = EnermyState.DEAD_BY_GRASS;
                }
                else {
                    collider.GetComponent<NpcEnermy>().model.PlayGrassHurt();
                }

                if (HitParticle != null) {
                    GameObject hitPar = GameObjectDiction.instance.GetItem(HitParticle.tag);
                    hitPar.transform.position = transform.position;
                    // These fields are set after GetItem because ParticleRecycle clears isfollow
                    // when it is enabled.
                    hitPar.GetComponent<ParticleRecycle>().followParent = transform;
                    hitPar.GetComponent<ParticleRecycle>().isfollow = true;
                    hitPar.GetComponent<ParticleRecycle>().isPause = true;
                }
                if (BoomSound != null) {
                    AudioSource boomSound = SoundManager.instance.GetCurSound(BoomSound, transform);
                }

                return;
            }
        }
    }
}
