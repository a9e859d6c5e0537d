/*
 * Serializable set of NGUI widget references for one item display.
 */
using UnityEngine;

[System.Serializable]
public class RedPaperItemData
{
    
    public UILabel m_labelDescription;
    public UISprite m_spriteIcon;
    public GameObject m_objectItem;
    public UILabel m_labelName;
}
