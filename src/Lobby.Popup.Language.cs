/*
 * Language selection popup. Its own code only raises UIController.isLanguage when enabled and
 * closes itself through Close_UI, from the close button or the Escape key.
 */
using UnityEngine;

public class Lobby_Popup_Language : UIMaster {

	// Use this for initialization

    public override void Awake()
    {
        base.Awake();
        this.transform.Resize4vs3();
    }

    public void OnEnable()
    {
        SetUI();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_Language);
        }
    }

    public void OnDisable()
    {
        UnregisterGameEvent();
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
        // Raised each time the popup is enabled, since OnEnable calls SetUI.
        UIController.isLanguage = true;
    }

    public void OnClickButton_Close()
    {
        NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_Language);
    }
}
