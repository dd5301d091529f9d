using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the UI components: Initialize runs once before the first Redraw, Invalidate marks the
/// component dirty (redrawn in LateUpdate, or at once), and Destroy runs when the object is destroyed.
/// </summary>
public class UIComponent : MonoBehaviour
{
	private bool initialized;
	private bool invalid;
	private Dictionary<string, Action<object>> listeners;

	protected GameObject cachedGameObject { get { return gameObject; } }

	protected Transform cachedTransform { get { return transform; } }

	public GameObject CachedGameObject { get { return gameObject; } }

	public Transform CachedTransform { get { return transform; } }

	protected virtual void Awake()
	{
	}

	/// <summary>
	/// The component draws once after its start even if nothing invalidated it.
	/// </summary>
	protected virtual void Start()
	{
		InitializeOnce();
		invalid = true;
	}

	protected virtual void OnDestroy()
	{
		Destroy();
	}

	private void LateUpdate()
	{
		if (invalid)
		{
			Validate();
		}
	}

	public void Invalidate()
	{
		Invalidate(false);
	}

	public void Invalidate(bool immediately)
	{
		invalid = true;
		if (immediately)
		{
			Validate();
		}
	}

	private void Validate()
	{
		InitializeOnce();
		invalid = false;
		Redraw();
	}

	private void InitializeOnce()
	{
		if (!initialized)
		{
			initialized = true;
			Initialize();
		}
	}

	protected virtual void Initialize()
	{
	}

	protected virtual void Redraw()
	{
	}

	protected virtual void Destroy()
	{
	}

	protected void AddEventListener(string eventName, Action<object> handler)
	{
		if (listeners == null)
		{
			listeners = new Dictionary<string, Action<object>>();
		}
		Action<object> current;
		listeners.TryGetValue(eventName, out current);
		listeners[eventName] = current + handler;
	}

	/// <summary>
	/// Hands data to the listeners of eventName on the components above this one, nearest first;
	/// with stopAtFirst only the nearest component that listens gets it.
	/// </summary>
	protected void DispatchEventUpwards(string eventName, object data, bool stopAtFirst)
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			foreach (UIComponent component in t.GetComponents<UIComponent>())
			{
				Action<object> handler;
				if (component.listeners != null && component.listeners.TryGetValue(eventName, out handler) && handler != null)
				{
					handler(data);
					if (stopAtFirst)
					{
						return;
					}
				}
			}
		}
	}
}
