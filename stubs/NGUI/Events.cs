// UI-toolkit stand-in (NGUI 3.x): event delegates, the per-object event listener and the touch state.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute() { if (mCallback != null) mCallback(); }

	public override bool Equals(object obj)
	{
		EventDelegate del = obj as EventDelegate;
		return Equals(del != null ? del.mCallback : obj as Callback, mCallback);
	}

	public override int GetHashCode() { return mCallback == null ? 0 : mCallback.GetHashCode(); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	// The same callback is never added twice: the one already in the list is returned.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate del in list)
			if (del != null && del.Equals(callback)) return del;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev.mCallback, ev.oneShot); }

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		return Add(list, callback);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		int i = list.FindIndex(del => del != null && del.Equals(callback));
		if (i < 0) return false;
		list.RemoveAt(i);
		return true;
	}

	// Runs the list in order; a callback may change the list. One-shot delegates are dropped after running.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject pressed;
		public GameObject dragged;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static RaycastHit lastHit;
	// Also receives every event that Notify delivers, wherever it lands.
	public static GameObject genericEventHandler;

	// Sends an input event to an active object. OnPress(true) begins a new touch on it; any other event keeps the current one.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (!NGUITools.GetActive(go)) return;
		if (currentTouch == null || (funcName == "OnPress" && obj is bool && (bool)obj))
			currentTouch = new MouseOrTouch { pressed = go };
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (genericEventHandler != null && genericEventHandler != go)
			genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
