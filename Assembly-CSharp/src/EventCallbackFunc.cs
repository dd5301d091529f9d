/// <summary>
/// Callback signature that receives a GameEvent and returns nothing.
/// </summary>
public delegate void EventCallbackFunc(GameEvent evt);
