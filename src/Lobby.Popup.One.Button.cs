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

    void SetUI()
    {
    }

    public void OnClickButton_OK()
    {
    }

    public void OnClickButton_Close()
    {
    }
}
