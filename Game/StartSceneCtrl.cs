using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartSceneCtrl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other code can reach the controller once it has woken; if several
    /// wake, the last one to do so is kept.
    /// </summary>
    public static StartSceneCtrl instance;

    // 主摄像机
    public GameObject sceneCamera;

    // 主角位置
    public Transform RolePos;

    // 宠物位置
    public Transform PetPos;

    // 主角皮肤位置
    public Transform RoleSkinPos;

    /// <summary>
    /// Anchor for rider models, the rider gift and the rider upgrade effect.
    /// </summary>
    public Transform riderPos;

    // 坐骑礼物缩放
    public float riderGiftSize = 1.0f;

    // 宠物礼物缩放
    public float petGiftSize = 1.0f;

    // 角色礼物缩放
    public float roleGiftSize = 1.0f;

    public GameObject petGift;

    /// <summary>
    /// Hidden by CreateRider before a real rider model is shown.
    /// </summary>
    public GameObject riderGift;

    /// <summary>
    /// player1 holds the current role model, which CreateRoles or CreateRoleGift replaces.
    /// </summary>
    [HideInInspector]
    public GameObject player1;
    [HideInInspector]
    public GameObject Pet;
    [HideInInspector]
    public GameObject playerSkin;
    /// <summary>
    /// rider holds the current rider or rider gift. The treasure rider animation methods read it,
    /// so CreateRider or CreateRiderGift must have run first.
    /// </summary>
    [HideInInspector]
    public GameObject rider;

    #region parameter
    // 坐骑礼物位置
    public Vector3 riderGiftPos;

    // 宠物礼物位置
    public Vector3 petGiftPos;

    // 大菠萝位置
    public Vector3 roleGiftPos;

    // 坐骑礼物角度
    public Vector3 riderGiftRotate;

    // 宠物礼物角度
    public Vector3 petGiftRotate;

    // 主角礼物角度
    public Vector3 roleGiftRotate;

    // 主角125级升级特效
    public GameObject roleUpgradeEffect;

    // 宠物图鉴升级特效
    public GameObject petUpgradeEffect;

    // 坐骑升级特效
    public GameObject riderUpgradeEffect;

    // 主角125级升级特效
    public Vector3 roleEffectPos;

    // 宠物图鉴升级特效
    public Vector3 petEffectPos;

    // 坐骑升级特效
    public Vector3 riderEffectPos;
    #endregion


    /// <summary>
    /// Stage root that Update rotates toward m_quaRotation.
    /// </summary>
    public GameObject m_objectStage;

    /// <summary>
    /// Euler angles for the stage facing the role; cameraToNear and all the back-from methods aim
    /// here.
    /// </summary>
    public Vector3 m_rotationRole;

    public Vector3 m_rotationEquipment;

    public Vector3 m_rotationRider;

    public Vector3 m_rotationPet;

    /// <summary>
    /// Instanced both as the rider gift and as the equipment treasure. Both uses expect a child
    /// Animation with a clip and a child ParticleSystem.
    /// </summary>
    public GameObject m_objectTreasurePrefab;

    /// <summary>
    /// True while Update is still easing the stage; cleared on arrival.
    /// </summary>
    bool m_isRotation;

    /// <summary>
    /// Chooses which UI Update opens when the stage reaches its target.
    /// </summary>
    StartSceneAniType m_aniType;

    Quaternion m_quaRotation;

    /// <summary>
    /// Rate factor for the stage ease: each frame covers Time.deltaTime * m_delatTime of the
    /// remaining rotation. For example, a value of 5 at 60 fps gives about 0.083 per frame, so the
    /// turn slows as it nears the target.
    /// </summary>
    public float m_delatTime;

    public Vector3 m_treasureEquipmentPosition;
    public Vector3 m_treasureEquipmentRotation;

    public float m_treasureEquipmentSize;

    /// <summary>
    /// -1 means no role has been built yet, so the first CreateRoles call never takes the reuse
    /// path.
    /// </summary>
    int m_oldRoleIndex = -1;

    /// <summary>
    /// Together with m_oldSkinRoleIndex, lets the skin branch reuse playerSkin only when both the
    /// role and the skin match.
    /// </summary>
    int m_oldRoleSkin = -1;

    int m_oldSkinRoleIndex = -1;

    int m_equipmentOldID = -1;

    GameObject m_equipmentObj;

    /// <summary>
    /// Set by doPlayCameraTurnAni and read by SetPetPosition. It starts true, so pets begin at the
    /// anchor's origin.
    /// </summary>
    private bool isReverse = true;

    /// <summary>
    /// Rider index chosen by sync_rider, with the 930 item ID offset removed.
    /// </summary>
    public int curSelectIndex;


    private bool isLookRide;
    private bool isLookPet;
    private bool isLookXiaoxinFromeRide;

    /// <summary>
    /// Start and end camera positions for the ride lerp in Update; ridePosition is the point the
    /// camera looks at.
    /// </summary>
    private Vector3 cameraPosition = new Vector3(-13.03f, 3.59f, 10.29f);
    private Vector3 ridePosition = new Vector3(-796.6f, -3.59f, -77f);
    private Vector3 cameraLookRidePosition = new Vector3(-8.59f, 4.31f, 12.46f);
    /// <summary>
    /// Time the ride lerp began; WaitAndStop sets it.
    /// </summary>
    private float beginTime;

    /// <summary>
    /// Object tweened between upPosition and downPosition by LookOnPet and LookXiaoxinFromPet.
    /// </summary>
    public GameObject petPositionObj;
    public Vector3 upPosition;
    public Vector3 downPosition;
    public float tweenTime = 0.5f;
    /// <summary>
    /// The last tween started; its pending invokes are cancelled before a new tween starts.
    /// </summary>
    public TweenPosition petTween;


    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Builds the selected role and the pet on board, using pet 0 when m_OnBoatPetId is -1, then
    /// asks the UI to play the hello on the role. Nothing is built when LTUIInterface has no
    /// instance.
    /// </summary>
    public void Start()
    {
        if (LTUIInterface.instance != null)
        {
            // A skin index of -1 becomes 0 inside CreateRoles.
            CreateRoles(LTUIInterface.instance.GetSelectedRoleId(), -1);
            if (PetManager.SharedPetManager().m_OnBoatPetId == -1)
            {
                CreatePet(0);
            }
            else
            {
                CreatePet(PetManager.SharedPetManager().m_OnBoatPetId);
            }

            if (LTUIInterface.instance != null)
            {
                LTUIInterface.instance.mInf.playHumanHello(this.player1);
            }
        }
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// Takes the role branch of CreateRoles; the skin index still chooses which model variant is
    /// fetched for the main role.
    /// </summary>
    public GameObject UpdateBoatAndRoles(int roleIndex, int skinIndex = -1)
    {
        return CreateRoles(roleIndex, skinIndex);
    }

    /// <summary>
    /// Takes the skin branch, which builds under RoleSkinPos and keeps a cache separate from the
    /// role branch.
    /// </summary>
    public GameObject UpdateRoleSkin(int roleIndex, int skinIndex)
    {
        return CreateRoles(roleIndex, skinIndex, true);
    }

    // 展示坐骑礼物
    public GameObject CreateRiderGift()
    {
        // Replaces the rider with an instance of the treasure prefab. The local values are set
        // after AddChildToParent because that call resets position, rotation and scale.
        GameObject.Destroy(rider);
        this.rider = (GameObject)Instantiate(m_objectTreasurePrefab);
        this.AddChildToParent(rider.transform, riderPos.transform);
        this.rider.transform.localPosition = riderGiftPos;
        this.rider.transform.localEulerAngles = riderGiftRotate;
        this.rider.transform.localScale = riderGiftSize * Vector3.one;

        // Leaves the gift posed at its first frame with its effects hidden until
        // TreasureRiderPlayAnimation runs.
        TreasureRiderStopAnimation();
        return rider;
    }

    /// <summary>
    /// Rewinds the default clip to time 0, plays and samples it so the pose applies at once, then
    /// stops, freezing the model at frame zero. Only the first ParticleSystem found has its
    /// GameObject deactivated.
    /// </summary>
    public void TreasureRiderStopAnimation()
    {
        Animation ani = rider.GetComponentInChildren<Animation>();
        ani.playAutomatically = false;
        ani[ani.clip.name].time = 0;
        ani.Play(ani.clip.name);
        ani.Sample();
        ani.Stop();

        ParticleSystem effect = rider.GetComponentInChildren<ParticleSystem>();
        effect.gameObject.SetActive(false);
    }

    // 展示坐骑
    public GameObject CreateRider(int riderId, int level = -1 ,float size = 1.0f)
    {
        // Hides the rider gift so the real rider model takes its place.
        if (this.riderGift != null)
        {
            this.riderGift.SetActive(false);
        }

        GameObject.Destroy(rider);
        // The manager returns either a prefab object or a default object. Either becomes the rider
        // as it is, with no Instantiate here.
        RiderModelItem item = RiderModelManager.Instance.loadRiderModel(riderId);
        if (item.isPrefab)
        {
            this.rider = item.prefab;
        }
        else
        {
            this.rider = item.defaultObj.gameObject;
        }

        this.AddChildToParent(rider.transform, riderPos.transform);

        if (!isReverse)
        {
            rider.transform.localPosition = Vector3.zero;
        }
        else
        {
            rider.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        // Scale is applied after parenting; sync_rider passes 0.7 for index 0 and 1.0 otherwise.
        rider.transform.localScale = Vector3.one * size;
        // Lets the model stop its own particles; no receiver is required.
        rider.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
        return rider;
    }

    // 展示角色礼物
    public GameObject CreateRoleGift()
    {
        // Builds the role gift at RolePos with the role offsets. The root must carry a
        // GiftController, whose sprite is set to the role gift.
        GameObject.Destroy(player1);
        this.player1 = RoleManager.instance.getRoleGiftModel();
        this.AddChildToParent(player1.transform, RolePos.transform);
        this.player1.transform.localPosition = roleGiftPos;
        this.player1.transform.localEulerAngles = roleGiftRotate;
        this.player1.transform.localScale = roleGiftSize * Vector3.one;
        GiftController script = player1.GetComponent<GiftController>();
        script.SetSprite("rolegift");
        return this.player1;
    }

    /// <summary>
    /// Shared builder for the role and skin views. It reads the role's stream equipment and stores
    /// it in GameDataManager before normalising the index, so 103 reads stream data for 103 but
    /// builds role 3. Negative skin indexes become 0. Each branch reuses the existing object when
    /// its cache keys match, only replaying the select animation; otherwise it destroys the old
    /// object and fetches a new model.
    /// </summary>
    GameObject CreateRoles(int roleIndex, int skinIndex, bool skin = false)
    {

        // 创建主角或皮肤：
        int streamLampID = EquipmentManage.instance.getEquipmentStream(roleIndex);
        GameDataManager.setVal(G_DataType.FLAGS_ID, streamLampID);

        if (roleIndex >= 100)
        {
            roleIndex -= 100;
        }
        int roleLevel = LTUIInterface.instance.GetRoleLevel(roleIndex);
        if (skinIndex < 0)
        {
            skinIndex = 0;
        }
        if (!skin)
        {
            // 如果创建的是主角：
            // The logo placeholder is made again, so a model downloaded since takes its place.
            if (m_oldRoleIndex == roleIndex && this.player1 != null && this.player1.GetComponent<DefaultRiderModel>() == null)
            {
                // A reused model only replays the select animation, keyed by the old role ID from
                // RoleManager, and hides its water particles.
                this.player1.SendMessage("playSelectRoleAni", RoleManager.instance.getOldRoleID(roleIndex), SendMessageOptions.DontRequireReceiver);
                this.player1.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);

                return player1;
            }

            // Recorded before building, so the next call for this role can reuse the model.
            m_oldRoleIndex = roleIndex;

            GameObject.Destroy(this.player1);
            RoleModelItem item = RoleManager.instance.getRoleModel(roleIndex, skinIndex);
            if (item.isPrefab)
            {
                this.player1 = item.prefab;
            }
            else
            {
                this.player1 = item.defaultObj.gameObject;
                // For default objects, the logo is centred on x while its y and z are kept.
                Vector3 pos = item.defaultObj.rlLogo.transform.localPosition;
                item.defaultObj.rlLogo.transform.localPosition = new Vector3(0, pos.y, pos.z);
            }

            // Parenting puts the model exactly on RolePos with an identity local transform.
            this.AddChildToParent(player1.transform, RolePos.transform);

            this.player1.SendMessage("playSelectRoleAni", RoleManager.instance.getOldRoleID(roleIndex), SendMessageOptions.DontRequireReceiver);
            this.player1.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);

            return player1;
        }
        else
        {
            // 创建皮肤
            // 新老皮肤一致时跳过
            if (m_oldRoleSkin == skinIndex && m_oldSkinRoleIndex == roleIndex && this.playerSkin != null)
            {
                this.playerSkin.SendMessage("playSelectRoleAni", RoleManager.instance.getOldRoleID(roleIndex), SendMessageOptions.DontRequireReceiver);
                this.playerSkin.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);

                return playerSkin;
            }

            // Both keys are stored before building, so a repeat call with the same role and skin
            // returns the cached playerSkin.
            m_oldRoleSkin = skinIndex;
            m_oldSkinRoleIndex = roleIndex;

            //销毁旧的物品：
            GameObject.Destroy(this.playerSkin);


            RoleModelItem item = RoleManager.instance.getRoleModel(roleIndex, skinIndex);
            if (item.isPrefab)
            {
                this.playerSkin = item.prefab;
            }
            else
            {
                this.playerSkin = item.defaultObj.gameObject;
                Vector3 pos = item.defaultObj.rlLogo.transform.localPosition;
                item.defaultObj.rlLogo.transform.localPosition = new Vector3(0, pos.y, pos.z);
            }


             // Skins sit under RoleSkinPos, the same anchor that equipment models use.
             this.AddChildToParent(playerSkin.transform, RoleSkinPos.transform);

            this.playerSkin.SendMessage("playSelectRoleAni", RoleManager.instance.getOldRoleID(roleIndex), SendMessageOptions.DontRequireReceiver);
            this.playerSkin.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
            return playerSkin;
        }
    }




    // 给左边天眷放装备
    // show equipment
    public void addEquipmentToPos(int equipmentID)
    {
        // Repeating the current ID does nothing, so the shown model is not rebuilt.
        if (equipmentID == m_equipmentOldID)
        {
            return;
        }

        // The new model is instanced first; then the old object is destroyed and replaced, and the
        // new one sits on RoleSkinPos with an identity local transform.
        GameObject equipment = (GameObject)Instantiate(EquipmentModelManager.instance.getModel(equipmentID));

        GameObject.Destroy(m_equipmentObj);
        m_equipmentOldID = equipmentID;
        m_equipmentObj = equipment;

        AddChildToParent(equipment.transform, RoleSkinPos.transform);
    }

    /// <summary>
    /// Swaps any real equipment for the treasure prefab. It returns early when m_equipmentOldID is
    /// already -1, which is how it tells the treasure is shown, so calling it twice builds one
    /// treasure.
    /// </summary>
    public void addEquipmentGiftTopos()
    {
        if (-1 == m_equipmentOldID)
        {
            return;
        }

        m_equipmentOldID = -1;

        if (m_equipmentObj != null)
            GameObject.Destroy(m_equipmentObj);

        GameObject weapon = (GameObject)Instantiate(m_objectTreasurePrefab);
        AddChildToParent(weapon.transform, RoleSkinPos.transform);

        // Offsets are set after AddChildToParent, which would otherwise reset them.
        weapon.transform.localPosition = m_treasureEquipmentPosition;
        weapon.transform.localRotation = Quaternion.Euler(m_treasureEquipmentRotation);
        weapon.transform.localScale = Vector3.one * m_treasureEquipmentSize;

        m_equipmentObj = weapon;


        // Freezes the treasure at its first frame with its effects hidden.
        TreasureStopAnimation();
    }

    /// <summary>
    /// Sets the default clip to time 0 and samples it so the first frame applies, then stops. Only
    /// the first ParticleSystem's GameObject is deactivated.
    /// </summary>
    public void TreasureStopAnimation()
    {
        Animation ani = m_equipmentObj.GetComponentInChildren<Animation>();
        ani.playAutomatically = false;
        ani[ani.clip.name].time = 0;
        ani.Sample();
        ani.Stop();

        ParticleSystem effect = m_equipmentObj.GetComponentInChildren<ParticleSystem>();
        effect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the default clip and activates every particle system under the equipment. The true
    /// argument includes inactive ones, so the effects hidden by TreasureStopAnimation come back.
    /// </summary>
    public void TreasurePlayAnimation()
    {
        Animation ani = m_equipmentObj.GetComponentInChildren<Animation>();
        ani.Play();

        ParticleSystem[] effects = m_equipmentObj.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < effects.Length;i++ )
        {
            effects[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same as TreasurePlayAnimation, but for the rider or rider gift.
    /// </summary>
    public void TreasureRiderPlayAnimation()
    {
        Animation ani = rider.GetComponentInChildren<Animation>();
        ani.Play();

        ParticleSystem[] effects = rider.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < effects.Length; i++)
        {
            effects[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Length in seconds of the treasure's default clip.
    /// </summary>
    public float getTreasureAnimation()
    {
        Animation ani = m_equipmentObj.GetComponentInChildren<Animation>();
        return ani.clip.length;
    }

    public float getTreasureRiderAnimation()
    {
        Animation ani = rider.GetComponentInChildren<Animation>();
        return ani.clip.length;
    }

    /// <summary>
    /// Stores the given ID as the current one and destroys the shown equipment object.
    /// </summary>
    public void DestroyEquipmentObj(int equipmentID)
    {
        m_equipmentOldID = equipmentID;
        GameObject.Destroy(m_equipmentObj);
    }

    /// <summary>
    /// Each camera turn method only sets a target and a type. Update does the motion and, for
    /// TURN_TO_NEAR, shows MainUI on arrival.
    /// </summary>
    public void cameraToNear()
    {
        Debug.Log("cameraToNear");
        m_isRotation = true;
        m_quaRotation = Quaternion.Euler(m_rotationRole);
        m_aniType = StartSceneAniType.TURN_TO_NEAR;
    }



    /// <summary>
    /// On arrival, Update opens PetChooseUIV2 for this type.
    /// </summary>
    public void cameraToPet()
    {
        m_isRotation = true;
        m_quaRotation = Quaternion.Euler(m_rotationPet);
        m_aniType = StartSceneAniType.TURN_TO_LEFT;
    }

    public void cameraBackFromPet()
    {
        Debug.Log("cameraBackFromPet");
        m_isRotation = true;
        m_quaRotation = Quaternion.Euler(m_rotationRole);
        m_aniType = StartSceneAniType.TURN_TO_NEAR;
    }

    /// <summary>
    /// Plays the intro clip "Take 001". The toNear coroutine waits for its length, then turns the
    /// stage back to the role.
    /// </summary>
    public void cameraShow()
    {
        sceneCamera.animation.Play("Take 001");
        StartCoroutine("toNear");
    }

    IEnumerator toNear()
    {
        yield return new WaitForSeconds(sceneCamera.animation["Take 001"].clip.length);
        cameraBackFromRole1();
    }

    /// <summary>
    /// Picks and builds a rider before starting the turn, so the rider is in place while the stage
    /// rotates; RiderUI opens on arrival.
    /// </summary>
    public void cameraToRider()
    {
        Debug.Log("cameraToRider");
        sync_rider();
        m_isRotation = true;
        m_quaRotation = Quaternion.Euler(m_rotationRider);
        m_aniType = StartSceneAniType.TURN_TO_RIGHT;
    }

    /// <summary>
    /// Sorts rider indexes 0 to RiderCount-1 by the count of item 930 + index. A count of zero or
    /// less puts the index in riderIsOwner; otherwise it goes to riderNotOwner. For example, index
    /// 2 checks item 932.
    /// </summary>
    private void sync_rider()
    {
        int riderCount = RiderManager.instance.RiderCount;
        List<int> riderIsOwner = new List<int>();
        List<int> riderNotOwner = new List<int>();

        for (int index = 0; index < riderCount; index++)
        {
            if (ItemManager.instance.GetItem((ItemID)(930 + index)).Count <= 0)
            {//不是领主
                riderIsOwner.Add(index);
            }
            else
                riderNotOwner.Add(index);
        }

        // If riderNotOwner is empty, a random riderIsOwner entry is picked; if riderIsOwner is
        // empty, the current rider is kept. Otherwise the current rider is kept when
        // Random.Range(0, 100) yields 0 to 29 (30 of the 100 values), and a random riderIsOwner
        // entry is picked otherwise.
        int curRider = 0;
        if (riderNotOwner.Count == 0)
        {//全是领主坐骑
            curRider = riderIsOwner[UnityEngine.Random.Range(0, riderIsOwner.Count)];
        }
        else if (riderIsOwner.Count == 0)
        {//全不是领主坐骑
            curRider = RiderManager.instance.curRiderId;
        }
        else
        {
            if (UnityEngine.Random.Range(0, 100) < 30)
            {//30%的概率保持当前坐骑
                curRider = RiderManager.instance.curRiderId;
            }
            else
            {
                curRider = riderIsOwner[UnityEngine.Random.Range(0, riderIsOwner.Count)];
            }
        }
        // curRiderId may be an item ID or an index: 932 gives index 2, while 2 stays 2.
        if (curRider >= 930)
            curSelectIndex = curRider - 930;
        else
            curSelectIndex = curRider;
        Item itemRider = ItemManager.instance.GetItem(curSelectIndex + 930);
        // The rider id is rebuilt as an item ID, and index 0 is shown at 0.7 scale.
        GameObject rider = instance.CreateRider(curSelectIndex + 930, itemRider.Level,(curSelectIndex==0)?0.7f:1.0f);
        if (rider != null)
            rider.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
    }

    public void cameraBackFromRider()
    {
        Debug.Log("cameraBackFromRider");
        m_isRotation = true;
        m_quaRotation = Quaternion.Euler(m_rotationRole);
        m_aniType = StartSceneAniType.TURN_TO_NEAR;
    }

    /// <summary>
    /// Needs at least one RANDOM_ROLE_ITEM; then it asks MainUI, if present, to pick a random role.
    /// </summary>
    private void sync_role()
    {
        if (ItemManager.instance.GetItem(ItemID.RANDOM_ROLE_ITEM).Count < 1)
        {
            return;
        }

        if (MainUI.instance != null)
        {
            MainUI.instance.RandomRole();
        }
    }

    /// <summary>
    /// Refreshes the model for the current role's exclusive equipment before turning up;
    /// EquipmentUI opens on arrival.
    /// </summary>
    public void cameraToRole()
    {
        Debug.Log("cameraToRole");
        EquipmentUI.refreshModel(EquipmentManage.instance.getExclusiveEquipmentID(RoleManager.instance.curRoleID));
        m_isRotation = true;
        m_quaRotation = Quaternion.Euler(m_rotationEquipment);
        m_aniType = StartSceneAniType.TURN_TO_UP;
    }

    public void cameraBackFromRole()
    {
        Debug.Log("cameraBackFromRole");
        m_isRotation = true;
        m_quaRotation = Quaternion.Euler(m_rotationRole);
        m_aniType = StartSceneAniType.TURN_TO_NEAR;
    }

    /// <summary>
    /// Private twin of cameraBackFromRole, called by toNear after the intro clip.
    /// </summary>
    private void cameraBackFromRole1()
    {
        Debug.Log("cameraBackFromRole");
        m_isRotation = true;
        m_quaRotation = Quaternion.Euler(m_rotationRole);
        m_aniType = StartSceneAniType.TURN_TO_NEAR;
    }

    /// <summary>
    /// Clip-driven variant of a turn. In reverse it starts at the clip's end with speed -1, so the
    /// clip plays backwards; after the clip length it shows MainUI with true and stops. Played
    /// forward, it opens the same UI for each type as Update does.
    /// </summary>
    IEnumerator doPlayCameraTurnAni(StartSceneAniType aniType, bool IsReverse = false)
    {
        isReverse = IsReverse;

        string aniName = "";
        string UIName = "";
        switch (aniType)
        {
            case StartSceneAniType.TURN_TO_LEFT:
                aniName = "Camera_Turn_Left";
                UIName = "PetChooseUIV2";
                break;
            case StartSceneAniType.TURN_TO_RIGHT:
                aniName = "Camera_Turn_Right";
                UIName = "RideChoosePanel";
                break;
            case StartSceneAniType.TURN_TO_UP:
                aniName = "Camera_Turn_Up";
                UIName = "SkinUI";
                break;
            case StartSceneAniType.TURN_TO_NEAR:
                aniName = "Camera_StartNear";
                UIName = "MainPanel";
                break;

        }



        // Time and speed must be set before Play so the clip starts from the right end.
        sceneCamera.animation[aniName].time = isReverse ? sceneCamera.animation[aniName].clip.length : 0;
        sceneCamera.animation[aniName].speed = isReverse ? -1 : 1;
        sceneCamera.animation.Play(aniName);

        // Waits for the clip length, which matches the play time at speed 1 or -1.
        yield return new WaitForSeconds(sceneCamera.animation[aniName].clip.length);

        if (isReverse == true)
        {
            MainUI.Show(isReverse);
            yield break;
        }

        switch (aniType)
        {
            case StartSceneAniType.TURN_TO_LEFT:
                PetChooseUIV2.Show(0, true);
                break;
            case StartSceneAniType.TURN_TO_RIGHT:
                RiderUI.Show(0, true);
                break;
            case StartSceneAniType.TURN_TO_UP:
                EquipmentUI.Show(EquipmentManage.instance.getExclusiveEquipmentID(RoleManager.instance.curRoleID), false, 0);
                break;
            case StartSceneAniType.TURN_TO_NEAR:
                MainUI.Show(false);
                break;
        }
    }

    void ZoomIn()
    {
    }

    void BackZoomIn()
    {
    }

    /// <summary>
    /// Plays the right turn clip and shows MainUI with true once the clip length has passed.
    /// </summary>
    IEnumerator PlayZoomIn()
    {
        Debug.Log("PlayZoomIn");
        sceneCamera.animation.Play("Camera_Turn_Right");

        yield return new WaitForSeconds(sceneCamera.animation["Camera_Turn_Right"].length);

        MainUI.Show(true);
    }

    /// <summary>
    /// Jumps to the clip's end, samples it and stops, so the camera snaps to the final pose without
    /// playing the clip; MainUI is shown one frame later.
    /// </summary>
    IEnumerator PlayBackZoomIn()
    {
        Debug.Log("PlayBackZoomIn");

        sceneCamera.animation["Camera_Turn_Right"].time = sceneCamera.animation["Camera_Turn_Right"].length;
        sceneCamera.animation.Play("Camera_Turn_Right");
        sceneCamera.animation.Sample();
        sceneCamera.animation.Stop();

        yield return null;
        MainUI.Show(true);
    }

    void ZoomOut()
    {
        StartCoroutine("PlayZoomOut");
    }

    /// <summary>
    /// Plays the return-from-right clip, then shows MainPanel through UIManager after its length.
    /// </summary>
    IEnumerator PlayZoomOut()
    {
        Debug.Log("PlayZoomOut");
        sceneCamera.animation.Play("Camera_Turn_Back_From_Right");

        yield return new WaitForSeconds(sceneCamera.animation["Camera_Turn_Back_From_Right"].length);
        UIManager.instance.ShowPanel("MainPanel", 0);
    }

    /// <summary>
    /// Parents the child and resets its local position, rotation and scale, so it sits exactly on
    /// the anchor; callers that need offsets set them afterwards.
    /// </summary>
    void AddChildToParent(Transform child, Transform parent)
    {
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    /// <summary>
    /// 看坐骑
    /// </summary>
    void LookRide()
    {
        StartCoroutine("PlayLookRide");
    }

    /// <summary>
    /// 从坐骑上返回
    /// </summary>
    void LookXiaoxinFromRide()
    {
        StartCoroutine("PlayBackFromRide");
    }

    /// <summary>
    /// Plays the clip and waits for its length; nothing follows the wait.
    /// </summary>
    IEnumerator PlayLookRide()
    {
        sceneCamera.animation.Play("CameraToRide");
        yield return new WaitForSeconds(sceneCamera.animation["CameraToRide"].length);
 
    }

    IEnumerator PlayBackFromRide()
    {
        sceneCamera.animation.Play("CameraBackFromRide");
        yield return new WaitForSeconds(sceneCamera.animation["CameraBackFromRide"].length);
    }

    void LookPet()
    {
        isLookPet = true;
    }

    /// <summary>
    /// Marks the start time for the lerp in Update and, after 2 seconds, clears all three look
    /// flags; 2 seconds is the lerp's full span.
    /// </summary>
    IEnumerator WaitAndStop()
    {
        beginTime = Time.time;
        yield return new WaitForSeconds(2f);
        isLookXiaoxinFromeRide = isLookRide = isLookPet = false;
    }

    /// <summary>
    /// Sums squared per-axis differences and compares the sum with 0.01, which means a distance of
    /// at most 0.1. For example, (0,0,0) and (0.05,0.05,0.05) give 0.0075, so they count as close.
    /// </summary>
    bool isClose(Vector3 q1, Vector3 q2)
    {
        float distance = 0;
        for (int i = 0; i < 3; i++)
        {
            distance += Mathf.Pow(q1[i] - q2[i], 2);
        }
        return distance <= 0.01f;
    }

    void Update()
    {
        if (isLookRide)
        {
            // t is the elapsed time divided by 2, so the move takes 2 seconds, and Vector3.Lerp
            // clamps t so the camera then stays at the end. After 1 second it is halfway.
            sceneCamera.transform.localPosition = Vector3.Lerp(cameraPosition, cameraLookRidePosition, (Time.time - beginTime) / 2);
            sceneCamera.transform.LookAt(ridePosition);
        }
        else if (isLookXiaoxinFromeRide)
        {
            sceneCamera.transform.localPosition = Vector3.Lerp(cameraLookRidePosition, cameraPosition, (Time.time - beginTime) / 2);
            sceneCamera.transform.LookAt(ridePosition);
        }

        if (m_isRotation)
        {
            Quaternion q = m_objectStage.transform.localRotation;
            // Lerps from the current rotation each frame, so each step shrinks as the stage nears
            // the target.
            q = Quaternion.Lerp(q, m_quaRotation, Time.deltaTime * m_delatTime);
            m_objectStage.transform.localRotation = q;

            // Arrival compares the angle between the two rotations, which must be at most 0.1
            // degree.
            if (Quaternion.Angle(m_objectStage.transform.localRotation, m_quaRotation) <= 0.1f)
            {
                m_isRotation = false;
                // Snaps to the exact target, removing the last small gap.
                m_objectStage.transform.localRotation = m_quaRotation;

                // Opens the UI for the turn type once per arrival, because m_isRotation is cleared
                // first.
                switch (m_aniType)
                {
                    case StartSceneAniType.TURN_TO_LEFT:
                        PetChooseUIV2.Show(0, true);
                        break;
                    case StartSceneAniType.TURN_TO_RIGHT:
                        RiderUI.Show(0, true);
                        break;
                    case StartSceneAniType.TURN_TO_UP:
                        EquipmentUI.Show(EquipmentManage.instance.getExclusiveEquipmentID(RoleManager.instance.curRoleID), false, 0);
                        break;
                    case StartSceneAniType.TURN_TO_NEAR:
                        MainUI.Show(false);
                        break;
                }
            }
        }
    }

    // 角色125级升级特效
    public void PlayRoleUpgradeEffect()
    {
        // Nothing happens without an assigned effect prefab.
        if (roleUpgradeEffect == null)
        {
            return;
        }

        GameObject effect = (GameObject)Instantiate(roleUpgradeEffect);

        // The prefab's scale is saved before parenting, because setting parent keeps the world
        // scale by changing localScale; restoring it gives the prefab's own local scale under
        // RolePos.
        Vector3 scale = effect.transform.localScale;
        Vector3 localPosi = effect.transform.localPosition;

        // 创建特效 挂在角色节点下
        effect.transform.parent = RolePos;
        effect.transform.localPosition = roleEffectPos;
        effect.transform.localScale = scale;
    }

    // 装备特效
    public void PlayEquipmentUpgradeEffect()
    {
        // Instances roleUpgradeEffect under RoleSkinPos, keeping the prefab's own local position
        // and scale rather than a configured offset.
        for (int i = 0; i < 1; i++)
        {
            GameObject effect = (GameObject)Instantiate(roleUpgradeEffect);
            Vector3 scale = effect.transform.localScale;
            Vector3 localPosi = effect.transform.localPosition;
            // 创建特效 挂在角色节点下
            effect.transform.parent = RoleSkinPos;
            effect.transform.localPosition = localPosi;
            effect.transform.localScale = scale;
        }
    }

    // 宠物图鉴升级特效
    public void PlayPetUpgradeEffect()
    {
        if (petUpgradeEffect == null)
        {
            return;
        }

        // Placed under PetPos at petEffectPos, with the prefab's own scale restored after
        // parenting.
        GameObject effect = (GameObject)Instantiate(petUpgradeEffect);

        Vector3 scale = effect.transform.localScale;
        Vector3 localPosi = effect.transform.localPosition;

        // 创建特效 挂在角色节点下
        effect.transform.parent = PetPos;
        effect.transform.localPosition = petEffectPos;
        effect.transform.localScale = scale;
    }

    // 坐骑升级特效
    public void PlayRiderUpgradeEffect()
    {
        if (riderUpgradeEffect == null)
        {
            return;
        }

        // Placed under riderPos at riderEffectPos, with the prefab's own scale restored after
        // parenting.
        GameObject effect = (GameObject)Instantiate(riderUpgradeEffect);

        Vector3 scale = effect.transform.localScale;
        Vector3 localPosi = effect.transform.localPosition;

        // 创建特效 挂在角色节点下
        effect.transform.parent = riderPos;
        effect.transform.localPosition = riderEffectPos;
        effect.transform.localScale = scale;
    }

    /// <summary>
    /// When isReverse is false, the pet gets a fixed offset and a 160 degree turn about Y;
    /// otherwise it sits at the anchor's origin with no rotation. CreatePet calls this after
    /// parenting.
    /// </summary>
    public void SetPetPosition()
    {
        if (!isReverse)
        {
            Pet.transform.localPosition = new Vector3(5, 6.3f, -35.5f);
            Pet.transform.localRotation = Quaternion.Euler(new Vector3(0, 160, 0));
        }
        else
        {
            Pet.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Pet.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
        }
    }

    // 创建宠物礼物
    public GameObject CreatePetGift()
    {
        // Uses the same gift model source as CreateRoleGift, placed at PetPos with the pet offsets
        // and the pet gift sprite.
        GameObject.Destroy(Pet);
        this.Pet = RoleManager.instance.getRoleGiftModel();
        this.AddChildToParent(this.Pet.transform, PetPos.transform);
        this.Pet.transform.localPosition = petGiftPos;
        this.Pet.transform.localEulerAngles = petGiftRotate;
        this.Pet.transform.localScale = petGiftSize * Vector3.one;
        GiftController script = Pet.GetComponent<GiftController>();
        script.SetSprite("petgift");
        return this.Pet;
    }

    /// <summary>
    /// Destroys the old pet, takes the manager's prefab or default object as the new one, places it
    /// with SetPetPosition and passes the level on. The ID is sent later by ChangeDress.
    /// </summary>
    public GameObject CreatePet(int id, int level = 0)
    {
        GameObject.Destroy(Pet);
        PetModelItem item = PetModelManager.SharedPetModelManager().loadPetModel(id);
        this.Pet = item.isPrefab ? item.prefab : item.defaultObj.gameObject;
        this.AddChildToParent(this.Pet.transform, PetPos.transform);
        SetPetPosition();
        this.Pet.SendMessage("UpdateSkin", level, SendMessageOptions.DontRequireReceiver);
        StartCoroutine(ChangeDress(id));
        return this.Pet;
    }


    /// <summary>
    /// Waits 0.01 seconds, which is at least until a later frame, before sending the ID and the
    /// dress update. It reads this.Pet at that point, so a pet built in between receives the
    /// messages.
    /// </summary>
    IEnumerator ChangeDress(int id)
    {
        yield return new WaitForSeconds(0.01f);
        this.Pet.SendMessage("setPetId", id, SendMessageOptions.DontRequireReceiver);
        this.Pet.SendMessage("updatePetDress", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Cancels the previous tween's invokes, then moves petPositionObj to upPosition linearly over
    /// tweenTime while the camera plays its up clip.
    /// </summary>
    public void LookOnPet()
    {
        if (petTween != null)
        {
            petTween.CancelInvoke();
        }
        petTween = TweenPosition.Begin(petPositionObj, tweenTime, upPosition);
        petTween.method = UITweener.Method.Linear;
        StartCoroutine("PlayLookPet");
    }

    IEnumerator PlayLookPet()
    {
        Debug.Log("PlayLookPet");
        sceneCamera.animation.Play("Camera_Turn_Up");
        yield return new WaitForSeconds(sceneCamera.animation["Camera_Turn_Up"].length);
    }

    public void LookXiaoxinFromPet()
    {
        if (petTween != null)
        {
            petTween.CancelInvoke();
        }
        petTween = TweenPosition.Begin(petPositionObj, tweenTime, downPosition);
        petTween.method = UITweener.Method.Linear;

        // Puts the child found at this path below this transform back at a fixed local position
        // before the camera turns down.
        transform.FindChild("Pet/PetPosition").localPosition = new Vector3(-8.346f, 3.999f, 5.475f);
        StartCoroutine("PlayLookXiaoxinFromPet");
    }

    IEnumerator PlayLookXiaoxinFromPet()
    {
        Debug.Log("PlayLookXiaoxinFromPet");
        sceneCamera.animation.Play("Camera_Turn_Down");
        yield return new WaitForSeconds(sceneCamera.animation["Camera_Turn_Down"].length);
    }
}
