/// <summary>A callback with no arguments (an action finished, a panel closed).</summary>
public delegate void CallBack_Void();
