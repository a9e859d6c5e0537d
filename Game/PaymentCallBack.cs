/// <summary>
/// Callback signatures for payment results, handled results, payment events and load completion.
/// </summary>
public delegate void OnPayResult(int requestCode , int resultCode , int chargeId , bool alreadyAddToUserData);

public delegate void OnPayHandleResult(int resultCode , int charId , int price);

public delegate void OnPayEvent(bool isReq);

public delegate void OnLoadResult();
