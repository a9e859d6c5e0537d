/*
 * Drives a Unity Animator by writing its parameters. Each public method either sets parameters
 * directly, usually an id followed by a trigger, or starts a coroutine by name. Those coroutines
 * set a bool or int, wait one frame, then reset it, so the value behaves like a one-frame pulse.
 * The animator is taken from this GameObject in Awake and must be fetched again through Init after
 * the model changes. Balance, swimming, rowing and tiger driving all share the animator's
 * isInLooping bool.
 */
using UnityEngine;
using System.Collections;

public class AnimatorControl : MonoBehaviour
{

    /// <summary>
    /// Every method writes to this, so it must be non-null before any play or stop call.
    /// </summary>
    public Animator animator;  //动画播放器

    //自已写的一些状态值
    private bool isInLooping = false; //是否在循环动画中
    //--END

    void Awake()
    {
        animator = this.GetComponent<Animator>();
    }

    //换模型后要重新取动画控制器
    public void Init()
    {
        // GetComponentInChildren checks this object first, then its children, and returns the
        // first Animator found.
        animator = this.GetComponentInChildren<Animator>();
    }


    //播放出场动画
    public void playOpenningShow()
    {
        StartCoroutine("doOpennningShowAni");
    }

    IEnumerator doOpennningShowAni()
    {
        animator.SetBool("IsOpenningShow", true);
        // Yielding a plain object such as 1 resumes on the next frame, so IsOpenningShow is true
        // for exactly one frame.
        yield return 1;
        animator.SetBool("IsOpenningShow", false);
    }

    public void onSpeedChange(int speed)
    {
        // The speed goes straight to Player_Speed with no clamping.
        animator.SetInteger("Player_Speed", speed);
    }

    public void stopSkill()
    {
        StartCoroutine("doStopSkill");
    }

    IEnumerator doStopSkill()
    {
        animator.SetBool("IsSkillOver", true);
        yield return 1;
        // This is the same one-frame pulse as the opening show, applied to IsSkillOver.
        animator.SetBool("IsSkillOver", false);
    }

    public void playThrowObj()
    {
        animator.SetTrigger("isThrowObj");
    }

    public void playHitedByProp(int aniId)
    {
        // The id is set before the trigger so that the transition fired in this frame already sees
        // the new Skill_Ani_Id.
        animator.SetInteger("Skill_Ani_Id", aniId);
        animator.SetTrigger("isPropHited");
    }

    public void playBuffOver()
    {
        animator.SetTrigger("isPropBuffOver");
    }

    public void playRun()
    {
        animator.SetTrigger("IsRunning");
    }

    public void playRide(int riderId = -1)
    {
        Debug.Log("playRide:" + true);
        // -1 is the default meaning "keep the current RideId"; any other value overwrites it.
        if (riderId != -1)
            animator.SetInteger("RideId", riderId);
        animator.SetTrigger("IsRide");
    }

    public void stopPlayRide()
    {
        Debug.Log("playRide:" + false);
        animator.SetTrigger("IsRide");
    }

    public void changeRunAni(int aniId)
    {
        StartCoroutine("doChangeRunAni", aniId);
    }

    IEnumerator doChangeRunAni(int aniId)
    {
        animator.SetInteger("Run_Ani_Id", aniId);
        yield return 1;
        // Resetting to 0 makes the id last one frame; for example, changeRunAni(3) leaves
        // Run_Ani_Id at 3 for a frame, then 0.
        animator.SetInteger("Run_Ani_Id", 0);
    }

    public void playMissionSuccess(int aniId)
    {
        // Run_Ani_Id is shared with changeRunAni and playScoff; a changeRunAni coroutine still
        // waiting will reset it to 0 next frame.
        animator.SetInteger("Run_Ani_Id", aniId);
        animator.SetTrigger("IsMissionSuccess");
    }

    public void playOpenTresure()
    {
        animator.SetTrigger("IsOpenTresure");
    }

    public void playMissionFailed(int aniId)
    {
        animator.SetTrigger("IsMissionFailed");
    }

