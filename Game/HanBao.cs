/*
 * Entering the trigger hides this object and its children, then plays a panel animation, a coin
 * sound and a gold display, each skipped when its manager or panel is missing.
 */
using UnityEngine;
public class HanBao : MonoBehaviour
{
    private void OnTriggerEnter(Collider player)
    {
        gameObject.SetActiveRecursively(false);
        if(UIManager.instance != null)
            UIManager.instance.CallPanelFunction("BearGameRunPanel", "PlayBingGanAni", "2_0_0");
        if (MusicManager.instance!=null)
        {
            MusicManager.instance.PlayCoin();
        }
        if (UIManager.instance != null && UIManager.instance.GetPanel("BearGameRunPanel")!=null)
        {
            UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("ShowGold50", gameObject,SendMessageOptions.DontRequireReceiver);
        }
    }
}
