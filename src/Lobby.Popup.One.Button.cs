/*
 * General message popup with a single OK button. The opener supplies the text through SetUI, and
 * OK plays a click sound and closes the popup.
 */
using UnityEngine;

public class Lobby_Popup_One_Button : UIMaster {

    public UILabel Label_Description;
    public UILabel Label_Button;

    public GameObject Button_Close;

    PopupType1 popupType;

    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        this.transform.Resize4vs3();
    }

    public void OnEnable()
    {

    }



    public void OnDisable()
    {

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
    }

    public void SetUI(string _description)
    {
        Label_Description.text = _description;
        Label_Button.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_ok");
    }

    public void OnClickButton_OK()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");
        OnClickButton_Close();
    }

    public void OnClickButton_Close()
    {
        // Closes under PrefabName.Lobby_Popup_Btn_1. The null argument fills the positional slot
        // that other popups skip by naming prefabname.
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.Lobby_Popup_Btn_1);
    }
}
