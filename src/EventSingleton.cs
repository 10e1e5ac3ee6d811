/*
 * Lazy singleton for GameEventHandler subclasses: the first Instance read reuses any loaded T or
 * creates a GameObject named after T holding one, then caches it.
 */
using UnityEngine;

public abstract class EventSingleton<T> : GameEventHandler 
	where T : EventSingleton<T>
{
	private static volatile T _instance = null;

	protected EventSingleton()
	{
	}

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(T)) as T;
				
				if (_instance == null)
				{
					GameObject obj = new GameObject (typeof(T).Name, typeof (T));
					_instance = obj.GetComponent<T>();
				}
			}

			return _instance;
		}
	}
}
