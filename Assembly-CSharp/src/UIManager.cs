using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the views by UIName. A view is loaded once from its prefab "Panel - &lt;UIName&gt;", cloned
/// under the manager (which outlives scene loads) and cached; a view already in the scene (the bars)
/// is registered instead. Pages form the history that Back walks; Open and Popup show a view on top
/// without touching it.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    public class UIViewInfo
    {
        public UIName Name;
        public UIView View;
    }

    private const string PREFAB_PREFIX = "Panel - ";

    private readonly Dictionary<UIName, UIViewInfo> cache = new Dictionary<UIName, UIViewInfo>();
    /// <summary>
    /// The open views, the latest shown last.
    /// </summary>
    private readonly List<UIViewInfo> opened = new List<UIViewInfo>();
    /// <summary>
    /// The page history, the current page last.
    /// </summary>
    private readonly List<UIName> history = new List<UIName>();
    private readonly Dictionary<UIName, float> scrollPositions = new Dictionary<UIName, float>();
    private UIName prevPage;

    public event Action<UIView> ShowEvent;
    public event Action<UIView> ShowEndEvent;
    public event Action<UIView> HideEndEvent;

    public bool IsBlock { get; set; }

    public UIName CurrentPage
    {
        get { return history.Count > 0 ? history[history.Count - 1] : UIName.None; }
    }

    /// <summary>
    /// The page that was current before the current one was opened.
    /// </summary>
    public UIName PrevPage
    {
        get { return prevPage; }
    }

    /// <summary>
    /// The page Back returns to.
    /// </summary>
    public UIName PrevHistoryPage
    {
        get { return history.Count > 1 ? history[history.Count - 2] : UIName.None; }
    }

    public UIView TopView
    {
        get
        {
            opened.RemoveAll(info => info.View == null);
            return opened.Count > 0 ? opened[opened.Count - 1].View : null;
        }
    }

    /// <summary>
    /// Makes a view that is already in the scene known under name, as if it had been loaded.
    /// </summary>
    public void Register(UIName name, UIView view)
    {
        cache[name] = new UIViewInfo { Name = name, View = view };
    }

    public UIView FindUI(UIName name, bool create = true)
    {
        UIViewInfo info = GetInfo(name, create);
        return info != null ? info.View : null;
    }

    public UIViewInfo FindViewInfo(UIView view)
    {
        foreach (UIViewInfo info in cache.Values)
        {
            if (info.View == view)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// The cached view of name; with create, a view not loaded yet is loaded (hidden). A prefab
    /// that has no view component of its own gets a plain UIView.
    /// </summary>
    private UIViewInfo GetInfo(UIName name, bool create)
    {
        UIViewInfo info;
        if (cache.TryGetValue(name, out info) && info.View != null)
        {
            return info;
        }
        if (!create)
        {
            return null;
        }
        DontDestroyOnLoad(gameObject);
        GameObject go = NGUITools.AddChild(gameObject, Resources.Load(PREFAB_PREFIX + name) as GameObject);
        UIView view = go.GetComponent<UIView>();
        if (view == null)
        {
            view = go.AddComponent<UIView>();
        }
        go.SetActive(false);
        return cache[name] = new UIViewInfo { Name = name, View = view };
    }

    public void Open(UIName name, object data = null)
    {
        ShowView(GetInfo(name, true), data, true);
    }

    /// <summary>
    /// Shows the view on top of the page; option1 and option2 change nothing here.
    /// </summary>
    public void Popup(UIName name, object data = null, bool useTransition = true, bool option1 = false, bool option2 = false)
    {
        ShowView(GetInfo(name, true), data, useTransition);
    }

    public void Popup(UIView view, object data = null, bool useTransition = true, bool option1 = false, bool option2 = false)
    {
        ShowView(FindViewInfo(view) ?? new UIViewInfo { Name = UIName.None, View = view }, data, useTransition);
    }

    public void Close(UIName name, bool useTransition = true)
    {
        UIViewInfo info = GetInfo(name, false);
        if (info != null)
        {
            Close(info.View, useTransition);
        }
    }

    public void Close(UIView view, bool useTransition = true)
    {
        opened.RemoveAll(info => info.View == view);
        if (view != null && view.IsOpened)
        {
            view.Hide(useTransition, HideEndHandler);
        }
    }

    private void ShowView(UIViewInfo info, object data, bool useTransition)
    {
        opened.RemoveAll(i => i.View == info.View);
        opened.Add(info);
        if (ShowEvent != null)
        {
            ShowEvent(info.View);
        }
        info.View.Show(data, ShowEndHandler, useTransition);
    }

    private void ShowEndHandler(UIView view)
    {
        if (ShowEndEvent != null)
        {
            ShowEndEvent(view);
        }
    }

    private void HideEndHandler(UIView view)
    {
        if (HideEndEvent != null)
        {
            HideEndEvent(view);
        }
    }

    public void OpenNextPage(UIName name, object data = null)
    {
        ChangePage(name, data, true, history.Count);
    }

    public void OpenNewPage(UIName name, object data = null, bool useTransition = true)
    {
        ChangePage(name, data, useTransition, 0);
    }

    /// <summary>
    /// Goes back one page, handing data to it; with no page to go back to it goes home.
    /// </summary>
    public void OpenPrevPage(object data = null)
    {
        if (history.Count < 2)
        {
            OpenHomePage();
            return;
        }
        ChangePage(history[history.Count - 2], data, true, history.Count - 2);
    }

    /// <summary>
    /// Goes back to the latest entry of name in the history; without one, name replaces the current page.
    /// </summary>
    public void OpenPrevPageSpec(UIName name)
    {
        int index = history.LastIndexOf(name);
        ChangePage(name, null, true, index >= 0 ? index : Math.Max(history.Count - 1, 0));
    }

    public void OpenHomePage()
    {
        OpenNewPage(UIName.Main);
    }

    /// <summary>
    /// Hides the current page, keeps the first keep history entries and shows name as the current
    /// page; the pages that leave the history are reset. A container page's title goes to the title bar.
    /// </summary>
    private void ChangePage(UIName name, object data, bool useTransition, int keep)
    {
        UIName current = CurrentPage;
        UIViewInfo info = GetInfo(name, true);
        UIViewInfo old = GetInfo(current, false);
        // The page shown again (e.g. Home from the lobby) is hidden first, so its OnShow runs on a hidden page.
        if (old != null)
        {
            Close(old.View, old != info && useTransition);
        }
        for (int i = history.Count - 1; i >= keep; i--)
        {
            UIViewInfo left = history[i] != name ? GetInfo(history[i], false) : null;
            if (left != null)
            {
                left.View.ResetView();
            }
        }
        history.RemoveRange(keep, history.Count - keep);
        history.Add(name);
        prevPage = current;
        ShowView(info, data, useTransition);
        TitleBarController titleBar = FindUI(UIName.Title, false) as TitleBarController;
        UIViewContainer page = info.View as UIViewContainer;
        if (titleBar != null)
        {
            titleBar.SetTitle(page != null ? page.Title : string.Empty);
        }
    }

    public void AddToHistory(UIName name)
    {
        if (CurrentPage != name)
        {
            history.Add(name);
        }
    }

    /// <summary>
    /// Goes back in the history to the latest entry of name, which is the current page again (its
    /// view stays shown): the pages after it leave the history and are closed. A page opened next
    /// comes after name, so going back from it shows name (e.g. the guild war from its sub pages).
    /// </summary>
    public void RemoveToHistory(UIName name)
    {
        int index = history.LastIndexOf(name);
        if (index < 0)
        {
            return;
        }
        for (int i = history.Count - 1; i > index; i--)
        {
            Close(history[i], false);
        }
        history.RemoveRange(index + 1, history.Count - index - 1);
    }

    public void SetPreviousScrollBarPosition(UIName name, float y)
    {
        scrollPositions[name] = y;
    }

    public float GetPreviousScrollBarPosition(UIName name)
    {
        float y;
        scrollPositions.TryGetValue(name, out y);
        return y;
    }

    /// <summary>
    /// Switches the open views other than except off or back on.
    /// </summary>
    public void ActiveOtherView(UIView except, bool active)
    {
        foreach (UIViewInfo info in opened.ToArray())
        {
            if (info.View != null && info.View != except)
            {
                info.View.gameObject.SetActive(active);
            }
        }
    }

    public void BringToFront(UIView view)
    {
        UIViewInfo info = opened.Find(i => i.View == view);
        if (info != null)
        {
            opened.Remove(info);
            opened.Add(info);
        }
    }

    /// <summary>
    /// Forgets the view and destroys it.
    /// </summary>
    public void RemoveFromCache(UIView view)
    {
        UIViewInfo info = FindViewInfo(view);
        if (info != null)
        {
            cache.Remove(info.Name);
        }
        opened.RemoveAll(i => i.View == view);
        view.ResetView();
        Destroy(view.gameObject);
    }

    /// <summary>
    /// Drops every view (the open ones are hidden first) and loads the scene; the page history and
    /// the scroll positions are kept only with keepHistory. An open message stays, until the player
    /// closes it.
    /// </summary>
    public void LoadScene(string sceneName, bool keepHistory = false)
    {
        UIViewInfo message = opened.Find(info => info.Name == UIName.CheckBox);
        foreach (UIViewInfo info in opened.ToArray())
        {
            if (info != message)
            {
                Close(info.View, false);
            }
        }
        foreach (UIViewInfo info in cache.Values)
        {
            if (info.View != null && info != message)
            {
                info.View.ResetView();
                Destroy(info.View.gameObject);
            }
        }
        cache.Clear();
        if (message != null)
        {
            cache[UIName.CheckBox] = message;
        }
        if (!keepHistory)
        {
            history.Clear();
            scrollPositions.Clear();
        }
        Application.LoadLevel(sceneName);
    }
}
