/*
 * Shows one task row of the task panel from a MainTaskModel and claims its reward. GetAward uses
 * the model kept by the last Refresh, so Refresh must run first.
 */
using UnityEngine;

public class AchievementListItem : MonoBehaviour
{

    MainTaskModel myModel;
    public UISprite awardSprite;
    public UILabel awardNeed;
    public UILabel awardType;
    public Transform gotBtn;
    public UILabel labBtn;

    public UISprite spLogo;



    public void Refresh(MainTaskModel model)
    {
        myModel = model;
        awardSprite.spriteName = model.taskIconSpriteName;
        awardSprite.MarkAsChanged();

        Item item = model.getItem();
        awardNeed.text = myModel.taskDescript.Replace("{", "").Replace("}", "");
        awardType.text = item.Count.ToString();
        spLogo.spriteName = item.spriteName;

        // Unfinished and already-claimed tasks both disable the button's collider, so only a
        // finished, unclaimed task can be claimed.
        if (!myModel.isComplete)
        {
            labBtn.text = "未达成";
            gotBtn.GetComponent<BoxCollider>().enabled = false;
        }
        else if (!myModel.isGotAward)
        {
            labBtn.text = "领 取";
            gotBtn.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            labBtn.text = "已领取";
            gotBtn.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public void GetAward()
    {
        Debug.Log("GetAward");
        TaskManager.instance.getTaskAward(myModel);
        UIManager.instance.showAlertTip(WordConfig.GiveAward(myModel.taskRewardStr));

        // Calls the panel's OnEnable directly, so its enable work runs again after the claim.
        TaskPanelUI.instance.OnEnable();
    }

}
