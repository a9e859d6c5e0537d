/*
 * Plays the guessbegin animation whenever the panel is enabled; PlayEnd then opens
 * UIGuessMainPanel in front of the current top panel and hides this one.
 */
using UnityEngine;


public class GuessBeginPanel : MonoBehaviour {
	
	public const string Name = "GuessBeginPanel";
	
	public static GuessBeginPanel instance;
	
	private CallBack_Void callBack;
	
	void Awake()
	{
		instance = this;
	}
	void OnEnable ()
	{
		animation.Play("guessbegin");
	}
	
	void PlayEnd()
	{
		// The new depth is the absolute z of the top panel plus 500, so a top panel at z -200
		// gives 700.
		UIManager.instance.ShowPanel("UIGuessMainPanel",(int)Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z) + 500);
		UIManager.instance.HidePanel(GuessBeginPanel.Name,false);
	}
	
}
