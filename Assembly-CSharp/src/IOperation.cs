/*
 * Runnable operation that can be stopped, reporting completion through an optional callback.
 */
using System;

public interface IOperation
{
    void Execute(Action<IOperation> onComplete = null);
    void Stop();
    bool IsRunning { get; }
}
