/*
 * Fills the pause panel each time it is enabled, after telling the SDK the game paused. It shows
 * coins, a pickup count with its icon and name, and the run time. The endless mode stored in
 * GameDataManager picks which counter and sprite appear. The buttons either hide the panel and
 * resume the run, or open the back-to-main panel on top.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour
{

    public UILabel currentCoin;
    public UILabel currentDebris;
    public UILabel currentTimes;

    public UISprite m_spriteBox;
    public UISprite m_spriteActivity;
    public UILabel m_labelName;

    int m_endlessType;

    void OnEnable()
    {
        Debug.LogError("PauseUI OnEnable");

        // The mode is read once per enable and only drives the switch below.
        m_endlessType = GameDataManager.getVali<int>(G_DataType.ENDLESS_GAME);

        SDKManager.instance.sdkInstance.OnGamePause();
        currentCoin.text = GameDataManager.getVali<int>(G_DataType.CURRENT_COINS).ToString();

        //ACT_2016年6月6日 开始 功能类型:活动，宝箱
        switch (m_endlessType)
        {
            // The three activity modes all show the activity pick count and hide the box sprite.
            // In each of them the name label comes from the current country item.
            case ((int)EndlessType.EndlessCountry):
                currentDebris.text = GameDataManager.getVali<int>(G_DataType.ACTIVITY_PICK).ToString(); //活动关卡，获得0个道具
                
                // 国家id  
                m_spriteActivity.gameObject.SetActive(true);
                m_spriteActivity.spriteName = ItemManager.instance.GetItem(CallsManager.instance.getCountryID()).spriteName;
                m_labelName.text = ItemManager.instance.GetItem(CallsManager.instance.getCountryID()).name;
                m_spriteBox.gameObject.SetActive(false);
                break;
            case ((int)EndlessType.EndlessFriend):
                currentDebris.text = GameDataManager.getVali<int>(G_DataType.ACTIVITY_PICK).ToString(); //屏幕出现几个好友，获得0个道具

                // 地球 图片
                m_spriteActivity.gameObject.SetActive(true);
                // Unlike the country case, the icon here comes from fixed item 2007, while the
                // name still comes from the country item.
                m_spriteActivity.spriteName=ItemManager.instance.GetItem ( 2007).spriteName;
                m_labelName.text = ItemManager.instance.GetItem(CallsManager.instance.getCountryID()).name;
                m_spriteBox.gameObject.SetActive(false);
                break;
            case ((int)EndlessType.EndlessActivity):
                currentDebris.text = GameDataManager.getVali<int>(G_DataType.ACTIVITY_PICK).ToString(); // 限时活动进度，获得0个道具

                // 进度 图片
                m_spriteActivity.gameObject.SetActive(true);
                m_spriteActivity.spriteName = ItemManager.instance.GetItem(2008).spriteName;
                m_labelName.text = ItemManager.instance.GetItem(CallsManager.instance.getCountryID()).name;
                m_spriteBox.gameObject.SetActive(false);
                break;
            default:
                // Any other mode, including normal runs, shows the box count and the box sprite
                // with a fixed label.
                currentDebris.text = GameDataManager.getVali<int>(PickUpType.BOX_ITEM).ToString();
                m_spriteActivity.gameObject.SetActive(false);
                m_labelName.text = "宝箱";
                m_spriteBox.gameObject.SetActive(true);
                break;
        }
        //ACT_2016年6月6日 结束

        currentTimes.text = LTUIInterface.instance.GetPlayerRunTime();
    }

    void OnClose()
    {
        ContinueGame();
    }

    void ContinueGame()
    {
        UIManager.instance.HidePanel("GamePausePanel", false);

        LTUIInterface.instance.ResumeGame();
    }

    void OnMenu()
    {
        // Only opens BackMainPanel; the pause panel stays open beneath it.
        UIManager.instance.ShowPanel("BackMainPanel", 0);
    }

    void OnMenuLoaded()
    {
        Debug.Log("PauseUI  :  OnMenuLoaded");

        UIManager.instance.ShowPanel("MainPanel", 0);
    }
}
