using UnityEngine;

/// <summary>
/// 使王子农飘起来
/// </summary>
public class PetWavePosition : MonoBehaviour
{
    public float timeScale = 1;
    public float positionScale = 1;
    Transform self;
    float baseY;
    // Use this for initialization
    void Start()
    {
        this.self = this.transform;
        this.baseY = this.self.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        // The sine term is added to the fixed base y recorded at start, so the
        // height oscillates around that rest point.
        this.self.localPosition = new Vector3(this.self.localPosition.x, this.baseY + Mathf.Sin(Time.time / this.timeScale) * this.positionScale, this.self.localPosition.z);
    }
}
