/*
 * Same lookup-or-create singleton as EventSingleton, for MonoBehaviour subclasses.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static volatile T _instance = null;

	protected MonoSingleton()
	{
	}

	public static T Instance
	{
		get
		{
			// Unity's == treats a destroyed T as null, so a destroyed instance is found or created
			// again.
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
