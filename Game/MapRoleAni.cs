/*
 * Runs a role figure between two ground animators on the map. PlayGroundOpen starts a jump
 * sequence and PlayGroundClose a down sequence; each coroutine switches the ground objects and
 * triggers start on one ground animator. After timeDelay, PlayRoleAni shows the role at a given
 * scale and triggers its animation. Awake fetches all three animators, so the referenced objects
 * must be assigned.
 */
using UnityEngine;
using System.Collections;

public class MapRoleAni : MonoBehaviour
{
    public GameObject rlGroundOpen;
    private Animator aniOpen;
    public GameObject rlGroundClose;
    private Animator aniClose;
    public GameObject rlRole;
    [HideInInspector]
    public Animator roleAni;
    public TweenScale tc;
    public int curIndex;
    public MapRoleAniStatue mStatue;
    public void Init(bool bigger)
    {
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Parents this object to the target at a fixed local offset and records the index.
    /// </summary>
    public void SetTarget(GameObject target, int index)
    {
        curIndex = index;
        transform.parent = target.transform;
        transform.localPosition = new Vector3(-5, 30, -100);
    }
    void Awake()
    {
        aniOpen = rlGroundOpen.GetComponent<Animator>();
        aniClose = rlGroundClose.GetComponent<Animator>();
        roleAni = rlRole.GetComponent<Animator>();
    }
    public void PlayGroundOpen()
    {
        mStatue = MapRoleAniStatue.Jump;
        gameObject.SetActive(true);
        rlRole.SetActive(false);
        StartCoroutine(PlayJump());
    }
    IEnumerator PlayJump()
    {
        yield return null;
        rlGroundClose.SetActive(false);
        rlGroundOpen.SetActive(false);
        // After 0.3 s the open ground is shrunk to zero and the close ground is shown and
        // triggered; the role then appears at scale 0.01.
        yield return new WaitForSeconds(0.3f);
        rlGroundOpen.transform.localScale = Vector3.zero;
        rlGroundClose.SetActive(true);
        aniClose.SetTrigger("start");
        StartCoroutine(PlayRoleAni("jump", 0.01f));
    }
    public float timeDelay = 0.3f;


    /// <summary>
    /// With hdie true (the default), the object is activated and the role hidden first. With false,
    /// the role keeps its visibility until PlayRoleAni shows it at scale 25.
    /// </summary>
    public void PlayGroundClose(bool hdie = true)
    {
        if (hdie)
        {
            gameObject.SetActive(true);
            rlRole.SetActive(false);
        }
        mStatue = MapRoleAniStatue.Dwon;
        StartCoroutine(PlayDown(hdie));
    }

    IEnumerator PlayDown(bool hdie=true)
    {
        yield return null;
        rlGroundClose.SetActive(false);
        rlGroundOpen.SetActive(true);
        rlGroundOpen.transform.localScale = Vector3.one;
        aniOpen.SetTrigger("start");
        if (hdie)
        {
            rlRole.SetActive(false);
        }
        StartCoroutine(PlayRoleAni("down", 25));
    }

    IEnumerator PlayRoleAni(string name, float scale)
    {
        yield return new WaitForSeconds(timeDelay);
        rlRole.transform.localScale = scale * Vector3.one;
        rlRole.SetActive(true);
        if (roleAni != null)
        {
            roleAni.SetTrigger(name);
        }
    }
}
