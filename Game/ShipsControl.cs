/*
 * Builds and tears down the player's on-screen character. Init stores a one-shot callback, runs
 * initShips and then sets up Healthy. initShips reads the role, skin and mount IDs from the data
 * managers and spawns the model through createPlayer, which parents it under PlayerContainer and
 * fires the callback; initShips then checks shield skills and driver state. startRide and
 * StartSleighCar reparent PlayerContainer onto a bone of the mount and keep the former parent in
 * tempPlayerParent, so endRide can put it back and destroy the mount. Relay keeps per-role health
 * in playerHealty across role changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

///<summary>船的控制</summary>
public class ShipsControl : MonoBehaviour
{

    public Healthy healthy;

    [HideInInspector]
    public GameObject Boat;								//自己的模型
    [HideInInspector]
    public GameObject Pet = null;		//宠物模型
    public GameObject PlayerContainer = null;
    public GameObject PetContainer = null;
    [HideInInspector]
    public PetModelCtrl petModelCtrl;
    [HideInInspector]
    public DriverModelController driverModelCtrl;


    /// <summary>
    /// Set only once a mount model is attached. StartSleighCar and endRide both check it.
    /// </summary>
    public bool isHavePet = false;		//是否有宠物
    public bool isHaveDriver = false;//是否有坐骑模型
    public GameObject shadowObj;			//影子对象
    public void hideShadow()
    {
        if (this.shadowObj != null)
            this.shadowObj.SetActive(false);
    }

    public void showShadow()
    {
        if (this.shadowObj != null)
            this.shadowObj.SetActive(true);
    }


    [HideInInspector]
    public GameObject Driver = null;
    public GameObject DriverContainer = null;

    /// <summary>
    /// Cleared after its first call in createPlayer, so it fires at most once per Init.
    /// </summary>
    private OnPlayerInitCallback onPlayerInitCallback;

    #region 原始变量

    public CharacterControl characterContrl;							//人物控制器，在CharacterManager里面初始化赋值

    /// <summary>
    /// Awake replaces the -1 default with the current role index, and initShips overwrites it again
    /// on every call.
    /// </summary>
    public int playerId = -1;															//人物ID 
    public int petId = -1;																//宠物ID 
    public int driverId = -1;															//坐骑ID 
    public int skinId = -1;																//皮肤ID 
	
    /// <summary>
    /// Keyed by role ID and filled by Relay before it switches roles.
    /// </summary>
    public Dictionary<int, int> playerHealty;			//记录人物生命值

    #endregion
	
    /// <summary>
    /// 设置人物控制器
    /// </summary>
    public void setCharacterContrl(CharacterControl _characterContrl)
    {
        // Call this before Init for a non-player controller; otherwise initShips falls back to
        // PlayerControl.Instance.
        characterContrl = _characterContrl;
    }


    /// <summary>
    /// 初始化人物
    /// </summary>
    public void Init(OnPlayerInitCallback _callback, int value = -1)
    {
        // Stored before initShips so createPlayer can invoke it. The value argument is passed
        // unchanged to Healthy.Init.
        onPlayerInitCallback = _callback;
        initShips();

        // Healthy is set up after the model is built, so createPlayer fills healthy.renders only
        // when the field was already assigned or found on an earlier call.
        if (healthy == null)
            healthy = GetComponent<Healthy>();
        if (healthy != null)
            healthy.Init(value);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // 判断playerId是否== -1， 如果是，获取当前的角色ID
        if (playerId == -1)
            this.playerId = GameDataManager.getCurrentRoleIndex();
        // 创建保存玩家数据的字典
        playerHealty = new Dictionary<int, int>();
    }


    /// <summary>
    /// NPC初始化
    /// </summary>
    public void npcInitShips()
    {
        // Does nothing for players. NPCs get skin 0 or 1, since the int Random.Range excludes 2.
        if (!characterContrl.IsPlayer())
        {
            //如果是NPC，随机给予皮肤
            this.skinId = UnityEngine.Random.Range(0, 2);

            #region
            if (characterContrl.characterModelCtrl != null)
            {
                characterContrl.characterModelCtrl.init(characterContrl, false);
                characterContrl.characterModelCtrl.UpdateSkin(this.skinId);

                //随机装备
                int equip = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1 << characterContrl.characterModelCtrl.equipModeInfo.equip_Game[0].equipId;
                ((NPCControl)characterContrl).equipId = equip;
                characterContrl.characterModelCtrl.PutOnEquipInGame(equip);
            }
            #endregion
        }
    }

    /// <summary>
    /// 初始化人物属性
    /// </summary>
    public void initShips()
    {
        // 如果人物控制器为空
        if (characterContrl == null)
            //人物控制器，在CharacterManager里面初始化赋值
            characterContrl = PlayerControl.Instance;

        // 获取当前人物ID
        this.playerId = GameDataManager.getCurrentRoleIndex();

        // 获取皮肤Id
        this.skinId = RoleManager.instance.getNewSkinID();

        // 直接设置宠物Id
        characterContrl.petId = this.petId = -1;

        // 直接设置坐骑Id
        characterContrl.driverId = this.driverId = GameDataManager.getCurrentRiderIndex();

        // Written to PlayerControl.Instance directly rather than to characterContrl.
        PlayerControl.Instance.equipId = GameDataManager.getVali(G_DataType.eEquipIndex);

        Debug.Log("PlayerId:" + this.playerId);
        Debug.Log("petId:" + this.petId);

        // 人物生成
        createPlayer();

        // 技能激活提示
        checkPlayerSkill();

        // 司机座驾信息
        setDriverInfo();

        // 进入关卡时 穿装备
        characterContrl.characterModelCtrl.PutOnEquipInGame(true);
    }

    /// <summary>
    /// 重生
    /// </summary>
    public void Relay(int id)
    {
        // 记录当前人物血量
        playerHealty[playerId] = healthy.HealthyValue;
        // Health is saved under the role being left and then looked up for id, giving -1 when that
        // role has no record yet. The id is used only for this lookup, because initShips reads the
        // role again from GameDataManager. Init gets a null callback, so createPlayer fires
        // nothing on a respawn.
        int value = playerHealty.ContainsKey(id) ? playerHealty[id] : -1;

        // 初始化人物属性--重生时重新初始化属性
        Init(null, value);

        // The UI is refreshed from the Healthy.instance singleton, not from this object's healthy
        // field.
        if (LTUIInterface.instance != null)
            //更新人物UI血量
            LTUIInterface.instance.OnPlayerHurt(Healthy.instance.HealthyValue);
    }

    /// <summary>
    /// 检查人物拥有技能
    /// </summary>
    void checkPlayerSkill()
    {
        //技能键显示
        int skillId = -1;
        SkillV2 skillBase = null;

        // 宠物技能
        if (petId >= 0 && PetManager.SharedPetManager() != null)
        {
            // initShips sets petId to -1 before this runs, so on that path the pet branch is
            // skipped.
            PetAttribute petAtt = PetManager.SharedPetManager ().GetPetAttribute ((int)this.petId);

            //宠物没有技能
            if (petAtt == null)
                return;

            skillId = petAtt.m_Config.m_SkillId;
            // Returning early here also skips the mount check below.
            if (skillId == -1)
                return;
            skillBase = SkillConfigManager.getSkill(skillId);
            // ownerType records where the skill comes from: 1 for the pet, 2 for the mount.
            skillBase.ownerType = 1;
            //初始给护盾
            if (skillBase.skillType == (int)G_SKILL_ENUM.FIGHT_SHIELD)
            {
                characterContrl.skillControl.EquipShield(0f);
            }
        }
        // 坐骑技能
        if (driverId >= 0 && RiderManager.instance != null)
        {
            skillId = RiderManager.instance.getRider(this.driverId).skillId;
            if (skillId == -1)
                return;
            skillBase = SkillConfigManager.getSkill(skillId);
            skillBase.ownerType = 2;
            //初始给护盾
            if (skillBase.skillType == (int)G_SKILL_ENUM.FIGHT_SHIELD)
            {
                // A shield skill from either source equips a shield at the start. With both
                // sources, EquipShield is called twice.
                characterContrl.skillControl.EquipShield(0f);
            }
        }
    }

    /// <summary>
    /// 设置司机状态
    /// </summary>
    void setDriverInfo()
    {
        // Each guard exits without touching characterData: the newUser level, no mount, a
        // non-player, or no RiderManager.
        if (LevelModelManager.Instance != null && LevelModelManager.Instance.levelID == (int)LevelGameModel.newUser)
            return;
        if (this.driverId < 0)
            return;
        if (!characterContrl.IsPlayer())
            return;
		

        if(RiderManager.instance == null)
        {
            return;
        }

        int skillType = SkillConfigManager.getSkill(RiderManager.instance.getRider(driverId).skillId).skillType;
        // Only mounts whose skill type is FIGHT_DRIVER mark the character as carried by a driver.
        // The stored info gets FIGHT_DRIVE as its skill type.
        if (skillType != (int)G_SKILL_ENUM.FIGHT_DRIVER)//非司机骑乘坐骑
            return;
        if (characterContrl != null && characterContrl.characterData != null)
        {
            characterContrl.characterData.isTakeDriver = true;
            characterContrl.characterData.driverInfo = new DriverConfigInfo();
            characterContrl.characterData.driverInfo.driverSkillType = (int)G_SKILL_ENUM.FIGHT_DRIVE;
        }
    }



    /// <summary>
    /// 游戏中角色进阶模型检测
    /// </summary>
    public void UpgradeRoleInGame()
    {
        //游戏中角色进阶
        initShips();
    }


    /// <summary>
    /// 初始化人物模型
    /// </summary>
    void createPlayer()
    {
        // For non-players nothing is built, and the init callback is neither fired nor cleared.
        if (!characterContrl.IsPlayer())
            return;

        Debug.Log("createPlayer:" + playerId);

        // 删除其他的角色对象
        if (this.Boat != null)
        {
            // The previous model is destroyed first so that a role change or respawn does not
            // leave two models.
            GameObject.Destroy(this.Boat);
            this.Boat = null;
        }
        if (RoleModelManager.Instance == null)
        {
            // Without RoleModelManager the prefab is loaded by path. Role IDs start at 0 and file
            // numbers at 1, so playerId 0 loads "Players/Model/Player_1".
            this.Boat = Instantiate(Resources.Load("Players/Model/Player_" + (this.playerId + 1), typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
        }
        else
        {
            //获取角色模型
            RoleModelItem playerModelItem = RoleManager.instance.getRoleModel(this.playerId);
            // When the role has no prefab, role 0 with skin 0 is used and the method starts again.
            // The return stops the rest of this call from running a second time.
            if (!playerModelItem.isPrefab)
            {
                Debug.LogError("人物模型加载失败！！！");
                if (UIManager.instance != null)
                    UIManager.instance.showAlertTip("当前选择角色发生错误，使用默认角色进行游戏！");

                //默认角色
                this.playerId = 0;
                this.skinId = 0;
                //设置新的角色模型
                createPlayer();
                return;
            }
            //显示角色模型
            Boat = playerModelItem.prefab;
        }


        Debug.Log("Boat:" + Boat);
        // The model is reset to the container's origin, identity rotation and unit scale, so it
        // follows PlayerContainer exactly.
        this.Boat.transform.parent   = this.PlayerContainer.transform;
        this.Boat.transform.localPosition = Vector3.zero;
        this.Boat.transform.localRotation = Quaternion.identity;
        this.Boat.transform.localScale    = Vector3.one;

        // 获取人物模型的控制脚本
        this.characterContrl.characterModelCtrl = this.Boat.GetComponent<PlayerModelController>();
        // Without a PlayerModelController the model is neither initialised nor given its skin.
        if (this.characterContrl.characterModelCtrl != null)
        {
            // 模型初始化
            characterContrl.characterModelCtrl.init(characterContrl);
            // 更新皮肤
            this.characterContrl.characterModelCtrl.UpdateSkin(skinId);
        }

        // 获取血条
        if (healthy)
            this.healthy.renders = this.GetComponentsInChildren<SkinnedMeshRenderer>();

        // 释放引用当前没有被使用的资源
        Resources.UnloadUnusedAssets();

        // The callback runs after the model and its renderers are ready. It is then cleared so
        // later rebuilds do not repeat it.
        if (onPlayerInitCallback != null)
        {
            onPlayerInitCallback();
        }
        onPlayerInitCallback = null;
    }

    /// <summary>
    /// 创建宠物模型
    /// </summary>
    public void createPet()
    {
        PetModelItem petModelItem;
    }

    //开始驾驭坐骑
    public void startRide()
    {
        
        Debug.Log("createRide:" + this.driverId);
        
        // Cleared first so that every early return below leaves the character marked as having no
        // mount.
        this.isHaveDriver = false;
		
        // 是否还有座驾索引值
        if (this.driverId < 0)
            return;

        // 判断是否还有司机
        if (this.Driver != null)
        {
            GameObject.Destroy(this.Driver);
            this.Driver = null;
        }

        RiderModelItem driverModelItem = null;

        // These early returns leave the stored eUsingMountIndex unchanged.
        if (RiderModelManager.Instance == null)
            return;

        //加载座驾模型
        driverModelItem = RiderModelManager.Instance.loadRiderModel(this.driverId);
        if (!driverModelItem.isPrefab)
            return;

        this.Driver = driverModelItem.prefab;

        if (this.Driver != null)//坐骑模型不为空
        {
            this.Driver.transform.parent = this.DriverContainer.transform;
            this.Driver.transform.localPosition = Vector3.zero;
            this.Driver.transform.localRotation = Quaternion.identity;
            this.Driver.transform.localScale = Vector3.one;

            //获取司机模型控制器
            this.driverModelCtrl = this.Driver.GetComponent<DriverModelController>();
            if (this.driverModelCtrl != null)
            {
                // 获取玩家、司机父类对象
                this.driverModelCtrl.charactorCtrl = this.characterContrl;

                // 临时玩家的父类父类变量为空
                if (tempPlayerParent == null)
                    tempPlayerParent = PlayerContainer.transform.parent;

                // 判断玩家角色是否有坐在司机身上，如果坐在司机身上就可以同步移动的
                if (this.driverModelCtrl.playerDriverBoneTrans != null)
                {
                    PlayerContainer.transform.parent = this.driverModelCtrl.playerDriverBoneTrans;
                    // Roles 4 and 5 on mount 1 sit at a fixed offset from the mount bone. Every
                    // other pairing sits on the bone itself.
                    if ((this.playerId == 4 || this.playerId == 5) && driverId == 1)
                    {
                        PlayerContainer.transform.localPosition = new Vector3(-1.9f, -1.6f, 0.4f);
                    }else
                    {
                        PlayerContainer.transform.localPosition = Vector3.zero;
                    }
                    
                }

                // 开始骑乘坐骑
                this.driverModelCtrl.startDriver();

                // 启动玩家在骑乘时需要改变的行为
                this.characterContrl.characterModelCtrl.startDriver(driverId);

                // These flags are set only when a DriverModelController is found. Without one the
                // model is attached, but the character is not marked as riding.
                this.isHaveDriver = true;//是否有坐骑模型
                characterContrl.character.isRide = true;//角色在座驾坐骑模式中骑乘问题
                if (characterContrl.IsPlayer())
                    GameDataManager.setVal(G_DataType.eUsingMountIndex, driverId);

            }

        }
        else
        {
           // Reached only when the item reports a prefab but its prefab field is null.
           GameDataManager.setVal(G_DataType.eUsingMountIndex, -1);
        }
		
    }



    /// <summary>
    /// Attaches the sleigh-car model as a temporary mount and starts its timed skill. Returns
    /// false, changing nothing, if a mount is already attached.
    /// </summary>
    public bool StartSleighCar()
    {
        if (!isHaveDriver)
        {
            // Mount ID 4 is what gets passed to startDriver for the sleigh car.
            driverId = 4;
            Driver = SpawnManager.Instance.GetSleighCarModel();
            Driver.transform.parent = this.DriverContainer.transform;
            Driver.transform.localPosition = new Vector3(0, 0, 5);
            Driver.transform.localRotation = Quaternion.identity;
            Driver.transform.localScale = Vector3.one;
            // Unlike startRide, this always overwrites the saved parent.
            tempPlayerParent = PlayerContainer.transform.parent;
            // The bone is found by a fixed child path in the sleigh-car model. The player sits 5
            // units back from it on z, while the car sits 5 units forward in DriverContainer.
            PlayerContainer.transform.parent = Driver.transform.Find("xueqiaogou/Dummy001/driverBone");
            PlayerContainer.transform.localPosition = new Vector3(0, 0, -5);
            characterContrl.characterModelCtrl.startDriver(driverId);
            isHaveDriver = true;
            characterContrl.character.isRide = true;
            characterContrl.skillControl.rideTime = 0f;
            // The ride timer is reset to zero, and the ride duration comes from the model's
            // CleanObstacleTrigger.
            characterContrl.skillControl.rideDuration = Driver.GetComponent<CleanObstacleTrigger>().duration;
            characterContrl.skillControl.UseSleighCarSkill();
            Driver.GetComponentInChildren<Animation>().Play("dog_run");
            return true;
        }
        else
        {
            return false;
        }
    }

    //驾驭坐骑完成
    public void endRide()
    {
		// Does nothing when no mount is attached.
		if (!isHaveDriver) return;
		isHaveDriver = false;
        characterContrl.character.isRide = false;
		// Puts the player back under the parent saved by startRide or StartSleighCar, with a scale
		// of 1.1 rather than 1.
		PlayerContainer.transform.parent = tempPlayerParent;
		PlayerContainer.transform.localPosition = Vector3.zero;
        PlayerContainer.transform.localEulerAngles = Vector3.zero;
        PlayerContainer.transform.localScale = Vector3.one * 1.1f;
        DriverContainer.transform.localScale = Vector3.one;

        characterContrl.characterModelCtrl.endDriver();


        if(this.Driver != null)
        {
            // Whichever mount object is attached is destroyed here, the sleigh car included.
            GameObject.Destroy(this.Driver);
            this.Driver = null;
        }

        this.driverModelCtrl = null;
    }

    private Transform tempPlayerParent = null;//保存人物骑乘坐骑时原父类
    private Vector3 tempDriverConPos = Vector3.zero;//司机玩家父类原坐标

    /// <summary>
    /// Signature of the one-shot callback that createPlayer runs.
    /// </summary>
    public delegate void OnPlayerInitCallback();
}
