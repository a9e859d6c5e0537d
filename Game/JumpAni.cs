/*
 * Forwards StartToJump to the JumpAniNpc on body, which starts its movement.
 */
using UnityEngine;
//外卖起飞
public class JumpAni : MonoBehaviour {


    public GameObject body;
    public void StartToJump()
    {
        body.GetComponent<JumpAniNpc>().StartToMove();
    }
}
