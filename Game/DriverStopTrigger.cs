/*
 * Trigger volumes that control mount riding. Entering an Enter volume sets the player's isRideStop
 * flag and, when the player is riding mount 0, ends flying and riding. Entering an Exit volume
 * clears the flag.
 */
using UnityEngine;

///<summary>座驾阻挡区域</summary>
public class DriverStopTrigger : MonoBehaviour
{

    #region 变量

    public DriverStopType driverStopType;

    /// <summary>
    /// 区域类型
    /// </summary>
    public enum DriverStopType
    {
        Enter,
        Exit
    }

    #endregion

    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="collider"></param>
    void OnTriggerEnter(Collider collider)
    {
        // 判断检测到碰撞体的名字是啥，如果是Player，说明角色检测到碰撞体，让人物停止骑乘坐骑
        if (collider.name.Equals("Player"))
        {
            if (driverStopType == DriverStopType.Enter)
            {
                PlayerControl.Instance.character.isRideStop = true;
                // EndFly and then EndRideDriver run only when the player is already riding and the
                // mount ID is 0. Any other mount only gets the stop flag.
                if (PlayerControl.Instance.character.isRide && PlayerControl.Instance.shipsContrl.driverId == 0) //飞天扫帚碰撞
                {
                    PlayerControl.Instance.skillControl.EndFly();
                    PlayerControl.Instance.skillControl.EndRideDriver();
                }
            }
            else
            {
                PlayerControl.Instance.character.isRideStop = false;
            }
        }
    }
}
