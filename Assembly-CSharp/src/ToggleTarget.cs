/*
 * Flips target between active and inactive based on activeInHierarchy; ignores a null target.
 */
using UnityEngine;

public class ToggleTarget : MonoBehaviour
{
    public GameObject target;
    public void Toggle()
    {
        if(target != null)
        {
            NGUITools.SetActive(target, !target.activeInHierarchy);
        }
    }
}
