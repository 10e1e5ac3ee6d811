/*
 * Rate-the-app prompt. Each time it is enabled, it records in player prefs that the prompt was
 * shown and fills both labels from the caption table. OK plays a sound, opens the store page for
 * the current platform and then closes the popup. Close, OK and the Escape key all close it the
 * same way: they request this popup's close and then a view of the in-game result screen.
 */
using Neon;
using UnityEngine;

public class Lobby_Popup_Rate : UIMaster
{
	public UILabel Label_Description;
	public UILabel Label_Ok;

	private string url_link = string.Empty;

	public override void Awake()
	{
		base.Awake();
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
        SetUI();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    
	void SetUI()
	{
		// Set on every enable, before the user answers, so the flag records that the prompt
		// appeared, not that a rating was given.
		NJUtil.PlayerPrefs_Set (PlayerPrefsKey.AppRate, 1);

		Label_Description.text =MonoSingleton<TableManager>.Instance.GetCaption("cp_review_001");
		Label_Ok.text = 	MonoSingleton<TableManager>.Instance.GetCaption("cp_review_btn_001");
	}
	public void OnClickButton_OK()
	{
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "btn_ok" } );

		string[] urls = new string[2] { "https://play.google.com/store/apps/details?id=com.example.toiletdashrun", "https://itunes.apple.com/us/app/toilet-dash/id0000000000" };

		// Android opens the first URL and iPhone the second. Any other platform, such as the
		// editor, falls back to the first.
		if (!string.IsNullOrEmpty(urls[0]) && Application.platform == RuntimePlatform.Android)
			Application.OpenURL(urls[0]);
		else if (!string.IsNullOrEmpty(urls[1]) && Application.platform == RuntimePlatform.IPhonePlayer)
			Application.OpenURL(urls[1]);
		else
			Application.OpenURL(urls[0]);

		OnClickButton_Close ();
	}
	public void OnClickButton_Close()
	{
		NJUtil.SendGameEvent(GameEventType.Close_UI, null, new object[] { PrefabName.Lobby_Popup_Rate });

		NJUtil.SendGameEvent(GameEventType.View_UI, null, new object[] { PrefabName.InGame_Result });
	}
}
