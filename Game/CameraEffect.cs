/*
 * Shows a random water-droplet texture on a camera plane and fades its tint alpha up quickly and
 * then down slowly. CamEffect starts one cycle, and Update drives it, hiding the plane when the
 * alpha reaches zero.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour
{

    public Texture2D[] WaterDroplets;
    int ID;
    public Material DropletMat;
    public Color TempColor;
    /// <summary>
    /// Enabled marks a running cycle. Timer means the alpha is still rising, and it is reset to
    /// true on every frame while no cycle runs.
    /// </summary>
    bool Enabled = false, Timer = false;
    float time = 0;
    public CameraEffectPlane camPlane;
    public GameObject Sun;

    float AppearSpeed = 4;
    float DisappearSpeed = 0.4f;
    float maxAlpha = 0.5f;

    void Awake()
    {
        if (DropletMat)
            DropletMat.SetColor("_TintColor", TempColor);
    }
    void Start()
    {
        if (QualityManager.isLow)
        {
            Sun.SetActive(false);
        }
    }

    void Update()
    {
        if (Enabled)
        {
            // Time rises at 4 per second and switches to falling at 0.5, so a rise takes about
            // 0.125 s. It can pass 0.5 by one frame's step, for example 0.48 + 0.08 = 0.56 with 20
            // ms frames.
            if (time >= maxAlpha)
                Timer = false;

            if (Timer)
                time += (Time.deltaTime * AppearSpeed);
            else
                time -= (Time.deltaTime * DisappearSpeed);

            // Falling at 0.4 per second from 0.5 takes about 1.25 s before the plane is hidden.
            if (time <= 0)
            {
                Timer = true;
                Enabled = false;
                if (camPlane.WaterDroplet != null)
                    camPlane.WaterDroplet.SetActive(false);
            }

            TempColor.a = time;
            if (DropletMat)
                DropletMat.SetColor("_TintColor", TempColor);
        }
        else
            Timer = true;


        time = Mathf.Clamp01(time);//时间只存在0~1之中
    }

    public void CamEffect()
    {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length-1.
        // The array needs at least one texture.
        ID = Random.Range(0, WaterDroplets.Length);
        DropletMat.SetTexture("_MainTex", WaterDroplets[ID]);
        if (camPlane.WaterDroplet != null)
            camPlane.WaterDroplet.SetActive(true);
        Timer = true;
        Enabled = true;
        time = 0;
    }
}
