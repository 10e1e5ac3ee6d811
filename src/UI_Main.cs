/*
 * A window that relies on UIMaster.Awake for panel depth and tall-screen layout, then applies
 * Resize4vs3 to its own transform; its event handler and SetUI do nothing.
 */
using UnityEngine;

public class UI_Main : UIMaster {
    public UI_Main() {
    }

    //------------------------------------------------------------------
    public override void Awake() {
        base.Awake();

        NJUtil.Resize4vs3(this.transform);
    }

    public override void OnDestroy() {
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge) {
    }

    //====================================================================
    void OnEnable() {
        SetUI();
    }

    //------------------------------------------------------------------
    void SetUI() {
    }
}
