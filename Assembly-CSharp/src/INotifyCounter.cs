/*
 * Exposes a notification count and an event raised when it changes.
 */
using System;

public interface INotifyCounter
{
	event Action NotifyCountChangedEvent;
	int NotifyCount{ get; }
}
