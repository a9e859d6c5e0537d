/// <summary>
/// Shows a payment confirmation, passing the user's choice to the listener.
/// </summary>
public interface OnPaymentCallBack{
	void ShowConfirm (int requestCode , int chargeId, OnConfirmPaymentListener listener,string msg = null);

}
