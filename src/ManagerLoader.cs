/*
 * Instantiates the manager prefab only once. The static reference stops later loaders in other
 * scenes from creating duplicates.
 */
using UnityEngine;

public class ManagerLoader : MonoBehaviour
{
	public static GameObject manager;
	public GameObject pf;

	// Use this for initialization
	void Start()
	{
		if (manager == null)
		{
			manager = GameObject.Instantiate(pf);
			GameObject.DontDestroyOnLoad(manager);
		}
	}
}
