/*
 * Spawns the particle prefab once at particleTr's position and rotation, as soon as animClip's
 * normalized time passes createTime. Enabling the object again resets isCreate, so it can spawn
 * once more.
 */
using UnityEngine;

// 动画播放完毕的回调，在动画最后关键帧放置回调方法
public class OnAnimationEnd : MonoBehaviour
{
    public AnimationClip animClip;
    public GameObject particle;

    private Animation anim;

    public Transform particleTr;
    public float createTime = 0.6f;


    public bool isCreate;


    private void OnEnable()
    {
        anim = animation;
        isCreate = false;
    }


    void Update()
    {
        if (particle != null && !isCreate)
        {
            if (anim[animClip.name].normalizedTime > createTime)
            {
                isCreate = true;
                Instantiate(particle, particleTr.position, particleTr.rotation);
            }
        }
    }
}
