/*
 * Keeps this object across scene loads and can hide it at start.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	public bool startHide;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		if( startHide)
		{
			gameObject.SetActive(false);
		}
	}
}
