/*
 * Runs a rock-throwing boss while the game is in START, the boss is NORMOL and the player is
 * alive. A timer counts up to testFireTime, plays the throw animation throughActionDelay seconds
 * early, then throws rocks at distinct random fall points. Each Fire launches a pooled bullet and
 * starts a UI QTE, whose result comes back through IsQTERight. Once the timer passes
 * hurtPlayerTime after a volley, the first stored QTE result decides whether the player loses
 * health, and the volley's lists are cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossRock : MonoBehaviour
{

    public List<int> attackValueList; //修改过的不同QTE下会有不同的伤害值
    public List<int> isQTERight; //当Boss发射子弹后玩家是否进行QTE,是的话会自动存储玩家QTE状态值
    public List<GameObject> BulletRock; //现场生成的子弹数组
    public int attackValue;
    public GameObject bullet;
    public Transform firePointPosition;
    public float hurtPlayerTime;
    public float hitTime;
    [HideInInspector]
    public float XSpeed;
    [HideInInspector]
    public float ZSpeed;
    public float YSpeed;
    [HideInInspector]
    public float ASpeed;
    public float testFireTime;

    public float curTestFireTime = 0;
    [HideInInspector]
    public bool isFire = false; //是否在发射子弹
    public float throughActionDelay = 1.5f; //甩肩膀动作执行时间
    [HideInInspector]
    public Transform desterny = null; //灰烬点位置
    [HideInInspector]
    public bool hasBeenThrough = false;
    public List<Transform> fallPoint;

    private void OnEnable()
    {

        // The lists are rebuilt on every enable, so a reused boss object starts with no pending
        // volley or QTE results.
        attackValueList = new List<int>();
        isQTERight = new List<int>();
        curTestFireTime = 0;
        fallPoint = new List<Transform>();
        // fallPoint is a copy of the shared FireManager list, because firing removes entries from
        // it.
        for (int i = 0; i < FireManager.instance.BossBulletFallPoint.Count; i++)
        {
            fallPoint.Add(FireManager.instance.BossBulletFallPoint[i]);
        }
        isFire = false;
        BulletRock = new List<GameObject>();
        NpcManager.instance.curRockBoss = this.gameObject;
        if (GameManager.gameState == GameState.START)
        {
            SoundManager.instance.GetCurSound(SoundManager.instance.boossTigerBigShout, transform);
        }

    }

    private void Update()
    {
        if (GameManager.gameState != GameState.START)
            return;
        if (gameObject.GetComponent<NpcEnermy>().npcState == EnermyState.NORMOL)
        {
        
        } else
        {
            return;
        }
        if (GameManager.instence.isPlayerDead == true) return;
        // Example: with testFireTime 5 and throughActionDelay 1.5 the throw animation starts at
        // 3.5 seconds; hasBeenThrough keeps it to once per cycle.
        if (curTestFireTime >= testFireTime - throughActionDelay && !hasBeenThrough) //播放Boss转头动画
        {
            this.gameObject.GetComponent<NpcEnermy>().model.PlayThroughBullet();
            hasBeenThrough = true;
        }
        if (curTestFireTime >= testFireTime) //如果发射的时间大于了发射子弹的时间
        {
            // With no fall points nothing fires and the timer is not reset.
            if (fallPoint.Count <= 0)
            {
                return;
            }
            // Random.Range with int bounds excludes the maximum, so index runs from 1 to
            // fallPoint.Count. With 3 points it throws 1, 2 or 3 rocks, and the stored entry is
            // attackValue times that count.
            int index = UnityEngine.Random.Range(1, fallPoint.Count + 1);
            attackValueList.Add(attackValue * index);
            while (index > 0)
            {
                // Each chosen point is removed, so every rock in one volley lands at a different
                // point.
                int random = UnityEngine.Random.Range(0, fallPoint.Count);
                desterny = fallPoint[random];
                fallPoint.RemoveAt(random);
                Fire();
                hasBeenThrough = false;
                --index;
            }
            // The copy is refilled after the volley so the next one can use all the points again.
            fallPoint.Clear();
            for (int i = 0; i < FireManager.instance.BossBulletFallPoint.Count; i++)
            {
                fallPoint.Add(FireManager.instance.BossBulletFallPoint[i]);
            }
            curTestFireTime = 0;
            isFire = true;

        }
        else
        {
            curTestFireTime += Time.deltaTime;
            if (curTestFireTime >= hurtPlayerTime)
            {
                if (isFire)
                {
                    if (attackValueList.Count<=0)
                    {
                        return;
                    }
                    // Only the first stored QTE result of the volley is read, and either failure
                    // case costs the player attackValue health.
                    switch (isQTERight[0])
                    {
                        case 0://QTE没有按
                        case 1://QTE按错了
                            AvatarPlayer.instance.curAtt.health -= attackValue;
                            break;
                        case 2://QTE按对了
                            break;
                            
                    }
                   
                    // One volley entry and all of that volley's QTE results are dropped per
                    // settlement.
                    BulletRock.Clear();
                    attackValueList.RemoveAt(0);
                    isQTERight.Clear();
                    isFire = false;
                }

            }
        }
    }

    /// <summary>
    /// 给子弹设置偏向力
    /// </summary>
    public void Fire()
    {

        GameObject bulletTmp = GameObjectDiction.instance.GetItem(bullet.tag);
        // Speeds are per second over hitTime. For example, a target 12 units ahead in z with
        // hitTime 2 gives ZSpeed 6. z is measured from firePointPosition, but x is measured from
        // the boss transform.
        ZSpeed = Mathf.Abs((desterny.position.z - firePointPosition.position.z) / hitTime);
        XSpeed = (desterny.position.x - transform.position.x) / hitTime;
        // The rate that takes YSpeed to -YSpeed over hitTime; YSpeed 4 with hitTime 2 gives -4.
        ASpeed = ((YSpeed * -1) - YSpeed) / hitTime;
        // The pooled bullet starts at the boss position and rotation, not at firePointPosition.
        bulletTmp.transform.position = transform.position;
        bulletTmp.transform.rotation = transform.rotation;
        bulletTmp.GetComponent<BossRockBullet>().StartFire(XSpeed, YSpeed, ZSpeed, ASpeed, hurtPlayerTime);
        BulletRock.Add(bulletTmp);

        PortMgr.portUI.QTE_StartQTE();
    }

    /// <summary>
    /// Results are appended in order, and the newly reported one decides whether live rocks explode
    /// and the boss is hurt.
    /// </summary>
    public void IsQTERight(int _isQTERight)
    {
        isQTERight.Add(_isQTERight);
        // A correct press calls IsHitBoom on every rock still in BulletRock and takes
        // QTEHurtBossValue from the boss.
        if (_isQTERight == 2)
        {
            for (int i = 0; i < BulletRock.Count; i++)
            {
                BulletRock[i].GetComponent<BossRockBullet>().IsHitBoom();
            }
            // Damage that would leave 0 or less sets health to 0 and switches the boss to
            // DEAD_BY_GRASS, which also halts Update. For example, health 30 against
            // QTEHurtBossValue 30 kills the boss.
            if (this.GetComponent<NpcEnermy>().curAtt.health - FireManager.instance.QTEHurtBossValue > 0)
            {
                this.GetComponent<NpcEnermy>().curAtt.health -= FireManager.instance.QTEHurtBossValue;
                this.GetComponent<NpcEnermy>().model.PlayGrassHurt();
            }
            else
            {
                this.GetComponent<NpcEnermy>().curAtt.health = 0;
                this.GetComponent<NpcEnermy>().model.PlayGrassDead();
                this.GetComponent<NpcEnermy>().npcState = EnermyState.DEAD_BY_GRASS;
            }
        }
    }

}
