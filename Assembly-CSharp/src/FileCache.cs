/*
 * Maps relative paths to files under root in the persistent data folder and reads or writes them
 * as bytes or text. Every method resolves the path through ConvertToFilePath, so the same relative
 * path always names the same file, and Save creates missing folders before writing. Engine asset
 * types skip the folder and load from Resources by bare file name.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloaded files kept under a folder of the app's data folder, by their relative path.
/// </summary>
public class FileCache
{
    private readonly string root;

    public FileCache(string folder)
    {
        root = Path.Combine(Application.persistentDataPath, folder);
    }

    public string ConvertToFilePath(string path, bool isURL)
    {
        string file = Path.Combine(root, path);
        // With isURL the full path is turned into a file URI, with characters such as spaces
        // escaped.
        return isURL ? new Uri(file).AbsoluteUri : file;
    }

    public bool Contains(string path)
    {
        return File.Exists(ConvertToFilePath(path, false));
    }

    /// <summary>
    /// The file as bytes or text; for an engine asset (a bundle's content, art not part of the
    /// project) the engine's blank placeholder of that name.
    /// </summary>
    public T GetContent<T>(string path)
    {
        if (typeof(UnityEngine.Object).IsAssignableFrom(typeof(T)))
        {
            // Only the file name without extension is used, so folders in path are dropped:
            // a/b/icon.png loads icon.
            return (T)(object)Resources.Load(Path.GetFileNameWithoutExtension(path), typeof(T));
        }
        string file = ConvertToFilePath(path, false);
        if (!File.Exists(file))
        {
            return default(T);
        }
        if (typeof(T) == typeof(byte[]))
        {
            return (T)(object)File.ReadAllBytes(file);
        }
        if (typeof(T) == typeof(string))
        {
            return (T)(object)File.ReadAllText(file);
        }
        // Types other than byte[] and string get the default even when the file exists.
        return default(T);
    }

    public bool Save(string path, object data)
    {
        string file = ConvertToFilePath(path, false);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        if (data is byte[])
        {
            File.WriteAllBytes(file, (byte[])data);
            return true;
        }
        if (data is string)
        {
            File.WriteAllText(file, (string)data);
            return true;
        }
        // Other data types write nothing and return false, though the folder may already have been
        // created.
        return false;
    }

    public bool GetLastWriteTimeUtc(string path, out DateTime time)
    {
        string file = ConvertToFilePath(path, false);
        // time is assigned before the existence check, so it holds a value even when the result is
        // false.
        time = File.GetLastWriteTimeUtc(file);
        return File.Exists(file);
    }

    public void SetLastWriteTime(string path, DateTime time)
    {
        string file = ConvertToFilePath(path, false);
        if (File.Exists(file))
        {
            // This setter takes local time, unlike the UTC reader above.
            File.SetLastWriteTime(file, time);
        }
    }

    public void Clean()
    {
        if (Directory.Exists(root))
        {
            Directory.Delete(root, true);
        }
    }

    public void Clean(string path)
    {
        if (Contains(path))
        {
            File.Delete(ConvertToFilePath(path, false));
        }
    }
}
