/// <summary>
/// A delegate type that takes no arguments and returns nothing, used for model-load callbacks.
/// </summary>
public delegate void LoadModelCallBack();
