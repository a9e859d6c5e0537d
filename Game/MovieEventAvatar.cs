/*
 * Sits on a role model and forwards its animation events to the MovieEvent on the parent object,
 * which Start finds.
 */
using UnityEngine;

/// <summary>
/// 动画事件传递到role，做动画回调
/// </summary>
public class MovieEventAvatar : MonoBehaviour
{
    public MovieEvent model;
    private void Start()
    {
        // The parent needs a MovieEvent, because every forward call goes through model.
        model = transform.parent.GetComponent<MovieEvent>();
    }
    public void PickUpApple()
    {
        model.PickUpApple();
    }

    public void ShowWeapon()
    {
        model.ShowWeapon();
    }

    public void HideApple()
    {
        model.HideApple();
    }

    public void PlaySoundKingOfMonkey()
    {
        model.PlaySoundKingOfMonkey();
    }
}
