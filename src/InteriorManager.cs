/*
 * Builds the interior selection screen: picking a category fills a grid with one slot per distinct
 * interior image of that type, owned ones first, and NONE closes the list. The category is kept
 * both in m_MenuType and commonInfo.m_InteriorType, which the home, close and init paths reset
 * together. Load_Interior resets and redraws, Select_InteriorMenu switches category, and
 * Select_InteriorSlot refreshes the bonus label.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InteriorManager : GameEventHandler
{
	InteriorType m_MenuType;
	bool isOpen;
	public static TableContext_Mission.Reward_Node newInterior;

	List<GameObject> InteriorList = new List<GameObject>();
	List<st_Interior> SortList = new List<st_Interior>();

	public GameObject GridObject;
	public GameObject ScrollObject;
	public GameObject ClickObject;

	public UILabel Label_Bonus;
	public UILabel Label_Bonus_num;

	private void Awake()
	{
		RegisterGameEvent(GameEventType.Select_InteriorSlot);
		RegisterGameEvent(GameEventType.Select_InteriorMenu);
		RegisterGameEvent(GameEventType.Load_Interior);
		DataInit();
	}
	void OnEnable()
	{
	}
	public void OnClickButton_Home()
	{
		m_MenuType = InteriorType.NONE;
		DataManager.GetData.commonInfo.m_InteriorType = InteriorType.NONE;
		NJUtil.SendGameEvent(GameEventType.Select_InteriorMenu, null, InteriorType.NONE);
		NJUtil.SendGameEvent(GameEventType.Load_Lobby, null);
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "popup_open");
		if (TutorialManager2.Use())
		{
			TutorialManager2.Instance.FOCUS_LOBBY();
		}
	}
	public void OnClickButton_Share()
	{
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "popup_open");
		NJUtil.SendGameEvent(GameEventType.Screen_Interior, null);
	}

	public override void HandleGameEvent(GameEvent ge)
	{
		switch (ge.event_type)
		{
			case GameEventType.Select_InteriorSlot:
				// One decimal place, so a bonus of 12.34 shows as 12.3%.
				Label_Bonus_num.text = string.Format("{0:0.0}%", DataManager.GetData.commonInfo.GetInteriorBonus());
				break;
			case GameEventType.Load_Interior:
				DataInit();
				SetUI();
				break;
			case GameEventType.Select_InteriorMenu:
				InteriorType select = ge.ReadEnum<InteriorType>();

				m_MenuType = select;
				// Springs the scroll view back to its start each time the category changes, so a
				// new list opens at the top.
				ScrollObject.GetComponent<SpringPanel>().target = new Vector3(-2, 50, 0);
				ScrollObject.GetComponent<SpringPanel>().enabled = true;
				SetUI();
				break;
		}
	}
	void DataInit()
	{
		isOpen = false;
		DataManager.GetData.commonInfo.m_InteriorType = InteriorType.NONE;
		m_MenuType = InteriorType.NONE;
		ClickObject.SetActive(false);
	}
	void SetUI()
	{
		Label_Bonus.text = MonoSingleton<TableManager>.Instance.GetCaption("scorebonus_01");
		Label_Bonus_num.text = string.Format("{0:0.0}%", DataManager.GetData.commonInfo.GetInteriorBonus());
		ClickObject.SetActive(true);
		// Old slots are destroyed before new ones are added, so repeated calls never stack
		// duplicates.
		NGUITools.DestroyChildren(GridObject.transform);
		InteriorList.Clear();
		if (m_MenuType != InteriorType.NONE)
		{
			isOpen = true;
			SortInterior();
			for (int i = 0; i < SortList.Count; i++)
			{
				InteriorList.Add(NGUITools.AddChild(GridObject, Resources.Load("Prefabs/Button_Interior_Slot") as GameObject));
				InteriorList[InteriorList.Count - 1].GetComponent<Grid_InteriorSlot>().SettingData(SortList[i]);
			}
			GridObject.GetComponent<UIGrid>().Reposition();
		}
		else
		{
			isOpen = false;
			ClickObject.SetActive(false);
		}
	}

	void SortInterior()
	{
		SortList.Clear();
		foreach (TableContext_Mission.Reward_Node node in MonoSingleton<TableManager>.Instance.mission_table.reward_list)
		{
			// Only the first node for each image is kept; later nodes with the same image are
			// skipped before their type is checked.
			if (SortList.Find(item => item.Node.image == node.image).Node != null)
				continue;
			if (node.type == m_MenuType)
			{
				st_Interior entry;
				entry = new st_Interior();
				entry.Node = node;
				if (DataManager.GetData.commonInfo.haveInteriorList.Find(item => item.image == node.image) != null)
				{
					// Owned interiors sort by table idx and unowned ones get 10000, so with owned
					// idx 7 and 3 the order is 3, 7, then every unowned item, as long as idx stays
					// below 10000.
					entry.SortID = node.idx;
					entry.have = true;
				}
				else
				{
					entry.SortID = 10000;
					entry.have = false;
				}
				SortList.Add(entry);
			}
		}

		//오름차순 정리
		SortList.Sort(delegate (st_Interior A, st_Interior B)
		{
			// List.Sort is not stable, so unowned entries, all tied at 10000, may come out in any
			// order.
			if (A.SortID > B.SortID)
				return 1;
			else if (A.SortID < B.SortID)
				return -1;
			else
				return 0;
		});
	}

	public void OnTouchScreen_Close()
	{
		// Acts only while a category list is open; other touches are ignored.
		if (isOpen)
		{
			ClickObject.SetActive(false);
			m_MenuType = InteriorType.NONE;
			DataManager.GetData.commonInfo.m_InteriorType = InteriorType.NONE;
			NJUtil.SendGameEvent(GameEventType.Select_InteriorMenu, null, InteriorType.NONE);
			SetUI();
		}
	}
}
