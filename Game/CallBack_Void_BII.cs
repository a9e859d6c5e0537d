/// <summary>
/// A purchase result: whether it succeeded, then two numbers the caller asked about
/// (PaymentManager passes the charge id and the amount bought).
/// </summary>
public delegate void CallBack_Void_BII(bool result, int param1, int param2);
