/*
 * Serializable widgets for one price display: a normal-text node, plus two currency-logo and price
 * slots, only the first carrying a discount note.
 */
using UnityEngine;

[System.Serializable]
public class PushUIPayInfo : object
{
    public GameObject rlNormal;     //本次显示的是普通类型的按钮。
    public UILabel labNormal;       //本次显示的普通资费的信息内容。

    public GameObject rlPay1;
    public UISprite spCurrencyLogo1;
    public UILabel labPrice1;
    public UILabel labNote1;           //本次显示的打折说明。

    public GameObject rlPay2;
    public UISprite spCurrencyLogo2;
    public UILabel labPrice2;
}
