/*
 * Builds the skin panel's buttons from the cloth and item tables when an Open_Skin game event
 * arrives. Each table row is wrapped with a SortID that adds 1000000 when the player owns it. The
 * wrappers are sorted in descending order so owned entries come first, and one Button_Item prefab
 * is spawned per entry and filled through Grid_SkinItem.SetInfo and then SetUI. Head items (hair,
 * hat, glasses, mustache) go under HeadObject and dresses under CostumeObject, and both grids are
 * repositioned last.
 */
using UnityEngine;


using System.Collections.Generic;



public class SkinManager : EventSingleton<SkinManager>

{

	/// <summary>
	/// Every button spawned by the current build. It is cleared at the start of each
	/// CreateSkinItem, so the final SetUI pass only touches this build's buttons.
	/// </summary>
	List<GameObject> SkinList = new List<GameObject>();

	List<st_Dress> SortDressList = new List<st_Dress>();

	List<st_Skin> SortSkinList = new List<st_Skin>();

	private int Skinnum;



	public GameObject HeadObject;

	public GameObject CostumeObject;

	public GameObject ScrollView;

	/// <summary>
	/// DressNum and SkinNum are written only by the CLOTH and HAT branches of CreateSkinItem; the
	/// ALL branch leaves their previous values.
	/// </summary>
	public int DressNum;

	public int SkinNum;



	/// <summary>
	/// Registers for Open_Skin so HandleGameEvent is called when the panel is opened; OnDestroy
	/// undoes this before the base cleanup.
	/// </summary>
	void Awake()

	{

		// 바라보는 이벤트

		RegisterGameEvent(GameEventType.Open_Skin);

	}



	public override void OnDestroy()

	{

		// 예약 취소

		UnregisterGameEvent();



		// 부모 클래스 '삭제할때 처리'의 사용

		base.OnDestroy();

	}



	// 이벤트의 콜백 

	public override void HandleGameEvent(GameEvent ge)

	{

		switch (ge.event_type)

		{



		case GameEventType.Open_Skin:



			// 이벤트로부터 타입 정보를 읽기 

			var type = ge.ReadEnum<SkinType>();



			// Builds with ALL, filling both the head grid and the costume grid.
			CreateSkinItem(SkinType.ALL);



			break;

		}

	}



	public void OnClickButton_Close()
	{
		NJUtil.SendGameEvent(GameEventType.Close_Skin);
	}



	/// <summary>
	/// Order matters here. Old buttons are removed and the list is cleared first, then the sorted
	/// lists are rebuilt from current ownership, then buttons are spawned and given data with
	/// SetInfo. Only after every button exists are SetUI and the grid Reposition calls made.
	/// </summary>
	void CreateSkinItem(SkinType type)

