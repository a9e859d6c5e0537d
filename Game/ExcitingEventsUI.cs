using UnityEngine;

/// <summary>
/// The events screen (精彩活动): opens the world tour, the calls contest or the all-star contest and
/// remembers which (ExcitingEventsUI_ModeIndex), and from where it was opened (mFrom, logged when a
/// game starts). s_eventUI marks a game entered from the events.
/// </summary>
public class ExcitingEventsUI : MonoBehaviour
{
	public const string Name = "ExcitingEventsUI";
	public static bool s_eventUI = false;
	public static ExcitEnterFrom mFrom = ExcitEnterFrom.NONE;

	public static void Show(ExcitEnterFrom from)
	{
		// Coming back from an event keeps where the events were first opened from.
		if (from != ExcitEnterFrom.NONE)
		{
			mFrom = from;
		}
		UIManager.instance.ShowPanel(Name, 0);
	}

	public void OnWorldTour()
	{
		Open(ExcitEventsType.Type1);
		WorldTourUI.Show();
	}

	public void OnCalls()
	{
		Open(ExcitEventsType.Type2);
		UICalls.Show();
	}

	public void OnAllStar()
	{
		Open(ExcitEventsType.Type3);
		AllStarUI.Show();
	}

	void Open(ExcitEventsType type)
	{
		GameDataManager.setVal(G_DataType.ExcitingEventsUI_ModeIndex, (int)type);
		UIManager.instance.HidePanel(Name, false);
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel(Name, false);
	}
}
