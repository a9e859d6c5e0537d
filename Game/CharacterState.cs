/*
 * Base component for character movement states; subclasses override the movement, acceleration,
 * bounce, hit and input hooks, which do nothing here. Awake caches the Character and
 * CharacterController from the same GameObject, and Init sets Self. Every instance shares one
 * static speedMultiplier.
 */
using UnityEngine;

public abstract class CharacterState : MonoBehaviour
{
    [HideInInspector]
    public Transform Self;
    [HideInInspector]
    public Character character;
    [HideInInspector]
    public CharacterController characterController;

    public float speed = 0;
    /// <summary>
    /// Static, so every state instance reads and eases the same value.
    /// </summary>
    public static float speedMultiplier = 0;    // 疯狂移动时的移动速度系数
    public float shiftSpeed = 20;           //移动速度系数
    //切换左右过程中人物是否可控制
    public bool canControl = true;

    public void Awake()
    {
        character = GetComponent<Character>();
        characterController = GetComponent<CharacterController>();
    }

    public virtual void Init()
    {
        Self = transform;
    }

    public virtual void Move()
    {

    }

	public virtual void StartAcc(float accTime = 0f){
	}
	
	public virtual void StopAcc(){
	}

	public virtual void BounceToPosition(Vector3 start, Vector3 target, float speedX, float gravity)
	{
	}
	
	public virtual void HandleCriticalHit()
	{	
	}
    
    public virtual void HandleDoubleTap()
    {
    }

	public virtual void HandleSwipe(SwipeDir swipeDir)
	{
	}

    /// <summary>
    /// rollTime counts down each frame, and isRoll clears only once it drops below zero.
    /// </summary>
    public virtual void UpdateLate()
    {
        if (character.isRoll)
        {
            character.rollTime -= Time.deltaTime;
            if(character.rollTime < 0)
            {
                character.isRoll = false;
            }
        }
    }

    public virtual Vector3 GetMoveDirect()
    {
        return Vector3.forward;
    }

    /// <summary>
    /// Each call moves the multiplier a Time.deltaTime fraction of the remaining gap. For example,
    /// with a 0.02s frame it goes from 0 toward a target of 1 and reaches 0.02. While flying,
    /// flySpeedMultiplier replaces the target.
    /// </summary>
    public virtual void UpdateSpeedMultiper(float target = 1)
    {
        if (character.isFly)
            speedMultiplier = Mathf.Lerp(speedMultiplier, character.flySpeedMultiplier, Time.deltaTime);
        else
            speedMultiplier = Mathf.Lerp(speedMultiplier, target, Time.deltaTime);
    }


    public virtual bool PauseActiveModifiers { get { return false; } }
}
