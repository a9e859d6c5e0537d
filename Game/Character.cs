/*
 * Holds the player character's state flags and tuning values and moves it relative to a lane
 * chosen by trackId, which stays in -1..1. ChangeTrack updates trackId and records a swipe in
 * directInput. CheckTrack later reads that swipe to step positionStand between Left, Middle and
 * Right, then clears it. MoveToPoint steers the CharacterController toward a point from the rowing
 * boat control, offset sideways by the current lane. Start must run before MoveToPoint, because it
 * caches the CharacterController; speed, road width and gravity come from playerCtrl.
 */
using UnityEngine;

public class Character : MonoBehaviour
{

    public CharacterControl playerCtrl;

    [HideInInspector]
    public CharacterController characterController;
    public SkillControl skillCtrl;


    private Position positionStand;
    private SwipeDir directInput;
    [HideInInspector]
    public TurnDir turnInput;

    [HideInInspector]
    public float y;

    public Healthy healthy;
    public bool isCanShift = true;
    /// <summary>
    /// Lane index kept in -1..1 by ChangeTrack; MoveToPoint multiplies it by playerCtrl.roadWidth
    /// to get the sideways offset.
    /// </summary>
    public int trackId;

    public bool isInvicinble;
    public bool isGrowUp;
    public bool isRideShark;
    public bool isShield;
    public bool isMagnet;
    public bool isMusic;

    public bool isSkillEquip;

    public bool isRide;
    public bool isRideStop;
    public bool isClimp;
    public bool isSpeedUp;
    public bool isJump;
    public bool isRoll;
    public bool isFly;
    public bool isFall;
    public bool isBounce;
    public bool isShot;

    public bool isCanControl = true;
    public bool isSnowing = false;
    public bool isDriverTiger = false;

    public float rollTime;
    public float MaxRollTime = 1.0f;
    public float acceleratorTime;
    public float MaxAccTime = 0.6f;

    public float warpTime;

    [HideInInspector]
    public float flyHeight;
    [HideInInspector]
    public float flySpeedMultiplier;
    [HideInInspector]
    public float flySpeed; 
    private Vector3 shiftDistance;
    private Vector3 targetPosition;
    private Vector3 moveDir;
    public float magnetDis = 25;

    /// <summary>
    /// Used as a look-ahead time in MoveToPoint: the aim point sits currentSpeed * changeTrackTime
    /// ahead.
    /// </summary>
    public float changeTrackTime = 0.5f;

    // Use this for initialization
    public void Start()
    {
        characterController = GetComponent<CharacterController>();
        skillCtrl = GetComponent<SkillControl>();
    }

    void JumpSeccond()
    {
        moveDir.y += playerCtrl.verticalSpeed * 1.15f;
    }


    public void ChangeTrack(int track)
    {
        // The sum is clamped, so extra swipes toward an edge are absorbed. For example, trackId 1
        // plus track 1 gives 2, which is clamped back to 1, yet directInput is still set to Right.
        trackId += track;
        if (trackId < -1) trackId = -1;
        else if (trackId > 1) trackId = 1;
        // Only exactly -1 or 1 record a swipe; any other value changes trackId but leaves
        // directInput as it was.
        if (track == -1)
        {
            directInput = SwipeDir.Left;
        }
        else if (track == 1)
        {
            directInput = SwipeDir.Right;
        }
    }

    public void SetTurnInput(TurnDir turnInput)
    {
        this.turnInput = turnInput;
    }

    public void MoveToPoint()
    {
       
            Vector3 point = GameControl.instance.rowingBoatControl.getTargetPosition();
            // Exact equality with the target skips movement and gravity for this frame.
            if (point == transform.position)
                return;
            Vector3 nextPoint = point - transform.position;
            Vector3 forword = nextPoint.normalized*playerCtrl.currentSpeed*changeTrackTime;
            Vector3 ns1 = transform.position + nextPoint.normalized*playerCtrl.currentSpeed* changeTrackTime;
            // Rotating the forward vector 90 degrees about Vector3.up gives the sideways axis.
            // With currentSpeed 10, changeTrackTime 0.5, trackId 1 and roadWidth 2, the aim point
            // is 5 units ahead and 2 units to the side.
            Vector3 ns2 = ns1 + (Quaternion.AngleAxis(90, Vector3.up) * forword).normalized * trackId*playerCtrl.roadWidth;
            // The step is the direction toward that aim point, scaled to one frame of travel, so
            // the character moves currentSpeed * deltaTime regardless of how far off the lane it
            // is.
            Vector3 ns3 = (ns2 - transform.position).normalized * playerCtrl.currentSpeed*Time.deltaTime;
            moveDir = nextPoint.normalized*playerCtrl.currentSpeed * Time.deltaTime;

            if (characterController.isGrounded)
            {
                // The vertical accumulator is reset only once it has fallen below -5 while
                // grounded; while airborne it keeps decreasing by gravity each frame.
                if (y < -5f)
                {
                    y  =0;
                }
            }
            else
            {
                y -= playerCtrl.gravity * Time.deltaTime;
            }

            characterController.Move(ns3);

      
    }

    public TrackInfo GetMoveDirection(Vector3 position)
    {
        // Passes playerCtrl.changeCurGround and playerCtrl to GroundManager, which decides the
        // track info for the position.
        return GroundManager.instance.GetMoveDirection(position, playerCtrl.changeCurGround, playerCtrl);
    }

    /// <summary>
    /// 获取当前位置的轨道id
    /// </summary>
    /// <returns></returns>
    public int GetCurrrentTrackIdByPos()
    {
        return 0;
    }

    /// <summary>
    /// 检查方向
    /// </summary>
    private void CheckTrack()
    {
        // Moves positionStand one lane per swipe. A swipe toward an edge the character already
        // occupies (Left then Left) leaves it unchanged.
        if (positionStand == Position.Middle)
        {
            if (directInput == SwipeDir.Right)
            {
                if (characterController.isGrounded)
                {
                }
                positionStand = Position.Right;
            }
            else if (directInput == SwipeDir.Left)
            {
                if (characterController.isGrounded)
                {
                }
                positionStand = Position.Left;
            }

        }
        else if (positionStand == Position.Left)
        {
            if (directInput == SwipeDir.Right)
            {
                if (characterController.isGrounded)
                {
                }
                positionStand = Position.Middle;
            }
        }
        else if (positionStand == Position.Right)
        {
            if (directInput == SwipeDir.Left)
            {
                if (characterController.isGrounded)
                {
                }
                positionStand = Position.Middle;
            }
        }

        if (directInput == SwipeDir.Down)
        {
        }
        // Cleared on every call, so each recorded swipe is acted on at most once.
        directInput = SwipeDir.None;
    }
}
