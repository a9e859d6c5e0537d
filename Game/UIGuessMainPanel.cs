/*
 * Runs a star-ladder big-or-small guessing panel: each guess spends an item and wins with the
 * current level's chance from the config. A win lights one more star, and the reward item is
 * granted once every star is lit. Awake stores the static instance and fetches the shared manager;
 * Start sets the state and then calls init, which rebuilds stars, labels and buttons from the
 * config entry matching the manager's current id. guessState goes ChooseStart, then Choosing when
 * start is pressed, then Choosed after a guess, then back to Choosing once DoTouchDown's audio
 * ends; Refreshing covers a reward reroll. When the config's ifsavestars is "Y", progress and a
 * per-level loss marker persist through PlayerUtils, and Update drives counters, button flashing
 * and generated broadcast lines each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIGuessMainPanel : MonoBehaviour 
{
	public const string Name = "UIGuessMainPanel";
	public static UIGuessMainPanel instance;
	private UIGuessManager m_UIGuessMgr;//用于存储一场猜大小对应的数据
	/// <summary>
	/// This is a position in guessConfigList, not the config's id, and it is also the number used
	/// in the PlayerUtils keys.
	/// </summary>
	private int guessConfigId; //一场猜大小对应的配置文件index
	public int rewarditemshowimgsize = 200;//用于控制rewarditemshowimg显示的大小
	private List<int> guesschanceList;//存储星星对应猜对的概率的容器
	/// <summary>
	/// Counts lit stars and doubles as the index into guesschanceList for the next guess, so it
	/// ranges from 0 to guesschanceList.Count; reaching Count means the big win.
	/// </summary>
	private int curlevel;//当前已经闯关到的星星级别
	public UnityEngine.GameObject fivestarObj;//用来存储闯关星星的容器
	public FivestarsDir fivestarsDir;//表示闯关星星是按垂直还是水平摆放
	public BigOrSmallButton m_BigButton;//大的按钮
	public BigOrSmallButton m_SmallButton;//小的按钮
	public UnityEngine.GameObject StartButtonObj;//开始闯关的按钮
	public int EdgeFlashSpeed;//闪烁频率
	/// <summary>
	/// Frame counter for DoEdgeFlash, cycling from 0 to EdgeFlashSpeed + 1.
	/// </summary>
	private int flashcount = 0;//用来进行计数判断的变量
	public UnityEngine.GameObject JiangLiFanBeiObj;//奖励翻倍
	public UnityEngine.GameObject DeFenQingLingObj;//得分清零
	public GuessRewardInfo m_RewardInfo;//用于显示奖励信息
	public GuessCostInfo m_CostInfo;//用于显示开始游戏需要花费的信息
	public GuessTopInfo m_TopInfo;//用于显示已有道具个数以及猜大小需要花费的道具信息
	public UILabel PlayerInfo;//用于显示玩家信息
	public GuessAlertPanel m_AlertPanel;//警告的面板
	public GuessWinPanel m_BigWinPanel;//大赢的面板
	public GuessRefreshLine m_RefreshLine;//重置的信息行
	public int RefreshCostNum;//重置需要花费的钻石数
    public GuessBroadCastPanel m_BroadCastPanel;//广播
	[HideInInspector]public bool gamePause;//游戏暂停
	 [HideInInspector]public GuessState guessState;//现在的游戏状态
	[HideInInspector]public GuessResult guessResult;//猜的结果
	public int PaoMaDengSpeed;//跑马灯的速度
	[HideInInspector]public int paomadengcount;//用来进行计数判断的变量
	public int PuKePaiSpeed;//扑克牌的速度
	[HideInInspector]public int pukepaicount;//用来进行计数判断的变量
	/// <summary>
	/// Only picks which number is shown; the outcome itself is decided in OnBigOrSmallClick.
	/// </summary>
	[HideInInspector]public int randNumber;//随机数
	[HideInInspector]public int score;//得的分数
	[HideInInspector]public UIButton curbtn;//当前点击的按钮
	public bool UseHitwave = false;//是否开启屏击震动
    public bool useShakeScreen = false;//是否震动屏幕
    public float ShakeScreenConfig_x;//震动的X方向的参数
    public float ShakeScreenConfig_y;//震动的Y方向的参数
    public float ShakeScreenConfig_time;//震动的时间参数
	/// <summary>
	/// Generated lines wait here until the broadcast panel is inactive, and are then shown one at a
	/// time.
	/// </summary>
	private Queue<string> broadcastInfos = new Queue<string>();//消息的容器，用来重复循环出现
	/// <summary>
	/// Seconds left before the next broadcast line is generated.
	/// </summary>
	private float BroadCastDaoJiShi;//广播倒计时
   //震动屏幕
    public void ShakeScreen(){
        // No-op unless useShakeScreen is set; the shake offsets this panel's own GameObject by the
        // configured x/y amounts for ShakeScreenConfig_time.
        if(useShakeScreen){
            iTween.ShakePosition(this.gameObject, new Vector3(ShakeScreenConfig_x, ShakeScreenConfig_y, 0), ShakeScreenConfig_time);
         }
    }
	
	public static UIGuessMainPanel SharedGuessTheSizeMain()//实现单例
	{
		return instance;
	}
	
	void Awake() 
	{
		instance = this;
		m_UIGuessMgr = UIGuessManager.SharedUIGuessManager();//为一场猜大小初始化数据
	}
	
	// Use this for initialization
	void Start () 
	{
		// Must come before init: ReSetButtons inside init only shows the start button and hides
		// big/small while the state is ChooseStart.
		ChangeGuessState(GuessState.ChooseStart);//设置游戏状态
		init();
		// Only single-play configs whose reward the player already owns get rerolled straight
		// away, so an already-won prize is not offered again.
		if(ItemManager.instance.GetItem(m_UIGuessMgr.guessConfigList[guessConfigId].rewarditem_id).Count>0&&m_UIGuessMgr.guessConfigList[guessConfigId].ifsingle.Equals("Y")){//如果是单次的竞猜且已经闯关完成，则显示新的奖励
            RefreshRewardItem();
        }
		BroadCastDaoJiShi = Random.Range(0,m_UIGuessMgr.BroadCast_MaxTime);//初始化广播倒计时随机时间
	}
	//为一场竞猜进行各种初始化的操作
	void init()
	{
		ReSetButtons();
		paomadengcount = 0;
		pukepaicount = 0;
		gamePause = false;
		// If no entry has the manager's id, FindIndex gives -1 and the list indexing below throws.
		guessConfigId = m_UIGuessMgr.guessConfigList.FindIndex(c => c.id == m_UIGuessMgr.guessCfgId);//配置id在配置表中的index
		string[] tempArr = m_UIGuessMgr.guessConfigList[guessConfigId].chances.Split(',');
		guesschanceList = new List<int>();//为猜大小成功的概率容器初始化
		for(int i = 0;i < tempArr.Length;i++){//把猜对大小的概率存储容器构造好
			// Keeps the text after the first ':' in each comma-separated part, e.g. "1:50,2:40"
			// gives [50, 40], one star per part; a part with no ':' is parsed whole.
			guesschanceList.Add(int.Parse(tempArr[i].Substring(tempArr[i].IndexOf(':') + 1)));//每段是"星级:概率"
		}
		CreateFiveStars(guesschanceList.Count,fivestarsDir);//创建星星预设物
		if(m_UIGuessMgr.guessConfigList[guessConfigId].ifsavestars.Equals("Y")){//如果猜大小成功后，星星是跳到下一个级别的
			// Reads the level saved by OnBigOrSmallClick under the same key; a negative or missing
			// value is clamped to 0.
			curlevel = int.Parse(PlayerUtils.GetString("GuessManager."+ guessConfigId, "-1"));//取出为猜大小这个场景存储的状态级别，第一次进这个场景可以认为是-1或者0
			if(curlevel < 0) curlevel = 0;
		}else{//如果为每次进入都从第一级别开始
			curlevel = 0;
		}
		RefreshFiveStars(curlevel);//根据不同的级别刷新星星的显示
		RefreshRewardInfo();//根据配置文件刷新奖励信息的显示
		m_CostInfo.daibi_sprite.spriteName = ItemManager.instance.GetItem((ItemID)m_UIGuessMgr.guessConfigList[guessConfigId].use_itemid).spriteName;
		m_CostInfo.daibi_num.text = ""+m_UIGuessMgr.guessConfigList[guessConfigId].use_itemnum;//根据配置文件刷新开始游戏需要支付道具信息的显示
		RefreshTopInfo();//根据配置文件刷新已有道具，和猜大小需要支付道具信息的显示
		m_AlertPanel.AlertPanelObj.SetActive(false);//一开始设置警告面板为不显示
		m_AlertPanel.SecondLine_Lose.ContinueNum.text = ""+m_UIGuessMgr.guessConfigList[guessConfigId].coutinue_itemnum;//根据配置文件显示警告面板的第二行信息
		m_AlertPanel.SecondLine_Lose.daibi_Sprite.spriteName = ItemManager.instance.GetItem((ItemID)m_UIGuessMgr.guessConfigList[guessConfigId].continue_itemid).spriteName;
		m_BigWinPanel.RewardItem_sprite.spriteName = ItemManager.instance.GetItem((ItemID)m_UIGuessMgr.guessConfigList[guessConfigId].rewarditem_id).spriteName;
		m_BigWinPanel.RewardItemName.text = ItemManager.instance.GetItem((ItemID)m_UIGuessMgr.guessConfigList[guessConfigId].rewarditem_id).name;
		m_BigWinPanel.BigWinPanelObj.SetActive(false);
		m_RefreshLine.daibi_num.text = ""+RefreshCostNum;//根据配置文件显示重新获取奖品需要支付的钻石
	}
	//根据配置文件刷新奖励信息的显示
	private void RefreshRewardInfo()
	{
		m_RewardInfo.NumLabel.text = ""+guesschanceList.Count;
		m_RewardInfo.RewardName.text = ItemManager.instance.GetItem((ItemID)m_UIGuessMgr.guessConfigList[guessConfigId].rewarditem_id).name;
		m_RewardInfo.RewardItem.spriteName = ItemManager.instance.GetItem((ItemID)m_UIGuessMgr.guessConfigList[guessConfigId].rewarditem_id).spriteName;
		m_RewardInfo.RewardItem.MakePixelPerfect();
		m_RewardInfo.RewardItem.transform.localScale = Vector3.one;
		// Width and height are capped separately, so the aspect can change: with
		// rewarditemshowimgsize 200, a 400x100 sprite gets x scale 0.5 and y scale 1.
		if(m_RewardInfo.RewardItem.width > rewarditemshowimgsize){
			float temp = (float)rewarditemshowimgsize / m_RewardInfo.RewardItem.width;
			m_RewardInfo.RewardItem.transform.localScale = new Vector3(temp,m_RewardInfo.RewardItem.transform.localScale.y,m_RewardInfo.RewardItem.transform.localScale.z);
		}
		if(m_RewardInfo.RewardItem.height > rewarditemshowimgsize){
			float temp = (float)rewarditemshowimgsize / m_RewardInfo.RewardItem.height;
			m_RewardInfo.RewardItem.transform.localScale = new Vector3(m_RewardInfo.RewardItem.transform.localScale.x,temp,m_RewardInfo.RewardItem.transform.localScale.z);
		}
		// Restores full opacity after DoRefreshRewardItem faded the sprite out.
		m_RewardInfo.RewardItem.GetComponent<UISprite>().alpha = 1;
	}
	//根据配置文件刷新已有道具，和猜大小需要支付道具信息的显示
	private void RefreshTopInfo()
	{
		// Slot 1 always shows diamonds, the reroll currency; slot 2 shows the item spent per
		// guess.
		m_TopInfo.daibiInfo_1.daibi_sprite.spriteName = ItemManager.instance.GetItem((ItemID)((int)ItemID.Diamond)).spriteName;
		m_TopInfo.daibiInfo_1.daibi_num.text = ""+ItemManager.instance.GetItem((ItemID)((int)ItemID.Diamond)).Count;
		m_TopInfo.daibiInfo_2.daibi_sprite.spriteName = ItemManager.instance.GetItem((ItemID)m_UIGuessMgr.guessConfigList[guessConfigId].use_itemid).spriteName;
		m_TopInfo.daibiInfo_2.daibi_num.text = ""+ItemManager.instance.GetItem((ItemID)(m_UIGuessMgr.guessConfigList[guessConfigId].use_itemid)).Count;
	}

	private void CreateFiveStars(int fCount,FivestarsDir dir)
	{
		// Destroy takes effect at the end of the frame, so the old stars are still children while
		// the new ones are named. RefreshFiveStars finds stars by name, so the old ones lose theirs.
		foreach (Transform child in fivestarObj.transform) {
			child.name = "";
			Destroy(child.gameObject);	
		} 
		float move = 40.0f;//移动位置
		if(dir == FivestarsDir.Horizontally){
			//水平排列的星星，位置计算，
			float basePos = -(fCount * move / 2) + move / 2;
			for(int i = 0;i < fCount;i++){//创建容器对应的物体，如果搭嘎物体是UI物体则创建相应的UI物体
            	GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("FiveStar", typeof(GameObject)));
            	go.transform.parent = fivestarObj.transform;
				go.name = "FiveStar_" + i ;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = new Vector3(basePos + move * i,0,0);
        	}
		}else{
			//垂直排列的星星
			float basePos = -(fCount * move / 2) + move / 2;
			for(int i = 0;i < fCount;i++){//创建容器对应的物体，搭嘎物体是UI物体则创建相应的UI物体
            	GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("FiveStar", typeof(GameObject)));
            	go.transform.parent = fivestarObj.transform;
				go.name = "FiveStar_" + i ;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = new Vector3(0,basePos + move * i,0);
        	}
		}
	}
	
	/// <summary>
	/// Star i turns yellow when i &lt; clevel, e.g. clevel 2 lights stars 0 and 1; stars are looked
	/// up by the names CreateFiveStars gave them.
	/// </summary>
	private void RefreshFiveStars(int clevel)
	{
		for(int i = 0;i < guesschanceList.Count;i++){
			Transform child = fivestarObj.transform.FindChild("FiveStar_"+i);
			GameObject yellowobj = child.FindChild("YellowFiveStar").gameObject;
			GameObject blackobj  = child.FindChild("BlackFiveStar").gameObject;
			if(i < clevel){
				yellowobj.SetActive(true);
			}else{
				yellowobj.SetActive(false);
			}
		}
	}
	//闯关开始按钮按下，该按钮是控制游戏流程的一个按钮，按下则表示进入猜大小环节。
	public void OnStartClick()
	{
		StartButtonObj.SetActive(false);
		m_BigButton.ButtonObj.SetActive(true);
		m_SmallButton.ButtonObj.SetActive(true);
		ChangeGuessState(GuessState.Choosing);
		if(m_UIGuessMgr.guessConfigList[guessConfigId].ifsavestars.Equals("Y")){
			// A "Lose" marker for this level, left by a failed guess, forces the alert again on a
			// later start until the continue cost is paid.
			string tempResult = PlayerUtils.GetString("GuessManager."+ guessConfigId + "." + curlevel, "-1");
			if(tempResult.Equals("Lose")){
				ShowAlertPanelObj("Lose");
			}
		}	
	}

	private void OnEnable(){
		
	}
	

    /// <summary>
    /// Spawns a particle effect under the panel at the touch point and destroys it after the
    /// particle system's duration.
    /// </summary>
    private IEnumerator DoClickHitwave(){
        var obj = UnityEngine.Resources.Load("Hitwave1",typeof(ParticleSystem)) as ParticleSystem;
        var go = Instantiate(obj)as ParticleSystem;
        go.gameObject.transform.parent = this.gameObject.transform;
        go.gameObject.transform.localScale = UnityEngine.Vector3.one;
       
		    go.gameObject.transform.localPosition =  UnityEngine.Vector3.zero;
		    
		    Vector2 touchpos = UICamera.currentTouch.pos;
		    // Converts the touch to a fraction of the screen measured from its centre: on
		    // 1280x720, a touch at (960,540) becomes (320,180) and then (0.25,0.25) as the anchor
		    // offset.
		    Vector2 temppos = new Vector3(touchpos.x - Screen.width/2,touchpos.y - Screen.height/2) ;
		    Vector2 webBase = new Vector2(temppos.x/(float)Screen.width,temppos.y/(float)Screen.height);

       
		     go.gameObject.GetComponent<UIAnchor>().relativeOffset = webBase;
        yield return new WaitForSeconds(go.duration);
        Destroy(go.gameObject);
        yield return null;
    }
	//大按钮或者小按钮被按下，该按钮是用来有概率猜大小的按钮，如果按下则会根据猜大小成功的概率
	//来计算猜大小的结果进而进行后续的显示操作
	public void OnBigOrSmallClick()
	{
		// Ignored while a result is still playing out; the state returns to Choosing at the end of
		// DoTouchDown.
		if(guessState == GuessState.Choosed)//如果之前已经猜过它的状态是Choosed了就直接返回
			return;
		if(PaoMaDengsBegin.SharedPaoMaDengsBegin().doingPaoMaDengsBegin)//如果是显示出结果的时候，还对着按钮点击就直接返回
			return;
		int curitemcount = ItemManager.instance.GetItem((ItemID)m_UIGuessMgr.guessConfigList[guessConfigId].use_itemid).Count;
		int needitemcount = m_UIGuessMgr.guessConfigList[guessConfigId].use_itemnum;
		// The cost is only checked here and deducted after the result, so a guess that cannot be
		// paid for does nothing at all.
		if(curitemcount < needitemcount){//如果需要行动的道具不够，则直接返回
			return;
		}else{
			int winchance = guesschanceList[curlevel];//取出当前级别猜对的概率
			int chance = Random.Range(0,100);//随机出一个0-100的数
			Handheld.Vibrate();//启动震动，震动需要在安卓苹果机器的参数上有所配置，否则可能不会有震动效果
            curbtn = UIButton.current;
			curbtn.animation.Play("bigorsmallbtnchoosed");
			if(UseHitwave){
				StartCoroutine(DoClickHitwave());
			}
			bool bWin = false;//是否猜大小成功的标记
			// Random.Range(0,100) yields 0 to 99, so a chance of 30 wins on 31 of the 100 values.
			if(chance <= winchance){
				bWin = true;
			}	
			if(bWin){
				curlevel++;
				RefreshFiveStars(curlevel);//带表buttn需要跳转到下一级别了
				if(m_UIGuessMgr.guessConfigList[guessConfigId].ifsavestars.Equals("Y")){
					// Saving the new level on each win lets a later visit resume from it; the big
					// win below overwrites it with 0.
					PlayerUtils.Save("GuessManager."+ guessConfigId , curlevel);//如果猜大小成功要跳转到下一个级别，则保存跳转后的级别
				}
				if(curbtn.name.Equals(m_BigButton.ButtonObj.name)){
					m_BigButton.EdgeSprite.gameObject.SetActive(true);
					m_SmallButton.ButtonObj.SetActive(false);
				}else{
					m_SmallButton.EdgeSprite.gameObject.SetActive(true);
					m_BigButton.ButtonObj.SetActive(false);
				}
				JiangLiFanBeiObj.SetActive(true);
				JiangLiFanBeiObj.animation.Stop();
				JiangLiFanBeiObj.animation.Play("fanbeiorqingling");
				// Reached when the last star lights, e.g. the 5th win in a 5-star config; the
				// reward item is added once and saved progress goes back to 0.
				if(curlevel == guesschanceList.Count){
					guessResult = GuessResult.BigWin;//达到顶峰级别，猜大小成功
					PlayerUtils.Save("GuessManager."+ guessConfigId , 0);
                    ItemManager.instance.AddItem(m_UIGuessMgr.guessConfigList[guessConfigId].rewarditem_id,1);
				}else{
					guessResult = GuessResult.Win;//猜大小成功
				}
				StartCoroutine(DoTouchDown("Win"));
			}else{
				if(m_UIGuessMgr.guessConfigList[guessConfigId].ifsavestars.Equals("Y")){
					// curlevel stays unchanged on a loss, so this marker is keyed to the level
					// that was just failed.
					PlayerUtils.Save("GuessManager."+ guessConfigId + "." + curlevel , "Lose");//针对这一级别猜大小失败
				}
				guessResult = GuessResult.Lose;//猜大小失败。
				DeFenQingLingObj.SetActive(true);
				JiangLiFanBeiObj.animation.Stop();
				DeFenQingLingObj.animation.Play("fanbeiorqingling");
				// Dims the pressed button and lights the other button's edge, showing which side
				// would have won.
				if(curbtn.name.Equals(m_BigButton.ButtonObj.name)){
					m_BigButton.EdgeSprite.gameObject.SetActive(false);
					m_BigButton.MainSprite.alpha = 0.5f;
					m_SmallButton.EdgeSprite.gameObject.SetActive(true);
					m_SmallButton.MainSprite.gameObject.SetActive(false);
				}else{
					m_SmallButton.EdgeSprite.gameObject.SetActive(false);
					m_SmallButton.MainSprite.alpha = 0.5f;
					m_BigButton.EdgeSprite.gameObject.SetActive(true);
					m_BigButton.MainSprite.gameObject.SetActive(false);
				}
				ShutDownAllPaoMaDeng();
				StartCoroutine(DoTouchDown("Lose"));
			}
			// guessResult and curbtn must be set before this, because ChangeGuessState reads both
			// to pick randNumber.
			ChangeGuessState(GuessState.Choosed);//由于猜大小这一环节结束，所以修改状态为Choosed，当动画结束又会自动修改为Choosing
			ItemManager.instance.UseItem((ItemID)m_UIGuessMgr.guessConfigList[guessConfigId].use_itemid,needitemcount);
			RefreshTopInfo();
		}
	}
	
	//显示因猜大小失败或者成功的不同提示
	private IEnumerator DoTouchDown(string result)
	{
		// Waits for the full touch-down clip before the win or lose sound and the follow-up
		// panels, which keeps the state at Choosed and blocks further guesses in the meantime.
		GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().playAudio(GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().mGuessTouchDownOgg);
		yield return new WaitForSeconds(GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().mGuessTouchDownOgg.length);
		if(result.Equals("Win")){
			GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().playAudio(GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().mGuessWinOgg);
		}else{
			GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().playAudio(GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().mGuessLoseOgg);
		}
		// Branches on the guessResult field, not the string argument; the argument only picks the
		// sound.
		switch(guessResult){
		case GuessResult.Lose:
			ShowAlertPanelObj("Lose");
			// ReSetButtons runs while the state is still Choosed, so both guess buttons come back
			// instead of the start button.
			ReSetButtons();
			ChangeGuessState(GuessState.Choosing);
			break;
		case GuessResult.Win:
			ReSetButtons();
			ChangeGuessState(GuessState.Choosing);
			break;
		case GuessResult.BigWin:
			ShowBigWinPanelObj();//最后一个环节猜中之后会显示最大胜利的提示面板
			ReSetButtons();
			ChangeGuessState(GuessState.Choosing);
			break;
		}
		yield return null;
	}
	//显示大奖提示面板
	private void ShowBigWinPanelObj()
	{
		// gamePause stops the counters and button flashing in Update until OK is pressed.
		gamePause = true;
		m_BigWinPanel.BigWinPanelObj.SetActive(true);
	}
	//大奖提示面板上的OK按钮按下，则进入新一轮的竞猜循环。
	public void OnBigWinOKClick()
	{
		gamePause = false;
		// A single-play config rolls a different config once its prize is won; a repeatable one
		// restarts the same config from the beginning.
		if(m_UIGuessMgr.guessConfigList[guessConfigId].ifsingle.Equals("Y")){
            RefreshRewardItem();
        }else{
			ChangeGuessState(GuessState.ChooseStart);
			init();//单次才不会进入下一个循环，非单次则会进入下一个循环
		}
		m_BigWinPanel.BigWinPanelObj.SetActive(false);
	}
	//显示警告面板
	private void ShowAlertPanelObj(string type)
	{
		gamePause = true;
		// Stars still missing, e.g. 5 stars with curlevel 2 gives 3.
		int needextrastars = guesschanceList.Count - curlevel;//得到还要猜到几次大小才能完成任务
		m_AlertPanel.FirstLine.NeedStarNum.text = ""+needextrastars;
		string rewardname = ItemManager.instance.GetItem((ItemID)m_UIGuessMgr.guessConfigList[guessConfigId].rewarditem_id).name;
		m_AlertPanel.FirstLine.RewardItemName.text = rewardname == null ? "" : rewardname;
		// "Lose" shows the pay-to-continue line and "Exit" shows the leave line;
		// OnAlertContinueClick tells them apart by which line is active.
		if(type.Equals("Lose")){
			m_AlertPanel.SecondLine_Exit.SetActive(false);
			m_AlertPanel.SecondLine_Lose.SecondLine_LoseObj.SetActive(true);
		}else if(type.Equals("Exit")){
			m_AlertPanel.SecondLine_Exit.SetActive(true);
			m_AlertPanel.SecondLine_Lose.SecondLine_LoseObj.SetActive(false);
		}
		// The hint tells the player whether progress is kept, matching the ifsavestars flag used
		// for saving.
		if(m_UIGuessMgr.guessConfigList[guessConfigId].ifsavestars.Equals("Y")){
			m_AlertPanel.HintLine.SaveLabel.gameObject.SetActive(true);
			m_AlertPanel.HintLine.NotSaveLabel.gameObject.SetActive(false);
		}else{
			m_AlertPanel.HintLine.SaveLabel.gameObject.SetActive(false);
			m_AlertPanel.HintLine.NotSaveLabel.gameObject.SetActive(true);
		}
		m_AlertPanel.AlertPanelObj.SetActive(true);
	}
	//关闭所有的跑马灯
	private void ShutDownAllPaoMaDeng()
	{
		for(int i = 0;i < PaoMaDengsBegin.SharedPaoMaDengsBegin().PaoMaDengs.Count;i++){
			PaoMaDengsBegin.SharedPaoMaDengsBegin().PaoMaDengs[i].GetComponent<PaoMaDeng>().ResetColor();
		}
	}
	
	//重置奖励物品按钮按下，会进行需要支付的钻石扣除和重置奖品操作
	public void OnRefreshClick()
	{
		// The reroll is blocked while a guess result is still being shown or a reroll is running.
		if(guessState == GuessState.Choosed || guessState == GuessState.Refreshing)//如果已经猜完尚在显示未开的灯动画的时候，则不让执行操作
			return;
		int curdaibi = ItemManager.instance.GetItem((ItemID)((int)ItemID.Diamond)).Count;
		if(curdaibi < RefreshCostNum){//如果钻石不够就什么都不做
			return;
		}else{
			ItemManager.instance.UseItem((ItemID)((int)ItemID.Diamond),RefreshCostNum);//扣钻石
			RefreshRewardItem();//页面上显示新奖励系列操作
		}
	}
	//显示刷新奖励物品的过渡动画和重置奖励物品
	private void RefreshRewardItem()
	{
		StartCoroutine(DoRefreshRewardItem());
	}
	//实现重置奖励物品界面的动画的过度和奖励物品的重新设置
	private IEnumerator DoRefreshRewardItem()
	{
		// Refreshing makes OnRefreshClick ignore further presses until init has run.
		ChangeGuessState(GuessState.Refreshing);
		yield return null;//这个等待是为了等animation的fanbeiod动画显示
		// Fades by 0.03 per frame, so a sprite at alpha 1 takes about 33 frames to disappear.
		while(m_RewardInfo.RewardItem.alpha > 0.03){
			m_RewardInfo.RewardItem.alpha -= 0.03f;//实现画面渐变
			yield return null;
		}
		
		int curGuessId = m_UIGuessMgr.guessCfgId;//当前公测猜大小游戏的配置号
		int rndIndex;//随机出来的游戏配置号
		int curCount = m_UIGuessMgr.curcompetition_version_guessconfigList.Count;
		List<int> tempOffSetList = new List<int>();
		// Candidates exclude the current config and any single-play config whose reward item is
		// already owned.
		for(int i = 0;i < curCount;i++){
			if(m_UIGuessMgr.curcompetition_version_guessconfigList[i].id == curGuessId)
				continue;
			if(m_UIGuessMgr.curcompetition_version_guessconfigList[i].ifsingle.Equals("Y")
				&& ItemManager.instance.GetItem((ItemID)m_UIGuessMgr.curcompetition_version_guessconfigList[i].rewarditem_id).Count > 0)
				continue;
			tempOffSetList.Add(i);
		}
		// With no other candidate, the current config is kept so the random pick below always has
		// an entry.
		if(tempOffSetList.Count == 0){
			tempOffSetList.Add(m_UIGuessMgr.curcompetition_version_guessconfigList.FindIndex(c => c.id == curGuessId));
		}
		rndIndex = Random.Range(0,tempOffSetList.Count);
		// The chosen id is written to storage and then read back by the manager's init, which then
		// changes guessCfgId for this panel's init.
		PlayerUtils.Save("GuessCompetitionVersion."+m_UIGuessMgr.curCompetition_version,""+m_UIGuessMgr.curcompetition_version_guessconfigList[tempOffSetList[rndIndex]].id);
		m_UIGuessMgr.init(m_UIGuessMgr.curCompetition_version);//把竞猜系列重新初始化下，会重新从本地存储中获取信息
		ChangeGuessState(GuessState.ChooseStart);
		init();//竞猜池重新初始化
		yield return null;
	}
	//用来控制整个猜大小的状态
	private void ChangeGuessState(GuessState newState)
	{
		guessState = newState;
		pukepaicount = 0;
		// Entering Choosing hides the double/zero overlays left over from the last result.
		if(newState == GuessState.Choosing){
			JiangLiFanBeiObj.SetActive(false);
			DeFenQingLingObj.SetActive(false);
		}
		if(newState == GuessState.Choosed){//猜大小的逻辑是根据配置文件里边猜大小成功的概率决定的，而不是这里产生的随机书决定的，那个值只是显示控制
			if(guessResult == GuessResult.Lose){
				// Lose shows a number on the side opposite the pressed button, win shows one on
				// the same side; Random.Range with ints excludes the max, giving 1 to 5 or 6 to
				// 10.
				if(curbtn.name.Equals("BigButton")){
					randNumber = UnityEngine.Random.Range(1,6);//随机出1-5的数,一但猜大小失败这里随机数必须是1-5
				}else{
					randNumber = UnityEngine.Random.Range(6,11);//随机出6-10的数
				}
			}else{
				if(curbtn.name.Equals("BigButton")){
					randNumber = UnityEngine.Random.Range(6,11);//随机出6-10的数
				}else{
					randNumber = UnityEngine.Random.Range(1,6);//随机出1-5的数
				}
			}
			
		}
	}
	//用户点击关闭按钮
	public void OnCloseClick()
	{
		ShowAlertPanelObj("Exit");
	}
	//用户点击徐退出按钮（警告面板显示后）
	public void OnAlertExitClick()
	{
		UIManager.instance.HidePanel(Name,true);
	}
	//当警告面板显示后，用户点击继续按钮
	public void OnAlertContinueClick()
	{
		// Only the loss version of the alert charges the continue cost; if it cannot be paid, the
		// panel stays open and the game stays paused.
		if(m_AlertPanel.SecondLine_Lose.SecondLine_LoseObj.activeSelf){
			int cost_itemid = m_UIGuessMgr.guessConfigList[guessConfigId].continue_itemid;
			int cost_count = m_UIGuessMgr.guessConfigList[guessConfigId].coutinue_itemnum;
			if(ItemManager.instance.GetItem((ItemID)cost_itemid).Count < cost_count){
				return;//如果道具不够就不给操作了
			}
			ItemManager.instance.UseItem((ItemID)cost_itemid,cost_count);
			// Clearing the marker stops OnStartClick from showing the loss alert again for this
			// level.
			PlayerUtils.Save("GuessManager."+ guessConfigId + "." + curlevel, "");//付了继续的费用，清掉这一级别的失败标记
			RefreshTopInfo();
		}
		gamePause = false;
		m_AlertPanel.AlertPanelObj.SetActive(false);
	}
	

	// Update is called once per frame
	void Update () {
        // Runs before the pause checks, so broadcasts keep going while a panel has the game
        // paused.
        DoBroadCast();
		switch(guessState){
		case GuessState.ChooseStart:
			if(gamePause)
				return;
			paomadengcount ++;//用来控制进入开始游戏这个环节下的等待点亮灯时间
			// Counts 1 to PaoMaDengSpeed and wraps to 0 on the next frame, e.g. speed 10 resets at
			// 11.
			if(paomadengcount > PaoMaDengSpeed){
				paomadengcount = 0;
			}
			pukepaicount ++;//用来控制进入开始游戏这个环节时候下等待旋转随机图标的时间
			if(pukepaicount > PuKePaiSpeed){
				pukepaicount = 0;
			}
			break;
		case GuessState.Choosing:
			if(gamePause)
				return;
			paomadengcount ++;//用来控制猜大小这个环节时候下的等待点亮灯的时间
			if(paomadengcount > PaoMaDengSpeed){
				paomadengcount = 0;
			}
			pukepaicount ++;//用来控制猜大小这个环节时候旋转随机图标的时间
			if(pukepaicount > PuKePaiSpeed){
				pukepaicount = 0;
			}
			DoEdgeFlash();//处理猜大小这个环节下两个按钮的频闪逻辑
			break;
		case GuessState.Choosed:
			if(gamePause)
				return;
			break;
		}
	}

    //处理广播逻辑
    private void DoBroadCast(){
        if(!m_UIGuessMgr.isUseBroadCast) return;
        // The countdown is frozen while offline or while broadcasts are disabled.
        if(Application.internetReachability == NetworkReachability.NotReachable) return;
		if(BroadCastDaoJiShi <= 0)//如果广播倒计时倒计结束
		{
		
			float rndnum = Random.Range(0f,m_UIGuessMgr.allchance);//随机产生0-所有北猜中的概率加一起
			float basenum = 0.0f;
			int index = 0;
			// Weighted pick: with chances 10, 30, 60 and a roll of 25, the running sum reaches 40
			// at i = 1, so index is 1; a roll at or above the total keeps index 0.
			for(int i = 0;i < m_UIGuessMgr.gBroadCastConfigList.Count;i++){
				basenum += m_UIGuessMgr.gBroadCastConfigList[i].chance;
				if(rndnum < basenum){//具体是那个物品取决于Random.range(0,m_UIGuessMgr.allchance)产生的随机数
					index = i;
					break;
				}
			}
			// Int Random.Range excludes the max, so the suffix ranges from 1001 to 9998.
			int rndThousandNum = Random.Range(1001,9999);//设置个区间，用来模仿云游玩家
			string rewardInfoHeader = "玩家：*******" + rndThousandNum;//玩家前缀
			// The description is drawn independently of the weighted item, so any desc can pair
			// with any item.
			int rndThousand = Random.Range(0,m_UIGuessMgr.gBroadCastConfigList.Count);//抽取要显示的介绍文字
			string rewardInfoTail = m_UIGuessMgr.gBroadCastConfigList[rndThousand].desc;//描述文字
			string broadcastinfo = rewardInfoHeader + rewardInfoTail +m_UIGuessMgr.gBroadCastConfigList[index].itemname+"x"+m_UIGuessMgr.gBroadCastConfigList[index].itemnum+"!";
			broadcastInfos.Enqueue(broadcastinfo);

            BroadCastDaoJiShi = Random.Range(0,m_UIGuessMgr.BroadCast_MaxTime);//设置新的广播倒计时
		}else{
			BroadCastDaoJiShi -= Time.deltaTime;
		}
        
        // Shows the next line only while the panel is inactive, so queued lines never overwrite
        // one still on screen.
        if(broadcastInfos.Count > 0 && !m_BroadCastPanel.BroadCastPanelObj.activeSelf){
            m_BroadCastPanel.showInfo.text = broadcastInfos.Dequeue();
            m_BroadCastPanel.BroadCastPanelObj.SetActive(true);
        }
    }
	private  void DoEdgeFlash()
	{
		flashcount++;
		// With EdgeFlashSpeed 20, frames 1 to 9 light the big edge and 10 to 20 the small edge; a
		// click sound plays at 10 and at 21, when the counter wraps back to 0.
		if(flashcount == EdgeFlashSpeed / 2)
		{
			//声音处理
			GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().playAudio(GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().mGuessButtonOgg);
		}
		if(flashcount > EdgeFlashSpeed){
			//声音处理
			GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().playAudio(GuessTheSizeAudioManager.SharedGuessTheSizeAudioManager().mGuessButtonOgg);
			flashcount = 0;
		}
		if(flashcount < EdgeFlashSpeed / 2){
			m_BigButton.EdgeSprite.gameObject.SetActive(true);
			m_SmallButton.EdgeSprite.gameObject.SetActive(false);
		}else{
			m_BigButton.EdgeSprite.gameObject.SetActive(false);
			m_SmallButton.EdgeSprite.gameObject.SetActive(true);
		}
	}
	
	private void ReSetButtons()
	{
		m_BigButton.MainSprite.alpha = 1;
		m_BigButton.MainSprite.gameObject.SetActive(true);
		m_BigButton.ButtonObj.SetActive(true);
		m_SmallButton.MainSprite.alpha = 1;
		m_SmallButton.MainSprite.gameObject.SetActive(true);
		m_SmallButton.ButtonObj.SetActive(true);
		m_BigButton.EdgeSprite.gameObject.SetActive(false);
		m_SmallButton.EdgeSprite.gameObject.SetActive(false);
		// In ChooseStart only the start button is offered; OnStartClick swaps it for the big and
		// small buttons.
		if(guessState == GuessState.ChooseStart){
			StartButtonObj.SetActive(true);
			m_BigButton.ButtonObj.SetActive(false);
			m_SmallButton.ButtonObj.SetActive(false);
		}
	}
}
