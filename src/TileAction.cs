/*
 * Moves or blinks one placed tile while the map tool is in test mode, using the tuning values in
 * TileData. Each physics step does nothing unless MapUI's isTestMode is set and the player is
 * alive. Tiles 03 and 04 slide left by their speeds, and tile 05 hides and shows its first child
 * on a step count. The start position is captured in Start and restored, with the child shown
 * again, when MapToolTestEnd arrives, while MapToolTestStart restarts the blink count.
 */
using UnityEngine;
using System.Collections;

public class TileAction : GameEventHandler
{
    public ToolType m_ToolType;
    public ResourceName m_TileName;
    public Vector3 original_pos;
    int m_Time;
    void Awake()
    {
        RegisterGameEvent(GameEventType.MapToolTestEnd);
        RegisterGameEvent(GameEventType.MapToolTestStart);
    }

    void Start()
    {
        original_pos = transform.localPosition;
        m_Time = 0;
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
            case GameEventType.MapToolTestStart:
                m_Time = 0;
                break;
            case GameEventType.MapToolTestEnd:
                ResetPosition();
                break;
        }
    }

    void ResetPosition()
    {
        transform.localPosition = original_pos;
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
    }

    void FixedUpdate()
    {
        if (!MonoSingleton<MapUI>.Instance.isTestMode)
            return;

        if (MonoSingleton<MapPlayerControll>.Instance.isDead)
            return;

        switch (m_TileName)
        {
            case ResourceName.Ingame_tile_03:
                // Speeds are in units per physics step, so at the default 5 and a 0.02 s step,
                // tile 03 moves 250 units per second.
                transform.localPosition = new Vector3(transform.localPosition.x - MonoSingleton<TileData>.Instance.Tile_ONE_Speed, transform.localPosition.y, 0);
                break;
            case ResourceName.Ingame_tile_04:
                transform.localPosition = new Vector3(transform.localPosition.x - MonoSingleton<TileData>.Instance.Tile_TWO_Speed, transform.localPosition.y, 0);
                break;
            case ResourceName.Ingame_tile_05:
                // Seconds are converted to step counts: with a 0.02 s step, speed 1 and delay 3,
                // the child hides at step 50 and reappears at step 200, when the count returns to
                // 0.
                m_Time++;

                if (m_Time == Mathf.RoundToInt(MonoSingleton<TileData>.Instance.Tile_ONOFF_Speed / Time.fixedDeltaTime))
                {
                    gameObject.transform.GetChild(0).gameObject.SetActive(false);
                }
                else if (m_Time == Mathf.RoundToInt((MonoSingleton<TileData>.Instance.Tile_ONOFF_Speed / Time.fixedDeltaTime) + (MonoSingleton<TileData>.Instance.Tile_ONOFF_Delay / Time.fixedDeltaTime)))
                {
                    gameObject.transform.GetChild(0).gameObject.SetActive(true);
                    m_Time = 0;
                }
                break;
        }
    }
    IEnumerator DoAction()
    {
        while (true)
        {
            // Hides the whole tile after Tile_ONOFF_Speed scaled seconds and shows it again after
            // Tile_ONOFF_Delay unscaled seconds, so time scale affects only the first wait.
            yield return new WaitForSeconds(MonoSingleton<TileData>.Instance.Tile_ONOFF_Speed);
            this.gameObject.SetActive(false);
            yield return new WaitForSecondsRealtime(MonoSingleton<TileData>.Instance.Tile_ONOFF_Delay);
            this.gameObject.SetActive(true);
        }
    }
}
