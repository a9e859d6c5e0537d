using UnityEngine;

/// <summary>
/// Shakes the game camera it sits on when the player is hurt (AvatarPlayer calls
/// SC_shakeCamera.shakeCamera()): for shakeTime seconds the camera is moved about its rest
/// position by up to shakeRange, then put back.
/// </summary>
public class SC_shakeCamera : MonoBehaviour
{
    static SC_shakeCamera instance;
    public float shakeTime = 0.3f;
    public float shakeRange = 0.2f;
    float curShakeTime = 0f;
    Vector3 restPosition;

    void Awake()
    {
        instance = this;
    }

    public static void shakeCamera()
    {
        if (instance == null) return;
        if (instance.curShakeTime <= 0f)
            instance.restPosition = instance.transform.localPosition;
        instance.curShakeTime = instance.shakeTime;
    }

    void Update()
    {
        if (curShakeTime <= 0f) return;
        curShakeTime -= Time.deltaTime;
        if (curShakeTime > 0f)
            transform.localPosition = restPosition + Random.insideUnitSphere * shakeRange;
        else
            transform.localPosition = restPosition;
    }
}
