/*
 * The round's state, driven by its events: ready on InGameReady, start on GameStart (which also
 * shows the first gauge; Player shows the next ones), clear, over on Dead_Character, and NONE back
 * in the lobby. GameManager.IsPlaying stays true from InGameReady until the lobby is back, so the
 * popups that follow a round (Popup_AD) still lead to the result screen.
 */
public class GameController : EventSingleton<GameController>
{
    public enum InGameState
    {
        NONE,
        GameReady,
        GameStart,
        GameClear,
        GameOver
    }

    public InGameState m_currentState = InGameState.NONE;

    void Awake()
    {
        RegisterGameEvent(GameEventType.InGameReady);
        RegisterGameEvent(GameEventType.GameStart);
        RegisterGameEvent(GameEventType.GameClearEffect);
        RegisterGameEvent(GameEventType.GameClear);
        RegisterGameEvent(GameEventType.Dead_Character);
        RegisterGameEvent(GameEventType.LobbyActive);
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
            case GameEventType.InGameReady:
                m_currentState = InGameState.GameReady;
                EventSingleton<GameManager>.Instance.IsPlaying = true;
                break;
            case GameEventType.GameStart:
                m_currentState = InGameState.GameStart;
                NJUtil.SendGameEvent(GameEventType.ViewGauge);
                break;
            case GameEventType.GameClearEffect:
            case GameEventType.GameClear:
                m_currentState = InGameState.GameClear;
                break;
            case GameEventType.Dead_Character:
                m_currentState = InGameState.GameOver;
                break;
            case GameEventType.LobbyActive:
                m_currentState = InGameState.NONE;
                EventSingleton<GameManager>.Instance.IsPlaying = false;
                break;
        }
    }
}
