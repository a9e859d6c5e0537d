/*
 * Acts as a trigger zone for the object that is both tagged and named "Player". On entry it either
 * sends this component's camera settings to CameraFollow or asks CameraFollow to restore its
 * earlier settings. Nothing happens when CameraFollow has no instance, or when GameControl is in
 * level mode and LevelModelManager reports the level complete.
 */
using UnityEngine;

public class CameraParameterRecorder : MonoBehaviour {

    public float distance = 8.99f;
    public float height = 3.45f;
    public float shiftAngle = 0;
    public float distanceDamping = 10;
    public float heightDamping = 1;
    public float shiftDamping = 3;
    public bool isFollowTarget = true;
    public bool isLerpDamping = false;
    public float lerpDamping = 1f;
    public bool isAutoReset = false;
    public float duration = -1f;
    public bool isAutoRotate = true;

    /// <summary>
    /// 恢复之前的参数
    /// </summary>
    public bool restorePreParam;



    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && other.gameObject.name == "Player")
        {
            // The empty branch makes entry do nothing only when both singletons exist and report
            // level mode and completion. If either one is null, the camera change still runs.
            if (GameControl.instance != null && GameControl.instance.isLevelMode && LevelModelManager.Instance != null && LevelModelManager.Instance.isComplete)
            {                
            }
            else
            {
                if (CameraFollow.Instance != null)
                {
                    if (restorePreParam == false)
                    {
						// Without auto reset, the field itself is set to -1 (its default), so that
						// value reaches replaceCameraParam whatever the Inspector held.
						if(isAutoReset == false)
                            duration = -1f;

                        // A new CameraParam is built on each entry from the Inspector fields.
                        // isAutoReset and duration are not copied into it; the duration travels as
                        // a separate argument.
                        CameraParam tmpParam=new CameraParam();
                        tmpParam.distance = distance;
                        tmpParam.height = height;
                        tmpParam.shiftAngle = shiftAngle;
                        tmpParam.distanceDamping = distanceDamping;
                        tmpParam.shiftDamping =shiftDamping;
                        tmpParam.isFollowTarget = isFollowTarget;
                        tmpParam.heightDamping = heightDamping;
                        tmpParam.isLerpDamping = isLerpDamping;
                        tmpParam.lerpDamping = lerpDamping;
                        tmpParam.isAutoRotate = isAutoRotate;
                        CameraFollow.Instance.replaceCameraParam(tmpParam,true,duration);

                    }
                    else
                    {
                        // When restorePreParam is set, none of the camera fields above are read.
                        CameraFollow.Instance.RestoreCameraParam();
                    }
                }
            }
        }
    }
	
}
