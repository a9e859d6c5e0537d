/*
 * Shows the player's stamina count and the time until the next point recovers, refreshing every
 * 0.2 seconds in a coroutine. When stamina is permanent, the coroutine stops and a fixed text is
 * shown instead.
 */
using UnityEngine;
using System.Collections;

public class UI_Physical : MonoBehaviour {

    public UILabel physicalPoint;

    public UILabel remainTime;

    public Transform button;

    public UILabel physicalLabel;

    void OnEnable()
    {
        // Started by name so that stopUpdatePhysicalMessage can stop it by the same name.
        StartCoroutine("showPhysicalMessage");
        if (ModelLevelManager.instance.isPermanent())
        {
            stopUpdatePhysicalMessage();
        }
    }

    public void OnClickBuyPhysicalButton()
    {
        UIManager.instance.ShowPanel("ModelLeveBuyPhysicalPanel");
    }


    private void stopUpdatePhysicalMessage()
    {
        physicalPoint.text = ConstType.PERMANENT_PHYSICAL;
        remainTime.text = "";
        button.gameObject.SetActive(true);
        StopCoroutine("showPhysicalMessage");
    }


    IEnumerator showPhysicalMessage()
    {
        while(true)
        {
            physicalPoint.text = "x" + ModelLevelManager.instance.getPhysicalNumber();
            // The countdown is blanked while stamina is at its maximum.
            if (ModelLevelManager.instance.getPhysicalNumber() == ModelLevelManager.instance.getMaxPhysicalNumber())
            {
                remainTime.text = "";
            }
            else
            {
                remainTime.text = ModelLevelManager.instance.getRemainTimeForRecoverPhysicalString();
            }

            if (ModelLevelManager.instance.isPermanent())
                stopUpdatePhysicalMessage();
            yield return new WaitForSeconds(0.2f);
        }
    }
}
