/*
 * Plays a map page's reveal group by group. PlayAnima hides every listed object, then
 * PlayNextGroup shows one group's objects and counts how many are still animating. Stage nodes
 * (MapItem) chain ground, path points and, when open, stars through callbacks; other objects
 * finish at once. Each finish calls OnItemEnd, and the last one starts the next group. When the
 * groups run out, onFinished is called.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A map page's opening animation: its groups show one after another; in a group every object
/// shows at once, and a stage node among them grows its ground, then draws its path points, then
/// (when open) its stars. isAnimaFinished is false while it plays.
/// </summary>
public class MapAnimationControl : MonoBehaviour
{
    public List<AnimaGroup> groups = new List<AnimaGroup>();
    public float backDuration = 0.3f;
    public float pointDuration = 0.05f;
    public float starDuration = 0.2f;
    public AnimationCurve backCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve starCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public bool isAnimaFinished = true;

    private CallBack_Void onFinished;
    private int curGroup;
    private int playing;

    public void PlayAnima(CallBack_Void onFinished)
    {
        this.onFinished = onFinished;
        isAnimaFinished = false;
        foreach (AnimaGroup group in groups)
        {
            foreach (GameObject item in group.items)
            {
                if (item != null)
                {
                    item.SetActive(false);
                }
            }
        }
        // It starts at -1 so the first increment in PlayNextGroup lands on group 0.
        curGroup = -1;
        PlayNextGroup();
    }

    private void PlayNextGroup()
    {
        curGroup++;
        if (curGroup >= groups.Count)
        {
            isAnimaFinished = true;
            if (onFinished != null)
            {
                onFinished();
            }
            return;
        }
        List<GameObject> items = groups[curGroup].items;
        // The count is one more than the items. The extra end, called after the loop, stops a node
        // that finishes at once from starting the next group mid-loop, and it lets an empty group
        // move on. With 2 items: 3, the two ends bring it to 1, and the final end brings it to 0.
        playing = items.Count + 1;
        foreach (GameObject item in items)
        {
            if (item != null)
            {
                item.SetActive(true);
                MapItem node = item.GetComponent<MapItem>();
                if (node != null)
                {
                    PlayNode(node);
                    continue;
                }
            }
            // A null object, or one without a MapItem, counts as finished at once.
            OnItemEnd();
        }
        OnItemEnd();
    }

    private void PlayNode(MapItem node)
    {
        // Whether the node is open is read from its first star's active state. A node with no
        // stars counts as closed.
        bool open = node.spStars.Count > 0 && node.spStars[0].gameObject.activeSelf;
        node.HidePoint();
        node.PlayBackAnima(backDuration, backCurve, delegate()
        {
            node.PlayPointAnima(pointDuration, delegate()
            {
                if (open)
                {
                    node.PlayStarAnima(starDuration, starCurve, OnItemEnd);
                }
                else
                {
                    OnItemEnd();
                }
            });
        });
    }

    private void OnItemEnd()
    {
        if (--playing == 0)
        {
            PlayNextGroup();
        }
    }
}

[System.Serializable]
public class AnimaGroup
{
    public List<GameObject> items = new List<GameObject>();
}
