/*
 * Shows a playing card that follows the guess state. While choosing, it shows a random suit and a
 * number from 1 to 10 on each counter cycle. Once a choice is made, it shows the panel's
 * randNumber in the colour of the suit already on display.
 */
using UnityEngine;

public class PuKePai : MonoBehaviour {
	//左上扑克显示数字,颜色根据花色确定
	public UILabel NumLT;
	public UILabel NumRB;
	public UISprite HuaSeLT;
	public UISprite HuaSeRB;

	public void ShowNum(int num,Color c)
	{
		if(num == 1)
		{
			NumLT.text = "A";
			NumRB.text = "A";
		}
		else
		{
			NumLT.text = "" + num;
			NumRB.text = "" + num;
		}
		//花色对应的颜色
		NumLT.color = c;
		NumRB.color = c;
	}

	public void ShowHuaSe(int hsId)
	{
		HuaSeLT.spriteName = "daxiao_pukepai_" + hsId;
		HuaSeRB.spriteName = "daxiao_pukepai_" + hsId;
	}

	/// <summary>
	/// Suit ids 0 and 2 are red; every other id is black.
	/// </summary>
	public Color GetHuaSeColor(int hsId)
	{
		Color c;
		if(hsId == 0 || hsId == 2)
		{c=Color.red;}
		else
		{c = Color.black;}
		return c;
	}


	void Update()
	{
		int countnum = UIGuessMainPanel.SharedGuessTheSizeMain().pukepaicount;
		int num = UIGuessMainPanel.SharedGuessTheSizeMain().PuKePaiSpeed;
		switch(UIGuessMainPanel.SharedGuessTheSizeMain().guessState)
		{
		case GuessState.Choosed:
		{
				string hs = HuaSeLT.spriteName;
				string[] s = hs.Split(new char[]{'_'});
				// Recovers the suit id from the last underscore-separated part of the sprite name.
				// For example, "daxiao_pukepai_2" gives 2, which is red.
				int hsid = int.Parse(s[s.Length-1]);
				Color hscolor = GetHuaSeColor(hsid);
				
				ShowNum(UIGuessMainPanel.SharedGuessTheSizeMain().randNumber,hscolor);
			}
			break;
		case GuessState.ChooseStart:
		case GuessState.Choosing:
		{
				if(countnum == num - 1)
				{
					// Range is exclusive of its upper bound for ints, so the suit is 0–3 and the
					// number is 1–10. A 1 is shown as "A".
					int hsid = Random.Range(0,4);
					int Num = Random.Range(1,11);
					Color hscolor = GetHuaSeColor(hsid);
					ShowNum(Num,hscolor);
					ShowHuaSe(hsid);
				}
		}
			break;
		}
	}
}
