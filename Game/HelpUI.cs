/*
 * On each enable, fills the label with the payment SDK's help text; closing hides HelpPanel.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour 
{
	public UILabel help;
	private void OnEnable()
	{
		help.text = PaymentManager.instance.paymentSdk.getHelp();
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel( "HelpPanel" );
	}
}
