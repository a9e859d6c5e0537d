/*
 * Builds the endless road by chaining Ground segments one after another and tracks which segment
 * the player is on. A MapRandom supplies map configs; AddNextRoad turns each into a road object
 * from AssetManager, places it at the current segment's end and links it. Update calls it again
 * when the player nears the newest segment's end. GetMoveDirection asks the current, next and
 * previous segments in turn where a position lies; a neighbour that matches becomes current and
 * the old one is marked for hiding. Special configs switch mode (boss, rainbow, equipment,
 * activity) or record a spot that Reset later rebuilds the road from.
 */
using UnityEngine;

//地面管理脚本，主要用于生成地图
public class GroundManager : MonoBehaviour
{
    public static GroundManager instance;

    [HideInInspector]
    public GameObject FirstPlace;//初始路段

    [HideInInspector]
    public GameObject nextMap;//下一个路段
    /// <summary>
    /// Newest segment added; Update measures the player's distance to its end.
    /// </summary>
    public Ground nextMapGround;//下一个路段的ground

    public Ground curGround;//当前路段ground

    [HideInInspector]
    public int SceneID;//场景ID(用于切换场景时的特效)

    [HideInInspector]
    public MapRandom mapRandom;//地图随机

    /// <summary>
    /// MapRandom list index recorded together with backTrans and restored by CheckBackMap.
    /// </summary>
    private int backMapRandomID;

    public bool isLevelMode = false;
    public int levelID;

    [HideInInspector]
    public GroundType groundType;

    [HideInInspector]
    public bool groundCanUseDriver = false;           //判断地面是否可以有加速条

    [HideInInspector]
    public Transform player;//玩家
    public MapRandom mapRandomLevelMode;

    /// <summary>
    /// Indexed by sceneID minus one, so scene 1 uses roadWidth[0].
    /// </summary>
    public float[] roadWidth;

    private bool isBackMap;          //倒地图控制（世界==>未知==>世界）
    private Transform backTrans;     //倒地图的位置记录

    public MapRandomManager mapRandomManager;
    /// <summary>
    /// Index into mapRandomManager.mapRandomList; special map 5 sets it and ChangeMapRandom applies
    /// it.
    /// </summary>
    public int mapRandomID = 0;

    [HideInInspector]
    public Invitation invitation;       //邀请船长

    [HideInInspector]
    public TelephoneFare telephoneFare; //电话费赠送

    [HideInInspector]
    public RewardItem rewardItem;       //物品赠送

    [HideInInspector]
    public int activityType;     //0为邀请船长中，1为电话费，2为奖励物品

    [HideInInspector]
    public bool isEquipRoad;


    /// <summary>
    /// Highest config speed seen so far in endless mode, starting at 0.
    /// </summary>
    float maxSpeed;
    private int roadCount;//当前地图额外路段计数

    MapConfig mapConfig;
    /// <summary>
    /// Single instance reused and returned by every GetMoveDirection call.
    /// </summary>
    TrackInfo trackInfo = new TrackInfo();
    CharacterControl characterCtrl;
    [HideInInspector]
    public SplineController splineCtrl;
    [HideInInspector]
    public bool IsSpline = false;

    void Awake()
    {
        instance = this;
        if (GameObject.Find("Player") != null) player = GameObject.Find("Player").transform;
        MapRandom[] maps = GetComponents<MapRandom>();
        // FirstPlace is the first Ground found under the Grounds object; it is the only segment
        // HideGround destroys.
        if (GameObject.Find("Grounds") != null) FirstPlace = GameObject.Find("Grounds").GetComponentInChildren<Ground>().gameObject;
        GameDataManager.Initialize();
        GameDataManager.ResetInGame();
        activityType = GameDataManager.getVali(G_DataType.ActivityType);

        if (activityType == 0)
        {
            invitation = GetComponent<Invitation>();
            if (invitation != null)
            {
                invitation.Init(CallsManager.instance.getCountryID());
            }
        }
        else if (activityType == 1)
        {
            telephoneFare = GetComponent<TelephoneFare>();
            if (telephoneFare != null)
            {
                telephoneFare.Init();
            }
        }

        // With exactly two MapRandom components, activity types -1 and 0 use the second and all
        // others the first; any other count leaves mapRandom unset here.
        if (maps.Length == 2)
        {
            if (activityType == -1 || activityType == 0)
            {
                mapRandom = maps[1];
            }
            else
            {
                mapRandom = maps[0];
            }
        }
    }

