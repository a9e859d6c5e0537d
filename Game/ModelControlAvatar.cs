/*
 * Relays calls to the ModelControl on the parent: Awake caches that component, and every public
 * method forwards to the same-named ModelControl method with no logic of its own. Animation events
 * call methods on components beside the Animator, so these pass-through methods let such events
 * reach the parent controller.
 */
using UnityEngine;

//创建这个类是为了让动画事件调动动画控制类的方法的
public class ModelControlAvatar : MonoBehaviour {

    public ModelControl model;
    void Awake()
    {
        
        // model is replaced here even if assigned beforehand, so the parent's ModelControl is the
        // one every call uses.
        model = transform.parent.GetComponent<ModelControl>();
    }
    public void PlayLeft1Attack()
    {
        model.PlayLeft1Attack();
    }
    public void PlayLeft2Attack()
    {
        model.PlayLeft2Attack();
    }
    public void PlayLeft3Attack()
    {
        model.PlayLeft3Attack();
    }
    public void PlayLeftOutAttack()
    {
        model.PlayLeftOutAttack();
    }
    public void PlayMiddleAttack()
    {
        model.PlayMiddleAttack();
    }
    public void PlayRight1Attack()
    {
        model.PlayRight1Attack();
    }
    public void PlayRight2Attack()
    {
        model.PlayRight2Attack();
    }
    public void PlayRight3Attack()
    {
        model.PlayRight3Attack();
    }
    public void PlayRightOutAttack()
    {
        model.PlayRightOutAttack();
    }
    /// <summary>
    /// Fire relays cover left 1 to 4, middle, and right 1 to 4.
    /// </summary>
    public void FireLeft1()
    {
        model.FireLeft1();
    }
    public void FireLeft2()
    {
        model.FireLeft2();
    }
    public void FireLeft3()
    {
        model.FireLeft3();
    }
    public void FireLeft4()
    {
        model.FireLeft4();
    }
    public void FireMiddle()
    {
        model.FireMiddle();
    }
    public void FireRight1()
    {
        model.FireRight1();
    }
    public void FireRight2()
    {
        model.FireRight2();
    }
    public void FireRight3()
    {
        model.FireRight3();
    }
    public void FireRight4()
    {
        model.FireRight4();
    }
    public void PlayLeftHitNpc()
    {
        model.PlayLeftHitNpc();
    }
    public void PlayRightHitNpc()
    {
        model.PlayRightHitNpc();
    }
    public void HitLeftNpc()
    {
        model.HitLeftNpc();
    }
    public void HitRightNpc()
    {
        model.HitRightNpc();
    }
    public void PlayWinGame()
    {
        model.PlayWinGame();
    }
}
