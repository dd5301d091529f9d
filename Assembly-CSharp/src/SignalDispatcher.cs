/*
 * Keeps, per Type key, a list of handlers sorted by descending priority. AddHandler inserts into
 * that list, RemoveHandler deletes from it, and Dispatch calls the handlers in list order with the
 * same data.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Handlers per key, higher priority first; a handler is held once, and a once-handler is dropped
/// when it fires.
/// </summary>
public class SignalDispatcher
{
    private class Entry
    {
        public Action<object> handler;
        public int priority;
        public bool isOnce;
    }

    private readonly Dictionary<Type, List<Entry>> handlers = new Dictionary<Type, List<Entry>>();

    public void AddHandler(Type key, Action<object> handler, int priority, bool isOnce)
    {
        List<Entry> list;
        if (!handlers.TryGetValue(key, out list))
        {
            handlers[key] = list = new List<Entry>();
        }
        // A delegate that is already held is ignored, whatever priority or once flag is passed
        // now.
        if (list.Exists(e => e.handler == handler))
        {
            return;
        }
        // Inserting before the first lower priority keeps equal priorities in the order they were
        // added. With priorities 5,3,3, a new 3 finds no lower entry and goes last; a new 4 goes
        // at index 1.
        int index = list.FindIndex(e => e.priority < priority);
        list.Insert(index < 0 ? list.Count : index, new Entry { handler = handler, priority = priority, isOnce = isOnce });
    }

    public void RemoveHandler(Type key, Action<object> handler)
    {
        List<Entry> list;
        if (handlers.TryGetValue(key, out list))
        {
            list.RemoveAll(e => e.handler == handler);
        }
    }

    public void Dispatch(Type key, object data)
    {
        List<Entry> list;
        if (!handlers.TryGetValue(key, out list))
        {
            return;
        }
        // Iterates a copy, so handlers may add or remove entries without breaking the loop.
        foreach (Entry entry in list.ToArray())
        {
            if (entry.isOnce)
            {
                // The once entry is removed before it is called, so a nested Dispatch from that
                // handler does not run it again.
                list.Remove(entry);
            }
            entry.handler(data);
        }
    }
}
