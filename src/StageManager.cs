/*
 * Persists across scenes and, on Awake, spawns one Stage prefab per entry of the saved
 * City_Category_List, then builds each stage's spots through the SpotManager on the prefab's third
 * child. Every stage is redrawn each time the object is enabled, and the finished layout is
 * announced with a StageLoadingEnd event.
 */
using UnityEngine;


using System.Collections.Generic;



public class StageManager : MonoSingleton<StageManager>
{

    public int StageMax;

    public int prevSlotNum;

    public int cityindex; // 스테이지 인덱스 

    public bool isPopup;

    public bool isAlarm;

    public List<GameObject> StageList = new List<GameObject>();



    void Awake()

    {

        // 넘기는 처리 

        DontDestroyOnLoad(this.gameObject);

        // CreateStage reads city_category_table row i for each i below StageMax.
        StageMax = DataManager.GetData.commonInfo.City_Category_List.Count;



        CreateStage();

    }



    void OnEnable()

    {

        RefreshStageMap();

    }



    void OnDisable()

    {

    }



    public void RefreshStageMap()

    {

        for (int i = 0; i < StageMax; i++)

        {

            StageList[i].GetComponent<Grid_Stage>().SetUI();

        }

    }



    void CreateStage()

    {

        StageList.Clear();



        // 슬롯 수 ( 스테이지 수 ) 

        for (int i = 0; i < StageMax; i++)

        {

            // The table row's index, not the loop counter, picks the entry of City_Category_List;
            // prevSlotNum keeps that entry's category count.
            cityindex = TableManager.Instance.city_category_table.city_category[i].index;

            prevSlotNum = DataManager.GetData.commonInfo.City_Category_List[cityindex].Count;



            StageList.Add(

                NGUITools.AddChild(

                    this.gameObject, 

                    Resources.Load("Prefabs/Stage") as GameObject));



            // 스테이지의 지정도시의 카테고리 수만큼 슬롯 생성 

            StageList[StageList.Count - 1].GetComponent<Grid_Stage>().CategoryIndex = cityindex;

            StageList[StageList.Count - 1].GetComponent<Grid_Stage>().SetUI();



            // cityindex must be set before CreateSpot, which reads it to choose the categories;
            // the SpotManager is expected at child index 2.
            StageList[StageList.Count-1].transform.GetChild(2).GetComponent<SpotManager>().cityindex = cityindex;

            StageList[StageList.Count - 1].transform.GetChild(2).GetComponent<SpotManager>().CreateSpot();

        }



        GetComponent<UITable>().Reposition();



        NJUtil.SendGameEvent( GameEventType.StageLoadingEnd);



    }



    public float GET_StagePosX(int _index)

    {

        return GetComponent<UITable>().GetChildList()[_index].transform.localPosition.x;

    }

    public void EventNewCategory(int category)

    {

        // category is a position in StageList, which follows the spawn order of the table rows.
        var item = StageList[category].GetComponent<Grid_Stage>();

        item.EventFirework();

    }

}
