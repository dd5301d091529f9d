/*
 * Shows or hides this background object each time UIManager shows a view. It starts inactive in
 * Awake and becomes active only when the current page is not one of the six listed pages. It
 * subscribes to the manager's show event in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

using DivinaMProtocol;
using DivinaMProtocol.Common;

public class MainTownBackground : MonoBehaviour
{
    private GameObject cachedGameObj;

    private void Awake()
    {
        cachedGameObj = this.gameObject;
        cachedGameObj.SetActive(false);

        // The singleton outlives this object, so the matching removal in OnDestroy stops it from
        // calling a destroyed component.
        Singleton<UIManager>.Instance.ShowEvent += ShowViewHandler;
    }

    private void OnDestroy()
    {
        Singleton<UIManager>.Instance.ShowEvent -= ShowViewHandler;
    }

    private void ShowViewHandler(UIView view)
    {
        // Decides from UIManager's current page, not from the view that triggered the event.
        UIName name = Singleton<UIManager>.Instance.CurrentPage;
        bool isOpen = name != UIName.Main 
                   && name != UIName.Territory
                   && name != UIName.Map
                   && name != UIName.PVP_MainPage
                   && name != UIName.SceneList
                   && name != UIName.CardEvolve;

        cachedGameObj.SetActive(isOpen);
    }


}
