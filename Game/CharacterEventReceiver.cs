/*
 * Listens for named character and ground events from GameEventDispatcher and applies each one to
 * the player or to the CharacterControl carried by the event, to the global Master state and to
 * the run UI. OnDestroy removes the same ten name and handler pairs that Awake adds. Each handler
 * casts the GameEvent, and sometimes the sender, to one concrete type without checking it, so
 * every sender must pass the type the handler expects. Obstacle hits and direct hurts follow the
 * same order of checks: invincibility, then shield, then a health hit through healthy.HasHit.
 */
using UnityEngine;

// 人物行为事件ID  人物的对象
public class CharacterEventReceiver : MonoBehaviour
{
    public void Awake()
    {
        // Each registration here has a matching removeListener in OnDestroy. Event strings must
        // match the sender's spelling exactly, so add or rename an event in both places.
        GameEventDispatcher.addListener("CHARACTER_STATE_CHANGE_EVT", new OnGameEvent(OnCharacterStateChange));
        GameEventDispatcher.addListener("CHARACTER_ACC_EVT", new OnGameEvent(OnCharacterAcc));
        GameEventDispatcher.addListener("CHARACTER_BOUNCE_EVT", new OnGameEvent(OnCharacterBounce));
        GameEventDispatcher.addListener("CHARACTER_GET_OBSTACLE_EVT", new OnGameEvent(OnCharacterGetObstacle));
        GameEventDispatcher.addListener("CHARACTER_DIE_EVT", new OnGameEvent(OnCharacterDie));
        GameEventDispatcher.addListener("CHARACTER_RESURRECTION_EVT", new OnGameEvent(OnResurrection));
        GameEventDispatcher.addListener("CHARACTER_GET_HURT_EVT", new OnGameEvent(OnCharacterHurt));
        GameEventDispatcher.addListener("CHARACTER_GET_DEATH_EVT", new OnGameEvent(OnCharacterDeath));
        GameEventDispatcher.addListener("CHARACTER_CHNAGE_TRACK_EVT", new OnGameEvent(OnCharacterChangeTrackHandle));
        GameEventDispatcher.addListener("GROUND_DRIVER_EVNET", new OnGameEvent (OnGroundDriverEvnetHandle));
    }
    


    public void OnDestroy()
    {
        GameEventDispatcher.removeListener("CHARACTER_STATE_CHANGE_EVT", new OnGameEvent(OnCharacterStateChange));
        GameEventDispatcher.removeListener("CHARACTER_ACC_EVT", new OnGameEvent(OnCharacterAcc));
        GameEventDispatcher.removeListener("CHARACTER_BOUNCE_EVT", new OnGameEvent(OnCharacterBounce));
        GameEventDispatcher.removeListener("CHARACTER_GET_OBSTACLE_EVT", new OnGameEvent(OnCharacterGetObstacle));
        GameEventDispatcher.removeListener("CHARACTER_DIE_EVT", new OnGameEvent(OnCharacterDie));
        GameEventDispatcher.removeListener("CHARACTER_RESURRECTION_EVT", new OnGameEvent(OnResurrection));
        GameEventDispatcher.removeListener("CHARACTER_GET_HURT_EVT", new OnGameEvent(OnCharacterHurt));
        GameEventDispatcher.removeListener("CHARACTER_GET_DEATH_EVT", new OnGameEvent(OnCharacterDeath));
        GameEventDispatcher.removeListener("CHARACTER_CHNAGE_TRACK_EVT", new OnGameEvent(OnCharacterChangeTrackHandle));
        GameEventDispatcher.removeListener("GROUND_DRIVER_EVNET", new OnGameEvent (OnGroundDriverEvnetHandle));
    }

