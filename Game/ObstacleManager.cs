/*
 * Handles the player's trigger contacts: by tag it fires springboard jumps, camera effects, shield
 * and magnet pickups, and obstacle or bomb hits. Player flags read in Start decide whether a hit
 * costs 1.5 health or breaks the object with smoke for 50 points.
 */
using UnityEngine;

public class ObstacleManager : MonoBehaviour {

    public GameObject boatCtrl;
    public CameraEffect cameraEffect;

    public GameObject shipControl;

    /// <summary>
    /// Set in Awake; a later instance replaces an earlier one.
    /// </summary>
    public static ObstacleManager instance;
    public Healthy healthy;

    public GameObject SmokePrefab;

	public Transform magnetTarget;

    private PlayerFlags playerFlags;

	void Awake(){ 
		instance = this;
	}
    void Start()
    {
        playerFlags = GameControl.instance.playerFlags;
    }

    public GameRunUI gameRun;
    private GameObject hitObj;
    void OnTriggerEnter(Collider hit)
    {
        // Tags are tested one after another with no else, so each matching check runs.
        hitObj = hit.gameObject;
		if(hitObj.CompareTag("Obstacle")){  
            OnTriggerObstacle(hitObj);
		}
		if(hitObj.CompareTag("Springboard")){  
			boatCtrl.SendMessage("Jump", "jump");	
            CameraFollowSc.self.StartSpeedEffect(1);
            cameraEffect.CamEffect();
		}
		if(hitObj.CompareTag("Bomb_Trigger"))
		{
            cameraEffect.CamEffect();
		}
		if(hitObj.CompareTag("Bomb"))
		{
            Debug.Log("被炸到");
            // A bomb hurts unless a shield or shark ride is active; when protected it is broken
            // with smoke and scores 50, and the shield is spent only when not riding a shark.
            if (!playerFlags.isShield && !playerFlags.isRideShark)
            {
                healthy.HasHit(1.5f);
                CameraFollowSc.self.EnabledPingPong = true;
            }
            else
            {
                if (!playerFlags.isRideShark && playerFlags.isShield)
                {
                    PowerupManager.instance.DestroyShield();
                }
                DisableObstacleWithSmoke(hit.gameObject);
                DynamicData.RunScore += 50;
            }
            // Camera ping-pong and effect run for every bomb, damaging or not.
            CameraFollowSc.self.EnabledPingPong = true;
            cameraEffect.CamEffect();
		}
		if(hitObj.CompareTag("Waterfall"))
		{ 
			cameraEffect.CamEffect();
		}
        if (hitObj.CompareTag("Shield"))
        {
            // Shield and magnet pickups are deactivated in place before the powerup is equipped.
            hitObj.SetActive(false);
            PowerupManager.instance.EquipShield();
        }
        if (hitObj.CompareTag("Magnet"))
        {
            hitObj.SetActive(false);
            PowerupManager.instance.EquipMagnet();
        }
	}

    private void OnTriggerObstacle(GameObject obj)
    {
        // Same rule as bombs, but the camera ping-pong and effect run only when damage is taken.
        if (!playerFlags.isShield && !playerFlags.isRideShark)
        {
			healthy.HasHit(1.5f);
            CameraFollowSc.self.EnabledPingPong = true;
            cameraEffect.CamEffect();
		}
		else
		{
            if (!playerFlags.isRideShark && playerFlags.isShield)
            PowerupManager.instance.DestroyShield();
            DisableObstacleWithSmoke(obj);
            DynamicData.RunScore += 50;
		}
    }

    private void DisableObstacleWithSmoke(GameObject obstacle)
    {
        // GameRunUI is looked up once from the BearGameRunPanel panel and then cached.
        if (gameRun == null)
            gameRun = UIManager.instance.GetPanel("BearGameRunPanel").GetComponent<GameRunUI>();
        // Objects with MoveObstaclesCtrl show smoke at their child transform rather than at the
        // root.
        MoveObstaclesCtrl moveObstacles = obstacle.GetComponent<MoveObstaclesCtrl>();
        if (moveObstacles != null)
        {
            gameRun.ShowBrokenSmoke(moveObstacles.child.position);
        }
        else
        {
            gameRun.ShowBrokenSmoke(obstacle.transform.position);
        }
        obstacle.SetActive(false);
    }
}
