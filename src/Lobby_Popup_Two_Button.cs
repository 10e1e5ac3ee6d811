/*
 * Two-button popup that acts either as a rate-app prompt or as an exit confirmation. It registers
 * for ChangePOPUP while enabled and stays unfilled until that event supplies the mode. SetUI then
 * fills the labels, and OK and Close branch on the same stored mode. In rate mode, OK opens the
 * platform's store page and Close returns to the in-game result screen. In exit mode, OK quits the
 * application and Close only dismisses the popup.
 */
using Neon;
using UnityEngine;


public class Lobby_Popup_Two_Button : UIMaster
{
	public UILabel Label_Description;
	public UILabel Label_Ok;

	/// <summary>
	/// Holds the enum's default value until a ChangePOPUP event arrives. SetUI, OK, Close and the
	/// Escape key all read it.
	/// </summary>
	PopupType2 PopupType;

	private string url_link = string.Empty;

	public override void Awake()
	{
		this.transform.Resize4vs3 ();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnClickButton_Close();
		}
	}

	public void OnEnable()
	{
		RegisterGameEvent(GameEventType.ChangePOPUP);
	}
    public void OnDisable()
    {
        this.UnregisterGameEvent();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        GameEventType eventType = ge.event_type;

        if (eventType == GameEventType.ChangePOPUP)
        {

            // ReadEnum takes the mode from the event payload. SetUI runs straight away so the
            // labels match the new mode.
            PopupType = ge.ReadEnum<PopupType2>();
            
            SetUI();
        }
    }

    void SetUI()
	{
		switch (PopupType)
		{
			case PopupType2.RATE_APP:
                // Marks the rating prompt as shown as soon as it is displayed, whatever the user
                // then chooses.
                NJUtil.PlayerPrefs_Set(PlayerPrefsKey.AppRate, 1);
                Label_Description.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_review_001");
                Label_Ok.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_review_btn_001");
				break;

			case PopupType2.EXIT_APP:

                Label_Description.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_gameend_title");
                Label_Ok.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_ok");
				break;
		}
	}
	public void OnClickButton_OK()
	{
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "btn_ok" } );

		switch (PopupType)
		{
			case PopupType2.RATE_APP:

				string[] urls = new string[2] { "https://play.google.com/store/apps/details?id=com.example.pooclash", "https://itunes.apple.com/us/app/toilet-dash/id0000000000" };

				// Android opens the first URL and iPhone the second. Every other platform falls
				// back to the first.
				if (!string.IsNullOrEmpty(urls[0]) && Application.platform == RuntimePlatform.Android)
					Application.OpenURL(urls[0]);
				else if (!string.IsNullOrEmpty(urls[1]) && Application.platform == RuntimePlatform.IPhonePlayer)
					Application.OpenURL(urls[1]);
				else
					Application.OpenURL(urls[0]);

				OnClickButton_Close ();
				break;
			case PopupType2.EXIT_APP:
				// Exit mode quits directly without sending the Close_UI event that
				// OnClickButton_Close uses.
				Application.Quit ();
				break;
		}
	}
	public void OnClickButton_Close()
	{
		switch (PopupType)
		{
			case PopupType2.RATE_APP:
                NJUtil.SendGameEvent(GameEventType.Close_UI, null, new object[] { PrefabName.Lobby_Popup_Btn_2 });
                NJUtil.SendGameEvent(GameEventType.View_UI, null, new object[] { PrefabName.InGame_Result });

				break;
			case PopupType2.EXIT_APP:
				NJUtil.SendGameEvent(GameEventType.Close_UI, null, new object[] { PrefabName.Lobby_Popup_Btn_2 });
				break;
		}
	}
}
