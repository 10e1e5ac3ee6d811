/*
 * Plays the toilet scene. On enable it shows the NPC, applies the equipped skin, shows the costume
 * object when a city costume exists and plays a sound after 2.8 s. Events reset the animator to
 * idle on game end, swap player objects on a player change, and stop the animator and hide the buy
 * button when a reward box opens.
 */
using UnityEngine;
using Neon;

public class Toilet : GameEventHandler 
{
	public Animator ToiletAni;
	public GameObject NPC;
	public GameObject Player1;
	public GameObject Player2;

	public GameObject Button_BuySkin;

	public GameObject CostumeObject;

	private int time = 0;
	
	void Awake()
	{
		RegisterGameEvent(GameEventType.Change_Player);
		RegisterGameEvent(GameEventType.GameEnd);
		RegisterGameEvent(GameEventType.Open_RewardBox);
	}
	
	void OnEnable()
	{
		// Without a costume object the whole setup is skipped, including the delayed sound.
		if(CostumeObject == null)
			return;

		NPC.SetActive(true);

		DataManager.GetData.commonInfo.ApplyEquipSkin();
		time = 0;

		if(DataManager.GetData.commonInfo.Get_CityCostume() > 0)
		{
			CostumeObject.SetActive(true);
		}
		else
		{
			CostumeObject.SetActive(false);
		}

		// Untitled, so every enable adds its own timer.
		MDelay.Begin(gameObject, 2.8f,()=>{
			NJUtil.SendGameEvent(GameEventType.PlaySound,null,"Box_Open");            
		});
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
		if(ge.event_type == GameEventType.GameEnd)
		{
			// A fade time of zero switches to the idle state at once.
			ToiletAni.CrossFadeInFixedTime("ingame_toilet_idle", 0);
		}
		else if(ge.event_type == GameEventType.Change_Player)
		{
			string player_name = ge.ReadString();
			
			
			if(player_name.Equals("Icon_Shop_Closet_003") || player_name.Equals("Icon_Shop_Closet_005") || player_name.Equals("Icon_Shop_Closet_001") || player_name.Equals("Icon_Shop_Closet_004") || player_name.Equals("Icon_Shop_Closet_006") || player_name.Equals("Icon_Shop_Closet_012") )
			{
				Player2.SetActive(true);
				Player1.SetActive(false);
			}
			else
			{
				Player2.SetActive(false);
				Player1.SetActive(true);
			}
			
			NJUtil.SendGameEvent(GameEventType.Change_Skin,null, PlayerSkinType.DRESS, SkinAtlasName.Icon_Shop_03, player_name);
		}
		else if(ge.event_type == GameEventType.Open_RewardBox)
		{
			ToiletAni.enabled = false;
			Button_BuySkin.SetActive(false);
			
		}
	}
}
