/*
 * Empty in-game panel: it passes Awake and OnDestroy on to UIMaster, ignores every game event, and
 * its SetUI and touch handler do nothing.
 */
using Neon;
using UnityEngine;

public class Panel_InGame : UIMaster
{
    public override void Awake()
    {
        base.Awake();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
    public override void HandleGameEvent(GameEvent ge)
    {
    }

    void OnEnable()
    {
        SetUI();
    }
    

    void SetUI()
    {
    }

    public void OnTouchChara()
    {
    }

}
