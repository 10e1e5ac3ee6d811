/*
 * Spawns one Button_Stage_Spot0 per category listed for cityindex in the saved City_Category_List
 * and hands each button its category through Grid_Spot.cityindex. The buttons are laid out with
 * the UIGrid, and Refresh redraws every spawned spot.
 */
using UnityEngine;


using System.Collections.Generic;



public class SpotManager : MonoBehaviour

{

	public UILabel Label_New;

	public List<GameObject> SpotList = new List<GameObject>();

	public int cityindex; // 스테이지 인덱스

	/// <summary>
	/// Resets cityindex to 0; StageManager writes the real value after instantiation and before
	/// calling CreateSpot.
	/// </summary>
	void Awake()

	{

		cityindex = 0;

	}



	public void CreateSpot()

	{

		SpotList.Clear();



		// 지정된 스테이지의 카테고리 수만큼 증대 

		for (int i = 0; i < DataManager.GetData.commonInfo.City_Category_List[cityindex].Count; i++)

		{

			SpotList.Add(

				NGUITools.AddChild(

					this.gameObject,

					Resources.Load("Prefabs/Button_Stage_Spot0") as GameObject));



			//지정된 지역의 지정된 카테고리를 참조

			int Categoryindex = DataManager.GetData.commonInfo.City_Category_List[cityindex][i];



			SpotList[SpotList.Count - 1].GetComponent<Grid_Spot>().cityindex = Categoryindex;

		}



		GetComponent<UIGrid>().Reposition();

	}



	public void Refresh()

	{

		for (int i = 0; i < SpotList.Count; i++)

		{

			SpotList[i].GetComponent<Grid_Spot>().SetUI();

		}

	}

}
