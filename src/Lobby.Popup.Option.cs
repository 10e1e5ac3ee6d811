/*
 * Settings popup that shows the sound state and localized captions, toggles all audio, and opens
 * achievements, leaderboards, language, shop, Facebook login and a debug view. SetUI runs on
 * enable and on each ChangeLanguage event, so captions follow a language switch while the popup is
 * open; that subscription is made in Awake. Language and NoAds close this popup before opening
 * their target through View_UI.
 */
using UnityEngine;

public class Lobby_Popup_Option : UIMaster
{

    public UISprite img_SoundOn;
    public UISprite img_SoundOff;

    public UILabel Label_NoAds;
    public UILabel Label_Language;


    public override void Awake()
    {
        base.Awake();
        this.transform.Resize4vs3();

        RegisterGameEvent(GameEventType.ChangeLanguage);

    }

    public void OnEnable()
    {
        SetUI();
    }

    public void OnDisable()
    {
        UnregisterGameEvent();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_Option);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }


    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {

            case GameEventType.ChangeLanguage:
                {
                    SetUI();

                    break;
                }
        }
    }

    void SetUI()
    {
        // Marks the option popup as open in UIController on every refresh.
        UIController.isOption = true;


        NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_select"));
        NJUtil.SetText(ref Label_NoAds, MonoSingleton<TableManager>.Instance.GetCaption("cp_noads"));

        // The icons follow the background music flag alone; OnClickButton_Sound always sets the
        // music and effects flags to the same value.
        bool isSound = EventSingleton<AudioManager>.Instance.IsPlayingBGM;
        if (isSound == true)
        {
            img_SoundOff.gameObject.SetActive(false);
            img_SoundOn.gameObject.SetActive(true);
        }
        else
        {
            img_SoundOff.gameObject.SetActive(true);
            img_SoundOn.gameObject.SetActive(false);
        }
    }
    public void OnClickButton_Achievement()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_ok");
        // The empty callbacks mean nothing runs here when the platform UI returns.
        EventSingleton<GameServiceManager>.Instance.ShowAchievementUI(() => { return; });
    }

    public void OnClickButton_Leaderboard()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_ok");
        EventSingleton<GameServiceManager>.Instance.ShowLeaderBoardUI(() => { return; });
    }

    public void OnClickButton_Languege()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_ok");
        NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_Option);
        NJUtil.SendGameEvent(GameEventType.View_UI, prefabname: PrefabName.Lobby_Popup_Language);
    }

    public void OnClickButton_NoAds()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_ok");
        NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_Option);
        NJUtil.SendGameEvent(GameEventType.View_UI, prefabname: PrefabName.Lobby_Popup_Shop);
    }

    /// <summary>
    /// Both flags take the opposite of the current music flag, so if they differed they become
    /// equal: music on with effects off turns both off. The click sound plays only when sound has
    /// just been turned on.
    /// </summary>
    public void OnClickButton_Sound()
    {
        bool isSound = EventSingleton<AudioManager>.Instance.IsPlayingBGM;
        EventSingleton<AudioManager>.Instance.IsPlayingBGM = !isSound;
        EventSingleton<AudioManager>.Instance.IsPlayingSFX = !isSound;

        if (EventSingleton<AudioManager>.Instance.IsPlayingBGM)
        {
            img_SoundOff.gameObject.SetActive(false);
            img_SoundOn.gameObject.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_ok");
        }
        else
        {
            img_SoundOff.gameObject.SetActive(true);
            img_SoundOn.gameObject.SetActive(false);
        }
    }


    public void OnClickButton_ETC()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_ok");
        MonoSingleton<FaceBookManager>.Instance.facebookLogin();
    }

    public void OnClickButton_Close()
    {
        NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_Option);
    }

    /// <summary>
    /// Shows TestLocationService's base object without closing this popup.
    /// </summary>
    public void OnClickButton_Debug()
    {
        TestLocationService.inst.baseObject.SetActive(true);
    }
}
