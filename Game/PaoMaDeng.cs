/*
 * Drives one marquee lamp: its sprite swaps between flashing and non-flashing, and its tint cycles
 * through the shared colour config list. Update does nothing while PaoMaDengsBegin's intro runs.
 * After that it follows the main panel's guess state. While choosing, the lamp steps forward
 * whenever the panel's shared frame counter reaches speed-1. When a choice is made, the lamp
 * either lights or resets depending on the result. The start colour and flash fields must be set
 * before the object is enabled, because OnEnable reads them.
 */
using UnityEngine;

public class PaoMaDeng : MonoBehaviour {

	[HideInInspector]
	public int mStartColorId = 0;
	[HideInInspector]
	public bool mStartFlash = false;
	[HideInInspector]
	public static string altasname_unflash = "daxiao_paomadeng_zhuangtai2";
	[HideInInspector]
	public static string altasname_flash = "daxiao_paomadeng_zhuangtai1";
	public UISprite point;

	private int colorcount;
	private int curColorId;
	private bool curFlash;
	private bool fromChoosedtoChoosing = false;	//从选择完成到选择中ing

	/// <summary>
	/// Colour of the point sprite cached in Awake, so that ResetColor can restore it after a losing
	/// round.
	/// </summary>
	private Color oriColor;

	void Awake()
	{
		oriColor = point.color;
	}

	// Use this for initialization
	void Start () {
		this.fromChoosedtoChoosing = false;
	}

	public void ResetColor()    //重置颜色
	{
		point.color = oriColor;
	}

	void OnEnable()
	{
		// Config channels are on a 0–255 scale, so each one is divided by 255f to get Unity's 0–1
		// colour range.
		PaoMaDengColorsConfig pmdConfig = UIGuessManager.SharedUIGuessManager().pmdColorsConfigList[mStartColorId];
		point.color = new Color(pmdConfig.r/255f,pmdConfig.g/255f, pmdConfig.b/255f,pmdConfig.a/255f);
		colorcount = UIGuessManager.SharedUIGuessManager().pmdColorsConfigList.Count;
		curColorId = mStartColorId;
		curFlash = mStartFlash;
	}

	public bool getStartFlash()
	{
		return mStartFlash;
	}
	// Update is called once per frame
	void Update () {
		// Skips all work until the intro coroutine clears its flag, so the intro's sprite changes
		// are not overwritten.
		if (PaoMaDengsBegin.SharedPaoMaDengsBegin().doingPaoMaDengsBegin)
			return;
		int countnum = UIGuessMainPanel.SharedGuessTheSizeMain().paomadengcount;
		int num = UIGuessMainPanel.SharedGuessTheSizeMain().PaoMaDengSpeed;
		switch (UIGuessMainPanel.SharedGuessTheSizeMain().guessState) {
		case GuessState.Choosed: //如果备选状态 
		{	
			// On a loss the lamp goes dark and returns to its original tint. On any other result
			// it flashes. Both paths arm the restore step for the next round.
			if(UIGuessMainPanel.SharedGuessTheSizeMain().guessResult == GuessResult.Lose)
			{
				ChangeFlash(false);
				ResetColor();
			}
			else
			{
				ChangeFlash(true);
				//检测试没有中奖过
				fromChoosedtoChoosing = true;
			}
			fromChoosedtoChoosing = true;
		}
			break;
	
		case GuessState.ChooseStart:case GuessState.Choosing: //如果选中状态 
		{
			// On the first choosing frame after a result, the lamp returns to its configured start
			// flash state and colour. It also zeroes the panel's shared counter, so every lamp
			// begins the new round in step.
			if(fromChoosedtoChoosing)
			{
				fromChoosedtoChoosing = false;
				ChangeFlash(mStartFlash);
				PaoMaDengColorsConfig pmdConfig = UIGuessManager.SharedUIGuessManager().pmdColorsConfigList[mStartColorId];
				
				point.color = new Color(pmdConfig.r/255f,pmdConfig.g/255f, pmdConfig.b/255f,pmdConfig.a/255f);
				UIGuessMainPanel.SharedGuessTheSizeMain().paomadengcount = 0;
			}
			// Fires once per counter cycle. For example, with PaoMaDengSpeed 5 the lamp toggles
			// and changes colour when paomadengcount is 4.
			if(countnum == num - 1)
			{
				//改闪烁状态
				curFlash = !curFlash;
				ChangeFlash(curFlash);
				//改颜色
				ChangeColor();
			}
		}
			break;
		}
	}

	public void ChangeFlash(bool flash)
	{
		point.spriteName = flash ? altasname_flash : altasname_unflash;
	}


	private void ChangeColor()
	{
		curColorId++;
		// Wraps around the list. With 4 colours, id 3 moves to 4 and then back to 0.
		if(curColorId == colorcount)
		{
			curColorId = 0;
		}
		PaoMaDengColorsConfig pmdConfig = UIGuessManager.SharedUIGuessManager().pmdColorsConfigList[curColorId];
		point.color = new Color(pmdConfig.r/255f,pmdConfig.g/255f, pmdConfig.b/255f,pmdConfig.a/255f);
	}
}
