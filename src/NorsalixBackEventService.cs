using System.Collections.Generic;
using UnityEngine;

public interface IBackEventLister
{
	/// <summary>
	/// Returns true once it has handled the back key.
	/// </summary>
	bool ProcessBackKeyEvent();
}

/// <summary>
/// Hands the back key to its listeners, newest first, until one handles it.
/// </summary>
public class NorsalixBackEventService : MonoBehaviour
{
	public static NorsalixBackEventService Instance = null;

	private List<IBackEventLister> listeners = new List<IBackEventLister>();

	void Awake()
	{
		Instance = this;
	}

	public void AddListener(IBackEventLister pListener)
	{
		listeners.Add(pListener);
	}

	void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape))
			return;
		for (int i = listeners.Count - 1; i >= 0; i--)
		{
			if (listeners[i].ProcessBackKeyEvent())
				break;
		}
	}
}
