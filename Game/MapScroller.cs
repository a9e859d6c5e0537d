/*
 * Scrolls the map content vertically. Drags and ScrollTo set targetPos, and Update moves the
 * transform toward or onto it within the range minY to 0. generalCollider has to run as a
 * coroutine first, because Update does nothing until it sets isRegisterHeight. The static instance
 * is whichever scroller awoke last.
 */
using UnityEngine;
using System.Collections;


public class MapScroller : MonoBehaviour
{
    public static MapScroller instance;
    /// <summary>
    /// 位移目标坐标
    /// </summary>
    public Vector3 targetPos = new Vector3(0, 0, 0);
    public Transform _trans;
    /// <summary>
    /// 最低的y应该为-的，以保证滑动正确
    /// </summary>
    public float minY = 0f;
    public float panelHeight = 680;

    public bool isDragLocked = false;
    public void LockDrag(bool locked)
    {
        isDragLocked = locked;
    }
    private float maxHeight = 800;
    private bool isRegisterHeight = false;
    // Use this for initialization
    void Awake()
    {
        instance = this;
        _trans = transform;
    }
    //计算min值
    public IEnumerator generalCollider(float minY, float maxY)
    {
        yield return null;
        if (_trans == null)
        {
            _trans = transform;
        }
        maxHeight = maxY - minY;
        this.minY = -maxHeight + 1300;
        panelHeight = _trans.parent.GetComponent<UIPanel>().height;

        //生成本身collider 这种方式不错
        BoxCollider col = _trans.gameObject.AddComponent<BoxCollider>();

        col.size = new Vector3(720, maxHeight+200, 1);
        col.center = new Vector3(0, (maxY-200) / 2f, 0);
        if (maxHeight <= panelHeight)
        {
            _trans.localPosition = new Vector3(0, minY, 0);
            isRegisterHeight = false;
        }
        else
        {
            isRegisterHeight = true;
        }
    }
    private void OnPress(bool isPressed)
    {
        // On release, the target is pulled back to whichever bound the current position has
        // passed. Update also calls this every frame while smoothing.
        if (!isPressed)
        {
            if (_trans.localPosition.y < minY)
            {
                //拉到头矫正
                targetPos.y = minY;
            }
            else if (_trans.localPosition.y > 0)
            {
                targetPos.y = 0;
            }
        }
    }
    private void Validate()
    {
        if (_trans.localPosition.y < minY)
        {
            targetPos.y = minY;
        }
        else if (_trans.localPosition.y > 0)
        {
            targetPos.y = 0;
        }
    }
    private bool minFix = false;
    // Update is called once per frame
    void Update()
    {
        if (isRegisterHeight)
        {

            // Being within 20 units of either bound counts as near an edge, and then smoothing is
            // used even during a drag.
            if (Mathf.Abs(_trans.localPosition.y - minY) <= 20 || Mathf.Abs(_trans.localPosition.y) <= 20)
            {
                minFix = true;
            }
            else
            {
                minFix = false;
            }

            if (scroller || minFix)
            {
                // Each frame moves rate of the remaining distance: from 100 away it moves 10, then
                // 9, and so on. The speed therefore depends on the frame rate.
                _trans.localPosition += (targetPos - _trans.localPosition) * rate;
                OnPress(false);
            }
            else
            {
                // During a drag away from the edges, the position jumps straight to the target.
                // Validate clamps the target only when the current position is already out of
                // range.
                Validate();
                _trans.localPosition = targetPos;
            }
        }
    }
    public float rate = 0.1f;
    private bool isFixed = false;
    private bool scroller = false;
    /// <summary>
    /// 设置平滑移动到
    /// </summary>
    /// <param name="pos"></param>
    public void ScrollTo(Vector3 pos)
    {
        // Smoothing stays on until the next drag clears scroller.
        scroller = true;
        targetPos = pos;
    }
    /// <summary>
    /// 设置瞬时位置
    /// </summary>
    /// <param name="pos"></param>
    public void Reset(Vector3 pos)
    {
        // Setting both the target and the position means no smoothing follows.
        targetPos = _trans.localPosition = pos;
    }
    public virtual void OnDrag(Vector2 delta)
    {
        if (isDragLocked)
        {
            return;
        }
        // A drag cancels any ScrollTo and only its y component is applied.
        scroller = false;
        targetPos.y += delta.y;
    }
}
