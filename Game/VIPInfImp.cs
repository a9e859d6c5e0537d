/*
 * Implements VIPInf by forwarding queries to the game's managers: addition descriptions, two
 * DataController flags, and a display model for an item. RefreshModel chooses the model by the
 * item's tag. It reports the level grade sprite through levelFlag and whether a non-prefab default
 * object was used through isDefault, and sends animation messages to the model before returning
 * it.
 */
using UnityEngine;

public class VIPInfImp : VIPInf
{
    public string GetAdditionDesc(int additionId)
    {
        AdditionItem item = AdditionManager.instance.GetAddition(additionId);
        if (item != null)
        {
            return item.desc;
        }
        // An unknown additionId gives an empty description instead of null.
        return "";
    }

    public bool GetCloseAllColliderInVIPUI()
    {
        return DataController.instance.GetCloseAllColliderInVIPUI(false);
    }

    public bool GetShowFingerInButton()
    {
        return DataController.instance.GetShowFingerInButton(false);
    }

    /// <summary>
    /// For a tag other than role, pet, rider, skin or equipment, and for equipment without a cached
    /// model, this returns null with levelFlag empty and isDefault true. Role, pet, rider and skin
    /// models come from their model managers as either a prefab or a default object.
    /// </summary>
    public GameObject RefreshModel(int itemId, int level, bool isNew, out string levelFlag, out bool isDefault)
    {
        GameObject obj = null;
        Item itemObj = ItemManager.instance.GetItem(itemId);
        // Filled by findSkinOwner for skins; stays 0 for every other tag.
        int skinIndex = 0;
        levelFlag = "";
        isDefault = true;
        if (itemObj.tag == "role")
        {
            RoleLevelAttr roleAttr = RoleManager.instance.getRoleLevelAttr(itemId, level);
            levelFlag = roleAttr.gradeSpriteName;
            if (obj == null)
            {
                // Plain role items always show skin 0, and playSelectRoleAni receives 5 for them.
                RoleModelItem roleItem = RoleManager.instance.getRoleModel(itemId, 0);
                if (roleItem.isPrefab)
                {
                    obj = roleItem.prefab;
                    isDefault = false;
                }
                else
                {
                    obj = roleItem.defaultObj.gameObject;
                    isDefault = true;
                }
            }
            // DontRequireReceiver lets the message go to models that have no matching handler
            // without raising an error.
            obj.SendMessage("playSelectRoleAni", 5, SendMessageOptions.DontRequireReceiver);
            obj.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        }
        else if (itemObj.tag == "pet")
        {
            PetLevelConfig petAttr = PetManager.SharedPetManager().GetPetLevelConfig(itemId, level);
            levelFlag = petAttr.gradeSpriteName;
            if (obj == null)
            {
                PetModelItem petModelItem = PetModelManager.SharedPetModelManager().loadPetModel(itemId, false);
                if (petModelItem.isPrefab)
                {
                    obj = petModelItem.prefab;
                    isDefault = false;
                }
                else
                {
                    obj = petModelItem.defaultObj.gameObject;
                    isDefault = true;
                }
            }
            if (obj != null)
            {
                obj.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
            }
            
        }
        else if (itemObj.tag == "rider")
        {
            RiderLevelConfig riderLevelCfg = RiderManager.instance.getRiderLevelCfg(itemId, level);
            levelFlag = riderLevelCfg.gradeSpriteName;
            if (obj == null)
            {
                RiderModelItem riderModelItem = RiderModelManager.Instance.loadRiderModel(itemId);
                if (riderModelItem.isPrefab)
                {
                    obj = riderModelItem.prefab;
                    isDefault = false;
                }
                else
                {
                    obj = riderModelItem.defaultObj.gameObject;
                    isDefault = true;
                }
            }
            if (obj != null)
            {
                obj.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (itemObj.tag == "skin")
        {
            Skin skin = RoleManager.instance.getSkin(itemId);
            levelFlag = skin.gradeSpriteName;


            // Returns the role that owns the skin and writes the skin's position into skinIndex,
            // which picks the role model and is sent to UpdateSkin. playSelectRoleAni receives
            // skinIndex + 1, e.g. 3 for skinIndex 2.
            int roleId = RoleManager.instance.findSkinOwner(itemId, ref skinIndex);
            if (obj == null)
            {
                RoleModelItem roleItem = RoleManager.instance.getRoleModel(roleId, skinIndex);
                if (roleItem.isPrefab)
                {
                    obj = roleItem.prefab;
                    isDefault = false;
                }
                else
                {
                    obj = roleItem.defaultObj.gameObject;
                    isDefault = true;
                }
            }
             obj.SendMessage("playSelectRoleAni", skinIndex + 1, SendMessageOptions.DontRequireReceiver);
             obj.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
             obj.SendMessage("UpdateSkin", skinIndex, SendMessageOptions.DontRequireReceiver);
             obj.SendMessage("hidePhoneAndGun", SendMessageOptions.DontRequireReceiver);
        }
        else if (itemObj.tag == "equipment")
        {
            Equipment equipment = EquipmentManage.instance.getEquipment(itemId);
            levelFlag = equipment.gradeSprite;
            // Equipment gets a new copy of the cached model on every call, and no animation
            // message is sent to it.
            GameObject cachObj = EquipmentModelManager.instance.getModel(itemId);
            if (cachObj != null)
            {
                isDefault = false;
                obj = Object.Instantiate(cachObj) as GameObject;
            }
            else
            {
                isDefault = true;
            }
        }

        // With isNew set and a model found, the messages sent above are the only ones; otherwise
        // the tag-specific messages below are sent a second time before returning.
        if (obj != null)
        {
            if (isNew)
            {
                return obj;
            }
        }

        if (itemObj.tag == "role")
        {
            obj.SendMessage("playSelectRoleAni", 5, SendMessageOptions.DontRequireReceiver);
            obj.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        }
        else if (itemObj.tag == "pet" && obj != null)
        {
            obj.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
        }
        else if (itemObj.tag == "rider" && obj != null)
        {
            obj.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
        }
        else if (itemObj.tag == "skin")
        {
            obj.SendMessage("playSelectRoleAni", skinIndex + 1, SendMessageOptions.DontRequireReceiver);
            obj.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
            obj.SendMessage("UpdateSkin", skinIndex, SendMessageOptions.DontRequireReceiver);
            obj.SendMessage("hidePhoneAndGun", SendMessageOptions.DontRequireReceiver);
        }

        return obj;
    }
}
