/*
 * On enable it resets attributes, clears its timer and movement flag, and replays aniName from the
 * start. After StartToMove, each running update moves it up at unGravty and forward at
 * curAtt.speed per second.
 */
using UnityEngine;
//外卖起飞
public class JumpAniNpc : AvatarManager
{
    public float unGravty = 0;
    public float clearTime = 0;
    public float curClearTime = 0;
    public Animator ani;
    public string aniName;
    [HideInInspector]
    public bool startMove;
    public override void CopyToUpdate()
    {
        if (!startMove) return;
        // When curClearTime reaches clearTime the object is passed to GameObjectDiction.AddItem;
        // the timer only advances once movement has started.
        if (clearTime <= curClearTime)
        {
            GameObjectDiction.instance.AddItem(this.gameObject);
        }

        transform.position += Vector3.up * unGravty * Time.deltaTime;
        transform.position += Vector3.forward * curAtt.speed * Time.deltaTime;
        curClearTime += Time.deltaTime;
    }

    public override void CopyToOnEnable()
    {
        base.Reset();
        curClearTime = 0f;
        startMove = false;
        StartToJump();
    }

    public void StartToMove()
    {
        startMove = true;
    }

    public void StartToJump()
    {
        ani.Play(aniName, 0, 0);
    }
	
}