    /// <summary>
    /// Looks up the child named Level plus the ID (Level3 for 3) and makes its MapRandom active,
    /// starting at list index 0; without that child only levelID changes.
    /// </summary>
    public void InitLevelModel(int levelID)
    {
        this.levelID = levelID;
        Transform level = transform.FindChild("Level" + levelID);

        if (level != null)
        {
            mapRandomLevelMode = level.GetComponent<MapRandom>();
            mapRandom = mapRandomLevelMode;
            mapRandomManager = mapRandom.GetComponent<MapRandomManager>();
            mapRandomID = 0;
            if (activityType == 2)
            {
                rewardItem = level.GetComponent<RewardItem>();
                if(rewardItem != null)
                {
                    rewardItem.Init();
                }
            }
        }
    }

    public void Initialize(bool isTutorial)
    {
        // A BossWar level skips all road setup.
        if (LevelModelManager.Instance != null)
            if (LevelModelManager.Instance.type == LevelType.BossWar) return;
        if (isTutorial)
        {
            groundType = GroundType.Tutorial;
        }
        else
        {
            groundType = GroundType.Normal;
        }
        // Without a first segment nothing is chained, and GetMoveDirection returns the unfilled
        // trackInfo.
        if (FirstPlace != null)
        {
            curGround = FirstPlace.GetComponent<Ground>();
            AddNextRoad();
        }
    }

    /// <summary>
    /// 被行为触发器【BehaviouTriggerReset】调用
    /// 该方法在球类地图时调用
    /// </summary>
    public void Reset()
    {
        // Acts only after a return point was recorded and the sequence, replayed from its start,
        // holds a return marker (special map 4). CheckBackMap leaves the sequence just after that
        // marker, so the next config becomes the road rebuilt at backTrans once all existing
        // segments are removed.
        if (backTrans != null && CheckBackMap())
        {
            RemoveAllRoad();

            mapConfig = mapRandom.GetNextMapContent();

            GameObject road = AssetManager.instance.GetRoad(mapConfig.sceneID, mapConfig.mapID);//在预设池中获取地图
            InitMapData(road, mapConfig.sceneID, mapConfig.obstacleID, mapConfig.decorationID, mapConfig.speed);
            curGround = road.GetComponent<Ground>();
            road.transform.rotation = backTrans.rotation;
            road.transform.position = backTrans.position;
            curGround.Reset(mapConfig.pathID);
            // Scene IDs start at 1, hence the minus one.
            PlayerControl.Instance.roadWidth = roadWidth[mapConfig.sceneID - 1];
            AddNextRoad();
        }
    }

    /// <summary>
    /// Walks back through preGround and then forward through nextGround; RemoveGround leaves the
    /// links in place until each delayed hide check runs, so both walks reach every segment.
    /// </summary>
    void RemoveAllRoad()
    {
        for (Ground ground = curGround.preGround; ground != null; ground = ground.preGround)
        {
            RemoveGround(ground);
        }
        for (Ground ground = curGround.nextGround; ground != null; ground = ground.nextGround)
        {
            RemoveGround(ground);
        }
        RemoveGround(curGround);
    }

