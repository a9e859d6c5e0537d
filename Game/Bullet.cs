/*
 * Pooled projectile recycled through FireManager. Reset arms it with an upward start speed. Each
 * running frame moves it toward the lane chosen by direction while carrying it forward and
 * applying per-frame gravity. The first enemy whose tag matches one of npcEnermy takes damage,
 * after which effects and sound are spawned and the bullet returns to FireManager. Subclasses
 * replace TriggerHit to change what a hit does.
 */
using UnityEngine;
public class Bullet : ItemBase {
    //子弹运动方向
    [HideInInspector]
    public Direction direction;
    //运动速度
    [HideInInspector]
    public float horSpeed;
    //重力加速度
    public float initGrivaty=0f;


    /// <summary>
    /// Seconds since Reset, compared with itemAtt.lifeTime to recycle a bullet that never hits.
    /// </summary>
    float curAliveTime = 0f;

    //目标npc
    public GameObject[] npcEnermy;

    public bool isBoomEnable = false;
    //爆炸盒
    public GameObject boomBox;

    public Transform[] positions;
    //平抛到达高度
    public float roadHeight;



    //子弹模型
    public GameObject[] model;
    //初始化粒子
    public GameObject InitParticle;
    //碰撞生成粒子
    public GameObject HitParticle;
    //点击间隔
    public float cdTime = 0.5f;

    //穿过声音
    public AudioClip throughSound;
    //爆炸声音
    public AudioClip BoomSound;
    //子弹层
    public LayerMask roadMask;

   
    //无重力
    public float unGrivaty;
    //子弹实例
    public static Bullet instance;

    //记录中间大姐时间
    float middleCurTime;

    public override void CopyToAwake() {
        // The static instance points to the most recently awakened bullet.
        instance = this;
    }

    public override void Reset() {
        curAliveTime = 0f;
        direction = Direction.NONE;
        // Gravity starts negative, so the bullet first moves up. With initGrivaty 5 and
        // itemAtt.grivate 0.5, it rises at 5 units per second and peaks after ten frames.
        curAtt.grivate = initGrivaty * -1f;
        middleCurTime = 0f;
    }

    public void ShowInitParticle() {
        if (InitParticle != null) {
            InitParticle.SetActive(true);
        }
    }

