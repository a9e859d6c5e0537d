/*
 * Serializable holder for the bottom area of a push panel: continue and buy buttons, two price
 * blocks, a buy title and a quantity node.
 */
using UnityEngine;

[System.Serializable]
public class PushUIBottom : object
{
    public GameObject rlContent;


    public UIButton btnContinue;
    public UISprite spBtnContinue;
    public UIButton btnBuy;
    public UISprite spBtnBuy;

    public PushUIPayInfo mPay;       //本次推送的付费金额信息。
    public PushUIPayInfo mPay2;      //本次推送的付费金额信息额外的备份二。
    public UILabel labBuyTitle;

    public GameObject rlNum;    //数量的根节点。
    public UILabel labNum;      //本次表明商品的数量。

    /// <summary>
    /// Defaults to 160 units up on Y; a serialized value replaces this default.
    /// </summary>
    public Vector3 rightPos = new Vector3(0f, 160.0f, 0.0f);   //修正位置。
}
