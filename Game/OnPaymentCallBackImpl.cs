/// <summary>
/// For request code 100 with a listener, confirms at once without a dialog. Any other case shows
/// PayConfirmDialogV2 with msg and the listener.
/// </summary>
public class OnPaymentCallBackImpl : OnPaymentCallBack
{
    public static bool BuyType = false;
    OnConfirmPaymentListener mListener;
    public void ShowConfirm(int requestCode, int chargeId, OnConfirmPaymentListener listener, string msg = null)
    {
        mListener = listener;
        if (requestCode == 100)
        {
            if (mListener != null)
            {
                mListener.OnConfirm();
                return;
            }
        }
        PayConfirmDialogV2.Show(msg, listener);
    }
}
