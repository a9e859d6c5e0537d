/*
 * Button handler that closes this UI by asking UIManager to hide the panel named GifPanel.
 */
using UnityEngine;

public class GifUI : MonoBehaviour 
{

	public void OnClose()
	{
		UIManager.instance.HidePanel( "GifPanel" );
	}

	public void OnBuyGif()
	{

	}
}
