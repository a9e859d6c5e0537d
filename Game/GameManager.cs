/*
 * Runs one boss-game session. The host calls Init with a BossInitVo, which mounts the role model,
 * sets role, level, sound, bullet bonus and starting health, and registers for item-count events.
 * IsGameReady then builds roads, NPCs and the wave set for levelSelect and starts the intro
 * through PlayMovie. PlayGame switches to the game camera and sets START and isGameReady, which
 * lets AvatarPlayer run. Death, hurt, win and revive flow through here, and outcomes are reported
 * to the host object with SendMessage.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameManager : MonoBehaviour
{
	public delegate void OnPlayerInitCallback();
    /// <summary>
    /// Set in Awake; other classes reach the manager through this field.
    /// </summary>
    public static GameManager instence;
    public bool isOutGameLogicReady = false;
    public bool isGameEventEnable = false; 
    public SoundState soundState = SoundState.CLOSE;
    public float bulletAddition = 1f;                                       //子弹威力加成比
    /// <summary>
    /// Wave number matched against each NpcBathManager's curNum in InitCurBath, and also passed to
    /// the SDK purchase calls.
    /// </summary>
    public int levelSelect = 3;                                              //玩家进入的关卡计少
    /// <summary>
    /// Index into npcBathManager, set from the Init data.
    /// </summary>
    public int level = 1;
    public bool isTest = false;
    public bool isPlayerDead = false;
    bool isShowPlayerDead = false;
    /// <summary>
    /// Seconds between the death animation and the death report to the host, counted in curTime by
    /// Update.
    /// </summary>
    public float attDeadTime = 2f;
    [HideInInspector]
    public float curTime = 0f;
    public float changeTimeScale = 1f;                                            //通关拖时间慢动作
    public float waitTime = 0f;                                                   //时间停滞的时间
    public float NowTime = 0f;                                                    //记录通关时的时间
    public bool isLastBossDead = false;                                           //是否最后bossDead
    public float delayTimeChangeTimeScale = 0f;                                   //通关后延迟一段时间使用慢动作
    public bool isTheFirstPlay = false;
    public int initBullet = 10;                                                   //两种子弹的初始数量
    public bool isSDKBuy = true;
    public int bathFacility = 0;                                                  //用来存处理设施剩余数量
    bool playMovie = false;
    bool recesive = false;
    bool playGame = false;


    public bool q1 = false;
    public bool q2 = false;
    public bool q3 = false;
    public bool q4 = false;
    public bool q5 = false;
    public bool q6 = false;
    public bool q7 = false;

    public int showRoleId = -1;
    public int showSkinId = -1;
    public string curModelName = "-1";
    public string curCurSkin = "-1";

    #region 游戏状态相关
    /// <summary>
    /// Static, so it outlives this component; OnEnable resets it to NONE.
    /// </summary>
    public static GameState gameState = GameState.NONE;
    /// <summary>
    /// Stays false until PlayGame, and AvatarPlayer idles until then.
    /// </summary>
    public static bool isGameReady = false;                           //用来判断预加载是否做完
    #endregion

    #region 玩家选择相关
    public static int roleId = 0;
    public static int roleSkinId = 0;                                           //用来确定主角的模型和场景的相关属性

    #endregion

    /// <summary>
    /// Receives every SendMessage report. It is set in Init, so the report methods need Init to
    /// have run.
    /// </summary>
    GameObject mainGameObject = null;                           //外来传进来的主游戏对象

    public Camera GameCamera;                             //游戏主摄像机

	public OnPlayerInitCallback onPlayerInitCallback = null;
	public GameObject tempModel = null;
	public PreMovie preMovie;
	public GameObject[] bullet;
	public GameObject gameScene;

    public npcBathManListVO[] npcBathManager;

    public void Init(BossInitVo initVO)
    {
        onPlayerInitCallback = initVO._callback;
        mainGameObject = initVO.messageTarget;
        // GetModel makes its own copies of roleModel, which is why the source is destroyed at the
        // end of Init.
        GetModel(initVO.playerId, initVO.roleModel);
        level = initVO.level;
        ChooseRole(initVO.playerId);

        if (initVO.musicSound)
        {
            soundState = SoundState.OPEN;
        }
        else
        {
            soundState = SoundState.CLOSE;
        }
        levelSelect = initVO._levelSelect;
        roleSkinId = initVO.skinId;
        // Adds to the current value rather than replacing it. With the default 1 and a bonus of
        // 0.5 the factor becomes 1.5, and a second Init would add again.
        bulletAddition += initVO._bulletAddition;
        // Health goes into lastBlood as well as both attribute sets, so AvatarPlayer's first
        // health check sees no change and sends no hurt report.
        AvatarPlayer.instance.lastBlood = initVO.playerlife;
        AvatarPlayer.instance.avaAtt.health = initVO.playerlife;
        AvatarPlayer.instance.curAtt.health = initVO.playerlife;
        isOutGameLogicReady = true;
        recesive = true;
        isGameEventEnable = true;
        Destroy(initVO.roleModel);
		GameEventDispatcher.addListener ("ItemCountChangeEvent", new OnGameEvent( OnItemCountChanged ) );
    }

    /// <summary>
    /// Instantiates two copies of the model: one for the intro scene's PreMovie, and one mounted on
    /// the player avatar, whose held item is then chosen by role id.
    /// </summary>
    public void GetModel(int roleId, GameObject _obj)
    {
        GameObject temp = Instantiate(_obj) as GameObject;
        preMovie.SetModel(roleId, temp);
        GameObject temp2 = Instantiate(_obj) as GameObject; 
        AvatarPlayer.instance.SetModel(roleId, temp2);
        AvatarPlayer.instance.GetCurModel(roleId);
    }
	public void OnDisable()
	{
        // Removal is skipped when isTest is set.
        if (!isTest)
		    GameEventDispatcher.removeListener ("ItemCountChangeEvent", new OnGameEvent( OnItemCountChanged ) );
	}
	public void OnItemCountChanged(object sender, GameEvent evt )
	{
		ItemCountChangeEvent itemEvt = (ItemCountChangeEvent)evt;
		
		// Plastic feeds the BOOM weapon. At 5 or more, the fire manager, weapon UI and held model
		// all switch to BOOM, and the BOOM label is refreshed for any count. Grass only refreshes
		// its label, and other items are ignored.
		if (itemEvt.itemId == ItemID.PLASTIC)
		{
			if (itemEvt.nums >= 5)
			{
				FireManager.instance.weaponIndex = 1;
				PortMgr.portUI.WeaponUI_ChooseWeapon(Weapon.BOOM);
                
				AvatarPlayer.instance.curModel.ShowBullet(Weapon.BOOM);
			}

			PortMgr.portUI.WeaponCountLable(Weapon.BOOM);
		}
		else if (itemEvt.itemId == ItemID.GRASS)
		{
			PortMgr.portUI.WeaponCountLable(Weapon.GRASS);
		}
	}
    void Awake()
    {
        instence = this;
        // Test runs do without Init: the health baseline comes from the avatar's own avaAtt, role
        // 0 is chosen and outside logic is marked ready. This needs AvatarPlayer.instance to be
        // set already.
        if (isTest)
        {
            AvatarPlayer.instance.lastBlood = AvatarPlayer.instance.avaAtt.health;
            ChooseRole(0);
            isOutGameLogicReady = true;
        }
    }

    private void OnEnable()
    {
        // Resetting the static state and the death flags on enable keeps an earlier END or death
        // state from carrying into a new session.
        gameState = GameState.NONE;
        isPlayerDead = false;
        isShowPlayerDead = false;
    }
    public void CheckSound( SoundState _soundState )
    {
        soundState = _soundState;
    }
    public void GamePause()
    {
        ChangeGameState(GameState.PAUSE);
        PortMgr.portUI.QTE_ALL_Pause();
    }
    public void GameResume()
    {
        ChangeGameState(GameState.START);
        PortMgr.portUI.QTE_ALL_Resume();
    }
    public static void ChooseRole( int Id )
    {
        roleId = Id;
    }
    public static void ChangeGameState(GameState _gameState)
    {
        gameState = _gameState;
    }
    /// <summary>
    /// First stage of death, reached when AvatarPlayer sees health hit 0. It sets isPlayerDead so
    /// that Update starts its countdown.
    /// </summary>
    public void ShowDeadAni()
    {
        isPlayerDead = true;
        AvatarPlayer.instance.PlayerDead();
    }
    public void PlayerDead()
    {
        // The flag makes the host notification fire once per death; PlayerFuHuo clears it.
        if (isShowPlayerDead) return;
        isShowPlayerDead = true;
        curTime = 0f;
        //所有NPC一起停止
        NpcManager.instance.isGameRunning = false;
        // Leaving START also stops the work in this class's Update, which runs only in that state.
        ChangeGameState(GameState.END);
        mainGameObject.SendMessage("onPlayerDeadth", SendMessageOptions.DontRequireReceiver);
    }
    public void PlayerHurt()
    {
        mainGameObject.SendMessage("onPlayerHurt", AvatarPlayer.instance.curAtt.health, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Revive sets health to _life and invencableBlood to the same value, so AvatarPlayer holds
    /// health there during its invulnerable spell. With _life 3, health stays 3 for invencableTime
    /// seconds whatever hits land.
    /// </summary>
    public void PlayerFuHuo(int _life)
    {
        curTime = 0f;
        isPlayerDead = false;
        isShowPlayerDead = false;
        AvatarPlayer.instance.avaAtt.health = _life;
        AvatarPlayer.instance.curAtt.health = _life;
        AvatarPlayer.instance.invencableBlood = _life;
        AvatarPlayer.instance.isInvencable = true;
        AvatarPlayer.instance.deadUITween.SetActive(false);
        ChangeGameState(GameState.START);
        //玩家复活，与玩家复活时包括随后的无敌状态，所有人都不可再动
        for (int i = 0; i < HurtPoints.instance.leftNpc.Count; i++)
        {
            HurtPoints.instance.leftNpc[i].curAtt.health = 0;
            HurtPoints.instance.leftNpc[i].model.PlayDeadOnCar();
        }
        // Each list is cleared only after its loop, so the indices stay valid while it is walked.
        HurtPoints.instance.leftNpc.Clear();
        for (int i=0;i<HurtPoints.instance.rightNpc.Count;i++)
        {
            HurtPoints.instance.rightNpc[i].curAtt.health = 0;
            HurtPoints.instance.rightNpc[i].model.PlayDeadOnCar();
        }
        HurtPoints.instance.rightNpc.Clear();
        //复活后所有NPC全部清理
    }
    /// <summary>
    /// 返回当前的子弹的数量
    /// </summary>
    /// <param name="_weapon"></param>
    /// <returns></returns>
    public int ShowCurBulletCount(Weapon _weapon)
    {
        // BOOM reads the PLASTIC item and GRASS reads the GRASS item, reporting 0 for counts at or
        // below zero; every other weapon reports 99.
        if (_weapon == Weapon.BOOM)
        {
            if (ItemManager.instance.GetItem(ItemID.PLASTIC).Count > 0)
                return ItemManager.instance.GetItem(ItemID.PLASTIC).Count;
            else return 0;
        }
        else if (_weapon == Weapon.GRASS)
        {
            if (ItemManager.instance.GetItem(ItemID.GRASS).Count > 0)
                return ItemManager.instance.GetItem(ItemID.GRASS).Count;
            else return 0;
        }
        else
        {
            return 99;
        }
    }
    /// <summary>
    /// 买子弹
    /// </summary>
	/// <param name="_isEmpty">是否轮空</param>
    /// <returns></returns>
    public bool SDKBuy(bool _isEmpty)
    {
        // Success is judged by whether the PLASTIC count differs after the purchase call. It reads
        // true only if the purchase updates the count before returning, and a purchase that
        // changes only other items reads false.
        int count = ItemManager.instance.GetItem(ItemID.PLASTIC).Count;

        PortMgr.bossInf.OnPayByBossBuyBullet(levelSelect, _isEmpty);
        if (count == ItemManager.instance.GetItem(ItemID.PLASTIC).Count)
            return false;
        else return true;
    }
    /// <summary>
    /// 关卡结束胜利
    /// </summary>
    public void WinGame()
    {
        // Pauses rather than ending, then tells the host the level is complete.
        ChangeGameState(GameState.PAUSE);
        mainGameObject.SendMessage("onLevelCompete", SendMessageOptions.DontRequireReceiver);
    }
    public void StopTimeContinue()//只在最后一个Boss死亡后调用
    {
        mainGameObject.SendMessage("onLevelCompletePrev", SendMessageOptions.DontRequireReceiver);
    }
    //SDK买子弹后，直接把买的数量加到你账户里去
    public void SucceedSdkBuy(int count)
    {
        PortMgr.portUI.Weapon_SdkSucceedAddCount(count);
    }
    // Update is called once per frame
    void Update()
    {
        // Checked before the state gate, so Space sets PAUSE from any state, including before the
        // game starts.
        if(Input.GetKeyDown(KeyCode.Space))
        {
            GamePause();
        }
        if (gameState != GameState.START) return;          //游戏不开始Update中什么也不做

        if(isLastBossDead)
        {
            // Uses realtimeSinceStartup, which ignores timeScale, so the slow motion lasts
            // waitTime real seconds. With changeTimeScale 0.3 and waitTime 2, two real seconds
            // pass at 0.3 speed before timeScale returns to 1.
            if(Time.realtimeSinceStartup - NowTime >= waitTime)
            {
                Time.timeScale = 1.0f;
                isLastBossDead = false;
                NowTime = 0f;
            }
        }
        if(isPlayerDead)
        {
            // With attDeadTime 2 and 0.5 s frames, curTime goes 0, 0.5, 1.0, 1.5; on the fourth
            // frame 1.5 plus 0.5 reaches 2, so PlayerDead runs. Its END state then stops this
            // block on later frames.
            if (curTime + Time.deltaTime >= attDeadTime)
            {
                PlayerDead();
            }
            curTime += Time.deltaTime;
        }
        
    }
    public void UseTimeScaleToWin()
    {
        StartCoroutine(ChangeTime());
    }

    IEnumerator ChangeTime()
    {
        // WaitForSeconds counts scaled time, so this delay runs at whatever timeScale is current.
        yield return new WaitForSeconds(delayTimeChangeTimeScale);
        Time.timeScale = changeTimeScale;                           //因为是游戏不能暂停，开启慢动作调节
        NowTime = Time.realtimeSinceStartup;
        isLastBossDead = true;
    }
    #region 游戏开始
    /// <summary>
    /// 判断场景加载是否做完,并把资源换位显示
    /// </summary>
    public void IsGameReady()
    {
        // Order: weapon model in the UI, roads, NPC reset, the wave set for levelSelect, then the
        // intro.
        PortMgr.portUI.ChangeWeaponModel(AvatarPlayer.instance.curModel);
        RoadManager.instance.init();
        NpcManager.instance.Reset();
        InitCurBath(levelSelect);
        PlayMovie();
    }

    public void CallBackMainGame()
    {
        onPlayerInitCallback();
    }

    /// <summary>
    /// 开始做动画表演
    /// </summary>
    public void PlayMovie()
    {
        gameScene.SetActive(true);
		// While the intro plays, the scene holding PreMovie is shown and the game camera is
		// hidden; PlayGame reverses both.
		gameScene.GetComponent<PreMovie>().ShowRole(roleId, roleSkinId);
        GameCamera.gameObject.SetActive(false);
        gameState = GameState.PREPARE;
        playMovie = true;
        if (!isTest)
            mainGameObject.SendMessage("hideLoadUI", SendMessageOptions.DontRequireReceiver);
        // isTheFirstPlay forces the saved flag back to 0 so the starter bullets are granted again;
        // PlayGame later saves it as 1.
        if (isTheFirstPlay)
        {
            PlayerPrefs.SetInt("FirstBossGame", 0);                   //清掉第一次玩的存档
        }
        if (PlayerPrefs.GetInt("FirstBossGame", 0) == 0)       //第一次进入bossGame给予玩家两种子弹
        {
			if (!isTest)
			{
				int Count_Boom = ItemManager.instance.GetItem(ItemID.PLASTIC).Count;
				int Count_Grass = ItemManager.instance.GetItem(ItemID.GRASS).Count;
				// Adds initBullet of each kind to the existing stock rather than setting it.
				ItemManager.instance.AddItem(ItemID.PLASTIC, initBullet);
				ItemManager.instance.AddItem(ItemID.GRASS, initBullet);
			}
			else
			{
				// Test runs write the counts straight to PlayerPrefs under the names of bullet[1]
				// and bullet[2], so bullet needs at least three entries.
				PlayerPrefs.SetInt(bullet[1].name + "Count", initBullet);
				PlayerPrefs.SetInt(bullet[2].name + "Count", initBullet);
			}

        }
        else
        {
            // On later plays nothing is granted; only the two weapon labels are refreshed.
            PortMgr.portUI.WeaponCountLable(Weapon.BOOM);
            PortMgr.portUI.WeaponCountLable(Weapon.GRASS);
        }
    }

    public void PlayGame()
    {
        if (!isTest)
        {
            NpcManager.instance.curNpcBathManagerObj.GetComponent<NpcBathManager>().isSDKBuy = PortMgr.bossInf.IsPushSDK(levelSelect); //可以判断这关有无SDK购买
        }
        FireManager.instance.SetInitBullet();
        // On the first play the flag is saved as 1 and onPlayerInitCallback is not called. On
        // later plays the callback runs, except in test mode.
        if (PlayerPrefs.GetInt("FirstBossGame", 0) == 0)
        {
            PlayerPrefs.SetInt("FirstBossGame", 1);
        }
        else
        {
            if (!isTest)
                CallBackMainGame();
        }
        AvatarPlayer.instance.ShowSkin(roleSkinId);
        playGame = true;
        gameScene.SetActive(false);
        GameCamera.gameObject.SetActive(true);
        gameState = GameState.START;
        PortMgr.portUI.Weapon_ShowPanel();
        // Setting this lets AvatarPlayer.CopyToUpdate move the avatar and handle health.
        isGameReady = true;
        PortMgr.portUI.ProvideBathLable_ShowBathLable();
    }
    #endregion

    public void InitCurBath(int _num)
    {
        // Scans the list for the current level and instantiates the first entry whose curNum
        // equals _num, handing the copy to the NpcManager on this GameObject. When none matches,
        // Debug.Break pauses the editor and no wave set is assigned.
        for (int i = 0; i < npcBathManager[level].npcBathManList.Length; i++)
        {
            if ( npcBathManager[level].npcBathManList[i].GetComponent<NpcBathManager>().curNum == _num)
            {
                GameObject temp = Instantiate(npcBathManager[level].npcBathManList[i].gameObject) as GameObject;
                GetComponent<NpcManager>().curNpcBathManagerObj = temp;
                return;
            }
        }
        Debug.Break();
    }
}
