using UnityEngine;

/// <summary>
/// Tells its screen of a horizontal swipe (VIPUI and MainUI page with it): mOnSliderListener gets
/// isLeft true when the finger moved left, false when it moved right. A swipe is a press and its
/// release at least MIN_DISTANCE pixels apart, more across than up or down.
/// </summary>
public class TouchListener : MonoBehaviour
{
    private const float MIN_DISTANCE = 50f;

    public CallBack_Void_B mOnSliderListener;

    private bool mPressed = false;
    private Vector3 mPressPos;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mPressed = true;
            mPressPos = Input.mousePosition;
        }
        else if (mPressed && Input.GetMouseButtonUp(0))
        {
            mPressed = false;
            Vector3 move = Input.mousePosition - mPressPos;
            if (Mathf.Abs(move.x) >= MIN_DISTANCE && Mathf.Abs(move.x) > Mathf.Abs(move.y) && mOnSliderListener != null)
            {
                mOnSliderListener(move.x < 0);
            }
        }
    }
}
