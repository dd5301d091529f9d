using System;

/// <summary>
/// A request to the device's push service; onRegisterResult gets the device token.
/// </summary>
public class NotificationEvent : GameEvent
{
    public enum NotificationEventType
    {
        RegisterRemoteNotification
    }

    public NotificationEventType type;
    public Action<string> onRegisterResult;
}
