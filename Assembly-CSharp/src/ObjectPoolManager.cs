using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle's loaded prefabs by name, and the objects to destroy at the end of the frame;
/// a retrieved object is hidden.
/// </summary>
public class ObjectPoolManager : Singleton<ObjectPoolManager>
{
    private Dictionary<string, GameObject> m_dicPrefab = new Dictionary<string, GameObject>();
    private List<GameObject> m_listDestroy = new List<GameObject>();

    public void Init()
    {
        m_dicPrefab.Clear();
        m_listDestroy.Clear();
    }

    public T GetPrefab<T>(string sName) where T : Object
    {
        GameObject prefab = null;
        if (sName != null)
        {
            m_dicPrefab.TryGetValue(sName, out prefab);
        }
        return prefab as T;
    }

    public void AddPrefab(string sName, GameObject prefab)
    {
        m_dicPrefab[sName] = prefab;
    }

    public void AddInDestoryList(GameObject obj)
    {
        m_listDestroy.Add(obj);
    }

    public void RetrieveObject(GameObject obj)
    {
        NGUITools.SetActive(obj, false);
    }

    void LateUpdate()
    {
        foreach (GameObject obj in m_listDestroy)
        {
            if (obj != null)
            {
                Destroy(obj);
            }
        }
        m_listDestroy.Clear();
    }
}
