using UnityEngine;

/// <summary>
/// The gift box model of the menu stage (StartSceneCtrl): shows the pack's picture
/// (Resources "petegg/&lt;name&gt;").
/// </summary>
public class GiftController : MonoBehaviour
{
	public SpriteRenderer spLogo;

	public void SetSprite(string name)
	{
		Texture2D t = (Texture2D)Resources.Load("petegg/" + name);
		spLogo.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
	}
}
