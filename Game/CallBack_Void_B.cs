/// <summary>A callback told whether the action succeeded (a purchase, a download, a dialog's choice).</summary>
public delegate void CallBack_Void_B(bool result);
