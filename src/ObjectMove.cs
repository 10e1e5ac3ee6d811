/*
 * Scrolls its object leftward while the game is ready or running, and wraps it back to the right
 * once it passes a left limit. Game events stop and resume the motion: speed is zeroed on death,
 * game end and tutorial stop, and set back to normalSpeed on lobby-to-ingame and tutorial stop
 * end.
 */
using UnityEngine;
using Neon;

public class ObjectMove : GameEventHandler
{
    float speed;
    float normalSpeed;
    float maxX;
    float destX;
   
    private void Awake()
    {
        RegisterGameEvent(GameEventType.LobbyToIngame);
        RegisterGameEvent(GameEventType.Dead_Character);
        RegisterGameEvent(GameEventType.GameEnd);
        RegisterGameEvent(GameEventType.Tutorial_Stop);
        RegisterGameEvent(GameEventType.Tutorial_StopEnd);

        speed = 0;
        normalSpeed = 0.2f;
        maxX = -600f;
        destX = 800f;
    }
    /// <summary>
    /// Runs after Awake, so these values replace Awake's on every enable: speed starts at 0.2
    /// rather than 0, and the wrap runs between -660 and 660.
    /// </summary>
    private void OnEnable()
    {
        normalSpeed = 0.2f;
        speed = normalSpeed;
        maxX = -660f;
        destX = 660f;

    }
    void Update()
    {
        if (GameController.Instance.m_currentState == GameController.InGameState.GameReady || GameController.Instance.m_currentState == GameController.InGameState.GameStart)
        {
            transform.Translate(-speed * Time.deltaTime, 0, 0);

            // The wrap keeps y and sets z to 0; e.g. at x -660.1 the object jumps to x 660.
            if (transform.localPosition.x < maxX)
            {
                transform.localPosition = new Vector3(destX, transform.localPosition.y, 0);
            }
        }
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
            case GameEventType.Dead_Character:
                speed = 0;
                break;
            case GameEventType.GameEnd:
                speed = 0;
                break;
            case GameEventType.LobbyToIngame:
                speed = normalSpeed;
                break;
            case GameEventType.Tutorial_Stop:
                speed = 0;
                break;
            case GameEventType.Tutorial_StopEnd:
                speed = normalSpeed;
                break;

        }
    }
}
