using UnityEngine;

/// <summary>
/// 使王子农飘起来
/// </summary>
public class PetWavePosition : MonoBehaviour
{
    public float timeScale = 1;
    public float positionScale = 1;
    Transform self;
    // Use this for initialization
    void Start()
    {
        this.self = this.transform;
    }

    // Update is called once per frame
    void Update()
    {
        // The sine term is added to the current y every frame rather than to a fixed base, so the
        // height drifts with frame rate instead of returning to a rest point.
        this.self.localPosition = new Vector3(this.self.localPosition.x, this.self.localPosition.y + Mathf.Sin(Time.time / this.timeScale) * this.positionScale, this.self.localPosition.z);
    }
}
