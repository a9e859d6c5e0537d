/*
 * Drives the in-run HUD for a model level. Show loads the level and game messages from
 * ModelLevelManager, resets counters and stars, and Flush builds the target text, the timer row
 * and the top info for the level type. During play, changeUIShow receives a progress value and
 * routes it to a per-type refresh. That refresh writes the progress label, advances nowStar and
 * sets targetSliderValue, which Update eases the slider toward each frame. UpdateTime drives the
 * time or distance bar and the last-seconds countdown from DynamicData. A chain of LTAnimation
 * callbacks plays the target intro, flies the logo into place, then grows the slider and reveals
 * the progress stars, and GameTimeOver and GameFinish ask ModelLevelManager for the reward and
 * open the result or zero-star path.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class UI_ModelLevelGamePanel : MonoBehaviour {
    public const string Name = "ModelLevelGamePanel";

    public Transform target;
    public UISprite modelType;
    public UISprite modelTypeBack; 

    public Transform getRewardInGameItem;
    public Transform m_transformItemParents;

    public UISprite fadeInModelLevelSprite;
    public Transform leftTargetPanel;

    public UISprite spTaskLogo;
    public UILabel labTargetRemain;

    public LTAnimation gameEndAni;

    public LevelGameRunUI mUI;

    /// <summary>
    /// Stars earned so far in this run, from 0 to 3. The refresh methods use it to pick the next
    /// star condition (nowStar + 1), and OnFloatStartAniEnd indexes spStars with nowStar - 1, so it
    /// must be at least 1 there. ResetValue sets it back to 0.
    /// </summary>
    private int nowStar = 0;
    /// <summary>
    /// Highest whole progress value that has already spawned a reward icon; PlayGetRewardTween
    /// spawns only when the integer part of point is above it.
    /// </summary>
    private int tempNumber = 0;

    private bool shouldShowGetTween = false;
    private bool firstEnterGamePlay = true;

    /// <summary>
    /// Value the top slider eases toward. The star-based refresh methods keep it within 0..1
    /// through Max and Min.
    /// </summary>
    private float targetSliderValue = 0;
    /// <summary>
    /// Lerp rate used by Update; Flush sets it to 1 for levelType 5 and to 5 for every other type.
    /// </summary>
    private float speed = 5;

    private ModelLevelMessage levelMessage;

    private float tmpDistance = 0;

    /// <summary>
    /// Scratch values shared by the refresh methods; each is rewritten before it is read within a
    /// single call.
    /// </summary>
    private float timeTemp = 0, temp1 = 0, temp2 = 0;
    private int intTemp = 0;
    /// <summary>
    /// Last whole second handled by ShowCountdown, so each second's visuals run once even though
    /// UpdateTime calls it every progress update.
    /// </summary>
    private int lastCountTime = 0;
    /// <summary>
    /// Play mode read in OnEnable; 2 deactivates the panel, and 3 is passed as true to
    /// gameOverAndGetReward.
    /// </summary>
    private int m_endless;

    private ModelLevelGameMessage message;

    private static UI_ModelLevelGamePanel _instance;

    /// <summary>
    /// Needs levelMessage already loaded by ShowPage. A description such as "Reach|500m" turns into
    /// a white "Reach" followed by a yellow "500m" using NGUI color tags; only the first two pieces
    /// of a pipe-split are shown.
    /// </summary>
    private void Flush()
    {
        mUI.mTop.rlContent.SetActive(false);
        if (gameEndAni != null)
        {
            gameEndAni.gameObject.SetActive(false);
        }
        speed = levelMessage.levelType == 5 ? 1 : 5;
        string tName = levelMessage.description;
        string fontColorS="";
        if(tName.Contains("|"))
        {
            string[] tA = tName.Split('|');
            fontColorS += "[FFFFFF]" + tA[0] + "[-]";
            fontColorS += "[E8EA35]" + tA[1]+"[-]";
        }
        else
        {
            fontColorS = tName;
        }
        mUI.mTopProgress.labTarget.text = fontColorS;
        mUI.mTopProgress.labProgress.text = "0";

        mUI.mProgress.labTarget.text = levelMessage.targetDescription;
        // Starts the intro chain: the target animations, then OnTargetAniEnd, the logo slide, and
        // finally the slider growth.
        PlayTargetAni();
        ResetStars(true);
        // The timer row appears only for levels CalcTime accepts; completeType 1 labels it as a
        // time countdown, any other value as a distance countdown.
        if (CalcTime())
        {
            if(levelMessage.completeType == 1)
            {
                mUI.mProgress.labTimeType.text = "倒计时";
            }
            else
            {
                mUI.mProgress.labTimeType.text = "倒计距离";
            }            
            mUI.mProgress.rlTime.SetActive(true);
        }
        else
        {
            mUI.mProgress.labTimeType.text = "";
            mUI.mProgress.rlTime.SetActive(false);
        }

        // CatchNPC, BuffPropMatch and BossWar hide the top info row; every other type shows it.
        switch ((LevelType)levelMessage.levelType)
        {
            case LevelType.CatchNPC:
            case LevelType.BuffPropMatch:
            case LevelType.BossWar:
                mUI.mTopProgress.rlTopInfo.SetActive(false);                                          
                break;
            default:
                mUI.mTopProgress.rlTopInfo.SetActive(true);                
                break;
        }
        mUI.mProgress.rlProgress.SetActive(false);
    }

    /// <summary>
    /// Also gates UpdateTime in changeUIShow, so the progress bar and the countdown run only for
    /// these combinations.
    /// </summary>
    private bool CalcTime()
    {
        // levelType 5 never shows a timer even when it is time-based. Types 1, 2 and 7 always do;
        // the boss war (3) counts down neither a time nor a distance.
        if ((levelMessage.completeType == 1 && levelMessage.levelType != 5) || levelMessage.levelType == 7 || levelMessage.levelType == 1 || levelMessage.levelType == 2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Types 7, 8, 9 and 10 return false, which stops PlayStarsAtProgressShownAni from revealing
    /// the progress stars.
    /// </summary>
    private bool CalcStarInGame()
    {
        if (levelMessage.levelType == 9 || levelMessage.levelType == 10 || levelMessage.levelType == 7 || levelMessage.levelType == 8 || levelMessage.levelType == 10)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Per-update entry point for progress. It does nothing until ShowPage has set levelMessage,
    /// then handles the reward icon, then the timer, then the per-type label and slider. What point
    /// means depends on the type: a collected count for the pickup types, elapsed time for RunTime,
    /// and distance for the default case.
    /// </summary>
    public void changeUIShow(float point)
    {
        if(levelMessage==null)
        {
            return;
        }
        PlayGetRewardTween(point);

        if (CalcTime())
        {
            UpdateTime(point);
        }

        switch ((LevelType)levelMessage.levelType)
        {
            case LevelType.BuffPropMatch:
                RefreshLeftAsBufferRaceDistance(point);
                break;
            case LevelType.BossWar:
                // The health left, which scores the level.
                mUI.mTopProgress.labProgress.text = (int)point + levelMessage.Unit;
                break;
            case LevelType.CatchNPC:
                break;
            case LevelType.GetPickup:
            case LevelType.GetProp:
            case LevelType.GetObstacle:
            case LevelType.GetCoin:
                RefreshLeftAsPickup(point);
                break;
            case LevelType.RunTime:
                RefreshLeftAsTime(point);
                break;
            
            // Every type not listed above lands here with star tracking on.
            default:
                RefreshLeftAsEndDistance(point,true);
                break;
        }
    }

    public void RefreshLeftAsNPCDistance(float point)
    {
        // Negative input is shown as 0. The slider falls from 1 at 0 to 0 at 100; for example, 30
        // gives 0.7, and anything over 100 is held at 0 by Max.
        if (point < 0) point = 0;
        mUI.mTopProgress.labProgress.text = ((int)point) + levelMessage.Unit;
        temp1 = 1 - point / 100 ;
        targetSliderValue = Mathf.Max(0, temp1);
    }

    public void RefreshLeftAsBufferRaceDistance(float point)
    {
        // The label shows what is left and the slider fills with progress. For example, minNumber
        // 200 and point 50 give the label "150" and a slider value of 0.25. Only the lower bound
        // is clamped.
        mUI.mTopProgress.labProgress.text = ((int)(levelMessage.minNumber - point)) + levelMessage.Unit;
        temp1 = (point / levelMessage.minNumber);
        targetSliderValue = Mathf.Max(0, temp1);
    }

    /// <summary>
    /// With star tracking on, the slider is split into thirds, and each third spans the gap between
    /// consecutive star conditions. For example, with conditions 100/250/400, nowStar 1 and point
    /// 175: temp1 = 250 - 175 = 75, span = 250 - 100 = 150, so the slider is (1 - 75/150)*0.33 +
    /// 0.33 = 0.495.
    /// </summary>
    private void RefreshLeftAsEndDistance(float point,bool calcStar)
    {
        if(calcStar)
        {
            if (nowStar >= 3)
            {
                mUI.mTopProgress.labProgress.text = levelMessage.minNumber + levelMessage.Unit;
                targetSliderValue = 1;
                return;
            }
            temp2 = levelMessage.getStartCondition(nowStar + 1);

            temp1 = temp2 - point;
            // A star is earned only once the distance passes the condition. At most one star is
            // added per call, so a jump past two conditions is caught on the next call.
            if (temp1 < 0)
            {
                temp1 = 0;
                nowStar++;
                PlayStarAni(nowStar);
            }
            // Once all three stars are earned, the label shows minNumber and the slider is held
            // full.
            if (nowStar >= 3)
            {
                mUI.mTopProgress.labProgress.text = levelMessage.minNumber + levelMessage.Unit;
                targetSliderValue = 1;
            }
            else
            {

                temp2 = levelMessage.getStartCondition(nowStar + 1);

                mUI.mTopProgress.labProgress.text = ((int)point) + levelMessage.Unit;

                if (nowStar > 0)
                {
                    temp2 -= levelMessage.getStartCondition(nowStar);
                }
                targetSliderValue = (1 - temp1 / temp2) * 0.33f + nowStar * 0.33f;
                targetSliderValue = Mathf.Min(1, targetSliderValue);
            }
        }
        else
        {
            mUI.mTopProgress.labProgress.text =((int)(levelMessage.minNumber - point)) + levelMessage.Unit;
            targetSliderValue = 1- (point / levelMessage.minNumber);
        }
    }

    /// <summary>
    /// The label shows the count against the first star condition, for example "3/10". The fill
    /// works as in RefreshLeftAsEndDistance, but here reaching the condition exactly (&lt;= 0 left)
    /// already earns the star.
    /// </summary>
    private void RefreshLeftAsPickup(float point)
    {
        mUI.mTopProgress.labProgress.text =
                (int)point + "/" + levelMessage.getStartCondition(1);

        if (nowStar >= 3)
        {
            targetSliderValue = 1;
            return;
        }
        temp2 = levelMessage.getStartCondition(nowStar + 1);

        temp1 = temp2 -point;
        if (temp1 <= 0)
        {
            temp1 = 0;
            nowStar++;
            PlayStarAni(nowStar);
        }
        if (nowStar >= 3)
        {
            targetSliderValue = 1;
        }
        else
        {

            temp2 = levelMessage.getStartCondition(nowStar + 1);

            if (nowStar > 0)
            {
                temp2 -= levelMessage.getStartCondition(nowStar);
            }
            targetSliderValue = (1 - temp1 / temp2) * 0.33f + nowStar * 0.33f;
            targetSliderValue = Mathf.Min(1, targetSliderValue);
        }
    }

    /// <summary>
    /// Elapsed time earns a star when it reaches the next condition. Each third is measured from
    /// zero rather than from the previous condition: nowStar 1, condition 2 at 60 and point 30 give
    /// 30/60*0.33 + 0.33 = 0.495.
    /// </summary>
    private void RefreshLeftAsTime(float point)
    {
        timeTemp = 1- point / message.minNumber;
        if (nowStar < 3 && levelMessage.getStartCondition(nowStar+1) <= point)
        {
            nowStar++;
            PlayStarAni(nowStar);
        }
        if (nowStar >= 3)
        {
            targetSliderValue = 1;
        }
        else
        {
            targetSliderValue = point / levelMessage.getStartCondition(nowStar + 1) * 0.33f + nowStar * 0.33f;
           targetSliderValue = Mathf.Min(1, targetSliderValue);
        }

        // Remaining time in hundredths of a second, using the game message's minNumber. For
        // example, minNumber 90 and point 30.5 give 5950, which is 0 minutes, 59 seconds and 50
        // hundredths.
        int restTime = (int)((message.minNumber - point) * 100);
        if (restTime < 0)
        {
            restTime = 0;
        }
        restTime = restTime < 0 ? 0 : restTime;
        int min = restTime / 6000;
        restTime = restTime % 6000;
        int second = restTime / 100;
        int mS = restTime % 100;
        mUI.mTopProgress.labProgress.text = min + "分" + second.ToString("d2") + levelMessage.Unit + mS.ToString("d2");
    }

    /// <summary>
    /// Reads DynamicData rather than point. completeType 1 scales the bar by elapsed run time; any
    /// other value scales it by run distance.
    /// </summary>
    private void UpdateTime(float point)
    {
        if(levelMessage.completeType ==1)
        {
            timeTemp = 1 - DynamicData.RunTime / message.minNumber;            
            mUI.mProgress.spTimeProgress.transform.localScale = new Vector3(timeTemp, 1, 1);
            temp1 = message.minNumber - DynamicData.RunTime;
            int restTime = (int)( temp1 * 100);
            if (restTime < 0)
            {
                restTime = 0;
            }
             if (levelMessage.completeType == 1)
             {
                 // Only the last 12 seconds trigger the countdown; the truncated values 11 down to
                 // 0 are what ShowCountdown handles.
                 if (temp1 >= 0 && temp1 < 12)
                 {
                     ShowCountdown((int)temp1);
                 }
             }
            
            restTime = restTime < 0 ? 0 : restTime;
            int min = restTime / 6000;
            restTime = restTime % 6000;
            int second = restTime / 100;
            int mS = restTime % 100;
            mUI.mProgress.labTimeMsg.text = min + "分" + second.ToString("d2") + levelMessage.Unit + mS.ToString("d2");
         
        }
        else
        {
            timeTemp = 1 - DynamicData.RunDistance / message.minNumber ;
            temp1 = message.minNumber - DynamicData.RunDistance;
            if(timeTemp<0)
            {
                timeTemp = 0;
            }                     
            mUI.mProgress.spTimeProgress.transform.localScale = new Vector3(timeTemp, 1, 1);
            if(temp1<0)
            {
                temp1 = 0;
            }            
            // Remaining distance with one decimal place, held at 0 once passed.
            mUI.mProgress.labTimeMsg.text = temp1.ToString("0.0") + "米";
        }
        
    }

    /// <summary>
    /// Handles each second once, guarded by lastCountTime. At 11 it opens the countdown block with
    /// its digits hidden, at 10 it shows the two sprites jf1 and jf0, from 9 to 1 it shows one "jf"
    /// + time sprite, and at 0 it decides whether the fail banner appears.
    /// </summary>
    private void ShowCountdown(int time)
    {
        if (lastCountTime != time)
        {
            if (time == 11)
            {
                mUI.mTop.rlContent.SetActive(true);
                mUI.mTop.rlTime.SetActive(true);
                mUI.mTop.rlFail.SetActive(false);
                if (mUI.mTop.anima != null)
                {
                    mUI.mTop.anima.startIntro(false);
                }
                mUI.mTop.spNums[0].gameObject.SetActive(false);
                mUI.mTop.spNums[1].gameObject.SetActive(false);
            }
            else if (time == 10)
            {
                mUI.mTop.spNums[0].gameObject.SetActive(true);
                mUI.mTop.spNums[1].gameObject.SetActive(true);

                mUI.mTop.spNums[0].spriteName = "jf1";
                mUI.mTop.spNums[1].spriteName = "jf0";

                mUI.mTop.spNums[0].MakePixelPerfect();
                mUI.mTop.spNums[1].MakePixelPerfect();
            }
            else if (time > 0)
            {
                mUI.mTop.spNums[0].gameObject.SetActive(true);
                mUI.mTop.spNums[1].gameObject.SetActive(false);

                mUI.mTop.spNums[0].spriteName = "jf" + time;

                mUI.mTop.spNums[0].MakePixelPerfect();
            }
            else if (time <= 0)
            {
                // Only RunDistance works out a real star result here (GameTimeOver grants it). Types
                // not listed keep points at 0 and show the fail banner.
                int points = 0;
                switch ((LevelType)levelMessage.levelType)
                {
                    case LevelType.RunDistance:
                        points = levelMessage.getResultStarNum((int)DynamicData.RunDistance);
                        break;
                    case LevelType.CatchNPC:
                    case LevelType.CatchRide:
                        points =0;
                        break;
                    case LevelType.GetPickup:
                    case LevelType.GetProp:
                    case LevelType.GetObstacle:
                    case LevelType.RunTime:
                    case LevelType.KillBoss:
                    case LevelType.BuffPropMatch:
                    case LevelType.BossWar:
                        points = 1;
                        break;
                } 
                // Only the banner is decided here; the reward and the result are settled in
                // GameTimeOver.
                if (points <= 0)
                {
                    mUI.mTop.rlTime.SetActive(false);
                    mUI.mTop.rlFail.SetActive(true);
                    if (mUI.mTop.failedAnima != null)
                    {
                        mUI.mTop.failedAnima.startIntro(false);
                    }
                }
            }
            lastCountTime = time;
        }
    }
    /// <summary>
    /// In PropRace mode the value is point/minNumber. Otherwise starConditions is indexed from 0,
    /// so index nowStar - 1 is the condition just reached. For example, with [10,20,30], nowStar 1
    /// and point 15: 0.33*(1 + 5/10) = 0.495. The result is clamped to 0..1.
    /// </summary>
    private void getSliderValue(int point,UIModeType type)
    {       
        float mValue = 0;
        if(type==UIModeType.PropRace)
        {
            mValue=point/message.minNumber;
        }
        else
        {
        if (nowStar == 0)
        {
            float startValue = (float)point / message.starConditions[0];
            mValue = startValue * 0.33f;
        }
        else
        {
            mValue = 0.33f * (nowStar + (float)(point - message.starConditions[nowStar - 1]) / (message.starConditions[nowStar] - message.starConditions[nowStar - 1]));
        }
        }
        mValue = Mathf.Min(1, Mathf.Max(0, mValue));
        targetSliderValue = mValue;
    }

    public void PlayTargetTweenPart2()
    {
        // Needs at least two TweenPosition components on target and a scene object named "Camera".
        TweenPosition[] tweens = target.GetComponents<TweenPosition>();
        Camera camera = GameObject.Find("Camera").GetComponent<Camera>();
        // The end x scales with the camera aspect: at 16:9 the key is 2275, so the tween ends at x
        // 2355.
        int key = (int)(1280 * camera.aspect);
        tweens[1].to = new Vector3(80 + key, -100, 0);
        tweens[1].ResetToBeginning();
        tweens[1].PlayForward();
    }

    public void ResetTargetTween()
    {
        // Parks the target far off to the left, where its tweens start.
        target.localPosition = new Vector3(-2000, -100f, 0);
    }

    public void GameDead(int point)
    {
        Debug.Log("游戏中死亡条件触发：" + point);
    }

    /// <summary>
    /// Turns off the countdown and fail banners before settling the reward.
    /// </summary>
    public void GameTimeOver(int point)
    {
        mUI.mTop.rlTime.SetActive(false);
        mUI.mTop.rlFail.SetActive(false);
        GameOverMessage omsg;
        if (levelMessage.UILevelType == 3) //撑过多长时间 有多少星的关卡
        {
            // This level kind always gets the zero-point reward and the zero-star flow, and it
            // returns without hiding the panel.
            omsg = ModelLevelManager.instance
                .gameOverAndGetReward(0, m_endless == 3, true);
            ModelLevelUIController.ModelLevelImpl.ChallengeZeroStar();
            return;
        }
        omsg = ModelLevelManager.instance
                .gameOverAndGetReward(point, m_endless == 3, true);
        // A positive star count opens the result panel; zero goes to the zero-star flow. The panel
        // is hidden in both cases.
        if (omsg.starNumber > 0)
        {
            UI_ModelLevelResultPanel.Show(omsg);
        }
        else
        {
            ModelLevelUIController.ModelLevelImpl.ChallengeZeroStar();
        } 
        Hide(true);
    }

    /// <summary>
    /// Always opens the result panel with the reward for the given time, and leaves this panel
    /// shown.
    /// </summary>
    public void GameFinish(int time)
    {
        mUI.mTopProgress.rlLeftInfo.SetActive(false);
        mUI.mTopProgress.rlTopInfo.SetActive(false);

        GameOverMessage omsg = ModelLevelManager.instance
                .gameOverAndGetReward(time, m_endless == 3,true);
        UI_ModelLevelResultPanel.Show(omsg);
        
    }

    public void HideProgress()
    {
        mUI.mTopProgress.rlLeftInfo.SetActive(false);
        mUI.mTop.rlTime.SetActive(false);
        mUI.mTop.rlFail.SetActive(false);
    }

    /// <summary>
    /// Called from ShowPage and OnDisable. StopAllCoroutines cancels any running intro, slider
    /// growth, star reveal or logo pulse, and firstEnterGamePlay is reset so the entry tween can
    /// play again.
    /// </summary>
    public void ResetValue()
    {
        mUI.mProgress.slider.value = 0;
        nowStar = 0;
        int q = mUI.mProgress.stars.Count;
        for (int i = 0; i < q; i++)
        {
            mUI.mProgress.stars[i].setStatue(false, i);
        }
        tempNumber = 0;

        shouldShowGetTween = false;
        firstEnterGamePlay = true;
        fadeInModelLevelSprite.gameObject.SetActive(true);
        modelType.gameObject.SetActive(false);
        StopAllCoroutines();
    }

    public void playFirstEnterTweenShow()
    {
        StartCoroutine(showModelTypeEnterGameTween());
    }

    /// <summary>
    /// Plays at most once per ResetValue. The start x centres on the target label: a printed width
    /// of 600 gives x = -(300 - 200) = -100.
    /// </summary>
    IEnumerator showModelTypeEnterGameTween()
    {
        if (firstEnterGamePlay)
        {
            firstEnterGamePlay = false;

            TweenPosition pos = modelType.GetComponent<TweenPosition>();
            int x = -((int)target.GetComponent<UILabel>().printedSize.x / 2 - 200);
            pos.from = new Vector3(x, 420, 0);
            pos.ResetToBeginning();
            pos.gameObject.SetActive(true);

            fadeInModelLevelSprite.gameObject.SetActive(false);

            pos.PlayForward();
            yield return new WaitForSeconds(3.5f);
            
        }
    }

    private void InitGetRewardTween()
    {

        // Any non-empty icon name turns on the per-point reward icons and sets their sprite.
        if (message.gameRewardTweenIconSpriteName != "" && message.gameRewardTweenIconSpriteName != null)
        {

            shouldShowGetTween = true;
            getRewardInGameItem.GetComponent<UISprite>().spriteName = 
                message.gameRewardTweenIconSpriteName;
        }
    }

    private void InitLeftTarget()
    {
    }

    private void Update()
    {
        // Frame-based easing: each frame covers deltaTime*speed of the remaining gap, which is
        // about 8% per frame at 60 fps with speed 5.
        mUI.mTopProgress.mSlider.value = Mathf.Lerp(mUI.mTopProgress.mSlider.value, targetSliderValue, Time.deltaTime * speed);
    }

    private void OnEnable()
    {
        m_endless = GameDataManager.getVali(G_DataType.Level_CurrentModelLevelGameType);
        switch (m_endless)
        {
            case 2://-- 玩法模式 1 无尽 2 关卡 3 挑战
                // Deactivating here runs OnDisable, which resets the panel state.
                gameObject.SetActive(false);
                break;

            default:
                break;
        }
        // Zeroes both the shown and the target slider value so a new run does not ease from an old
        // value.
        mUI.mTopProgress.mSlider.value = targetSliderValue = 0;
    }

    private void OnDisable()
    {
        ResetValue();
    }

    void OnClose()
    {
        ModelLevelUIController.ModelLevelImpl.GamePanelOnClose();
    }

    public static void Hide(bool gameEnd, bool destroy = false)
    {
        // Hides the panel by Name through UIManager; destroy is passed through to HidePanel.
        UIManager.instance.HidePanel(Name, destroy);
    }

	public static void Show(bool newGame = true)
    {
        // Does nothing if the panel is already visible.
        if (instance != null && instance.gameObject.activeSelf)
        {
            return;
        }
		
        UIManager.instance.ShowPanel(Name, 0);		
        // Relies on ShowPanel having activated the panel, so that Awake has set instance.
        instance.ShowPage(newGame);
    }

    private void ShowPage(bool newGame)
    {
        leftTargetPanel.gameObject.SetActive(false);
        // Both messages are loaded before InitGetRewardTween and Flush, which read them.
        levelMessage = ModelLevelManager.instance.getModelLevelMessage();
        ResetValue();
        mUI.mTopProgress.rlCenterInfo.SetActive(false);
        mUI.mTopProgress.rlLeftInfo.SetActive(false);
        mUI.mTopProgress.rlTopInfo.SetActive(false);
        mUI.mTopProgress.spTargetLogo.gameObject.SetActive(false);
        mUI.mTopProgress.spTargetLogo.GetComponent<LTAnimation>().enabled = false;
        ResetStarsAtProgress(false);
        message = ModelLevelManager.instance.getModelLevelGameMessage();
        InitGetRewardTween();
        Flush();
    }

    void Awake()
    {
        _instance = this;
    }

    public static UI_ModelLevelGamePanel instance
    {
        get { return _instance; }
    }

    private void PlayGetRewardTween(float point)
    {
        // Spawns at most one icon per call, even if point jumps by several; GetRewardTweenFinish
        // destroys the copy and pulses the logo.
        if (shouldShowGetTween && ((int)point) > tempNumber)
        {
            tempNumber = (int)point;
            GameObject temp = (GameObject)Instantiate(getRewardInGameItem.gameObject);
            temp.transform.parent = m_transformItemParents;
            temp.transform.localScale = new Vector3(1.25f, 1.25f, 1);
            temp.SetActive(true);
        }
    }

    public void GetRewardTweenFinish(GameObject temp)
    {       
        Destroy(temp);
        StartCoroutine( modelTypeTween());
    }

    public void getRewardBezierFinish()
    {
        StartCoroutine(modelTypeTween());
    }

    IEnumerator modelTypeTween()
    {
        // Scales the logo up, waits 0.2 seconds, then plays the tween back.
        TweenScale tweenScale = mUI.mTopProgress.rlLogo.GetComponent<TweenScale>();
        tweenScale.PlayForward();
        yield return new WaitForSeconds(0.2f);
        tweenScale.PlayReverse();
    }
	
	public void PlayGameEndAni()
    {
        if (gameEndAni != null)
        {
            mUI.mTopProgress.rlLeftInfo.SetActive(false);
            gameEndAni.startIntro();
        }
    }

    /// <summary>
    /// Sets every top star to its dark sprite and its parent's background to the dark frame;
    /// visialbe controls whether the stars are shown.
    /// </summary>
    public void ResetStars(bool visialbe)
    {
        int count = mUI.mTopProgress.spStars.Count;
        UISprite sp;
        for (int i = 0; i < count; i++)
        {
            sp = mUI.mTopProgress.spStars[i];                                            
            sp.spriteName = "ye_dark_" + 1;
            sp.parent.GetComponent<UISprite>().spriteName = "star_bg_dark";
            sp.gameObject.SetActive(visialbe);
            sp.MakePixelPerfect();
        }
    }

    public void ResetStarsAtProgress(bool visialbe)
    {
        int count = mUI.mTopProgress.spStarsAtProgress.Count;
        UISprite sp;
        for(int i=0;i<count;i++)
        {
            sp = mUI.mTopProgress.spStarsAtProgress[i];
            sp.gameObject.SetActive(visialbe);
        }
    }

    /// <summary>
    /// Reveals one progress star every 0.2 seconds, and only for types that CalcStarInGame allows.
    /// </summary>
    IEnumerator PlayStarsAtProgressShownAni()
    {
        if (CalcStarInGame())
        {
            int count = mUI.mTopProgress.spStarsAtProgress.Count;
            UISprite sp;
            for (int i = 0; i < count; i++)
            {
                sp = mUI.mTopProgress.spStarsAtProgress[i];
                sp.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    public void OnTargetAniEnd()
    {
        Transform cache = mUI.mTopProgress.tranCache;

        mUI.mTopProgress.spTargetLogo.transform.parent = cache;
        mUI.mTopProgress.spTargetLogo.gameObject.SetActive(true);

        //先取得logo的中心点位置
        mUI.mTopProgress.testObj.transform.parent = mUI.mTopProgress.tranTargetLogoContainer;
        mUI.mTopProgress.testObj.transform.localPosition = new Vector3(0, 15, 0);
        mUI.mTopProgress.testObj.transform.parent = cache;
        Vector3 startPos = mUI.mTopProgress.testObj.transform.localPosition;

        mUI.mTopProgress.testObj.transform.parent = mUI.mTopProgress.spLogo.transform.parent;
        mUI.mTopProgress.testObj.transform.localPosition = Vector3.zero;
        mUI.mTopProgress.testObj.transform.parent = cache;
        // The end point is the origin of spLogo's parent, measured in cache space.
        Vector3 endPos = mUI.mTopProgress.testObj.transform.localPosition;

        LTAnimation anima = mUI.mTopProgress.spTargetLogo.GetComponent<LTAnimation>();
        if (anima != null)
        {
            if (anima is LTSlideAnima2)
            {
                LTSlideAnima2 slide = (LTSlideAnima2)anima;
                slide.startPos = startPos;
                slide.endPos = endPos;
            }
            // FloatTargetAniCallback continues the chain once the slide finishes.
            anima.callback += FloatTargetAniCallback;
            anima.startIntro();
        }

    }

    public void OnTargetLogoAniEnd()
    {
        mUI.mTopProgress.rlCenterInfo.SetActive(false);
        mUI.mTopProgress.spTargetLogo.gameObject.SetActive(false);
        mUI.mTopProgress.spTargetLogo.transform.parent = mUI.mTopProgress.tranTargetLogoContainer;
        mUI.mTopProgress.spTargetLogo.transform.localPosition = Vector3.zero;
        // Level type 10 skips the progress slider altogether.
        if (levelMessage.levelType != 10)
        {
            //显示进度条
            mUI.mTopProgress.mSlider.foregroundWidget.gameObject.SetActive(false);
            mUI.mTopProgress.mSlider.thumb.gameObject.SetActive(false);
            mUI.mTopProgress.rlLeftInfo.SetActive(true);

            // Started by name, so StopCoroutine("PlaySliderAni") or StopAllCoroutines can cancel
            // it.
            StartCoroutine("PlaySliderAni");
        }
    }

    IEnumerator PlaySliderAni()
    {
        mUI.mTopProgress.mSlider.value = 0;
        mUI.mTopProgress.mSlider.backgroundWidget.width = 0;
        mUI.mTopProgress.sliderHeight = 376;
        // Grows the background by 5 px per frame; reaching 376 takes 76 frames and overshoots to
        // 380, so the following line snaps it back to 376.
        while (mUI.mTopProgress.mSlider.backgroundWidget.width < mUI.mTopProgress.sliderHeight)
        {
            mUI.mTopProgress.mSlider.backgroundWidget.width += 5;
            yield return 2;
        }

        mUI.mTopProgress.mSlider.backgroundWidget.width = (int)mUI.mTopProgress.sliderHeight;
        mUI.mTopProgress.mSlider.foregroundWidget.gameObject.SetActive(true);
        mUI.mTopProgress.mSlider.thumb.gameObject.SetActive(true);

        //显示星星
        StartCoroutine( PlayStarsAtProgressShownAni());
    }

    public void OnFloatStartAniEnd()
    {
        mUI.mTopProgress.spFloatStar.gameObject.SetActive(false);

        // Lights the star just earned, so nowStar must be at least 1 when this runs.
        mUI.mTopProgress.spStars[nowStar - 1].spriteName = "ye_light_" + 1;
        mUI.mTopProgress.spStars[nowStar - 1].parent.GetComponent<UISprite>().spriteName = "star_bg_light";
        mUI.mTopProgress.spStars[nowStar - 1].MakePixelPerfect();

        // Adds the star effect as a child of that star, at its centre and at unit scale.
        GameObject obj = (GameObject)Instantiate(mUI.mTopProgress.starEffect);
        obj.transform.parent = mUI.mTopProgress.spStars[nowStar - 1].transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
    }

    public void PlayTargetAni()
    {
        mUI.mTopProgress.tarAniCount = 0;
        mUI.mTopProgress.rlCenterInfo.SetActive(true);
        mUI.mTopProgress.spTargetLogo.spriteName = levelMessage.iconSpriteName;
        // With the aspect set to Free, MakePixelPerfect restores the sprite's native size; the
        // height is then fixed at 150 and the width follows the aspect.
        mUI.mTopProgress.spTargetLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        mUI.mTopProgress.spTargetLogo.MakePixelPerfect();
        mUI.mTopProgress.spTargetLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        mUI.mTopProgress.spTargetLogo.height = 150;
        mUI.mTopProgress.spTargetLogo.GetComponent<LTAnimation>().enabled = false;
        mUI.mTopProgress.spTargetLogo.gameObject.SetActive(true);
        mUI.mTopProgress.spTargetLogo.transform.localPosition = new Vector3(-8.13f, -148.7f, 0);

        mUI.mTopProgress.spLogo.spriteName = levelMessage.iconSpriteName;
        mUI.mTopProgress.spLogo.spriteName = levelMessage.iconSpriteName;
        mUI.mTopProgress.spLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        mUI.mTopProgress.spLogo.MakePixelPerfect();
        mUI.mTopProgress.spLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        mUI.mTopProgress.spLogo.height = 150;
        // tarAniCount counts each non-null animation, and ani_callback counts it down; the last
        // one to finish calls OnTargetAniEnd.
        int count = mUI.mTopProgress.anis.Count;
        LTAnimation target;
        for(int i=0;i<count;i++)
        {
            target = mUI.mTopProgress.anis[i];
            if(target!=null)
            {
                mUI.mTopProgress.tarAniCount++;    
                target.startIntro();
                target.callback += ani_callback;                
            }
        }
    }

    private void ani_callback(LTAnimation target, bool intro, bool finish)
    {
        if (intro && finish)
        {
            mUI.mTopProgress.tarAniCount--;
            // Unsubscribes itself so that a replayed animation is not counted twice.
            target.callback -= ani_callback;

            if(mUI.mTopProgress.tarAniCount<=0)
            {
                OnTargetAniEnd();
            }
        }
    }

    private void FloatTargetAniCallback(LTAnimation target, bool intro, bool finish)
    {
        if (intro && finish)
        {
            target.callback -= FloatTargetAniCallback;
            OnTargetLogoAniEnd();
        }
    }

    /// <summary>
    /// Lights the earned star once the floating star's intro has finished.
    /// </summary>
    private void floatStarAniCallback(LTAnimation target, bool intro, bool finish)
    {
        if (intro && finish)
        {
            OnFloatStartAniEnd();
        }
    }
}
