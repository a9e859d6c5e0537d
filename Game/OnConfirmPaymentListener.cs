/// <summary>
/// Receives the outcome of a payment confirmation prompt: cancelled or confirmed.
/// </summary>
public interface OnConfirmPaymentListener{

	void OnCancel();
	void OnConfirm();
}