    /// <summary>
    /// Restores the list entry recorded with backTrans, restarts its sequence and reads up to the
    /// total road count of configs looking for special map 4; even on false the sequence has been
    /// restarted and advanced.
    /// </summary>
    bool CheckBackMap()
    {
        if (mapRandomManager != null && mapRandomID != backMapRandomID)
        {
            mapRandomID = backMapRandomID;
            mapRandom = mapRandomManager.mapRandomList[mapRandomID].GetComponent<MapRandom>();
        }

        mapRandom.ResetMapRandom();
        int totalCount = GetMapTotalCount();
        for (int i = 0; i < totalCount; i++)
        {
            mapConfig = mapRandom.GetNextMapContent();
            if (mapConfig.type == MapType.Special && mapConfig.mapID == 4)
            {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Sums GetRoadCount for 1 up to the number of scene IDs returned, using positions rather than
    /// the IDs themselves; with three scenes it adds the counts for 1, 2 and 3.
    /// </summary>
    int GetMapTotalCount()
    {
        int count = 0;
        int[] scenes = mapRandom.GetAllSceneID();
        for (int i = 1; i <= scenes.Length; i++)
        {
            count += mapRandom.GetRoadCount(i);
        }
        return count;

    }

    void Update()
    {
        if (player == null) return;
        // 12000 is a squared distance, about 109.5 units.
        if (nextMapGround != null && Vector3.SqrMagnitude(player.position - nextMapGround.EndPoint.position) < 12000f)
        {
            AddNextRoad();
        }
    }

    //加载下一段路
    void AddNextRoad()
    {
        switch (groundType)
        {
            case GroundType.Tutorial:
                nextMap = AssetManager.instance.GetTutorialRoad();
                GameObject[] buildTemp = nextMap.GetComponent<Obstacles>().build;
                // Random.Range with int bounds excludes the upper one, so with 3 builds id is 1, 2
                // or 3; 0 means none.
                int id = buildTemp.Length == 0 ? 0 : Random.Range(1, buildTemp.Length + 1);
                InitMapData(nextMap, 1, 1, id, nextMap.GetComponent<Ground>().moveSpeed);
                if (AssetManager.instance.IsTutorialEnd())
                {
                    groundType = GroundType.Normal;
                }
                break;
            case GroundType.Normal:
                mapConfig = mapRandom.GetNextMapContent();
                if (mapConfig.type == MapType.Special)
                {
                    // False means a nested AddNextRoad already placed a road, or the map ID is not
                    // handled, so this call stops before placing again; true means nextMap was
                    // chosen and placement continues below.
                    if (!AddSpecialRoad()) return;
                }
                else
                {
                    nextMap = AssetManager.instance.GetRoad(mapConfig.sceneID, mapConfig.mapID);
                    InitMapData(nextMap, mapConfig.sceneID, mapConfig.obstacleID, mapConfig.decorationID, mapConfig.speed);
                }
                break;
            case GroundType.Boss:
                nextMap = AssetManager.instance.GetBossRoad();
                // The boss road keeps the speed of the last config read.
                InitMapData(nextMap, 1, 1, 0, mapConfig.speed);
                break;
            case GroundType.Rainbow:
                // Rainbow roads take scene, map and obstacles from RainbowManger but decoration
                // and speed from the last normal config.
                MapConfig rainbowMapConfig = RainbowManger.instance.GetGoldLevelMapConfig(mapConfig.sceneID);
                nextMap = AssetManager.instance.GetRoad(rainbowMapConfig.sceneID, rainbowMapConfig.mapID);
                InitMapData(nextMap, rainbowMapConfig.sceneID, rainbowMapConfig.obstacleID, mapConfig.decorationID, mapConfig.speed);
                rainbowMapConfig = null;
                break;
        }

        CheckCameraState();

        nextMapGround = nextMap.GetComponent<Ground>();
        // Turns the new road from the two rotations and then shifts it so that a start point that
        // is a direct, unscaled child lands on the current segment's default end point.
        nextMap.transform.rotation = Quaternion.Inverse(nextMapGround.DefaultStartPoint.localRotation) * curGround.DefaultEndPoint.rotation;
        nextMap.transform.position = curGround.DefaultEndPoint.position - nextMap.transform.rotation * nextMapGround.DefaultStartPoint.localPosition;
        
        nextMapGround.preGround = curGround;
        // Lets a segment with keepRoadID continue on the road the current one uses.
        nextMapGround.preRoadID = curGround.curRoadID;
        curGround.nextGround = nextMapGround;
        // mapConfig is null until a normal config is read, for example in the tutorial, so road 1
        // is used.
        nextMapGround.Reset(mapConfig == null ? 1 : mapConfig.pathID);
        // Set by a return marker: the nested call records where the road after the marker was
        // placed, plus the current list index, for Reset.
        if (isBackMap)
        {
            isBackMap = false;
            if (backTrans == null)
            {
                backTrans = new GameObject().transform;
            }
            backTrans.position = nextMap.transform.position;
            backTrans.rotation = nextMap.transform.rotation;
            backMapRandomID = mapRandomID;
        }
    }

    /// <summary>
    /// Map ID picks the action, and for several IDs the speed field carries a parameter: map 2 sets
    /// SceneMapId to speed minus one, map 3 switches SceneID to speed, map 5 sets mapRandomID to
    /// speed for ChangeMapRandom.
    /// </summary>
    bool AddSpecialRoad()
    {
        if (mapConfig.mapID == 1)//进入boss
        {
            groundType = GroundType.Boss;
            AddNextRoad();
        }
        else if (mapConfig.mapID == 2)//进入金矿
        {
            mapRandom.SceneMapId = (int)mapConfig.speed - 1;
            AddNextRoad();
        }
        else if (mapConfig.mapID == 3)
        {
            mapRandom.SceneMapId = 0;
            mapRandom.SceneID = (int)mapConfig.speed;
            AddNextRoad();
        }
        else if (mapConfig.mapID == 4)//返回上一张地图
        {
            isBackMap = true;
            AddNextRoad();
        }
        else if (mapConfig.mapID == 5)    //进入其他地图随机
        {
            mapRandomID = (int)mapConfig.speed;
            AddNextRoad();
        }
        else if (mapConfig.mapID == 6)    //出现装备地图(小于10000枚硬币船上身船是鱼时出现)
        {
            // The equipment road appears at most once for this manager through isEquipRoad, and
            // only when GetMoveDirection last got a character controller; ships 4 and 5 get
            // obstacle set 1, others set 2.
            if (characterCtrl != null && characterCtrl.characterModelCtrl.equipModeInfo != null && GameDataManager.getVali(G_DataType.CanUseEquip) == 0 && !isEquipRoad)
            {
                isEquipRoad = true;
                nextMap = AssetManager.instance.getEquipRoad();
                int shipId = characterCtrl.shipsContrl.playerId;
                if (shipId == 4 || shipId == 5)
                {
                    InitMapData(nextMap, 1, 1, 2, mapConfig.speed);
                }
                else
                {
                    InitMapData(nextMap, 1, 2, 2, mapConfig.speed);
                }
                return true;
            }
            else
            {
                AddNextRoad();
            }
        }
        else if (mapConfig.mapID == 7)    //出现活动图
        {
            // Activity types -1 and 0 take scene 3 and the rest scene 2, the same split as the
            // MapRandom choice in Awake.
            if (activityType == -1 || activityType == 0)
            {
                mapRandom.SceneID = 3;
            }
            else
            {
                mapRandom.SceneID = 2;
            }

            mapRandom.SceneMapId = (int)mapConfig.speed;
            mapConfig = mapRandom.GetNextMapContent();
            nextMap = AssetManager.instance.GetRoad(mapConfig.sceneID, mapConfig.mapID);
            InitMapData(nextMap, mapConfig.sceneID, mapConfig.obstacleID, mapConfig.decorationID, mapConfig.speed);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies mapRandomID and restarts that sequence; skipped without a mapRandomManager.
    /// </summary>
    public void ChangeMapRandom()
    {
        if (mapRandomManager != null)
        {
            mapRandom = mapRandomManager.mapRandomList[mapRandomID].GetComponent<MapRandom>();
            mapRandom.ResetMapRandom();
        }
    }

    /// <summary>
    /// Only a scene change updates the camera; the second argument is 0 while the game is running
    /// and 5 otherwise.
    /// </summary>
    void CheckCameraState()
    {
        if (mapConfig != null)
        {
            if (SceneID != mapConfig.sceneID)
            {
                SceneID = mapConfig.sceneID;
                if (Master.GameState == GameState.Running)
                {
                    if (CameraFollow.Instance != null) CameraFollow.Instance.SetCameraState(SceneID, 0f);
                }
                else
                {
                    if (CameraFollow.Instance != null) CameraFollow.Instance.SetCameraState(SceneID, 5f);
                }

            }
        }
    }

    /// <summary>
    /// Re-aligns the next segment with the active path's start and end points rather than the
    /// default ones, for use after the current segment's road has changed.
    /// </summary>
    public void ResetNextMapByChangeTrack()
    {
        if (curGround != null && curGround.nextGround != null)
        {
            GameObject nextMap = curGround.nextGround.gameObject;
            Ground nextMapGround = nextMap.GetComponent<Ground>();
            nextMap.transform.rotation = Quaternion.Inverse(nextMapGround.StartPoint.localRotation) * curGround.EndPoint.rotation;
            nextMap.transform.position = curGround.EndPoint.position - nextMap.transform.rotation * nextMapGround.StartPoint.localPosition;
        }
    }

    /// <summary>
    /// In endless mode speed never drops: with configs of 10 then 8, both segments get 10. Level
    /// mode uses each config's own speed.
    /// </summary>
    void InitMapData(GameObject map, int sceneId, int obstacleID, int buildId, float speed)
    {
        if (map == null) return;
        if (!map.activeSelf) map.SetActive(true);
        Obstacles obstacles = map.GetComponent<Obstacles>();
        Ground ground = map.GetComponent<Ground>();
        if (!GameControl.instance.isLevelMode)
        {
            maxSpeed = Mathf.Max(maxSpeed, speed);
            ground.moveSpeed = maxSpeed;
        }
        else
        {
            ground.moveSpeed = speed;
        }

        ground.sceneID = sceneId;
        ground.obstacleID = obstacleID;
        ground.buildID = buildId;
        if (obstacles != null)
        {
            obstacles.SetObstacleID(obstacleID, buildId);
        }
    }

    /// <summary>
    /// Replaces the next segment with one of the new type and moves the player to its start;
    /// leaving also restores SceneID from AssetManager.
    /// </summary>
    public void EnterRainbowRoad(bool isEnter)
    {
        if (isEnter)
        {
            groundType = GroundType.Rainbow;
        }
        else
        {
            groundType = GroundType.Normal;
            SceneID = AssetManager.instance.SceneId;
        }
        RemoveNextGround();
        AddNextRoad();
        MoveToRoadStart();
    }

    void RemoveNextGround()
    {
        Ground ground = curGround.nextGround;
        RemoveGround(ground);
    }

    /// <summary>
    /// Moves the segment 1000 units above the origin and starts its delayed hide check.
    /// </summary>
    void RemoveGround(Ground ground)
    {
        if (ground != null)
        {
            ground.SetOldFlag(true);
            ground.transform.position = new Vector3(0, 1000, 0);
        }
    }

    void MoveToRoadStart()
    {
        // Keeps the player's height and takes only x and z from the new segment's start.
        PlayerControl.Instance.ResetPosition(new Vector3(nextMapGround.StartPoint.position.x,
        PlayerControl.Instance.trans.position.y, nextMapGround.StartPoint.position.z));
    }

    /// <summary>
    /// Tries the current segment, then the next, then the previous. The same TrackInfo object comes
    /// back each time, still holding the last result when nothing matches. characterCtrl is stored
    /// even when null, which turns off roadWidth updates and the equipment road.
    /// </summary>
    public TrackInfo GetMoveDirection(Vector3 position, bool changeCurGround = true, CharacterControl characterCtrl = null)
    {
        this.characterCtrl = characterCtrl;
        Ground.serchNum = 0;
        if (curGround == null) return trackInfo;
        if (curGround.MoveDirection(position, ref trackInfo, changeCurGround))
            return trackInfo;
        else if (GetMoveDirectionByGround(position, curGround.nextGround, changeCurGround))
            return trackInfo;
        else if (GetMoveDirectionByGround(position, curGround.preGround, changeCurGround))
            return trackInfo;
        return trackInfo;

    }

    public TrackInfo GetLastTrackInfo()
    {
        return trackInfo;
    }

    public bool GetMoveDirectionByGround(Vector3 position, Ground ground, bool changeCurGround = true)
    {
        if (ground != null && InGround(ground, position))
        {
            if (ground.MoveDirection(position, ref trackInfo, changeCurGround))
            {
                // Road width is set only when GetMoveDirection passed a character controller.
                if (characterCtrl != null) characterCtrl.roadWidth = roadWidth[ground.sceneID - 1];
                ChangeCurGround(ground, changeCurGround);
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// With changeCurGround false a match only fills trackInfo; otherwise the old segment starts
    /// its hide check, the player takes the new speed, and a spline segment sets up its
    /// SplineController before the SplineRun event while others send Running.
    /// </summary>
    void ChangeCurGround(Ground ground, bool changeCurGround)
    {
        if (changeCurGround)
        {
            if (curGround != null) curGround.SetOldFlag(true);
            curGround = ground;
            Debug.Log("进入新路段：" + curGround.name);
            PlayerControl.Instance.currentSpeed = ground.moveSpeed;
            if (ground.isSpline)
            {
                splineCtrl = ground.GetComponent<SplineController>();
                splineCtrl.Setup(true);
                Debug.Log("changeRoad__spline");
                GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.SplineRun, PlayerControl.Instance));
            }
            else
            {
                Debug.Log("changeRoad__normal");
                GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.Running, PlayerControl.Instance));
            }
            IsSpline = ground.isSpline;
        }
    }

    /// <summary>
    /// Casts 100 units down from 10 units above pos against the Ground layer; the result depends
    /// only on pos, not on which segment is passed.
    /// </summary>
    private bool InGround(Ground ground, Vector3 pos)
    {
        GameObject go = ground.gameObject;
        RaycastHit hitInfo;
        int layerMask = 1 << LayerMask.NameToLayer("Ground");
        if (Physics.Raycast(pos + Vector3.up * 10, -Vector3.up, 100f, layerMask))
        {
            return true;
        }
        return false;
    }
}