	{

		SkinList.Clear();

		// Destroying the grid children before spawning keeps a rebuild from duplicating buttons
		// under HeadObject and CostumeObject.
		NGUITools.DestroyChildren(HeadObject.transform);

		NGUITools.DestroyChildren(CostumeObject.transform);



		// Scroll 초기화 
		SpringPanel.Begin(ScrollView, Vector3.zero, 8f);



		if (type == SkinType.CLOTH)

		{

			// 슬롯생성 정렬 수행 

			SettingSortDress();

			DressNum = SortDressList.Count;

			for (int i = 0; i < SortDressList.Count; i++)

			{

				// In this branch the buttons are parented to this object itself, not to HeadObject
				// or CostumeObject.
				SkinList.Add(

					NGUITools.AddChild(

						this.gameObject,

						Resources.Load("Prefabs/Button_Item") as GameObject));



				//소유 스킨 

				var atlas = SortDressList[i].ClothData.atlas_name;

				string icon = SortDressList[i].ClothData.icon_name;



				//신상 여부

				bool isOwned = false;



				// A SortID above 1000000 marks an owned entry. For example, an owned skin_index 12
				// gives 1000012, so isOwned is true, while an unowned one stays 12.
				if (SortDressList[i].SortID > 1000000)

					isOwned = true;



				SkinList[SkinList.Count - 1].GetComponent<Grid_SkinItem>().SetInfo(PlayerSkinType.DRESS, atlas, icon, isOwned);

			}

		}

		else if (type == SkinType.HAT)

		{

			SettingSortSkin();

			SkinNum = SortSkinList.Count;

			for (int i = 0; i < SortSkinList.Count; i++)

			{

				//신상 여부

				bool isOwned = false;



				if (SortSkinList[i].SortID > 1000000)

					isOwned = true;



				// The slot type is picked from the icon name by substring, checked in the order
				// Hair, Hat, Glass, Mustache. The first match wins, and an icon matching none gets
				// no button.
				if (SortSkinList[i].SkinData.icon_name.Contains("Hair"))

				{

					SkinList.Add(

						NGUITools.AddChild(

							this.gameObject,

							Resources.Load("Prefabs/Button_Item") as GameObject));



					//소유 스킨 

					var atlas = SortSkinList[i].SkinData.atlas_name;

					string icon = SortSkinList[i].SkinData.icon_name;



					SkinList[SkinList.Count - 1].GetComponent<Grid_SkinItem>().SetInfo(PlayerSkinType.HAIR, atlas, icon, isOwned);

				}

				else if (SortSkinList[i].SkinData.icon_name.Contains("Hat"))

				{

					SkinList.Add(

						NGUITools.AddChild(

							this.gameObject,

							Resources.Load("Prefabs/Button_Item") as GameObject));



					//소유스킨 

					var atlas = SortSkinList[i].SkinData.atlas_name;

					string icon = SortSkinList[i].SkinData.icon_name;



					SkinList[SkinList.Count - 1].GetComponent<Grid_SkinItem>().SetInfo(PlayerSkinType.HAT, atlas, icon, isOwned);

				}

				else if (SortSkinList[i].SkinData.icon_name.Contains("Glass"))

				{

					SkinList.Add(

						NGUITools.AddChild(

							this.gameObject,

							Resources.Load("Prefabs/Button_Item") as GameObject));



					//소유스킨 

					var atlas = SortSkinList[i].SkinData.atlas_name;

					string icon = SortSkinList[i].SkinData.icon_name;



					SkinList[SkinList.Count - 1].GetComponent<Grid_SkinItem>().SetInfo(PlayerSkinType.GLASS, atlas, icon, isOwned);

				}

				else if (SortSkinList[i].SkinData.icon_name.Contains("Mustache"))

				{

					SkinList.Add(

						NGUITools.AddChild(

							this.gameObject,

							Resources.Load("Prefabs/Button_Item") as GameObject));



					//소유스킨 

					var atlas = SortSkinList[i].SkinData.atlas_name;

					string icon = SortSkinList[i].SkinData.icon_name;



					SkinList[SkinList.Count - 1].GetComponent<Grid_SkinItem>().SetInfo(PlayerSkinType.MUSTACHE, atlas, icon, isOwned);

				}



			}

		}

		else if (type == SkinType.ALL)

		{

			SettingSortDress();

			SettingSortSkin();



			// Head items are laid out first under HeadObject, in the descending SortID order
			// produced by SettingSortSkin.
			for (int i = 0; i < SortSkinList.Count; i++)

			{

				//신상 여부

				bool isOwned = false;



				if (SortSkinList[i].SortID > 1000000)

					isOwned = true;



				if (SortSkinList[i].SkinData.icon_name.Contains("Hair"))

				{

					SkinList.Add(

						NGUITools.AddChild(

							HeadObject,

							Resources.Load("Prefabs/Button_Item") as GameObject));



					//소유 스킨 

					var atlas = SortSkinList[i].SkinData.atlas_name;

					string icon = SortSkinList[i].SkinData.icon_name;



					SkinList[SkinList.Count - 1].GetComponent<Grid_SkinItem>().SetInfo(PlayerSkinType.HAIR, atlas, icon, isOwned);

				}

				else if (SortSkinList[i].SkinData.icon_name.Contains("Hat"))

				{

					SkinList.Add(

						NGUITools.AddChild(

							HeadObject,

							Resources.Load("Prefabs/Button_Item") as GameObject));



					//소유스킨 

					var atlas = SortSkinList[i].SkinData.atlas_name;

					string icon = SortSkinList[i].SkinData.icon_name;



					SkinList[SkinList.Count - 1].GetComponent<Grid_SkinItem>().SetInfo(PlayerSkinType.HAT, atlas, icon, isOwned);

				}

				else if (SortSkinList[i].SkinData.icon_name.Contains("Glass"))

				{

					SkinList.Add(

						NGUITools.AddChild(

							HeadObject,

							Resources.Load("Prefabs/Button_Item") as GameObject));



					//소유스킨 

					var atlas = SortSkinList[i].SkinData.atlas_name;

					string icon = SortSkinList[i].SkinData.icon_name;



					SkinList[SkinList.Count - 1].GetComponent<Grid_SkinItem>().SetInfo(PlayerSkinType.GLASS, atlas, icon, isOwned);

				}

				else if (SortSkinList[i].SkinData.icon_name.Contains("Mustache"))

				{

					SkinList.Add(

						NGUITools.AddChild(

							HeadObject,

							Resources.Load("Prefabs/Button_Item") as GameObject));



					//소유스킨 

					var atlas = SortSkinList[i].SkinData.atlas_name;

					string icon = SortSkinList[i].SkinData.icon_name;



					SkinList[SkinList.Count - 1].GetComponent<Grid_SkinItem>().SetInfo(PlayerSkinType.MUSTACHE, atlas, icon, isOwned);

				}
			}

			// Dresses go under CostumeObject, so the two grids are repositioned independently at
			// the end.
			for (int i = 0; i < SortDressList.Count; i++)

			{

				SkinList.Add(

					NGUITools.AddChild(

						CostumeObject,

						Resources.Load("Prefabs/Button_Item") as GameObject));



				//소유 스킨 

				var atlas = SortDressList[i].ClothData.atlas_name;

				string icon = SortDressList[i].ClothData.icon_name;



				//신상 여부

				bool isOwned = false;



				if (SortDressList[i].SortID > 1000000)

					isOwned = true;



				SkinList[SkinList.Count - 1].GetComponent<Grid_SkinItem>().SetInfo(PlayerSkinType.DRESS, atlas, icon, isOwned);

			}

		}



		for (int i = 0; i < SkinList.Count; i++)

		{

			SkinList[i].GetComponent<Grid_SkinItem>().SetUI();

		}



		HeadObject.GetComponent<UIGrid>().Reposition();

		CostumeObject.GetComponent<UIGrid>().Reposition();

	}



