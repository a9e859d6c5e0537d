/*
 * Implements IPortUI by forwarding each call to the static instance of QTE, WeaponUI, BreakGlass,
 * BathNum, SoldItem or ProvideBathLable. It registers itself as PortMgr.portUI in Awake, so
 * callers can reach these components without naming them.
 */
using UnityEngine;

public class PortUI : MonoBehaviour, IPortUI
{
    void Awake()
    {
        // Calls through PortMgr.portUI need this Awake to have run.
        PortMgr.portUI = this;
    }
    public void QTE_StartQTE()
    {
        QTE.instance.StartQTE();
    }
    /// <summary>
    /// Keeps GameController, MouseControl and WeaponUI on the same model; MouseControl plays
    /// attacks on whichever model it holds.
    /// </summary>
    public void ChangeWeaponModel(ModelControl model)
    {
        GameController.instance.model = model;
        MouseControl.instance.model = model;
        WeaponUI.instance.ChangeModel(model);
    }
    public void WeaponCountLable(Weapon weapon)
    {
        WeaponUI.instance.LableChange(weapon);
    }
    public void Weapon_SdkSucceedAddCount(int count)
    {
        WeaponUI.instance.SdkSucceedAddCount(count);
    }

    public void WeaponUI_ChooseWeapon()
    {
        WeaponUI.instance.CheckWeapon();
    }
    public void WeaponUI_ChooseWeapon(Weapon _weapon)
    {
        WeaponUI.instance.CheckWeapon(_weapon);
    }
    public void Weapon_ShowPanel()
    {
        WeaponUI.instance.ShowPanel();
    }

    public void BreakGlass_ShowGlass()
    {
        BreakGlass.instance.ShowGlass();
    }
    public void BreakGlass_HideGlass()
    {
        BreakGlass.instance.HideGlass();
    }
    public void QTE_ALL_Pause()
    {
        QTE.instance.AllPause();
    }
    public void QTE_ALL_Resume()
    {
        QTE.instance.AllResume();
    }
    public void BathNum_SetCurValue()
    {
        BathNum.instance.SetCurValue();
    }
    public void SoldItem_ShowCurItem(Weapon _weapon)
    {
        SoldItem.instance.ShowButtonSold(_weapon);
    }
    public void ProvideBathLable_ShowBathLable()
    {
        ProvideBathLable.instance.ShowBathLable();
    }
}
