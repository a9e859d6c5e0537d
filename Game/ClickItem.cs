using UnityEngine;

/// <summary>
/// A tap target on the run's HUD (GameRunUI.CreateClick): it stands at a UI position for lifeTime
/// seconds of real time from startTime, fading as its time runs out, and goes when its time is up
/// or it is hit (ClickTheItem).
/// </summary>
public class ClickItem : MonoBehaviour
{
	public int id;
	public float startTime;
	public float lifeTime;
	public UISprite spLogo;

	public bool isShow
	{
		get { return Time.realtimeSinceStartup - startTime < lifeTime; }
	}

	public void SetSprite(string spriteName)
	{
		Sprite().spriteName = spriteName;
	}

	public void SetPosition(Vector3 position)
	{
		transform.localPosition = position;
	}

	public void Updata()
	{
		Sprite().alpha = lifeTime > 0 ? 1 - (Time.realtimeSinceStartup - startTime) / lifeTime : 0;
	}

	public void Hide()
	{
		Destroy(gameObject);
	}

	public void ClickDestroy()
	{
		Hide();
	}

	UISprite Sprite()
	{
		if (spLogo == null)
		{
			spLogo = GetComponentInChildren<UISprite>();
		}
		return spLogo;
	}
}