	/// <summary>
	/// Wraps every cloth table row. Ownership is decided by matching icon_name against the player's
	/// haveClothList, and an owned row's SortID is 1000000 plus its skin_index.
	/// </summary>
	void SettingSortDress()

	{

		SortDressList.Clear();



		for (int i = 0; i < TableManager.Instance.cloth_table.cloth_list.Count; i++)

		{

			var cloth = TableManager.Instance.cloth_table.cloth_list[i];



			st_Dress dress = new st_Dress();

			dress.ClothData = cloth;



			// 소유 확인 

			if (DataManager.GetData.commonInfo.haveClothList.Find(item => item.icon_name.Equals(cloth.icon_name)) != null)

			{

				// 이미 가지고 있는 상태 

				dress.SortID = 1000000 + cloth.skin_index;

			}

			else
			{

				// 아직 얻지 않은 상태



				dress.SortID = cloth.skin_index;

			}



			SortDressList.Add(dress);

		}



		//정렬 수행 

		SortDressList.Sort(delegate(st_Dress A, st_Dress B)

		{

			// Descending comparison: owned rows (1000000 and up) come before unowned ones, and
			// within each group a higher skin_index comes first. For example, owned 3, owned 7 and
			// unowned 9 sort as 1000007, 1000003, 9. List.Sort is not stable, so equal SortIDs may
			// come out in any order.
			if (A.SortID > B.SortID) return -1;

			else if (A.SortID < B.SortID) return 1;

			return 0;

		});

	}



	void SettingSortSkin()

	{

		SortSkinList.Clear();



		for (int i = 0; i < TableManager.Instance.item_table.item_list.Count; i++)

		{

			var skinItem = TableManager.Instance.item_table.item_list[i];



			st_Skin skin = new st_Skin();

			skin.SkinData = skinItem;



			// 소유 확인 

			bool isFind = false;



			// Scans the owned skins for a matching icon_name. The scan continues after a match and
			// stops at the first null entry, so entries after a null are never compared.
			foreach (var item in DataManager.GetData.commonInfo.GetSkinList)

			{

				if (item == null)

					break;



				if (item.icon_name.Equals(skinItem.icon_name))

				{

					isFind = true;

				}

			}

			if (isFind)

			{

				// 이미 가지고 있는 상태

				skin.SortID = 1000000 + skinItem.skin_index;

			}

			else
			{

				// 아직 얻지 않은 상태 

				skin.SortID = skinItem.skin_index;

			}



			SortSkinList.Add(skin);



		}



		//정렬 수행 

		SortSkinList.Sort(delegate(st_Skin A, st_Skin B)

		{

			// Same descending order as the dress list, putting owned head items first.
			if (A.SortID > B.SortID) return -1;

			else if (A.SortID < B.SortID) return 1;

			return 0;

		});

	}

}
