/*
 * Execute starts every operation with one shared callback and a countdown. The countdown holds one
 * extra count, which the final self-call releases.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Runs its operations together and completes when all of them have.
/// </summary>
public class ParallelOperation : IOperation
{
    private readonly List<IOperation> operations = new List<IOperation>();
    private Action<IOperation> onComplete;
    private int pending;

    public bool IsRunning
    {
        get { return operations.Exists(op => op.IsRunning); }
    }

    public void Add(IOperation op)
    {
        operations.Add(op);
    }

    public void Execute(Action<IOperation> onComplete = null)
    {
        this.onComplete = onComplete;
        // The extra one keeps operations that complete synchronously during the loop from reaching
        // zero early. For example, two instant operations leave 1, and the call below brings it to
        // 0; an empty list completes at once.
        pending = operations.Count + 1;
        foreach (IOperation op in operations)
        {
            op.Execute(OperationCompleteHandler);
        }
        OperationCompleteHandler(null);
    }

    private void OperationCompleteHandler(IOperation op)
    {
        if (--pending == 0 && onComplete != null)
        {
            onComplete(this);
        }
    }

    public void Stop()
    {
        // Cleared first, so completions caused by stopping report nothing.
        onComplete = null;
        operations.ForEach(op => op.Stop());
    }
}
