/*
 * Resizes itself on Awake and, on a View_UI event, reads a PopupType1 from the event payload and
 * passes it to SetUI; it ignores every other event type.
 */
using UnityEngine;

public class Popup_Btn_1 : UIMaster
{
    public UILabel Label_Description;

    public override void Awake()
    {
        base.Awake();
        NJUtil.Resize4vs3(this.transform);
    }

    public override void OnDestroy()
    {
        this.UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.View_UI:
                // The sender of View_UI must put a PopupType1 value first in the payload for this
                // read to match.
                PopupType1 type = ge.ReadEnum<PopupType1>();
                SetUI(type);
                break;
            default:
                break;
        }
    }

    void OnEnable()
    {
    }

    void SetUI(PopupType1 _type)
    {
    }
}
