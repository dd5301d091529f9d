/*
 * Keeps one 3D portrait object per party slot under Container. AddActor picks one of two prefabs
 * from the actor id, places the copy at a preset x for that slot and replaces any earlier portrait
 * in the same slot. RemoveActor and Clean destroy the portraits; Clean also drops the dictionary,
 * which is recreated on the next add.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartyPortraitController : Singleton<PartyPortraitController>
{
    public GameObject Container;
    public float[] DefaultPosX;
    /// <summary>
    /// Maps slot index to its portrait; null until the first add and after Clean.
    /// </summary>
    private Dictionary<int, GameObject> portraitObjects;

    public void Clean()
    {
        if (portraitObjects == null)
        {
            return;
        }
        foreach (KeyValuePair<int, GameObject> pair in portraitObjects)
        {
            NGUITools.Destroy(pair.Value);
        }
        portraitObjects = null;
    }

    public void AddActor(int index, long actorID)
    {
        // Ids of zero or below mean an empty slot, so nothing is created.
        if (actorID <= 0)
        {
            return;
        }

        if (portraitObjects == null)
        {
            portraitObjects = new Dictionary<int, GameObject>();
        }

        GameObject portraitObj;
        // Even ids load PH0000 and odd ids load PH0001.
        if (actorID % 2 == 0)
        {
            portraitObj = Resources.Load("Actor/PH0000") as GameObject;    
        }
        else
        {
            portraitObj = Resources.Load("Actor/PH0001") as GameObject;
        }
        

        var newObj = NGUITools.AddChild(this.Container, portraitObj);
        newObj.BroadcastMessage("SetModelName",portraitObj.name, SendMessageOptions.DontRequireReceiver);
        newObj.AddComponent<Actor3DAnimationController>();

        // The copy takes Container's layer so that the same camera renders it.
        newObj.gameObject.SetLayer(newObj.transform.parent.gameObject.layer);

        Vector3 pos = Vector3.zero;

        // Slots are mirrored: index 0 uses DefaultPosX[3] and index 3 uses DefaultPosX[0], so
        // index must be 0–3 and the array needs at least four entries.
        pos.x = DefaultPosX[3 - index];
        newObj.transform.localPosition = pos;

        // Destroys any earlier portrait in this slot first; otherwise Add would throw on the
        // duplicate key.
        this.RemoveActor(index);
        portraitObjects.Add(index, newObj);
    }

    public void RemoveActor(int index)
    {
        if (portraitObjects == null)
        {
            return;
        }

        if (!portraitObjects.ContainsKey(index))
        {
            return;
        }

        var portraitObj = portraitObjects[index];
        NGUITools.Destroy(portraitObj);
        portraitObjects.Remove(index);
    }
}