    public void playNeedPet()
    {
        animator.SetTrigger("IsNeedPetAni");
    }

    //UI喽啰按钮备点击动画
    public void playSelectRoleAni(int roleId)
    {
        // Idle_Ani_Id is shared with playIdle, and is written before the trigger fires.
        animator.SetInteger("Idle_Ani_Id", roleId);
        animator.SetTrigger("IsPlaySelectRole");
    }

    //播放升级动画
    public void playUpgradeAni()
    {
        animator.SetTrigger("IsUpgrade");
    }

    //播放idle动画
    public void playIdle(int idleId)
    {
        animator.SetInteger("Idle_Ani_Id", idleId);
        animator.SetTrigger("IsPlayIdle");
    }

    //播放技能动画
    public void playSkillAni(int aniId)
    {
        StartCoroutine("doSkillAni", aniId);
    }

    IEnumerator doSkillAni(int aniId)
    {
        // This clears IsFallToGround, which playFallToGround leaves set.
        animator.SetBool("IsFallToGround", false);
        // Unlike the pulse coroutines, IsUseSkill is left true when this coroutine ends.
        animator.SetBool("IsUseSkill", true);
        animator.SetInteger("Skill_Ani_Id", aniId);
        animator.SetTrigger("UsePetSkillTrigger");
        yield return new WaitForSeconds(0.1f);
    }

    //播放攀爬动画
    public void playClimp(bool isClimp)
    {
    }

    //播放平衡动画
    public void playBalance(bool isBalance)
    {
        Debug.Log("playBalance:" + isBalance);
        // Both true and false fire isBalance; they are told apart only by the isInLooping value
        // written just before the trigger.
        isInLooping = isBalance;
        animator.SetBool("isInLooping", isInLooping);
        animator.SetTrigger("isBalance");
    }

    //播放弹弓动画
    public void playSlingShot(bool isShow)
    {
    }

    //播放蔑视动画
    public void playScoff()
    {
        Debug.Log("playScoff:");
        // Integer Random.Range excludes its maximum, so this picks variant 0 or 1.
        animator.SetInteger("Run_Ani_Id", Random.Range(0, 2));
        animator.SetTrigger("isPlayScoff");
    }

    //播放老虎渡河动画
    public void playDriverTiger(bool isDriver)
    {
        Debug.Log("playDriverTiger:" + isDriver);
        // This writes the animator bool directly, without updating the isInLooping field.
        animator.SetBool("isInLooping", isDriver);
        animator.SetTrigger("isDriverTiger");
    }

    //播放游泳动画
    public void playSwiming(bool startSwiming)
    {
        Debug.Log("playSwiming:" + startSwiming);
        isInLooping = startSwiming;
        animator.SetBool("isInLooping", isInLooping);
        animator.SetTrigger("isSwiming");
    }

    //播放划桨
    public void playRowing(bool startRowing)
    {
        Debug.Log("playRowing:" + startRowing);
        isInLooping = startRowing;
        animator.SetBool("isInLooping", isInLooping);
        animator.SetTrigger("isRowing");
    }


    public void playAcc()
    {
        StartCoroutine("doAccAni");
    }

    IEnumerator doAccAni()
    {
        animator.SetBool("IsAcc", true);
        yield return 1;
        animator.SetBool("IsAcc", false);
    }

    //播放hurt动画
    public void playHurt()
    {
        StartCoroutine("doHurtAni");
    }

    IEnumerator doHurtAni()
    {
        // Player_Life 1 with the IsHurt pulse means hurt; playDead sends the same pulse with
        // Player_Life 0, so that value separates hurt from death.
        animator.SetInteger("Player_Life", 1);
        animator.SetBool("IsHurt", true);
        yield return 1;
        animator.SetBool("IsHurt", false);
    }

    //播放死亡动画
    public void playDead(int deadAniId)
    {
        StartCoroutine("doDeadAni", deadAniId);
    }

    IEnumerator doDeadAni(int deadAniId)
    {
        animator.SetInteger("Player_Life", 0);
        animator.SetInteger("Dead_Ani_Id", deadAniId);
        animator.SetBool("IsHurt", true);
        yield return 1;
        animator.SetBool("IsHurt", false);
    }

