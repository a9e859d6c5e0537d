/*
 * Drives an obstacle that, once StartCollide is called, turns against the player's heading and
 * flies toward a randomly chosen camera collide point. On reaching it, the obstacle snaps there,
 * plays its fall clip, and then marks its parent ObstacleComponent for recycling. OnEnable
 * re-enables the collider and resets the local position so a reused object starts fresh.
 * LateUpdate does the motion each frame while showEffect is set.
 */
using UnityEngine;

// 引导相机障碍
public class OnCollideCamera : MonoBehaviour
{
    public AnimationClip rollClip;    // 一开始播放的动画
    public AnimationClip fallClip;    // 碰到屏幕的动画
    public float speed = 20f;          // 直线加速度

    private Animation anim;
    private float distance;         // 与主角的距离
    private bool showEffect;        // 效果显示
    private bool isFall;            // 掉落捕捉球中

    private Transform target;         // 最终落在的bg位置
    private float curTime;            // 当前移动的时间
    private float totalTime;          // 直线运动的时间
    private Vector3 initPos;          // 初始位置
    private ObstacleComponent obstacle;

    void OnEnable()
    {
        if (collider != null)
        {
            if (!collider.enabled)
            {
                collider.enabled = true;
            }
        }
        anim = GetComponentInChildren<Animation>();
        showEffect = false;
        isFall = false;

        transform.localPosition = Vector3.zero;
        // The parent must carry an ObstacleComponent, because StartCollide and LateUpdate use it
        // to pause movement and to request recycling.
        obstacle = transform.parent.GetComponent<ObstacleComponent>();
    }

    /// <summary>
    /// 触发碰撞
    /// </summary>
    public void StartCollide()
    {
       
        anim.Play(rollClip.name);
        showEffect = true;

        Transform[] array = CameraFollow.Instance.collidePoints;
        target = array[Random.Range(0, array.Length)];

        // 碰撞后不能再碰撞
        if (collider != null)
        {
            if (collider.enabled)
            {
                collider.enabled = false;
            }
        }
        // 暂停障碍自动移动
        obstacle.isPause = true;

        // 计算受击之后的运动曲线
        totalTime = GetMoveTotalTime();
        initPos = transform.position;
        curTime = 0;


        // After this turn, transform.forward points back against the player's heading, and
        // LateUpdate moves along that direction.
        transform.parent.forward = -PlayerControl.Instance.trans.forward;
    }

    void LateUpdate()
    {
        if (showEffect)
        {
            if (!isFall)
            {
                // 直线运动
                if (curTime < totalTime)
                {
                    curTime = (curTime + Time.deltaTime < totalTime) ? curTime + Time.deltaTime : totalTime;
                }

                // Forward travel grows as curTime * speed. The sideways and vertical offsets are
                // recomputed from the current position each frame and scaled by curTime /
                // totalTime.
                transform.position = initPos + transform.forward * curTime * speed
                    - transform.right * GetRightDistance() * curTime / totalTime
                    - transform.up * GetUpDistance() * curTime / totalTime;

                //距离太近就切换动画
                if (CheckCollideScreen(target.position))
                {
                    isFall = true;
                    anim.Play(fallClip.name);
                    transform.position = target.position;
                }
            }
            else
            {
                transform.position = target.position;
                // The obstacle stays pinned to the target until the fall clip stops, then hands
                // itself back through isRecycle.
                if (!anim.isPlaying)
                {
                    showEffect = false;
                    obstacle.isRecycle = true;
                }

            }
        }

    }



    /// <summary>
    /// 获取碰撞后的总运动时间
    /// </summary>
    float GetMoveTotalTime()
    {
        float distant = Vector3.Dot(PlayerControl.Instance.trans.forward, transform.position - target.position);
        return distant / (PlayerControl.Instance.currentSpeed + speed);
    }

    // 获取运动中距离差（左为正）
    float GetRightDistance()
    {
        return Vector3.Dot(transform.right, transform.position - target.position);
    }

    // 获取运动中距离差（上为正）
    float GetUpDistance()
    {
        return Vector3.Dot(transform.up, transform.position - target.position);
    }

    // 检测障碍是否在屏幕前（障碍－throwTarget.position）
    bool CheckCollideScreen(Vector3 position)
    {
        Transform cameraTr = GameControl.instance.playerControl.trans;
        // True once the obstacle is level with or behind the given point along the player's
        // forward axis.
        return Vector3.Dot(cameraTr.forward, transform.position - position) <= 0;
    }
}
