/// <summary>
/// A GameEventDispatcher listener: the object that dispatched the event and the event itself
/// (cast it to the subclass the tag names).
/// </summary>
public delegate void OnGameEvent(object sender, GameEvent evt);
