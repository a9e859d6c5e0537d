/*
 * Receives the intro movie's animation events: it reparents the apple to the role's hand, hides
 * the apple, moves the NPC monkey out of view and plays the monkey king sound at this transform.
 */
using UnityEngine;
/// <summary>
/// 动画事件
/// </summary>
public class MovieEvent : MonoBehaviour
{
    public Weapon weapon;
    public GameObject[] GuangTouWeapon;
    public GameObject apple;
    public Transform hand;
    public GameObject monkey;
    // Use this for initialization
    void Start()
    {

    }

    public void ShowWeapon()
    {
    }

    //剧情动画-猴王拾取苹果
    public void PickUpApple()
    {
        apple.transform.parent = hand;
    }

    //猴王接近前隐藏苹果
    public void HideApple()
    {
        apple.SetActive(false);
    }

    //回收npc角色
    public void RecycleNpc()
    {
        // Shifting it 10000 units up moves it out of view without deactivating it.
        monkey.transform.position += 10000 * Vector3.up;
    }

    public void PlaySoundKingOfMonkey()
    {
        SoundManager.instance.GetCurSound(SoundManager.instance.KingOfMonkeySound, transform);
    }
}
