/*
 * Builds one child window per distinct window prefab named in the city category table, then shows
 * only the one matching the current background interior. Awake fills both lists once, so
 * WindowList[i] was built from the prefab named in WindowNameList[i]. OnEnable picks the visible
 * window and OnDisable hides them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGObject_Aisle : MonoBehaviour 
{
	private List<string> WindowNameList= new List<string>();	
	private List<GameObject> WindowList= new List<GameObject>();

	// Use this for initialization
	void Awake () 	
	{	
		CreateWindow();
	}

	void OnEnable()
	{
		SetUI();		
	}

	void OnDisable()
	{
		for (int i = 0; i < WindowList.Count; i++) 
		{
			WindowList[i].SetActive(false);
		}
	}	

	void CreateWindow()
	{	
		for (int i = 0; i < MonoSingleton<TableManager>.Instance.city_category_table.city_category.Count; i++) 
		{
			if(!WindowNameList.Contains(MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].window))
			{
				WindowNameList.Add(MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].window);
				GameObject Window = NGUITools.AddChild (gameObject, Resources.Load("Prefabs/" + MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].window) as GameObject);						
				WindowList.Add(Window);
			}			
		}
	}

	void SetUI()
	{	
		for (int i = 0; i < WindowNameList.Count; i++) 
		{
			// The background name is 1-based: name 2 shows WindowList[1], while 0 or a value past
			// the count hides every window.
			if(DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name == i+1)
			{
				WindowList[i].SetActive(true);
			}
			else
			{
				WindowList[i].SetActive(false);
			}
		}
	}
}
