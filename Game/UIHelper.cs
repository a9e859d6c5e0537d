/*
 * Button handlers that open other panels: the store, the events screen entered from the map, a
 * notice for a feature not yet open, and a gift panel.
 */
using UnityEngine;

public class UIHelper : MonoBehaviour {
	
	
	public void OnClickStore()
	{
		StoreUI.Show(null);
	}

	public void onClickExitingEvents()
	{
        ExcitingEventsUI.Show(ExcitEnterFrom.大地图);
	}
	public void onClickNothing()
	{
        NoticeUI.Show("该功能尚未开启，敬请期待！",null);
	}
    public void onClickGift()
    {
        GiftUI.Show(GiftType.ZJGift);
    }
}
