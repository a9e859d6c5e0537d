/*
 * Shows a count as filled or empty sprites on this object's numbered children, found by name as
 * heart1, heart2… or start1, start2…; each index below the count gets the filled sprite and the
 * rest the empty one.
 */
using UnityEngine;

public class Hearts : MonoBehaviour
{
	private void UpdateHearts( int life )
	{
		gameObject.SetActive(true);
		for( int i = 0; i < transform.childCount; i++ )
		{
			Transform trans = transform.FindChild("heart" + ( i + 1 ));
			// Example: life 2 with five children lights heart1 and heart2 and darkens heart3 to
			// heart5; every child index needs a matching heartN child.
			trans.GetComponent<UISprite>().spriteName = i < life ? "blood_light" : "blood_dark";
		}
	}
	
	private void HideAll()
	{
		for( int i = 0; i < transform.childCount; i++ )
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	private  void UpdateStarts( int life )
	{
		gameObject.SetActive(true);
		for( int i = 0; i < transform.childCount; i++ )
		{
			Transform trans = transform.FindChild("start" + ( i + 1 ));
			trans.GetComponent<UISprite>().spriteName = i < life ? "sj_shixing" : "sj_kongxing";
			trans.GetComponent<UISprite>().MakePixelPerfect();
		}
	}
}
