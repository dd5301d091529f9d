using UnityEngine;

/// <summary>
/// Prefabs shipped with the app (Resources), by kind.
/// </summary>
public static class ResourcesManager
{
    public static GameObject LoadModelPrefab(string name)
    {
        return Resources.Load<GameObject>("Actor/" + name);
    }

    public static GameObject LoadActorComponent(string name)
    {
        return Resources.Load<GameObject>("ActorComponent/" + name);
    }

    public static Object LoadPreRes(string path)
    {
        return Resources.Load(path);
    }
}
