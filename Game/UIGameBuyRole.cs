/*
 * Role-specific variant of the purchase prompt, with its own panel name and singleton. Show runs
 * the inherited init, then sets labels for type 1 or 2. Closing handles a third type, 2, which
 * resumes play and, when the role is now owned, switches to it and turns on relay.
 */
using UnityEngine;

public class UIGameBuyRole : UIGameBuy
{
    const string c_name = "UIGameBuyRole";

    public static UIGameBuyRole s_instance;

    public UILabel m_labelButtonGet;
    public UILabel m_labelInfoGet;

    public void Awake()
    {
        s_instance = this;
    }

    public static void Show(int id, int type = 0)
    {
        UIManager.instance.ShowPanel(c_name, 0);
        s_instance.init(id, type);
        // Must follow init, which sets m_type.
        s_instance.initLabel();
    }

    void initLabel()
    {
        // Type 0 and other values keep the labels' existing text.
        switch (m_type)
        {
            case 1:
                m_labelInfoGet.text = "解锁当前角色，永久为您抢钱！";
                m_labelButtonGet.text = "永久拥有";
                break;
            case 2:
                m_labelInfoGet.text = "一个篱笆三个桩，一个好汉三个帮!";
                m_labelButtonGet.text = "立即接力";
                break;
        }
    }

    public override void onClickClose()
    {
        UIManager.instance.HidePanel(c_name);
        switch (m_type)
        {
            case 0:
                UI_ModelLevelResultPanel.ShowAfterBuy();
                break;
            case 1:
                LTUIInterface.instance.ResumeGame();
                break;
            case 2:
                LTUIInterface.instance.ResumeGame();
                // Only switches roles when the player now holds the role item, so closing without
                // buying just resumes.
                if (m_item.Count > 0)
                {
                    GameRunUI.instance.switchRole();
                    LTUIInterface.instance.mInf.setRelay(true);
                }
                break;
        }
    }

}
