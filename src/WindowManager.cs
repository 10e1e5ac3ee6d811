/*
 * Spawns one background object per distinct background name in the city category table, and shows
 * only the one matching the player's current background. Awake builds the objects once, each
 * enable picks the visible one again, and disable hides them all.
 */
using UnityEngine;
using Neon;
using System.Collections.Generic;

public class WindowManager : MonoBehaviour
{
    /// <summary>
    /// Parallel to BGObjectList: the name at index i belongs to the object at index i, so both
    /// lists must be appended together.
    /// </summary>
    private List<string> BGNameList = new List<string>();
    private List<GameObject> BGObjectList = new List<GameObject>();

    private void Awake()
    {
        CreateBackground();

    }
    private void OnEnable()
    {
        SetUI();
    }

    private void OnDisable()
    {
        for(int i = 0; i < BGObjectList.Count; i++)
        {
            BGObjectList[i].SetActive(false);
        }
    }

    private void CreateBackground()
    {
        for(int i = 0; i < TableManager.Instance.city_category_table.city_category.Count; i++)
        {
            // Contains skips repeated names, so categories that share a background produce one
            // object.
            if(!BGNameList.Contains(TableManager.Instance.city_category_table.city_category[i].background))
            {
                BGNameList.Add(TableManager.Instance.city_category_table.city_category[i].background);
                GameObject background = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/" + TableManager.Instance.city_category_table.city_category[i].background) as GameObject);
                BGObjectList.Add(background);
            }
        }
    }

    private void SetUI()
    {
        for(int i = 0; i<BGNameList.Count; i++)
        {
            // Compares names as strings; when no name matches, every background is hidden.
            if(BGNameList[i] == DataManager.GetData.commonInfo.GET_BackgroundObject())
            {
                BGObjectList[i].SetActive(true);
            }
            else
            {
                BGObjectList[i].SetActive(false);
            }
        }
    }

}