    public override void CopyToUpdate() {

        // Each side-lane case shifts the bullet sideways until the next step would pass that
        // lane's fire point x, adding extra forward movement while it shifts. LEFT1 to RIGHTOUT
        // map to firePoint 1 to 8 in order.
        switch (direction) {
            case Direction.MIDDLE:
                // MIDDLE uses horSpeed as a time limit: it adds forward movement only for the
                // first horSpeed seconds.
                if (middleCurTime < horSpeed) {

                    transform.position += Vector3.forward * curAtt.speed * Time.deltaTime * -1f;
                }
                break;

            case Direction.LEFT1:
                if (transform.position.x + horSpeed * Time.deltaTime < FireManager.instance.firePoint[1].position.x) {
                    transform.Translate(Vector3.right * horSpeed * Time.deltaTime);
                    transform.position += Vector3.forward * curAtt.speed * Time.deltaTime * -1f;
                }
                break;
            case Direction.LEFT2:
                if (transform.position.x + horSpeed * Time.deltaTime < FireManager.instance.firePoint[2].position.x) {
                    transform.Translate(Vector3.right * horSpeed * Time.deltaTime);
                    transform.position += Vector3.forward * curAtt.speed * Time.deltaTime * -1f;
                }
                break;
            case Direction.LEFT3:
                if (transform.position.x + horSpeed * Time.deltaTime < FireManager.instance.firePoint[3].position.x) {
                    transform.Translate(Vector3.right * horSpeed * Time.deltaTime);
                    transform.position += Vector3.forward * curAtt.speed * Time.deltaTime * -1f;
                }
                break;
            case Direction.LEFTOUT:
                if (transform.position.x + horSpeed * Time.deltaTime < FireManager.instance.firePoint[4].position.x) {
                    transform.Translate(Vector3.right * horSpeed * Time.deltaTime);
                    transform.position += Vector3.forward * curAtt.speed * Time.deltaTime * -1f;
                }
                break;
            case Direction.RIGHT1:
                if (transform.position.x - horSpeed * Time.deltaTime > FireManager.instance.firePoint[5].position.x) {
                    transform.Translate(Vector3.right * -1f * horSpeed * Time.deltaTime);
                    transform.position += Vector3.forward * curAtt.speed * Time.deltaTime * -1f;
                }
                break;
            case Direction.RIGHT2:
                if (transform.position.x - horSpeed * Time.deltaTime > FireManager.instance.firePoint[6].position.x) {
                    transform.Translate(Vector3.right * -1f * horSpeed * Time.deltaTime);
                    transform.position += Vector3.forward * curAtt.speed * Time.deltaTime * -1f;
                }
                break;
            case Direction.RIGHT3:
                if (transform.position.x - horSpeed * Time.deltaTime > FireManager.instance.firePoint[7].position.x) {
                    transform.Translate(Vector3.right * -1f * horSpeed * Time.deltaTime);
                    transform.position += Vector3.forward * curAtt.speed * Time.deltaTime * -1f;
                }
                break;
            case Direction.RIGHTOUT:
                if (transform.position.x - horSpeed * Time.deltaTime > FireManager.instance.firePoint[8].position.x) {
                    transform.Translate(Vector3.right * -1f * horSpeed * Time.deltaTime);
                    transform.position += Vector3.forward * curAtt.speed * Time.deltaTime * -1f;
                }
                break;
            case Direction.NONE:
                // NONE stops all movement and aging, so a bullet does nothing until a direction is
                // set.
                return;
        }
        // Gravity grows by itemAtt.grivate once per frame, and the vertical step uses the result.
        curAtt.grivate += itemAtt.grivate;
        transform.Translate(Vector3.forward * -1f * itemAtt.speed * Time.deltaTime);
        transform.Translate(Vector3.up * -1f * curAtt.grivate * Time.deltaTime);
        // Life is checked before this frame's time is added, so recycling happens on the first
        // frame after lifeTime is exceeded.
        if (curAliveTime > itemAtt.lifeTime) {
            FireManager.instance.Recycle(this.gameObject);
        }
        curAliveTime += Time.deltaTime;
        // Below roadHeight, gravity is set to -unGrivaty, so the next vertical step is upward when
        // unGrivaty exceeds itemAtt.grivate.
        if (transform.position.y < roadHeight) {
            curAtt.grivate = unGrivaty * -1f;
        }
        middleCurTime += Time.deltaTime;
    }

    void OnTriggerEnter(Collider collider) {
        TriggerHit(collider);
    }

    public virtual void TriggerHit(Collider collider) {
        // Tags of the npcEnermy prefabs decide what counts as a target. The first match is handled
        // and the method returns, so one trigger hits one enemy.
        for (int i = 0; i < npcEnermy.Length; i++) {
            if (npcEnermy[i].tag == collider.tag) {
                collider.gameObject.GetComponent<NpcEnermy>().curAtt.health -= itemAtt.attack;
                collider.gameObject.GetComponentInChildren<ModelControl>().PlayBoomHurt();
                //碰撞生成盒子
                if (isBoomEnable) {
                    // The boom box is placed where the bullet is and deals its own area damage
                    // through BoomBox.
                    GameObject boomb = GameObjectDiction.instance.GetItem(boomBox.tag);
                    boomb.transform.position = this.transform.position;
                }

                if (HitParticle != null) {
                    GameObject hitPar = GameObjectDiction.instance.GetItem(HitParticle.tag);
                    // The hit particle is dropped onto the road found by a downward ray on
                    // roadMask within 2000 units. Without a ray hit, it keeps the position the
                    // pool gave it.
                    Ray ray = new Ray(transform.position, Vector3.down);
                    RaycastHit rayInfo;
                    if (Physics.Raycast(ray, out rayInfo, 2000f, roadMask)) {
                        hitPar.transform.position = rayInfo.point;
                    }
                    hitPar.GetComponent<ParticleRecycle>().isPause = true;
                }
                if (BoomSound != null) {
                    AudioSource boomSound=SoundManager.instance.GetCurSound(BoomSound,transform);
                }

                FireManager.instance.Recycle(this.gameObject);

                return;
            }
        }
    }

}
