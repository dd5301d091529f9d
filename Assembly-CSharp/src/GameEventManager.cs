/// <summary>
/// Hands app events to the platform. No push service is present here, so a token request is
/// answered at once with no token.
/// </summary>
public static class GameEventManager
{
    public static void DispatchEvent(GameEvent evt)
    {
        var notification = evt as NotificationEvent;
        if (notification != null && notification.onRegisterResult != null)
        {
            notification.onRegisterResult(string.Empty);
        }
    }
}
