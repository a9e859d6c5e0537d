/*
 * Builds a serializable snapshot of an obstacle. CreateObstacleComponentInfo first copies the
 * transform and animation settings from an ObstacleComponent, then the movement data for its type,
 * then trigger-result data, then the NPC control flags. Each movement setter fills only its own
 * group of fields, so fields for other movement types keep their defaults. Scene transforms are
 * reduced to local positions, rotations and scales, while arrays such as the idle clips, anim
 * events and pickup triggers are stored as references shared with the component. Several fields
 * (gravity, activeDistance, moveSpeed, isLoop) are written by more than one setter, so the call
 * order decides which value survives.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleComponentFieldInfo
{
    /// <summary>
    /// 球门碰撞半径
    /// </summary>
    public float colliderRadius = 1f;
    public Vector3 colliderCenter = Vector3.zero;
    public Vector3 colliderSize = new Vector3(3, 3, 1);
    public bool isSpawned;
    public bool isHide;
    public int obstacleID;

    public bool isLoop = false;
    public bool AutoClose = true;      // 循环路线时，是否自动关闭首尾路线
    public float upSpeed = 15f;
    public float flySpeed = 15f;
    public float gravity = 15f;
    public float accTime = 0.7f;       // 加速建筑物时间
    public float moveSpeed;
    public float activeDistance;       // 开始动态
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;

    /// <summary>
    /// 图腾ID 1：装备图腾 2：增速图腾
    /// </summary>
    public int totemsAniID = 1;
    /// <summary>
    /// 限定动作播放的距离
    /// </summary>
    public float activeAnimDis = 1f;
    /// <summary>
    /// 正向播放
    /// </summary>
    public bool isFowardPlay = true;
    /// <summary>
    /// 是否激活神力碎片球门特效
    /// </summary>
    public bool isActiveTargetEffect = true;
    /// <summary>
    /// 是否为隐身障碍物
    /// </summary>
    public bool isRender = true;


    //移动方式为两点移动的共用属性
    public Vector3 moveStart;

    public Vector3 moveEnd;

    public Vector3 PointB;
    public float rotationSmooth; // 方向转动更正

    //移动方式为曲线的共有属性
    public Vector3[] splineNodePos;

    public Quaternion[] splineNodeRot;

    //移动方式为折线移动的属性.                                                 
    public int openType;

    public Vector3[] brokenLinePos;

    public BrokenLineAnimEvent[] brokenLineAnimEvent;

    public CatchObstacleInfo catchObsInfo;



    //触发结果的物体生成方式，random为可能生成，normal为绝对生成.
    public int spawnType;

    public int spawnID;

    public int catchAnimID;

    public float startSpeed;


    //触发结果的属性
    public Vector3 bounceTarget;  //弹跳，移动的目标值

    public Vector3 bounceStart; //起始位置的目标值

    public Vector3 openMechanism1;

    public Vector3 openMechanism2;

    public Vector3 openMechanism3;

    public Vector3 openMechanism4;

    public int mechanismCount;


  
    //npc控制的相关属性
    public bool up;
    public bool down;
    public bool left;
    public bool right;

    public AIType aiType;

    public bool random;     //是否随机出现.

    public float randomRate;    //随机出现的概率

    //障碍物动画相关数据
    public ObstacleAnimType animType;      //障碍物动画类型

    public ObstacleAnimClip animClip;  //初始播放的动画目标

    public ObstacleAnimClip activeAnimClip;    //触发条件播放的动画目标

    public AnimationClip[] idleAnimClips;      //idle动画片段集合

    public string[] idleAnimNames;             //idle动画名称集合

    public float minRandomTime;                //播放一个idle动画的最小间隔时间

    public float maxRandomTime;                //播放一个idle动画的最大间隔时间

    //收集物触发器
    public GameObject[] pickupTrigger;

    public static ObstacleComponentFieldInfo CreateObstacleComponentInfo(ObstacleComponent obstacleComponent)
    {
        ObstacleComponentFieldInfo info = new ObstacleComponentFieldInfo();
        // Runs first so that obstacleID is already set if SetSplineObstacleInfo logs a missing
        // guide point.
        info.SetStaticObstacleInfo(obstacleComponent);
        info.SetObstacleAttribute(obstacleComponent);
        // Broken-line obstacles skip trigger results, so the gravity taken from their
        // BrokenLineAttribute is not replaced by a bounce gravity.
        if (obstacleComponent.type != ObstacleType.折线移动)
        {
            info.SetTriggerResultData(obstacleComponent.triggerResult,obstacleComponent.triggerData);
        }
        info.SetNPCControlData(obstacleComponent);
        return info;
    }

    public void SetStaticObstacleInfo(ObstacleComponent obstacleComp)
    {
        Transform trans = obstacleComp.transform;
        obstacleID = obstacleComp.obstacleID;
        localPosition = trans.localPosition;
        localRotation = trans.localRotation;
        localScale = trans.localScale;
        random = obstacleComp.random;
        randomRate = obstacleComp.randomRate;
        isRender = obstacleComp.isRender;
        totemsAniID = obstacleComp.totemsAniID;
        activeAnimDis = obstacleComp.activeAnimDis;
        isFowardPlay = obstacleComp.isFowardPlay;
        //障碍物动画相关
        animType = obstacleComp.animType;
        animClip = obstacleComp.animClip;
        activeAnimClip = obstacleComp.activeAnimClip;
        idleAnimNames = obstacleComp.idleAnimNames;
        idleAnimClips = obstacleComp.idleAnimClips;

        isActiveTargetEffect = obstacleComp.isActiveTargetEffect;

        minRandomTime = obstacleComp.minRandomTime;
        maxRandomTime = obstacleComp.maxRandomTime;
    }

    public void SetObstacleAttribute(ObstacleComponent obstacleComponent)
    {
        // Any type other than these three cases matches nothing, and all movement fields keep
        // their defaults.
        switch (obstacleComponent.type)
        {
            case ObstacleType.曲线移动:
                SetSplineObstacleInfo(obstacleComponent.splineObstacleAttribute);
                break;
            case ObstacleType.两点移动:
                SetMoveObstacleInfo(obstacleComponent.moveObstacleAttribute);
                break;
            case ObstacleType.折线移动:
                SetBrokenLineObstacleInfo(obstacleComponent.brokenLineAttribute);
                break;
        }
    }

    public void SetMoveObstacleInfo(MoveObstacleAttribute attribute)
    {
        moveStart = attribute.pointA;
        moveEnd = attribute.pointB;
        // moveEnd is copied from pointB, while PointB is copied from the attribute's separate
        // PointB member.
        PointB = attribute.PointB;
        moveSpeed = attribute.Speed;
        rotationSmooth = attribute.RoationSmooth;
        activeDistance = attribute.ActiveDistance;
        isLoop = attribute.isLoop;
    }

    public void SetBrokenLineObstacleInfo(BrokenLineAttribute attribute)
    {
        // The array length follows brokenLinePoints, so an empty point list yields an empty path.
        // Each entry keeps only that point's localPosition.
        brokenLinePos = new Vector3[attribute.brokenLinePoints.Length];
        for (int i = 0; i < brokenLinePos.Length; i++)
        {
            brokenLinePos[i] = attribute.brokenLinePoints[i].localPosition;
        }
        brokenLineAnimEvent = attribute.brokenLineEvent;
        activeDistance = attribute.activeDistance;
        catchObsInfo = new CatchObstacleInfo();
        catchObsInfo.localPosition = attribute.catchTrans.localPosition;
        // The catch rotation is stored as Euler angles, unlike localRotation, which stays a
        // Quaternion.
        catchObsInfo.localRotation = attribute.catchTrans.localRotation.eulerAngles;
        catchObsInfo.localScale = attribute.catchTrans.localScale;

        // openType and the spawn and catch settings are stored as their int values.
        openType = (int)attribute.openType;
        spawnType = (int)attribute.spawnType;
        spawnID = (int)attribute.spawnID;
        catchAnimID = (int)attribute.catchAnimID;
        startSpeed = attribute.startSpeed;
        gravity = attribute.gravity;
    }

    public void SetSplineObstacleInfo(SplineObstacleAttribute attribute)
    {
        isLoop = attribute.isLoop;
        AutoClose = attribute.AutoClose;
        moveSpeed = attribute.speed;
        activeDistance = attribute.ActiveDistance;
        // With no guide points only a log line is written, and splineNodePos and splineNodeRot
        // stay null rather than becoming empty arrays.
        if (attribute.mTransforms == null || attribute.mTransforms.Length == 0)
        {
            Debug.Log("移动障碍没有设置引导点，obstacleID = " + obstacleID);
        }
        else
        {
            // Positions and rotations go into two parallel arrays of the same length, so index i
            // in both describes the same node.
            splineNodePos = new Vector3[attribute.mTransforms.Length];
            for (int i = 0; i < splineNodePos.Length; i++)
            {
                splineNodePos[i] = attribute.mTransforms[i].localPosition;
            }
            splineNodeRot = new Quaternion[attribute.mTransforms.Length];
            for (int i = 0; i < splineNodeRot.Length; i++)
            {
                splineNodeRot[i] = attribute.mTransforms[i].localRotation;
            }
        }
    }

    public void SetTriggerResultData(TriggerResult result,TriggerResultData data)
    {
        switch (result)
        {
            case TriggerResult.弹跳:
                bounceTarget = data.bounceTarget.localPosition;
                bounceStart = data.bounceStart.localPosition;
                flySpeed = data.flySpeed;
                gravity = data.gravity;
                // mechanismCount is a bit mask: bit 0 stands for openMechanism1, up to bit 3 for
                // openMechanism4. A bit is set only when that mechanism's GameObject is active
                // itself. For example, if mechanisms 1 and 3 are active, the result is 1 + 4 = 5.
                mechanismCount = 0;
                // A null mechanism leaves its position field at its previous value and its bit
                // clear. An inactive mechanism still records its position but adds nothing to the
                // mask.
                if (data.openMechanism1 != null)
                {
                    openMechanism1 = data.openMechanism1.localPosition;
                    mechanismCount += data.openMechanism1.gameObject.activeSelf ? 1 : 0;
                }
                if (data.openMechanism2 != null)
                {
                    openMechanism2 = data.openMechanism2.localPosition;
                    mechanismCount += data.openMechanism2.gameObject.activeSelf ? 1 << 1 : 0 << 1;
                }
                if (data.openMechanism3 != null)
                {
                    openMechanism3 = data.openMechanism3.localPosition;
                    mechanismCount += data.openMechanism3.gameObject.activeSelf ? 1 << 2 : 0 << 2;
                }
                if (data.openMechanism4 != null)
                {
                    openMechanism4 = data.openMechanism4.localPosition;
                    mechanismCount += data.openMechanism4.gameObject.activeSelf ? 1 << 3 : 0 << 3;
                }
                break;
            // Nothing is copied for 碰撞击飞, and any result not listed also leaves these fields
            // untouched.
            case TriggerResult.碰撞击飞:
                break;
            case TriggerResult.加速:
                accTime = data.accTime;
                break;
            case TriggerResult.生成收集物组:
                pickupTrigger = data.pickupTrigger;
                break;
        }
    }

    /// <summary>
    /// Copies the four direction flags and the AI type straight from the component.
    /// </summary>
    public void SetNPCControlData(ObstacleComponent obstacleComp)
    {
        up = obstacleComp.up;
        down = obstacleComp.down;
        left = obstacleComp.left;
        right = obstacleComp.right;
        aiType = obstacleComp.aiType;
    }
}
