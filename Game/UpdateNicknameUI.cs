/*
 * Lets the player type a new nickname and sends it to the SDK. On success it closes the panel and
 * asks the rank panel to reload.
 */
using UnityEngine;

public class UpdateNicknameUI : MonoBehaviour 
{
	private bool isEditor = false;
	private bool closeable = false;

	public UILabel inputText;

	public void OnEditor()
	{
		// The first edit clears whatever the label showed; later edits leave the text alone.
		if(!isEditor)
		{
			isEditor=true;
			inputText.text="";
		}
	}

	public void OnClose()
	{
		if(closeable)
		{
			UIManager.instance.HidePanel("UpdateNicknamePanel");
			UIManager.instance.GetPanel("RankPanel").SendMessage("GetGameRank");
		}
	}

	public void OnConfirm()
	{
		string _input = "";
		if(isEditor)
		{
			_input = inputText.text;
		}
		
		Debug.Log(_input);
		// Close does nothing until confirm has been pressed once.
		closeable=true;
		if(!string.IsNullOrEmpty(_input))
		{
			AldeniaManager.instance.aldeniaSDK.UpdateNickName(_input, UpdateResult);
		}
		else
		{
			UIManager.instance.showAlertTip("昵称不能为空");
		}
	}

	public void UpdateResult(bool param)
	{
		//更新返回
		Debug.Log ("UpdateResult---"+param);
		if (param)
		{
			UIManager.instance.HidePanel("UpdateNicknamePanel");
			UIManager.instance.GetPanel("RankPanel").SendMessage("GetGameRank");
		}
	}
	
	
}
