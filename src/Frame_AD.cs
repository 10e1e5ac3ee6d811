/*
 * Shows an ad frame for one game, picked at random from the games table when the component wakes.
 * Lobby and interior events toggle it, and a click opens that game's link.
 */
using UnityEngine;
using Neon;

public class Frame_AD : GameEventHandler
{
	private TableContext_Games.Games_Node ADInfo;
	public UISprite img_Ad;

	void Awake()
	{
		int length = MonoSingleton<TableManager>.Instance.games_table.games.Count;
		// Random.Range with ints excludes the max, so the index runs from 0 to length-1, and the
		// pick holds for this component's lifetime.
		int randomIndex = Random.Range(0, length);
		
		ADInfo = MonoSingleton<TableManager>.Instance.games_table.games[randomIndex];

		RegisterGameEvent(GameEventType.Load_Interior);
		RegisterGameEvent(GameEventType.Load_Lobby);
		RegisterGameEvent(GameEventType.LobbyActive);
		RegisterGameEvent(GameEventType.LobbyToIngame);
	}

	public override void HandleGameEvent (GameEvent ge)
	{
		switch(ge.event_type)
		{
		case GameEventType.Load_Lobby :
		case GameEventType.LobbyActive :
		
			{
				// Hidden first, so it stays off unless every check below passes.
				gameObject.SetActive(false);

				// LobbyTutorial or Tutorial : false
				if(TutorialManager2.Use())
				{
					gameObject.SetActive(false);
				}
				else
				{	
					// Shown only once the count of finished in-game plays reaches the CommonInfo
					// threshold and no tutorial flag is set.
					if(CommonInfo.ADMOB_BANNER_INGAME_END <= DataManager.GetData.commonInfo.InGamePlayEndNum
						&& 
						DataManager.GetData.commonInfo.isInGameTutorial == false
						&&
						DataManager.GetData.commonInfo.isLobbyTutorial == false
						&&
						DataManager.GetData.commonInfo.isLobby2Tutorial == false)
					{	
						gameObject.SetActive(true);
					}
				}
			}
			break;
			
		case GameEventType.LobbyToIngame :
			{		
				gameObject.SetActive(false);	
			}
			break;
			
			
		case GameEventType.Load_Interior:
			{
				gameObject.SetActive(false);
			}
			break;
		}
	}

	public override void OnDestroy()
	{
		UnregisterGameEvent();
		base.OnDestroy();
	}
	
	void OnEnable()
	{
		SetUI();
	}


	private void SetUI()
	{
		img_Ad.spriteName = ADInfo.image;
	}

	public void OnClickButton_Frame()
	{
		// While the welcome state is on, a tap closes the UI instead of opening the link.
		if(EventSingleton<TouchController>.Instance.isWelcome)
		{
			NJUtil.SendGameEvent(GameEventType.Close_UI);
		}
		else
		{
			NJUtil.SendGameEvent(GameEventType.PlaySound,null,"popup_open");
			
			Application.OpenURL(ADInfo.aos_address);
		}
	}
}
