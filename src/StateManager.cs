/*
 * Tracks the game's state in one GameStateInfo. Each registered game event maps to a GameState
 * through SetState, which moves the current state into beforeState and broadcasts ChangeState
 * carrying that object. Awake creates the object before Start sets the Init state.
 */
using UnityEngine;




public class StateManager : EventSingleton<StateManager>

{

	// 이벤트에 의해 변경되는 상태를 관리 한다 .

	// 자신의 상태가 변경될 때 이벤트를 통해 각 오브젝트에 상태 변경을 통지된다

	GameStateInfo stateInfo;



	void Awake()

	{

		RegisterGameEvent(GameEventType.OnClickButton_GameStart);

		RegisterGameEvent(GameEventType.EndofZoomout);

		RegisterGameEvent(GameEventType.InRangedItemCheck_Complete);

		RegisterGameEvent(GameEventType.Dead_Character);

		RegisterGameEvent(GameEventType.JumpStart);

		RegisterGameEvent(GameEventType.DeathScene_End);

		RegisterGameEvent(GameEventType.Request_GameOver);



		stateInfo = new GameStateInfo();

	}



	void Start()

	{

		Init();

	}



	public override void OnDestroy()

	{

		// 예약 취소

		UnregisterGameEvent();



		// 부모 클래스 '삭제할때 처리'의 사용

		base.OnDestroy();

	}



	public override void HandleGameEvent(GameEvent ge)

	{

		switch (ge.event_type)

		{

		case GameEventType.OnClickButton_GameStart:

			// 사용이라는 마크가 있는 아이템 정리



			DataManager.GetData.commonInfo.UsedItemIndex();

			SetState(GameState.Ready);



			break;

		case GameEventType.EndofZoomout:



			SetState(GameState.InPlay_Idle);

			break;



		case GameEventType.InRangedItemCheck_Complete:



			// Only a jump goes back to idle here; in any other state this event leaves the state
			// unchanged.
			if (stateInfo.currentState == GameState.InPlay_Jumping)

				SetState(GameState.InPlay_Idle);



			break;



		case GameEventType.JumpStart:



			SetState(GameState.InPlay_Jumping);

			break;



		// Dead_Character is registered but causes no transition; GameOver comes from
		// Request_GameOver.
		case GameEventType.Dead_Character:



			break;



		case GameEventType.Request_GameOver:

			SetState(GameState.GameOver);

			break;



		case GameEventType.DeathScene_End:

			SetState (GameState.Init);

			break;

			

		default:

			break;

		}

	}



	void Init()

	{

		SetState(GameState.Init);

	}



	void SetState(GameState state)

	{

		// For example, Ready followed by EndofZoomout leaves beforeState as Ready and currentState
		// as InPlay_Idle in the broadcast.
		stateInfo.beforeState = stateInfo.currentState;

		stateInfo.currentState = state;

		NJUtil.SendGameEvent_Class<GameStateInfo>(GameEventType.ChangeState, stateInfo);

	}



}