    public void OnGroundDriverEvnetHandle (object obj , GameEvent gameEvent)
    {
        bool isShowSkillBtn = false;
        
		// True only when the event allows the driver and skillControl.canUseDriver also agrees.
		isShowSkillBtn = (gameEvent as GroundDriverEvent).isCanUseDriver && PlayerControl.Instance.skillControl.canUseDriver();
        
        //Boss战不显示skill按钮
        if (GameRunUI.instance != null)
        {
            // BossWar always hides the button. CatchNPC shows isShowSkillBtn, but only once
            // isLevelStart is set. Any other level, or no level manager at all, also requires
            // skillCanUse.
            if (LevelModelManager.Instance != null && 
                (LevelModelManager.Instance.type == LevelType.BossWar || LevelModelManager.Instance.type==LevelType.CatchNPC))
            {
                if (LevelModelManager.Instance.type == LevelType.CatchNPC)
                {
                    // If there is no CharacterManager, the button's visibility is left unchanged
                    // in CatchNPC.
                    if (CharacterManager.Instance != null)
                        GameRunUI.instance.SetSkillBtnvisiable(LevelModelManager.Instance.isLevelStart ? isShowSkillBtn : false);
                }
                else
                    GameRunUI.instance.SetSkillBtnvisiable(false);

            }
            else
            {
                GameRunUI.instance.SetSkillBtnvisiable(isShowSkillBtn && PlayerControl.Instance.skillControl.skillCanUse());
            }
        }


        if (!(gameEvent as GroundDriverEvent).isCanUseDriver)
        {
            // The else below binds to the isRide check, so level 1 skips both actions. Elsewhere,
            // riding ends all skills and takes precedence over flying, which only ends flight.
            if(LevelModelManager.Instance==null || (LevelModelManager.Instance!=null && LevelModelManager.Instance.levelID != 1))       //第一关特殊处理
              if (PlayerControl.Instance.character.isRide)
                PlayerControl.Instance.skillControl.endAllSkill();
            else if (PlayerControl.Instance.character.isFly){
                PlayerControl.Instance.skillControl.EndFly ();
            }
        }
    }

    public void OnCharacterDeath (object obj , GameEvent gameEvent)
    {
        // The death type carried by the event is passed straight to SetDead.
        PlayerControl.Instance.character.healthy.SetDead ((gameEvent as CharacterGetDeathEvent).deathType);
    }
    
    public void OnCharacterChangeTrackHandle(object obj, GameEvent gameEvent)
    {
        CharacterControl ctrl = (gameEvent as CharacterChangeTrackEvent).characterCtrl;
        // A null controller is ignored. Otherwise the character moves to targetTrackId, with 15.0f
        // as the second argument.
        if (ctrl != null)
            ctrl.MoveToTargetTrack((gameEvent as CharacterChangeTrackEvent).targetTrackId, 15.0f);
    }

    public void OnCharacterStateChange(object obj, GameEvent gameEvent)
    {
        CharacterControl characterControl = (gameEvent as CharacterStateChangeEvent).playerControl;
        switch ((gameEvent as CharacterStateChangeEvent).characterStateType)
        {
            case CharacterStateType.Running:
                // A repeated Running event does not reset a running state that is already active.
                // SplineRun, by contrast, resets every time and reads splineCtrl from the sender,
                // which must be a GroundManager.
                if (characterControl.characterState != characterControl.running)
                {
                    characterControl.running.Reset();
                    characterControl.characterState = characterControl.running;
                    Master.gameMode = GameMode.NormalRun;
                }

                break;

            case CharacterStateType.SplineRun:
                characterControl.splineRun.Reset((obj as GroundManager).splineCtrl);
                characterControl.characterState = characterControl.splineRun;
                Master.gameMode = GameMode.SplineRun;
                break;

        }

        // This flag is set even when the state type matches neither case.
        characterControl.changeCharacterState = true;
    }

