/*
 * Tutorial overlay that, each time it is enabled, registers itself as instance, shows a tip on a
 * 10 second timer plus the click panel, and starts slowing game time. Update lowers Time.timeScale
 * while isTimeSlow is set, keeps the click panel active once ShowClick was called, and hides the
 * tip text when its timer runs out. OnClose restores normal time and hides the panel.
 */
using UnityEngine;

public class TestPet : MonoBehaviour
{

    public static string Name = "TestPetPanel";


    public UILabel contentLabel;
    public GameObject textPanel;

    private Camera mainCamera;

    private bool isTimeSlow = false;
    public GameObject clickTarget;
    public GameObject clickPanel;

    public void Show()
    {
        Debug.Log("Show");
        UIManager.instance.ShowPanel(Name, 0);
    }

    void OnEnable()
    {
        instance = this;
        this.mainCamera = Camera.main;

        // Calls through instance, set just above, so both calls target this object.
        TestPet.instance.ShowTip("点击小手指，可以释放技能，穿越障碍！", 10);
        TestPet.instance.ShowClick();

        isTimeSlow = true;
    }

    public bool IsTimeSlow
    {
        get
        {
            return isTimeSlow;
        }
        set
        {
            isTimeSlow = value;
        }
    }





    public void OnClose()
    {
        isTimeSlow = false;
        // Restores full speed, since Update leaves the slowed scale in place once isTimeSlow is
        // false.
        Time.timeScale = 1f;
        UIManager.instance.HidePanel(Name);

    }

    bool showClick = false;

    void Update()
    {

        if (isTimeSlow)
        {
            if (Time.timeScale > 0)
            {
                // Time.deltaTime is itself scaled, so each step shrinks as time slows; at 60
                // frames per second and full speed the first step is about 0.0056.
                Time.timeScale -= Time.deltaTime / 3;
            }

        }
        if (showClick)
        {
            if (!clickPanel.activeSelf) clickPanel.SetActive(true);
        }
        if (showTip)
        {
            // Also counts scaled time, so the 10 second tip lasts longer in real time while time
            // is slowed.
            showTipTime -= Time.deltaTime;
            if (showTipTime < 0)
            {
                showTip = false;
                textPanel.SetActive(false);
            }
        }
    }



    public void ShowClick()
    {
        showClick = true;
        textPanel.SetActive(true);
    }
    public static TestPet instance;
    bool showTip = false;
    float showTipTime = 0;
    public void ShowTip(string tipString, float time)
    {
        textPanel.SetActive(true);
        showTip = true;
        contentLabel.text = tipString;
        showTipTime = time;
    }
}
