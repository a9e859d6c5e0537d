using UnityEngine;

/// <summary>
/// The lottery (panel "LotteryPanel"): once its draw is paid for (request code 130, which
/// LTUIInterface.OnPayResult answers with OnStart), it draws one of DataController.lotteryItems by
/// weight, gives it and shows it.
/// </summary>
public class LotteryUI : MonoBehaviour
{
	public static LotteryUI instance;

	public UILabel labResult;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void OnStart()
	{
		int total = 0;
		foreach (LotteryItem item in DataController.lotteryItems)
			total += Mathf.Max(0, item.rate);
		if (total <= 0)
			return;
		int pick = Random.Range(0, total);
		foreach (LotteryItem item in DataController.lotteryItems)
		{
			pick -= Mathf.Max(0, item.rate);
			if (pick < 0)
			{
				ItemManager.instance.AddItem(item.itemId, item.count);
				labResult.text = ItemManager.instance.GetItem(item.itemId).name + "x" + item.count;
				return;
			}
		}
	}
}
