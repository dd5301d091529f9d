/*
 * Items wait in a FIFO queue; Start fixes total and begins filling up to parallel load slots. Each
 * token's completion or error passes through ItemEnd. ItemEnd frees the slot, advances progress
 * and calls LoadNext to start the next item. LoadNext also detects the end, clearing IsRunning
 * before OnComplete, so IsDone is already true inside that handler. Stop cancels without raising
 * OnComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads a queue of asset paths through AssetManager, a few at a time, reporting each item, the
/// progress, the errors and the end; a failed item does not stop the others.
/// </summary>
public class MultiLoader
{
    private class Item
    {
        public string path;
        public AssetType type;
        public bool useCache;
    }

    private readonly Queue<Item> pending = new Queue<Item>();
    private readonly List<IAssetToken> loading = new List<IAssetToken>();
    /// <summary>
    /// Paths of successful loads only; failed items are never added, so UnloadAndStop unloads only
    /// these.
    /// </summary>
    private readonly List<string> loaded = new List<string>();
    private int parallel;
    /// <summary>
    /// Set once in Start, so progress is measured against the queue length at that moment.
    /// </summary>
    private int total;
    private int finished;

    public bool UseLoaderCache = true;

    public event Action OnComplete;
    public event Action<string, string> OnError;
    public event Action<float> OnProgress;
    public event Action<IAssetToken> OnItemComplete;

    public bool IsRunning { get; private set; }

    public bool IsDone
    {
        get { return !IsRunning; }
    }

    public void AddRelativePath(string path)
    {
        AddRelativePath(path, Singleton<AssetManager>.Instance.GetPathType(path), 0, true);
    }

    public void AddRelativePath(string path, AssetType type, int size, bool useCache)
    {
        // The item is only queued; loading waits for Start.
        pending.Enqueue(new Item { path = path, type = type, useCache = useCache });
    }

    public void Start(int parallel)
    {
        this.parallel = parallel;
        total = pending.Count;
        finished = 0;
        IsRunning = true;
        // An empty queue ends on the next frame, as a load does: never inside Start, before the
        // caller's steps after it.
        if (total > 0)
        {
            LoadNext();
        }
        else
        {
            Singleton<AssetManager>.Instance.StartCoroutine(EndNextFrame());
        }
    }

    private IEnumerator EndNextFrame()
    {
        yield return null;
        // With nothing queued, LoadNext ends the run; if Stop ran during the frame, IsRunning is
        // false and OnComplete is not raised.
        LoadNext();
    }

    public void Stop()
    {
        IsRunning = false;
        pending.Clear();
        foreach (IAssetToken token in loading)
        {
            // Handlers are removed before the token is stopped, so a stopped load cannot count as
            // finished or restart loading.
            token.OnComplete -= ItemCompleteHandler;
            token.OnError -= ItemErrorHandler;
            Singleton<AssetManager>.Instance.Stop(token);
        }
        loading.Clear();
    }

    public void UnloadAndStop(bool unload = true)
    {
        Stop();
        if (unload)
        {
            loaded.ForEach(path => Singleton<AssetManager>.Instance.UnloadAsset(path));
        }
        loaded.Clear();
    }

    private void LoadNext()
    {
        // Keeps at most parallel tokens in flight; with parallel 3 and 5 queued, items 1 to 3
        // start now and the rest start as slots free.
        while (IsRunning && loading.Count < parallel && pending.Count > 0)
        {
            Item item = pending.Dequeue();
            // The loader cache is used only when both UseLoaderCache and the item's own useCache
            // allow it.
            IAssetToken token = Singleton<AssetManager>.Instance.LoadAsset(item.path, item.type, UseLoaderCache && item.useCache, null, ThreadPriority.Normal);
            loading.Add(token);
            token.OnComplete += ItemCompleteHandler;
            token.OnError += ItemErrorHandler;
        }
        // Reached both after the last item ends and directly from EndNextFrame for an empty queue.
        if (IsRunning && loading.Count == 0 && pending.Count == 0)
        {
            IsRunning = false;
            if (OnComplete != null)
            {
                OnComplete();
            }
        }
    }

    private void ItemCompleteHandler(IAssetToken token)
    {
        loaded.Add(token.Path);
        if (OnItemComplete != null)
        {
            OnItemComplete(token);
        }
        ItemEnd(token);
    }

    private void ItemErrorHandler(IAssetToken token, string error)
    {
        if (OnError != null)
        {
            OnError(token.Path, error);
        }
        ItemEnd(token);
    }

    private void ItemEnd(IAssetToken token)
    {
        loading.Remove(token);
        finished++;
        if (OnProgress != null)
        {
            // Errors count toward progress too; with total 4 and three items ended, either way,
            // progress is 0.75.
            OnProgress((float)finished / total);
        }
        LoadNext();
    }
}
