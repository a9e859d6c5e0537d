/*
 * Shows one gesture hint panel at a time for a tutorial. Callers set a duration and click target
 * through ShowWithDuration, which starts the Show coroutine by name. Show hides every panel, turns
 * on the one matching the gesture, records it in cur, then waits for the duration. OnEnable resets
 * the click flag and hides all panels, so a re-enabled overlay starts blank.
 */
using UnityEngine;
using System.Collections;

public class TutorialUI : MonoBehaviour {
    private int type = 0;
    private int path = 0;
    public GameObject leftPanel;
    public GameObject rightPanel;
    public GameObject upPanel;
    public GameObject downPanel;
    public GameObject riderPanel;
    public GameObject darkPanel;

    /// <summary>
    /// Last panel turned on; Hide does not clear it.
    /// </summary>
    public GameObject cur;

    private float duration;

    private Vector3 clickPos;

	void OnEnable () {
        mainCamera = Camera.main;
        showClick = false;
        Hide();


        
    }

    public GameObject clickTarget;
    public void SetData(int _type,int _path)
    {
        type = _type;
        path = _path;
    }

    public void ShowWithDuration(Gesture id = Gesture.Left, GameObject _clickTarget = null,float _duration = 2)
    {
        duration = _duration;

        clickTarget = _clickTarget;

        // Starting by string passes id as the single argument and allows stopping the coroutine by
        // the same name.
        StartCoroutine("Show",id);
    }

    public IEnumerator Show(Gesture id)
    {
        // Hiding first means only the newly chosen panel is visible.
        Hide();
        switch (id)
        {
            case Gesture.Left:
                ShowLeft();
                break;
            case Gesture.Right:
                ShowRight();
                break;
            case Gesture.Click:
                ShowClick();
                break;
            case Gesture.Up:
                ShowUp();
                break;
            case Gesture.Down:
                ShowDown();
                break;
            case Gesture.Dark:
                ShowDark();
                break;
            case Gesture.Slingshot_1:
                ShowSlingshot(1);
                break;
            case Gesture.SlingShot_2:
                ShowSlingshot(2);
                break;
            case Gesture.MeshRoom:
                ShowMeshRoom();
                break;
            case Gesture.River:
                ShowRiver();
                break;
            default:
                // Unlisted gestures leave all panels hidden.
                break;
        }

        // The panel stays up after the wait; the coroutine just ends, and the next Show or Hide
        // clears it.
        yield return new WaitForSeconds(duration);
    }

    Camera mainCamera;


    public void ShowLeft()
    {
        leftPanel.SetActive(true);
        cur = leftPanel;
    }
    public void ShowRight()
    {
        rightPanel.SetActive(true);
        cur = rightPanel;

    }
    public void ShowUp()
    {
        upPanel.SetActive(true);
        cur = upPanel;
    }
    public void ShowDown()
    {
        downPanel.SetActive(true);
        cur = downPanel;
    }
    public void ShowDark()
    {
        darkPanel.SetActive(true);
        cur = darkPanel;
    }

    /// <summary>
    /// Turns nothing on, so MeshRoom leaves every panel hidden after Show's Hide.
    /// </summary>
    public void ShowMeshRoom()
    {
    }
    public void ShowRiver()
    {
        riderPanel.SetActive(true);
        cur = riderPanel;
    }
    public void ShowSlingshot(int step)
    {
        // Step 1 reuses the down hint and step 2 the up hint; other steps show nothing.
        switch (step)
        {
            case 1:
                ShowDown();
                break;
            case 2:
                ShowUp();
                break;
        }
    }

    bool showClick = false;
    public void ShowClick()
    {
        showClick = true;
    }

    /// <summary>
    /// Turns off all six panels but leaves cur pointing at the last one shown.
    /// </summary>
    public void Hide()
    {
        leftPanel.SetActive(false);
        rightPanel.SetActive(false);
        
        upPanel.SetActive(false);
        downPanel.SetActive(false);
        darkPanel.SetActive(false);
        riderPanel.SetActive(false);
    }

    public UILabel contentLabel;
    bool showTip = false;
    float showTipTime = 0;
    /// <summary>
    /// Sets the tip text at once; the flag and time are only stored.
    /// </summary>
    public void ShowTip(string tipString, float time)
    {
        showTip = true;
        contentLabel.text = tipString;
        showTipTime= time;
    }
}
