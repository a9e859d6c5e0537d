/*
 * Plays the marquee intro, then hands control to each PaoMaDeng. A coroutine collects the children
 * named PMDeng_0..n-1 and hides them, giving each a start colour and flash phase. It then shows
 * them one by one from the last to the first, and next lights each one in the same order. While
 * doingPaoMaDengsBegin is true, PaoMaDeng.Update returns early. The flag is cleared only at the
 * end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PaoMaDengsBegin : MonoBehaviour {

	public static PaoMaDengsBegin instance;
	public float BeginSpeed;
	public float LightSpeed;
	public Dictionary<int,Transform> PaoMaDengs;
	void Awake()
	{
		instance = this;
		// Set in Awake so the flag is already true before any lamp's Update can run.
		doingPaoMaDengsBegin = true;
	}

	// Use this for initialization
	void Start () {
		doingPaoMaDengsBegin = true;
		StartCoroutine(DoPaoMaDengsBegin());
	}
	public bool doingPaoMaDengsBegin = true;

	//显示对应颜色
	IEnumerator DoPaoMaDengsBegin()
	{
		yield return null;
		int childcount = gameObject.transform.childCount;
		PaoMaDengs = new Dictionary<int, Transform>();
		for(int i = 0; i < childcount; i++)
		{
			if(gameObject.transform.FindChild("PMDeng_" + i) != null)
			{
				PaoMaDengs.Add(i,gameObject.transform.FindChild("PMDeng_" + i));
				PaoMaDengs[i].gameObject.SetActive(false);
				// Colours repeat through the config list, and odd lamps start flashing. With 3
				// colours, lamp 4 gets colour 1 and starts unflashed, while lamp 5 gets colour 2
				// and starts flashing.
				PaoMaDengs[i].gameObject.GetComponent<PaoMaDeng>().mStartColorId = i % UIGuessManager.SharedUIGuessManager().pmdColorsConfigList.Count;
				PaoMaDengs[i].gameObject.GetComponent<PaoMaDeng>().mStartFlash = i % 2 == 0 ? false : true;
			}
		}
		yield return null;
		// First pass: each lamp is enabled, which runs its OnEnable with the values just assigned.
		// It is shown unflashed, one every BeginSpeed seconds.
		for(int i = childcount-1; i >= 0; i--)
		{
			PaoMaDengs[i].gameObject.SetActive(true);
			PaoMaDengs[i].GetComponent<PaoMaDeng>().ChangeFlash(false);
			yield return new WaitForSeconds(BeginSpeed);
		}
		
		for(int i = childcount-1; i >= 0; i--)
		{
			PaoMaDengs[i].gameObject.SetActive(true);
			// Second pass: sets each lamp's Point sprite to its start flash state, one every
			// LightSpeed seconds.
			PaoMaDengs[i].FindChild("Point").gameObject.GetComponent<UISprite>().spriteName = PaoMaDengs[i].GetComponent<PaoMaDeng>().getStartFlash() ? PaoMaDeng.altasname_flash : PaoMaDeng.altasname_unflash;
			yield return new WaitForSeconds(LightSpeed);
		}
		doingPaoMaDengsBegin = false;
		yield return null;
	}
	public static PaoMaDengsBegin SharedPaoMaDengsBegin()
	{
		return instance;
	}
}
