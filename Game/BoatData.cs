/*
 * Exposes a serializable group of three player position GameObjects for the boat through one
 * component field.
 */
using UnityEngine;

public class BoatDates : MonoBehaviour {

    public BoatPoses boatPoses;//boat的位置和旋转属性
}

/***************************BoatPosesDocument*****************************
// 记录船的游戏对象坐标
//************************************************************************/
[System.Serializable]
public class BoatPoses
{
    public GameObject Pos_Player_I;
    public GameObject Pos_Player_II;
    public GameObject Pos_Player_III;
}
