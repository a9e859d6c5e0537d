/*
 * Routes skill and prop requests to the player's skill control. Driver, pet and role skills are
 * gated by canUseSkill, which Awake sets false. Props act only after Initialize has cached the
 * player. Prop durations pass through AdditionManager before reaching the skill control, while the
 * SkillV2 methods broadcast a UsePetSkillEvent carrying the skill's duration through
 * GameEventDispatcher.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour {

    static SkillManager instance;

    public int petSkillID;
    private float curPetSkillCD = 0;

    private SkillV2 driverSkill = null;
    private float driverSkillCD = 0;

    public bool canUseSkill;

    public PlayerControl player;

    public static SkillManager Instance {
        get {
            return instance;
        }
    }

    void Awake() {
        // The last SkillManager to run Awake becomes the static instance.
        instance = this;
        // Skills stay blocked until canUseSkill is set true, which nothing in this class does.
        canUseSkill = false;
        InitData();
    }

    void InitData() {

    }

    public void Initialize() {
            Debug.Log("SKILL MANAGER!");

            // UseProp needs this cached player; without it UseProp applies no effect and returns
            // 10.
            player = PlayerControl.Instance;
    }

    public void UseDriverSkill( int _skillID, CharacterControl _skillUser) {

        if (canUseSkill) {

            if (_skillUser != null)
                _skillUser.skillControl.UseDriverSkill(_skillID);
        }

    }

    public void UsePetSkill(int _skillID = -1, CharacterControl _skillUser = null) {

        if (canUseSkill) {

            // The pet skill runs only when _skillUser is null, and then on the PlayerControl
            // instance; a non-null user does nothing.
            if (_skillUser == null)


                PlayerControl.Instance.skillControl.UsePetSkill( _skillID);
        }
    }

    void getPetSKillInfo(int _skillID = -1) {
    }

    void getDriverSkillInfo(int _skillID) {
    }

    public bool UseRoleSkill(bool release, int _skillID = -1) {
        if (canUseSkill) {
            // When canUseSkill is false this returns false without calling the skill control.
            return PlayerControl.Instance.skillControl.UseRoleSkill(_skillID , release);
        }
        return false;
    }


    #region prop effect
    public float UseProp(PropType type, float _duration = 10f) {

        // Returned as is when player is null, whatever _duration was passed.
        float duration = 10f;

        if (player != null) {
            duration = AdditionManager.instance.CalcPropTimeResult(_duration);
            Debug.Log("UseProp:, normal:" + _duration + ", added:" + duration);

			// Prop types without a case apply nothing but still return the adjusted duration.
			switch(type)
			{
			case PropType.MAGNET:
                // Magnet and shield set the launcher to PLAYER; double coins leaves it unchanged.
                player.skillControl.skillLauncher = SkillLauncher.PLAYER;
				player.skillControl.UseMagnet(duration, SkillLauncher.PLAYER);
				break;
			case PropType.SHIELD_SKILL:
                player.skillControl.skillLauncher = SkillLauncher.PLAYER;
				player.skillControl.EquipShield(duration);
				break;
			case PropType.X2_COINS:
				player.skillControl.UseDoubleCoin(duration);
				break;
			} 
        }
        return duration;
    }
    public void SpeedUp(SkillV2 skill) {
        // Each of these reads skill.duration, so skill must not be null.
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.SPEEDUP, skill.duration));
    }
    public void RideDriver(SkillV2 skill) {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.RIDE_DRIVER, skill.duration));
    }
    public void FlyByPet(SkillV2 skill) {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.FLY_BY_PET, skill.duration));
    }
    public void GrowUp(SkillV2 skill) {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.GrowUp, skill.duration));
    }
    public void UseMagnet(SkillV2 skill) {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.MAGNET, skill.duration));
    }
    public void ClearObstacle(SkillV2 skill) {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.CLEANOBSTACLE, skill.duration));
    }
    public void ObstacleToGold(SkillV2 skill) {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.OBSTACLE_TO_GOLD, skill.duration));
    }
    public void EquipShield(SkillV2 skill) {
        GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.SHIELD, skill.duration));
    }

    #endregion

}
