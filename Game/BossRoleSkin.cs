/*
 * Turns on skin objects: BossRoleSkin.ShowSkin picks one BossRoleSkinVO by index and activates
 * each GameObject in it, without deactivating other skins.
 */
using System;
using UnityEngine;

//换BossRock皮肤控制类
[Serializable]
public class BossRoleSkinVO
{
    public GameObject[] allSkin;
    public void ShowSkin()
    {
        for (int i = 0; i < allSkin.Length; i++)
        {
            allSkin[i].SetActive(true);
        }
    }
}

public class BossRoleSkin : MonoBehaviour {
   
    public BossRoleSkinVO[] skin;
    public void ShowSkin(int skinID)
    {
        skin[skinID].ShowSkin();
    }
}
