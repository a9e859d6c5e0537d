/*
 * Spawns enemy NPCs in waves and decides when each wave ends. Reset starts the GeneratMain
 * coroutine. GeneratMain loads a wave into curNpcGenBath through EnterNextPart, then loops,
 * calling GeneratNpc after a random delay that depends on how many NPCs are alive. A wave ends
 * when every expected death has been counted, or when a timer reaches nextBatchCountTime; that
 * timer only runs once the wave is nearly finished. GeneratNpc picks an enemy type that is still
 * under its wave cap, takes a pooled instance from GameObjectDiction and places it either on one
 * of three roads or between two points. DeadNpc and ChangeRoad keep the road lists and counters in
 * step, and a tutorial run drives the waves from npcGenBatch before the main waves from
 * curNpcBathManagerObj.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NpcManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts reach the manager through it; a later instance's Awake
	/// replaces it.
	/// </summary>
	public static NpcManager instance;
	public Transform player;
	/// <summary>
	/// Lower bound of the random spawn delay, used when the alive count is at or below minNpc.
	/// </summary>
	public float min0ToMinTime = 0f;
	/// <summary>
	/// When at least this many NPCs are alive, the loop only waits 0.1 s and spawns nothing.
	/// </summary>
	public int maxNpc;
	/// <summary>
	/// When this many or fewer NPCs are alive, the shorter delay range min0ToMinTime to
	/// minTimeInitNpc is used.
	/// </summary>
	public int minNpc;
	[HideInInspector]
	public float minTimeInitNpc;
	[HideInInspector]
	public float maxTimeInitNpc;
	/// <summary>
	/// Only Reset sets this to true, and both spawn loops in GeneratMain run only while it is true.
	/// </summary>
	private bool canGenarate = false;
	[HideInInspector]
	public int curNpcTotal = 0;
	[HideInInspector]
	public int npcTotal = 0;
	public float npcDelayInitTime = 0f;
	[HideInInspector]
	public int deadNpcTotol = 0;
	[HideInInspector]
	public int npcShouleDieTotol = 0;
	/// <summary>
	/// The end-of-wave timer may start once the remaining expected deaths are at most this many.
	/// </summary>
	public int lastMonsterCount = 0;
	public int curLevel = 0;

	[HideInInspector]
	public bool canReadSecond = false;

	public bool forceEnterNextGen=false;


	/// <summary>
	/// Road indexes that CanGeneratRoad found free. GeneratNpc clears the list after each
	/// placement.
	/// </summary>
	private List<int> canInitRoad = new List<int>();
	//3个npc初始化位置
	public Transform[] npcInitTrans;
	//3条路上的npc所在的位置
	public List<Transform> roadLeft1;
	public List<Transform> roadRight1;
	public List<Transform> roadMiddle;
	//当玩家道具路上出现npc时玩家修改道路的距离
	public float preFrontDistance;
	[HideInInspector]
	public bool isBossCarOnScene = false;
	/// <summary>
	/// GeneratMain polls every 0.1 s until this is assigned.
	/// </summary>
	public GameObject curNpcBathManagerObj;

	//获取第几波npc
	public NpcBathManager npcGenBatch;
	//当前波npc
	public NPCGenrateBatch curNpcGenBath;
	//下一波npc的间隔时间
	public float nextBatchWaitTime;
	//下一波npc开始时间
	public float nextBatchCountTime;
	[HideInInspector]
	public float curNextBatchCountTime;
	//两个点生成npc
	public Transform[] twoPointGenerateNpc;
	public bool isRockBoss=false;
	[HideInInspector]
	public bool isLastBath=false;
	public float lastBathTime=5f;

	/// <summary>
	/// Set by DeadNpc when a boss car dies. While it is true, GeneratNpc places nothing until
	/// EnterNextPart clears it.
	/// </summary>
	private bool isBossCarJustDead=false;

	public bool isGameRunning=true;
	//是否是第一次游戏
	public bool isFirstToPlayGame=false;
	public bool isTestFirst=false;

	/// <summary>
	/// 玩家打击点
	/// </summary>
	public Transform[] playerHurtPoint;
	[HideInInspector]
	public GameObject[] NpcOnHurtPoint;
	public bool[] isHurtPointClear;

	public bool[] enableToHitByFinger;
	[HideInInspector]
	public GameObject bossCar;
	/// <summary>
	/// Set both when a boss car spawns and when it dies. After the death, GeneratNpc uses it to
	/// trim the kill target exactly once.
	/// </summary>
	public bool isBossCarDead=false;

	public Transform  normolTransFormInitTrans;
	public Transform  bossCarTransFormInitTrans;
	public Transform normolNpcTrans;

	[HideInInspector]
	public GameObject curRockBoss;
	public GameObject firstHelpPanel;

	public void Awake()
	{
		// Always two slots, regardless of the Inspector's playerHurtPoint length.
		NpcOnHurtPoint=new GameObject[2];
		for(int i=0;i<NpcOnHurtPoint.Length;i++){
			NpcOnHurtPoint[i]=null;
		}
		instance = this;
	}
	/// <summary>
	/// Needs isHurtPointClear and enableToHitByFinger to hold at least two entries each. It does
	/// not reset curLevel, because GeneratMain sets that to 0 itself.
	/// </summary>
	public void Reset(){

		npcShouleDieTotol = 0;
		npcTotal = 0;
		curNpcTotal = 0;
		curNpcTotal=0;
		deadNpcTotol=0;
		canGenarate=true;
		isHurtPointClear[0]=true;
		isHurtPointClear[1]=true;
		enableToHitByFinger[0]=false;
		enableToHitByFinger[1]=false;
		isBossCarJustDead=false;
		isLastBath=false;
		StartCoroutine(GeneratMain());
	}
	/// <summary>
	/// 进入下一波npc
	/// </summary>
	public void EnterNextPart(){
		// The tutorial reads waves from npcGenBatch; otherwise they come from the component on
		// curNpcBathManagerObj.
		NpcBathManager _npcBathManager;
		if(isFirstToPlayGame){
			_npcBathManager=npcGenBatch;
		}else{
			_npcBathManager=curNpcBathManagerObj.GetComponent<NpcBathManager>();
		}
		// Builds a fresh batch for wave curLevel. The prefab and count lists are new lists, so the
		// removals GeneratNpc makes as types run out do not shorten the source wave's lists.
		curNpcGenBath=new NPCGenrateBatch();
		curNpcGenBath.npcCount=new List<NPCGenrateBoCiVONumber>();
		curNpcGenBath.bathNum=_npcBathManager.npcGenBatch[curLevel].bathNum;
		curNpcGenBath.deadNpcChangeNextBatchCount = 0;
		for(int i=0;i<_npcBathManager.npcGenBatch[curLevel].npcCount.Count;i++){
			curNpcGenBath.npcCount.Add(_npcBathManager.npcGenBatch[curLevel].npcCount[i]);
			// For example, entries of 5 and 1 give 6; adding 6 to npcShouleDieTotol means six more
			// deaths complete this wave.
			curNpcGenBath.deadNpcChangeNextBatchCount+=_npcBathManager.npcGenBatch[curLevel].npcCount[i].count;
		}


		npcShouleDieTotol+=curNpcGenBath.deadNpcChangeNextBatchCount;
		curNpcGenBath.maxChangeRoadTime=_npcBathManager.npcGenBatch[curLevel].maxChangeRoadTime;
		curNpcGenBath.minChangeRoadTime=_npcBathManager.npcGenBatch[curLevel].minChangeRoadTime;
		curNpcGenBath.maxNpcNormolCount=_npcBathManager.npcGenBatch[curLevel].maxNpcNormolCount;
		curNpcGenBath.maxNpcSirCount=_npcBathManager.npcGenBatch[curLevel].maxNpcSirCount;
		curNpcGenBath.maxNpcBossRockCount=_npcBathManager.npcGenBatch[curLevel].maxNpcBossRockCount;
		curNpcGenBath.maxNpcBossCarCount=_npcBathManager.npcGenBatch[curLevel].maxNpcBossCarCount;
		curNpcGenBath.maxGenerateTime=_npcBathManager.npcGenBatch[curLevel].maxGenerateTime;
		curNpcGenBath.minGenerateTime=_npcBathManager.npcGenBatch[curLevel].minGenerateTime;

		curNpcGenBath.normol=new List<GameObject>();
		curNpcGenBath.sir=new List<GameObject>();
		curNpcGenBath.bossRock=new List<GameObject>();
		curNpcGenBath.bossCar=new List<GameObject>();
		for(int i=0;i<_npcBathManager.npcGenBatch[curLevel].normol.Count;i++){
			curNpcGenBath.normol.Add(_npcBathManager.npcGenBatch[curLevel].normol[i]);
		}
		for(int i=0;i<_npcBathManager.npcGenBatch[curLevel].sir.Count;i++){
			curNpcGenBath.sir.Add(_npcBathManager.npcGenBatch[curLevel].sir[i]);
		}
		for(int i=0;i<_npcBathManager.npcGenBatch[curLevel].bossRock.Count;i++){
			curNpcGenBath.bossRock.Add(_npcBathManager.npcGenBatch[curLevel].bossRock[i]);
		}
		for(int i=0;i<_npcBathManager.npcGenBatch[curLevel].bossCar.Count;i++){
			curNpcGenBath.bossCar.Add(_npcBathManager.npcGenBatch[curLevel].bossCar[i]);
		}

		// Stops and zeroes the end-of-wave timer so that each wave measures its own time.
		canReadSecond=false;
		curNextBatchCountTime=0;
		curNpcGenBath.curNpcNormolCount=0;
		curNpcGenBath.curNpcSirCount=0;
		curNpcGenBath.curNpcBossRockCount=0;
		curNpcGenBath.curNpcBossCarCount=0;
		// The spawn delay range for the loop comes from the wave.
		minTimeInitNpc=curNpcGenBath.minGenerateTime;
		maxTimeInitNpc=curNpcGenBath.maxGenerateTime;
		isLastBath=_npcBathManager.npcGenBatch[curLevel].isLastBath;
		isBossCarJustDead=false;
		isBossCarDead=false;
		curNpcGenBath.showSoldWeapon=_npcBathManager.npcGenBatch[curLevel].showSoldWeapon;
		curNpcGenBath.ShowSold();
	}
	/// <summary>
	/// npc生成的入口
	/// </summary>
	IEnumerator GeneratMain(){
		// EnterNextPart reads curLevel right after this, so every start loads wave 0 first.
		curLevel = 0;
		// Waits until the main wave source exists. The tutorial path reads curLevel from
		// npcGenBatch but still needs this object.
		while (curNpcBathManagerObj == null)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// On the game's first play the stored key is cleared, so the check below runs the
		// tutorial. Otherwise the tutorial runs only while the key is still 0.
		if(GameManager.instence.isTheFirstPlay){
			PlayerPrefs.SetInt("FirstHelp13",0);
		}
		if(PlayerPrefs.GetInt("FirstHelp13",0)==0){
			PlayerPrefs.SetInt("FirstHelp13",1);
			isFirstToPlayGame=true;
			firstHelpPanel.SetActive(true);
		}

		// With no waves defined, nothing is loaded before the loops start.
		if(curNpcBathManagerObj.GetComponent<NpcBathManager>().npcGenBatch.Length>0){
			EnterNextPart();
		}
		yield return new WaitForSeconds(npcDelayInitTime);
		// Tutorial loop: it runs only while isFirstToPlayGame and counts its waves against
		// npcGenBatch.
		while(canGenarate && isFirstToPlayGame){
			// Spawning and timing pause while the game state is not START.
			while (GameManager.gameState != GameState.START)
			{
				yield return new WaitForSeconds(0.2f);
			}
			if(!isLastBath){
				// Example: with npcShouleDieTotol 10 and lastMonsterCount 2, the timer starts
				// after 8 deaths, provided no sir, rock or car is alive and no prefabs of those
				// kinds remain to spawn.
				if (npcShouleDieTotol - lastMonsterCount <= deadNpcTotol && curNpcGenBath.curNpcBossRockCount == 0 && curNpcGenBath.curNpcBossRockCount == 0 && curNpcGenBath.curNpcSirCount == 0 && curNpcGenBath.curNpcBossCarCount == 0) {
					if(curNpcGenBath.sir.Count == 0 && curNpcGenBath.bossCar.Count == 0 && curNpcGenBath.bossRock.Count == 0)
						canReadSecond=true;
				}
			}
			// A wave advances when its timer runs out or when all expected deaths are in. In the
			// tutorial, the last wave or running out of waves ends the loop.
			if (curNextBatchCountTime >= nextBatchCountTime) {
				if(isLastBath){
					break;
				}
				curLevel++;
				if(curLevel>=npcGenBatch.npcGenBatch.Length)
					break;
				isBossCarOnScene=false;
				EnterNextPart();
				yield return new WaitForSeconds(nextBatchWaitTime);
			} else if(npcShouleDieTotol==deadNpcTotol){
				if(isLastBath){
					break;
				}
				curLevel++;
				if(curLevel>=npcGenBatch.npcGenBatch.Length)
					break;
				isBossCarOnScene=false;
				EnterNextPart();
				yield return new WaitForSeconds(nextBatchWaitTime);
			}

			// Pacing: at the cap it only waits; at or below minNpc it uses the short delay range;
			// in between it uses the wave's range. Each wait counts toward the timer once that
			// timer is running.
			if (curNpcTotal >= maxNpc) {
				yield return new WaitForSeconds(0.1f);
				if(canReadSecond)
					curNextBatchCountTime+=0.1f;
			} else if (curNpcTotal <= minNpc) {
				float _minTime=Random.Range(min0ToMinTime,minTimeInitNpc);
				yield return new WaitForSeconds(_minTime);
				if(canReadSecond)
					curNextBatchCountTime+=_minTime;
				GeneratNpc();
			} else {
				float _minTime = Random.Range(minTimeInitNpc, maxTimeInitNpc);
				yield return new WaitForSeconds(_minTime);
				if(canReadSecond)
					curNextBatchCountTime+=_minTime;
				GeneratNpc();
			}
		}
		//最后一波处理
		if(isFirstToPlayGame){
			isFirstToPlayGame=false;
			curLevel=-1;
			isLastBath=false;
			if(!GameManager.instence.isTest)
				GameManager.instence.CallBackMainGame();
		}
		PortMgr.portUI.BathNum_SetCurValue();
		// The main loop mirrors the tutorial. On the last wave it plays the win animation, waits
		// lastBathTime and calls WinGame instead of just ending.
		while(canGenarate){
			while (GameManager.gameState != GameState.START)
			{
				yield return new WaitForSeconds(0.2f);
			}
			if(!isLastBath){
				if (npcShouleDieTotol - lastMonsterCount <= deadNpcTotol && curNpcGenBath.curNpcBossRockCount == 0 && curNpcGenBath.curNpcBossRockCount == 0 && curNpcGenBath.curNpcSirCount == 0 && curNpcGenBath.curNpcBossCarCount == 0) {
					if(curNpcGenBath.sir.Count == 0 && curNpcGenBath.bossCar.Count == 0 && curNpcGenBath.bossRock.Count == 0)
						canReadSecond=true;
				}
			}
			if (curNextBatchCountTime >= nextBatchCountTime) {
				if(isLastBath){
					AvatarPlayer.instance.curModel.PlayWinGame();
					yield return new WaitForSeconds(lastBathTime);
					GameManager.instence.WinGame();
					break;
				}
				curLevel++;
				// Running out of waves ends spawning without calling WinGame.
				if(curLevel>=curNpcBathManagerObj.GetComponent<NpcBathManager>().npcGenBatch.Length)
					break;
				isBossCarOnScene=false;
				EnterNextPart();
				PortMgr.portUI.ProvideBathLable_ShowBathLable();
				yield return new WaitForSeconds(nextBatchWaitTime);
			} else if(npcShouleDieTotol==deadNpcTotol){
				if(isLastBath){
					AvatarPlayer.instance.curModel.PlayWinGame();
					yield return new WaitForSeconds(lastBathTime);
					GameManager.instence.WinGame();
					break;
				}
				curLevel++;
				if(curLevel>=curNpcBathManagerObj.GetComponent<NpcBathManager>().npcGenBatch.Length)
					break;
				isBossCarOnScene=false;
				EnterNextPart();
				PortMgr.portUI.ProvideBathLable_ShowBathLable();
				yield return new WaitForSeconds(nextBatchWaitTime);
			}
			
			if (curNpcTotal >= maxNpc) {
				yield return new WaitForSeconds(0.1f);
				if(canReadSecond)
					curNextBatchCountTime+=0.1f;
			} else if (curNpcTotal <= minNpc) {
				float _minTime=Random.Range(min0ToMinTime,minTimeInitNpc);
				yield return new WaitForSeconds(_minTime);
				if(canReadSecond)
					curNextBatchCountTime+=_minTime;
				GeneratNpc();
			} else {
				float _minTime = Random.Range(minTimeInitNpc, maxTimeInitNpc);
				yield return new WaitForSeconds(_minTime);
				if(canReadSecond)
					curNextBatchCountTime+=_minTime;
				GeneratNpc();
			}
		}
		yield return 1;
	}
	/// <summary>
	/// 查看那条路允许生成
	/// </summary>
	/// <param name="roadInfo">Road info.</param>
	/// <param name="trans">Trans.</param>
	private void CanGeneratRoad(int roadInfo,List<Transform> trans){
		// Marks road roadInfo free only if none of its NPCs is within preFrontDistance of that
		// road's spawn point npcInitTrans[roadInfo]; a single NPC that close blocks it.
		for (int i = 0; i < trans.Count; i++) {
			if(Vector3.Distance(trans[i].position,npcInitTrans[roadInfo].position)<preFrontDistance){
				return;
			}
		}
		canInitRoad.Add(roadInfo);
	}

	//生成npc
	public void GeneratNpc()
	{
		//如果当前波次中依旧有一种以上的Npc
		if (curNpcGenBath.npcCount.Count > 0) {
			//如果boss车还活着为了不再生成新的npc
			if(isBossCarJustDead){
				// The first call after a boss car death with deaths still outstanding subtracts
				// npcCount[0].count from the target. Clearing isBossCarDead stops a repeat, and
				// every call returns until the next wave.
				if(npcShouleDieTotol!=deadNpcTotol&&isBossCarDead){
					//已经生成一下次数量的boss车，剩余的npc去掉
					npcShouleDieTotol-=curNpcGenBath.npcCount[0].count;
					isBossCarDead=false;
				}
				return;
			}

			//出生npc
			List<int> npcNormolWeaponList = new List<int>();

			// Type codes are 0 normal, 1 sir, 2 rock and 3 car. Each code is offered only if it is
			// under the wave cap and prefabs of that kind remain.
			if (curNpcGenBath.curNpcNormolCount<curNpcGenBath.maxNpcNormolCount && curNpcGenBath.normol.Count > 0)
				npcNormolWeaponList.Add(0);
			if (curNpcGenBath.curNpcSirCount<curNpcGenBath.maxNpcSirCount && curNpcGenBath.sir.Count > 0)
				npcNormolWeaponList.Add(1);
			if (curNpcGenBath.curNpcBossRockCount<curNpcGenBath.maxNpcBossRockCount && curNpcGenBath.bossRock.Count > 0)
				npcNormolWeaponList.Add(2);
			int randomNumber = -1;
			// A boss car that is eligible is always chosen; since it is added last, its index is
			// the list's last one.
			if (curNpcGenBath.curNpcBossCarCount<curNpcGenBath.maxNpcBossCarCount && curNpcGenBath.bossCar.Count > 0) {
				npcNormolWeaponList.Add(3);
				for(int i=0;i<npcNormolWeaponList.Count;i++){
					if(npcNormolWeaponList[i]==3)
						randomNumber = i;
				}
			}
			else
				randomNumber = Random.Range(0,npcNormolWeaponList.Count);
			//如果剩余的npc盛宴0说明都是boss车没有名额
			if(npcNormolWeaponList.Count<1){
				return;
			}
			// The tag of a randomly chosen prefab selects which npcCount entry is spent.
			string tag="0";
			bool isBossCar=false;
			//先按类型把需要生成的npc类型取出来
			switch (npcNormolWeaponList[randomNumber]) {
				case 0:
					tag=curNpcGenBath.normol[Random.Range(0,curNpcGenBath.normol.Count)].tag;
					break;
				case 1:
					tag=curNpcGenBath.sir[Random.Range(0,curNpcGenBath.sir.Count)].tag;
					break;
				case 2:
					tag=curNpcGenBath.bossRock[Random.Range(0,curNpcGenBath.bossRock.Count)].tag;
					isRockBoss=true;
					break;
				case 3:
					tag=curNpcGenBath.bossCar[Random.Range(0,curNpcGenBath.bossCar.Count)].tag;
					isBossCar=true;
					break;
			}
			int initNumber=-1;
			//相匹配找到对应的类型
			for (int i = 0; i < curNpcGenBath.npcCount.Count; i++) {
				// If no entry matches, it logs an error, pauses the editor with Debug.Break and
				// spawns nothing.
				if(tag==curNpcGenBath.npcCount[i].npcEnermy.tag){
					initNumber=i;
					break;
				}else if(i==curNpcGenBath.npcCount.Count-1){
					Debug.LogError("i can't find this _info "+i+"___"+curNpcGenBath.npcCount.Count+" = curNpcGenBath.npcCount.Count  tag =  "+tag+"___"+curNpcGenBath.npcCount[i].npcEnermy.tag+" = tag");
					Debug.Break();
					return;
				}
			}
			// The instance comes from the pool by tag and must be returned through AddItem.
			GameObject curNpc = GameObjectDiction.instance.GetItem(curNpcGenBath.npcCount[initNumber].npcEnermy.tag);
			//是boss车需要初始化
			if(isBossCar){
				bossCar=curNpc;
				isBossCarOnScene=true;
				isBossCarDead=true;
				// While a boss car is alive, normolNpcTrans sits at the boss car point; DeadNpc
				// moves it back.
				normolNpcTrans.position=bossCarTransFormInitTrans.position;
			}

			//决定是随机定路还是两路初始化
			if (curNpc.GetComponent<NpcEnermy>().enermyKind == EnermyKind.BOSSROCK || curNpc.GetComponent<NpcEnermy>().enermyKind == EnermyKind.SIR || curNpc.GetComponent<NpcEnermy>().enermyKind == EnermyKind.BOSSCAR) {
				CanGeneratRoad(0,roadLeft1);
				CanGeneratRoad(1,roadMiddle);
				CanGeneratRoad(2,roadRight1);
				if(canInitRoad.Count<=0){
					Debug.Log("三条路都满了，放不下了");
					GameObjectDiction.instance.AddItem(curNpc);
					return;
				}
				int _random=Random.Range(0,canInitRoad.Count);
				curNpc.transform.position=npcInitTrans[canInitRoad[_random]].position;
				switch(canInitRoad[_random]){
				case 0:
					roadLeft1.Add(curNpc.transform);
					break;
				case 1:
					roadMiddle.Add(curNpc.transform);
					break;
				case 2:
					roadRight1.Add(curNpc.transform);
					break;
				}
				curNpc.GetComponent<NpcEnermy>().roadInfo = canInitRoad[_random];
				curNpc.GetComponent<NpcEnermy>().curRoadInfo = canInitRoad[_random];
				// Road-change timing comes from the wave.
				curNpc.GetComponent<NpcEnermy>().changeRoadMaxTime = curNpcGenBath.maxChangeRoadTime;
				curNpc.GetComponent<NpcEnermy>().changeRoadMinTime = curNpcGenBath.minChangeRoadTime;
				canInitRoad.Clear();
				//记录当前产生的类型，方便下次取值
				if (curNpc.GetComponent<NpcEnermy>().enermyKind == EnermyKind.SIR)
					curNpcGenBath.curNpcSirCount++;
				else if (curNpc.GetComponent<NpcEnermy>().enermyKind == EnermyKind.BOSSROCK)
					curNpcGenBath.curNpcBossRockCount++;
				else{
					curNpcGenBath.curNpcBossCarCount++;
				}
			} else {
				// Example: r = 0.25 gives factor 0.5 times point 0's x, and r = 0.75 gives 0.5
				// times point 1's x. The x therefore lies between a point's x and 0, while y and z
				// always come from point 0.
				float _random = Random.Range(0f,1f);
				//随机
				if (_random < 0.5f) {
					_random=1f-_random/0.5f;
					curNpc.transform.position = new Vector3(twoPointGenerateNpc[0].position.x*_random,twoPointGenerateNpc[0].position.y,twoPointGenerateNpc[0].position.z);
				}
				else{
					_random=(_random-0.5f)/0.5f;
					curNpc.transform.position = new Vector3(twoPointGenerateNpc[1].position.x*_random,twoPointGenerateNpc[0].position.y,twoPointGenerateNpc[0].position.z);
				}
				//boss车上有一个生成Npc的地方
				if(isBossCarOnScene){
					bossCar.GetComponent<BossCar>().isGenerateNpc=true;
				}
				curNpcGenBath.curNpcNormolCount++;
			}

			curNpcTotal++;
			npcTotal++;
			// This counts down the chosen type's remaining spawns for the wave.
			curNpcGenBath.npcCount[initNumber].count--;
			//如果当前类型小于0说明这波次这个类型中的Npc已经生成完毕
			if (curNpcGenBath.npcCount[initNumber].count <= 0) {
				switch(curNpcGenBath.npcCount[initNumber].npcEnermy.GetComponent<NpcEnermy>().enermyKind){
				case EnermyKind.NORMOL:
					for(int i=0;i<curNpcGenBath.normol.Count;i++){
						if(curNpcGenBath.normol[i].tag==curNpcGenBath.npcCount[initNumber].npcEnermy.tag){
							curNpcGenBath.normol.RemoveAt(i);
							curNpcGenBath.npcCount.RemoveAt(initNumber);
							return;
						}
					}
					break;
				case EnermyKind.SIR:
					for(int i=0;i<curNpcGenBath.sir.Count;i++){
						if(curNpcGenBath.sir[i].tag==curNpcGenBath.npcCount[initNumber].npcEnermy.tag){
							curNpcGenBath.sir.RemoveAt(i);
							curNpcGenBath.npcCount.RemoveAt(initNumber);
							return;
						}
					}
					break;
				case EnermyKind.BOSSCAR:
					for(int i=0;i<curNpcGenBath.bossCar.Count;i++){
						if(curNpcGenBath.bossCar[i].tag==curNpcGenBath.npcCount[initNumber].npcEnermy.tag){
							curNpcGenBath.bossCar.RemoveAt(i);
							curNpcGenBath.npcCount.RemoveAt(initNumber);
							return;
						}
					}
					break;
				case EnermyKind.BOSSROCK:
					for(int i=0;i<curNpcGenBath.bossRock.Count;i++){
						if(curNpcGenBath.bossRock[i].tag==curNpcGenBath.npcCount[initNumber].npcEnermy.tag){
							curNpcGenBath.bossRock.RemoveAt(i);
							curNpcGenBath.npcCount.RemoveAt(initNumber);
							return;
						}
					}
					break;
				}
				curNpcGenBath.npcCount.RemoveAt(initNumber);
			}
		}
	}
	//死亡npc处理
	public void DeadNpc(GameObject _npc,int roadNum)
	{
		// Lowers the alive counter for the NPC's kind and re-enables BossStopBox for the
		// non-normal kinds.
		switch (_npc.GetComponent<NpcEnermy>().enermyKind) {
		case EnermyKind.NORMOL:
			curNpcGenBath.curNpcNormolCount--;
			break;
		case EnermyKind.SIR:
			curNpcGenBath.curNpcSirCount--;
			BossStopBox.instence.boxEnable=true;
			break;
		case EnermyKind.BOSSCAR:
			normolNpcTrans.position=normolTransFormInitTrans.position;
			BossStopBox.instence.boxEnable=true;
			isBossCarJustDead=true;
			isBossCarDead=true;
			break;
		case EnermyKind.BOSSROCK:
			curNpcGenBath.curNpcBossRockCount--;
			BossStopBox.instence.boxEnable=true;
			isRockBoss=false;
			break;
		}
		Recycle(_npc);
		curNpcTotal--;
		// Normal NPCs never enter the road lists, so only other kinds are removed by roadNum.
		if(_npc.GetComponent<NpcEnermy>().enermyKind!=EnermyKind.NORMOL){
			switch(roadNum){
			case 0:
				roadLeft1.Remove(_npc.transform);
				break;
			case 1:
				roadMiddle.Remove(_npc.transform);
				break;
			case 2:
				roadRight1.Remove(_npc.transform);
				break;
			}
		}
		// This death counts toward the wave-advance and timer-start checks in GeneratMain.
		deadNpcTotol++;
	}
	//npc回池子
	public void Recycle(GameObject _npc)
	{
		// Pooled NPCs are returned here rather than destroyed.
		GameObjectDiction.instance.AddItem(_npc);
	}
	//改变树的道路方法
	public int ChangeRoad (GameObject _npc, int roadNum)
	{
		// Moves the NPC to an adjacent road unless an NPC there is within preFrontDistance; if
		// blocked, it is re-added to its own road. It returns the resulting road index. The middle
		// road picks left or right with even chance, and an unknown roadNum is returned unchanged
		// with no list touched.
		switch(roadNum){
			case 0:
				roadLeft1.Remove(_npc.transform);
				for(int i=0;i<roadMiddle.Count;i++){
						if(Vector3.Distance(_npc.transform.position,roadMiddle[i].position)<preFrontDistance){
							roadLeft1.Add(_npc.transform);
							return 0;
						}
				}
				roadMiddle.Add(_npc.transform);
				return 1;
			case 1:
				roadMiddle.Remove(_npc.transform);
				if(Random.Range(0,2)<1){
					for (int i = 0; i < roadLeft1.Count; i++) {
						if(Vector3.Distance(_npc.transform.position,roadLeft1[i].position)<preFrontDistance){
							roadMiddle.Add(_npc.transform);
							return 1;
						}
					}
					roadLeft1.Add(_npc.transform);
					return 0;
				}else{
					for (int i = 0; i < roadRight1.Count; i++) {
						if(Vector3.Distance(_npc.transform.position,roadRight1[i].position)<preFrontDistance){
							roadMiddle.Add(_npc.transform);
							return 1;
						}
					}
					roadRight1.Add(_npc.transform);
					return 2;
				}
			case 2:
				roadRight1.Remove(_npc.transform);
				for (int i = 0; i < roadMiddle.Count; i++) {
					if(Vector3.Distance(_npc.transform.position,roadMiddle[i].position)<preFrontDistance){
						roadRight1.Add(_npc.transform);
						return 2;
					}
				}
				roadMiddle.Add(_npc.transform);
				return 1;
		}
		return roadNum;
	}
}
