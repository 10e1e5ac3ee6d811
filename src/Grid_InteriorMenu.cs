/*
 * Drives one interior menu slot for the InteriorType in m_Type, redrawing it on enable and
 * whenever a slot or menu is selected. Clicking stores m_Type as the selected type and broadcasts
 * Select_InteriorMenu, so every listening slot redraws and the highlight moves to this one.
 */
using UnityEngine;

public class Grid_InteriorMenu : GameEventHandler 
{
	public InteriorType m_Type;
	public GameObject AddObject;
	public GameObject NorObject;
	public GameObject SelectObject;
	
	public UILabel Label_Num;
	
	public UISprite Sprite_Nor_Icon;
	public UISprite Sprite_Select_Icon;

	public GameObject newItem;

	private float m_bonus = 0;

	void Awake()
	{
		RegisterGameEvent(GameEventType.Select_InteriorMenu);
		RegisterGameEvent(GameEventType.Select_InteriorSlot);
	}

	void OnEnable()
	{
		ResetUI();
	}

	public override void OnDestroy()
	{
		UnregisterGameEvent();
		base.OnDestroy();
	}

	public override void HandleGameEvent(GameEvent ge)
	{
		switch (ge.event_type)
		{
			case GameEventType.Select_InteriorSlot:
			{
				// The event's values are read in order, so the type and the int are read only to
				// reach the float.
				ge.ReadEnum<InteriorType>(); ge.ReadInt();
				m_bonus = ge.ReadFloat();
				
				ResetUI();
			}
			break;
			
			case GameEventType.Select_InteriorMenu:
			{
				ResetUI();
			}
			break;
		}
	}

	void ResetUI()
	{
		Label_Num.text = string.Empty;
		Sprite_Nor_Icon.spriteName = string.Empty;
		Sprite_Select_Icon.spriteName = string.Empty;
		AddObject.SetActive(false);
		NorObject.SetActive(false);
		SelectObject.SetActive(false);

		// The new badge shows only when the pending new interior has this slot's type.
		bool isNew = (InteriorManager.newInterior != null) && (InteriorManager.newInterior.type == m_Type);
		newItem.SetActive(isNew);
		
		if(DataManager.GetData.commonInfo.Get_InteriorInfo(m_Type) != null)
		{
			float bonus = DataManager.GetData.commonInfo.Get_InteriorInfo(m_Type).bonus_score;
			
			// One decimal place, so a bonus of 7.26 shows as 7.3%.
			Label_Num.text = string.Format("{0:0.0}%", bonus);
			Sprite_Nor_Icon.spriteName = DataManager.GetData.commonInfo.GetInteriorImageName(DataManager.GetData.commonInfo.Get_InteriorInfo(m_Type));
			Sprite_Select_Icon.spriteName = DataManager.GetData.commonInfo.GetInteriorImageName(DataManager.GetData.commonInfo.Get_InteriorInfo(m_Type));

			if(DataManager.GetData.commonInfo.m_InteriorType == m_Type)
			{
				SelectObject.SetActive(true);
			}
			else
			{
				NorObject.SetActive(true);
			}
			
			// When interior info exists, the add marker still shows if its bonus is exactly zero;
			// when there is none, only the add marker shows.
			AddObject.SetActive(bonus == 0);
		}
		else
		{
			AddObject.SetActive(true);
		}
	}

	public void OnClickButton_Menu()
	{
		DataManager.GetData.commonInfo.m_InteriorType = m_Type;

		NJUtil.SendGameEvent(GameEventType.Select_InteriorMenu, null, m_Type);
		NJUtil.SendGameEvent(GameEventType.PlaySound,null,"btn_ok");
	}
}