    public void OnCharacterGetObstacle(object obj, GameEvent evt)
    {
        // Obstacle hits are ignored unless the game is Running.
        if (Master.GameState != GameState.Running)
            return;
        CharacterControl ctrl = (evt as CharacterGetObstacleEvent).playerControl;
        Character character;
        {
            character = ctrl.character;
        }

        // 金刚或者坚果的时候。就不销毁障碍物了
        if (character.isInvicinble || character.isDriverTiger || character.isRide || Master.GameState == GameState.LevelComplete)
        {
            // Invincible, tiger-driving or riding characters knock the obstacle flying and take no
            // damage.
            if (ctrl != null)
                ctrl.OnDestroyObstacle(false, false);
            (obj as ObstacleComponent).OnHitFly();
        }
        else if (character.isShield)
        {
            // A shield absorbs the hit: the shield is destroyed, the obstacle is destroyed, and
            // SetInvincible is called with 1.5f.
            if (ctrl != null)
                ctrl.OnDestroyObstacle(false, true);
            // 护盾时候碰到障碍物销毁护盾
            ctrl.skillControl.DestroyShield();

            // 设置角色无敌时间
            character.healthy.SetInvincible(1.5f, true);
            (obj as ObstacleComponent).OnDestroy();
        }
        else if (ctrl.characterData != null && !ctrl.characterData.canHitBuyOtherCharacter())
        {
            // When characterData reports that canHitBuyOtherCharacter is false, the obstacle is
            // destroyed but health is not checked.
            ctrl.OnDestroyObstacle(true, true);
            (obj as ObstacleComponent).OnDestroy();
        }
        else if (character.healthy != null)
        {
            // When HasHit(2.0f) returns false, no damage follows, but the obstacle below is still
            // destroyed. A health value of 0 or less means death, with the normal land death type;
            // anything above that means hurt.
            if (character.healthy.HasHit(2.0f))
            {
                // Only the player's hits shake the camera.
                if (ctrl.IsPlayer())
                    CameraFollow.Instance.ShakeCamera();

                if (character.healthy.HealthyValue <= 0)
                    ctrl.OnDead(DeathType.普通陆地死亡);
                else
                    ctrl.OnHurt();
            }

            // This uses Unity's object-to-bool conversion, not a plain null comparison.
            if (ctrl)
                ctrl.OnDestroyObstacle(true, true);
            (obj as ObstacleComponent).OnDestroy();
        }
    }

    //重构后停止加速，蘑菇加速，手动加速等等都会执行这里
    //奔跑，摇摆，超蘑菇，获取狼牙棒时候播放
    public void OnCharacterAcc(object obj, GameEvent evt)
    {
		if(Master.GameState == GameState.LevelComplete)
			return;
        
        // Acceleration is ignored after level completion, and an event with isAcc false does
        // nothing here.
        if ((evt as CharacterAccEvent).isAcc)
        {
            (evt as CharacterAccEvent).characterCtrl.characterState.StartAcc((evt as CharacterAccEvent).accTime);
        }
    }

    public void OnCharacterBounce(object obj, GameEvent evt)
    {
        CharacterBounceEvent ctrl = evt as CharacterBounceEvent;
        // The bounce parameters are forwarded unchanged to whatever state is currently active.
        ctrl.playerControl.characterState.BounceToPosition(ctrl.startPos, ctrl.target, ctrl.speedX, ctrl.gravity);
    }

    public void OnCharacterDie(object obj, GameEvent gameEvent)
    {
        // The BGM is paused and the death sound plays only when a MusicManager exists.
        Master.GameState = GameState.Die;

        PlayerControl.Instance.IfDie = true;

        if (MusicManager.instance != null)
        {
            MusicManager.instance.PauseBGM();
            MusicManager.instance.PlayDie();
        }
    }

    public void OnResurrection(object obj, GameEvent gameEvent)
    {
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.OnResurrect();
    }

    /// <summary>
    /// 受到伤害
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="gameEvent"></param>
    public void OnCharacterHurt(object obj, GameEvent gameEvent)
    {
        // This ignores the sender and the event and always acts on PlayerControl.Instance. An
        // invincible character is untouched. Unlike the obstacle path, a shield here is only
        // destroyed and no invincibility time is set.
        Character character = PlayerControl.Instance.character;
        if (character.isInvicinble)
        {
        }
        else if (character.isShield)
        {
            // 护盾时候碰到障碍物销毁护盾
            PlayerControl.Instance.skillControl.DestroyShield();
        }
        else
        {
            // The same 2.0f HasHit check and the same death or hurt split as the obstacle path
            // apply.
            if (character.healthy.HasHit(2.0f))
            {
                if (character.healthy.HealthyValue <= 0)
                    PlayerControl.Instance.OnDead(DeathType.普通陆地死亡);
                else
                    PlayerControl.Instance.OnHurt();
            }
        }
    }
}
