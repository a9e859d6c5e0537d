/*
 * Serializable layout data for one push panel: title, close, finger and background nodes, a model
 * container, a logo texture, a message label and the bottom block. The eight PosInfo entries give
 * spawn and default placements for role, pet and rider, plus image and equipment spots.
 */
using UnityEngine;

[System.Serializable]
public class PushUIInfo : object
{
    public UILabel labTitle;        //本次推送的标题字体。
    public UISprite spTitle;        //本次推送的标题图片。两者只能存在其一。
    public GameObject rlClose;
    public GameObject rlFinger;
    public GameObject rlFinger2;
    public GameObject spBackground;
    public Transform tranModelContainer;   //本次推送需要显示模型的容器，只支持1个模型显示。   
    public UITexture spLogo;        //本次推送显示的图像。
    public UILabel labMessage;      //本次推送附带的说明文字信息。
    /// <summary>
    /// PushUIBottom is also serializable, so its fields nest under this one.
    /// </summary>
    public PushUIBottom mBottom;     //本次推送的底部显示信息。
    public PosInfo rolePos;              //角色的出生点。
    public PosInfo defaultRolePos;       //角色的默认站位。
    public PosInfo defaultPetPos;        //宠物的默认站位。
    public PosInfo petModelPos;          //宠物的出生点。
    public PosInfo defaultRiderPos;      //坐骑的默认站位。
    public PosInfo riderModelPos;        //坐骑的出生点。
    public PosInfo texturePos;           //美化图片的站位。
    public PosInfo equipPos;              //装备的站位。
}

/// <summary>
/// Plain placement record of scale, position and rotation, with no checks on any value.
/// </summary>
[System.Serializable]
public class PosInfo : object
{
    public float size;              //放大的系数。
    public Vector3 pos;             //位置信息。
    public Vector3 rotate;          //旋转量。
}