    //播复活动画
    public void playResurrection(int playerLife)
    {
        animator.SetTrigger("isReurrect");
    }

    public void playSkill()
    {
        animator.SetTrigger("isSkill");
    }

    //播放左转身动画
    public void playTurnLeft(int isTurnBack = 0)
    {
        StartCoroutine("doTurnLeftAni",isTurnBack);
    }

    IEnumerator doTurnLeftAni(int isTurnBack = 0)
    {
        
        // -1 means left and 1 means right; 0 is the neutral value restored after one frame.
        animator.SetInteger("Turn_Track_Id", -1);
        // IsTurnBack becomes true only when the argument is exactly 1.
        if (isTurnBack == 1)
            animator.SetBool("IsTurnBack", true);
        else
            animator.SetBool("IsTurnBack", false);
        yield return 1;
        animator.SetInteger("Turn_Track_Id", 0);
        // Both values are reset so the next turn starts from neutral.
        animator.SetBool("IsTurnBack", false);
    }

    //播放右转身动画
    public void playTurnRight(int isTurnBack = 0)
    {
        StartCoroutine("doTurnRightAni",isTurnBack);
    }

    IEnumerator doTurnRightAni(int isTurnBack = 0)
    {
        animator.SetInteger("Turn_Track_Id", 1);
        if (isTurnBack == 1)
            animator.SetBool("IsTurnBack", true);
        else
            animator.SetBool("IsTurnBack", false);
        yield return 1;
        animator.SetInteger("Turn_Track_Id", 0);
        animator.SetBool("IsTurnBack", false);
    }

    //播放冲向空中动画
    public void playRiseToAir()
    {
        StartCoroutine("doRiseToAirAni");
    }

    IEnumerator doRiseToAirAni()
    {
        animator.SetBool("IsRiseToAir", true);
        animator.SetBool("IsFallToGround", false);
        yield return 1;
        animator.SetBool("IsRiseToAir", false);
    }

    //播放从空中落地动画
    public void playFallToGround()
    {
        StartCoroutine("doFallToGroundAni");
    }

    IEnumerator doFallToGroundAni()
    {
        animator.SetBool("IsRiseToAir", false);
        animator.SetBool("IsFallToGround", true);
        // Like yield 1, this waits only one frame. IsFallToGround stays true until a rise, jump,
        // high jump or skill clears it.
        yield return 10;
    }

    //播放高跳动画
    public void playHighJump()
    {
        StartCoroutine("doHighJumpAni");
    }

    IEnumerator doHighJumpAni()
    {
        // The jump variant is randomly 0 or 1 on each call.
        animator.SetInteger("Jump_Ani_Id", Random.Range(0, 2));
        animator.SetBool("IsFallToGround", false);
        animator.SetBool("IsHighJump", true);
        yield return 1;
        animator.SetBool("IsHighJump", false);
    }

    //播放跳跃动画
    public void playJump()
    {
        Debug.Log(gameObject.name + "__playJump");
        StartCoroutine("doJumpAni");
    }

    IEnumerator doJumpAni()
    {
        animator.SetInteger("Jump_Ani_Id", Random.Range(0, 2));
        animator.SetBool("IsJump", true);
        animator.SetBool("IsFallToGround", false);
        yield return 1;
        animator.SetBool("IsJump", false);
    }

    //播放翻滚动画
    public void playRoll()
    {
        StartCoroutine("doRollAni");
    }

    IEnumerator doRollAni()
    {
        // The roll variant is also randomly 0 or 1.
        animator.SetInteger("Roll_Ani_Id", Random.Range(0, 2));
        animator.SetBool("IsRoll", true);
        yield return 1;
        animator.SetBool("IsRoll", false);
    }

    public void playFall(bool isFall)
    {
        // isFall is set before the shared trigger, so one trigger covers both entering and leaving
        // the fall.
        animator.SetBool("isFall", isFall);
        animator.SetTrigger("isFallTrigger");
    }
}
