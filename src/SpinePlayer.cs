/*
 * On Change_Player, switches between two player objects by the received name and passes the name
 * on as a dress skin change.
 */
using UnityEngine;

public class SpinePlayer : GameEventHandler 
{
	public GameObject Player1;
	public GameObject Player2;
	
	void Awake()
	{
		RegisterGameEvent(GameEventType.Change_Player);
	}
	
	void OnEnable()
	{

	}

	void OnDisable()
	{

	}
	
	public override void OnDestroy()
	{
		UnregisterGameEvent();
		base.OnDestroy();
	}

	public override void HandleGameEvent(GameEvent ge) 
	{
		if(ge.event_type == GameEventType.Change_Player)
		{
			string player_name = ge.ReadString();


			// These five names select Player2; any other name selects Player1.
			if(player_name.Equals("Icon_Shop_Closet_003") || player_name.Equals("Icon_Shop_Closet_005") || player_name.Equals("Icon_Shop_Closet_001")  || player_name.Equals("Icon_Shop_Closet_004")  || player_name.Equals("Icon_Shop_Closet_006"))
			{
				Player2.SetActive(true);
				Player1.SetActive(false);
			}
			else
			{
				Player2.SetActive(false);
				Player1.SetActive(true);
			}
			
			// The same name is passed on as the dress skin with atlas Icon_Shop_03.
			NJUtil.SendGameEvent(GameEventType.Change_Skin,null, PlayerSkinType.DRESS, SkinAtlasName.Icon_Shop_03, player_name);
		}
	}
}
