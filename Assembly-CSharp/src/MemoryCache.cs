/*
 * Maps each path to one Entry holding the content and its count of holders. Save stores content
 * without touching the count, so a freshly saved asset starts at zero. Unless someone takes it,
 * the next CleanUnusedAssets drops it.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Loaded assets by path, each with the number of users holding it.
/// </summary>
public class MemoryCache
{
    private class Entry
    {
        public object content;
        public int referenceCount;
    }

    private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

    public int Count
    {
        get { return entries.Count; }
    }

    /// <summary>
    /// Contains alone checks for null; the other lookups pass path straight to the Dictionary,
    /// which throws ArgumentNullException on a null key.
    /// </summary>
    public bool Contains(string path)
    {
        return path != null && entries.ContainsKey(path);
    }

    public void Save(string path, object content)
    {
        Entry entry;
        if (!entries.TryGetValue(path, out entry))
        {
            // A new entry starts with referenceCount 0, and re-saving an existing path keeps its
            // count.
            entries[path] = entry = new Entry();
        }
        entry.content = content;
    }

    public T GetContent<T>(string path, bool increaseReference)
    {
        Entry entry;
        if (!entries.TryGetValue(path, out entry))
        {
            return default(T);
        }
        // The count rises even when the content is not of type T and default(T) is returned.
        if (increaseReference)
        {
            entry.referenceCount++;
        }
        return entry.content is T ? (T)entry.content : default(T);
    }

    public void IncreaseReferenceCount(string path, int count)
    {
        Entry entry;
        if (entries.TryGetValue(path, out entry))
        {
            entry.referenceCount += count;
        }
    }

    public void DecreaseReferenceCount(string path)
    {
        Entry entry;
        // Stops at zero, so extra releases cannot make a count negative; an unknown path is
        // ignored.
        if (entries.TryGetValue(path, out entry) && entry.referenceCount > 0)
        {
            entry.referenceCount--;
        }
    }

    public void Clean(string path)
    {
        entries.Remove(path);
    }

    /// <summary>
    /// Drops the assets nobody holds; true when any was dropped.
    /// </summary>
    public bool CleanUnusedAssets()
    {
        // Keys are collected into a list first because the dictionary cannot be changed while it
        // is enumerated.
        var unused = entries.Where(pair => pair.Value.referenceCount <= 0).Select(pair => pair.Key).ToList();
        unused.ForEach(path => entries.Remove(path));
        return unused.Count > 0;
    }

    public void CleanWithoutPath(string[] excludePaths)
    {
        // A null excludePaths removes every entry.
        var paths = entries.Keys.Where(path => excludePaths == null || !excludePaths.Contains(path)).ToList();
        paths.ForEach(path => entries.Remove(path));
    }
}
