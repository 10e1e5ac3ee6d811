/*
 * Coordinates the main scene. It holds references to the panels, popups and effects, and reacts to
 * 22 registered event types by toggling those objects, opening or closing UI prefabs, spawning
 * coin effects and timing tooltips. Start resets the panels and alarm state through StartManager,
 * queues LobbyActive, and then either runs the intro or hides it. FixedUpdate accumulates city
 * income in fractional units and pays whole coins each second, while also counting down buff
 * timers. The interior share flow runs Screen_Interior, then a delayed screenshot capture, then
 * InteriorScreenEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ObjectManager : EventSingleton<ObjectManager>
{
    /// <summary>
    /// Set to whichever instance last ran Awake; StartManager separately compares against the
    /// EventSingleton Instance.
    /// </summary>
    public static ObjectManager inst;
    public Transform UI_Panel;
    public Transform InGame_Panel;
    public Transform Touch_Panel;
    public GameObject Lobby;
    public GameObject BG;
    public GameObject Window;
    public GameObject Gradation;
    public GameObject ScreenShot;
    public GameObject Tutorial;
    public GameObject GamePause;
    public GameObject CoinRain;
    public GameObject BigToolTip;
    public GameObject SmallToolTip;
    public GameObject BuffManager;
    public GameObject GoldEffect;
    public GameObject Interior;

    /// <summary>
    /// Starts true in Awake and is cleared the first time the welcome popup is requested, so that
    /// popup is requested at most once per instance.
    /// </summary>
    bool isWelcome;

    /// <summary>
    /// Carries the amount from a Sub_Gold_Effect event into GoldEffector, which splits it across
    /// frames.
    /// </summary>
    int SubGold;
    /// <summary>
    /// Fixed-step time accumulator; FixedUpdate runs its once-per-second work each time this
    /// reaches 1.
    /// </summary>
    float curTime;
    long cityGold;   // hourly city gold earned but not yet paid, in 3600ths of a coin
    public PlayState hasIntro;
    public IntroManager introMgr;
    
    void Awake()
    {
        inst = this;

        RegisterGameEvent(GameEventType.Screen_Interior_End);
        RegisterGameEvent(GameEventType.Screen_Interior);
        RegisterGameEvent(GameEventType.Load_Lobby);
        RegisterGameEvent(GameEventType.Load_Interior);
        RegisterGameEvent(GameEventType.BigGold);
        RegisterGameEvent(GameEventType.Gold_Effect);
        RegisterGameEvent(GameEventType.Sub_Gold_Effect);
        RegisterGameEvent(GameEventType.AD_Reward_Start);
        RegisterGameEvent(GameEventType.InGameResume);
        RegisterGameEvent(GameEventType.InGamePause);
        RegisterGameEvent(GameEventType.LobbyToIngame);
        RegisterGameEvent(GameEventType.LobbyActive);
        RegisterGameEvent(GameEventType.InGameActive);
        RegisterGameEvent(GameEventType.InGameReady);
        RegisterGameEvent(GameEventType.View_UI);
        RegisterGameEvent(GameEventType.Close_UI);
        RegisterGameEvent(GameEventType.View_Welcome);
        RegisterGameEvent(GameEventType.ShowAlertMessage);
        RegisterGameEvent(GameEventType.GameClear);
        RegisterGameEvent(GameEventType.BigTooltip);
        RegisterGameEvent(GameEventType.SmallTooltip);
        RegisterGameEvent(GameEventType.Send_SkinTutorial);
        
        isWelcome = true;
    }

    void Start()
    {
        StartManager();

        // The "hasIntro" state is used as a bool: when it is false this object deactivates itself
        // and the intro starts, otherwise the intro object is hidden.
        hasIntro = new PlayState("hasIntro");
        if (!hasIntro)
        {
            gameObject.SetActive(false);
            introMgr.StartIntro();
        }
        else
        {
            introMgr.gameObject.SetActive(false);
        }
    }

    public void StartManager()
    {
        // Only the registered singleton configures the shared scene objects; any other copy
        // returns without touching them.
        if (ObjectManager.Instance != this)
        {
            return;
        }
        BuffManager.SetActive(false);
        UI_Panel.gameObject.SetActive(true);
        InGame_Panel.gameObject.SetActive(true);
        Lobby.SetActive(true);
        BG.SetActive(false);
        Window.SetActive(true);
        Interior.SetActive(false);

        // 인벤에 있는 현재 적용되야 하는 스킨들 적용
        DataManager.GetData.commonInfo.ApplyEquipSkin();

        // The drone and alarm fields are reset to their starting values on each StartManager call.
        DataManager.GetData.commonInfo.DronTime = -1;
        
        DataManager.GetData.commonInfo.AlarmTime = 0;
        DataManager.GetData.commonInfo.TmpAlarmData = null;
        DataManager.GetData.commonInfo.isAlarmActive = false;
        DataManager.GetData.commonInfo.isCheckFood1 = false;
        DataManager.GetData.commonInfo.isCheckFood2 = false;
        DataManager.GetData.commonInfo.AlarmCity = 0;
        
        // LobbyActive is handed to BackProcess as a delegate instead of being sent directly, so
        // the lobby layout in SetLobbyUI runs whenever BackProcess executes it.
        BackProcess.AddProc(delegate() {
            NJUtil.SendGameEvent(GameEventType.LobbyActive);
        });
    }
    private void OnEnable()
    {
    }

    private void OnDisable()
    {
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
            case GameEventType.Screen_Interior_End:
                Interior.SetActive(true);
                break;
            case GameEventType.Screen_Interior:
                Interior.SetActive(false);
                // The interior is hidden while Delay_Screen shows the user label and captures the
                // screenshot, and Screen_Interior_End re-enables it afterwards.
                StartCoroutine(Delay_Screen());
                break;
            case GameEventType.Load_Lobby:
                // The banner appears only after the count of finished plays reaches
                // ADMOB_BANNER_INGAME_END; with a threshold of 3, it shows from the third recorded
                // end onward.
                if (CommonInfo.ADMOB_BANNER_INGAME_END <= DataManager.GetData.commonInfo.InGamePlayEndNum)
                    ADManager2.Instance.ViewBanner();
                isTouch(true);
                Interior.SetActive(false);
                break;
            case GameEventType.Load_Interior:
                ADManager2.Instance.CloseBanner();
                isTouch(false);
                Interior.SetActive(true);
                break;
            case GameEventType.BigGold:
                int gold = ge.ReadInt();
                GoldEffect.GetComponent<GoldEffect>().Label_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(gold);
                GoldEffect.SetActive(true);
                break;
            case GameEventType.Send_SkinTutorial:
                break;
            case GameEventType.Gold_Effect:
                SubGold = ge.ReadInt();
                // A single coin prefab carries the whole amount, whereas Sub_Gold_Effect spreads
                // the amount over several coins.
                GameObject newEffector = Instantiate(Resources.Load("Prefabs/Coin") as GameObject, transform);
                newEffector.GetComponent<EffectCoin>().setGold(SubGold);
                break;
            case GameEventType.Sub_Gold_Effect:
                SubGold = ge.ReadInt();
                StartCoroutine(GoldEffector());
                break;
            case GameEventType.AD_Reward_Start:
                BuffManager.SetActive(true);
                break;
            case GameEventType.InGameResume:
                GamePause.SetActive(false);
                break;
            case GameEventType.InGamePause:
                GamePause.SetActive(true);
                break;
            case GameEventType.LobbyToIngame:
                isTouch(false);
                BuffManager.SetActive(false);
                break;
            case GameEventType.LobbyActive:
                SetLobbyUI();
                break;
            case GameEventType.InGameActive:
                SetInGameUI();
                isTouch(true);
                break;
            case GameEventType.InGameReady:
                SetInGameReady();
                break;
            case GameEventType.GameClear:
                SetGameClear();
                break;
            case GameEventType.View_UI:
                UIController.View_UI(ge.ReadEnum<PrefabName>(), UI_Panel);
                break;
            case GameEventType.Close_UI:
                UIController.Close_UI(ge.ReadEnum<PrefabName>());
                break;
            case GameEventType.View_Welcome:
                UIController.View_UI(PrefabName.Lobby_Popup_Welcome, UI_Panel);
                break;
            case GameEventType.ShowAlertMessage:
                // The payload string becomes the message of the one-button popup.
                UIController.View_UI(PrefabName.Lobby_Popup_Btn_1, UI_Panel).GetComponent<Lobby_Popup_One_Button>().SetUI(ge.ReadString());
                break;
            case GameEventType.BigTooltip:
                string tmpBigProduct = ge.ReadString();
                BigToolTip.GetComponentInChildren<UILabel>().text =
                    MonoSingleton<TableManager>.Instance.GetCaption(tmpBigProduct);
                // The label is updated first, and restarting the coroutine gives each new tooltip
                // a fresh one-second display.
                StopCoroutine("BigToolTipAction");
                StartCoroutine("BigToolTipAction");
                break;
            case GameEventType.SmallTooltip:
                string tmpSmallProduct = ge.ReadString();
                SmallToolTip.GetComponentInChildren<UILabel>().text =
                    MonoSingleton<TableManager>.Instance.GetCaption(tmpSmallProduct);
                StopCoroutine("SmallToolTipAction");
                StartCoroutine("SmallToolTipAction");
                break;
            default:
                break;
        }
    }

    IEnumerator Delay_Screen()
    {
        Panel_UI.inst.uiUserLabel.SetActive(true);
        // The {0} placeholder is filled with the signed-in user name, and this label is part of
        // the captured image.
        Panel_UI.inst.txtUserLabel.text = string.Format("{0}'S OFFICE", GameServiceManager.userName);
        // The half-second wait lets the label render before capture, and Capture calls
        // InteriorScreenEnd when it finishes.
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png", InteriorScreenEnd));
    }

    void InteriorScreenEnd()
    {
        NJUtil.SendGameEvent(GameEventType.Screen_Interior_End);
        string shareText = MonoSingleton<TableManager>.Instance.GetCaption("share_interior_desc");
        string hashtag = MonoSingleton<TableManager>.Instance.GetCaption("share_interior_hashtag");
        // The share path uses the same file name that was passed to Capture, joined to
        // persistentDataPath.
        string imagePath = Application.persistentDataPath + "/" + "ScreenShot.png";
        SocialConnector.SocialConnector.Share(shareText, hashtag, imagePath);
        Panel_UI.inst.uiUserLabel.SetActive(false);
    }

    public void SetLobbyUI()
    {
        CoinRain.SetActive(false);
        UI_Panel.gameObject.SetActive(true);
        InGame_Panel.gameObject.SetActive(true);
        // In the lobby, child 0 is shown and child 1 is hidden, while SetInGameUI shows both.
        InGame_Panel.GetChild(0).gameObject.SetActive(true);
        InGame_Panel.GetChild(1).gameObject.SetActive(false);
        // Switching the lobby off and then on runs the OnDisable and OnEnable handlers on its
        // components, so lobby state is refreshed even if it was already active.
        Lobby.SetActive(false);
        Lobby.SetActive(true);
        Lobby.transform.localPosition = new Vector3(0, 0, 0);
        BG.SetActive(false);
        BG.transform.localPosition = new Vector3(0, 0, 0);
        Window.transform.localPosition = new Vector3(0, 0, 0);
        Interior.SetActive(false);
        
        // The welcome popup needs both positive pending welcome gold and an unused isWelcome flag.
        if (DataManager.GetData.commonInfo.CheckWelcomeGold() > 0 && isWelcome)
        {
            isWelcome = false;
            NJUtil.SendGameEvent(GameEventType.View_Welcome);
        }
        
        NJUtil.SendGameEvent(GameEventType.StopSound, null, "ingame_battle_lose");
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "bgm_lobby");

        if (CommonInfo.ADMOB_BANNER_INGAME_END <= DataManager.GetData.commonInfo.InGamePlayEndNum)
            ADManager2.Instance.ViewBanner();
        // Coin rain shows while InCome10Time is still in the future, and FixedUpdate hides it once
        // that time passes.
        TimeSpan checkTen = DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime();
        if (checkTen.TotalSeconds > 0)
        {
            CoinRain.SetActive(true);
        }
    }

    public void SetInGameUI()
    {
        UI_Panel.gameObject.SetActive(true);
        InGame_Panel.gameObject.SetActive(true);
        InGame_Panel.GetChild(0).gameObject.SetActive(true);
        InGame_Panel.GetChild(1).gameObject.SetActive(true);
    }

    public void SetInGameReady()
    {
        BG.SetActive(true);
        Window.SetActive(true);
        CoinRain.SetActive(false);
    }

    public void SetGameClear()
    {
        InGame_Panel.gameObject.SetActive(false);
    }

    public void isTouch(bool _check)
    {
        Touch_Panel.gameObject.SetActive(_check);
    }

    public void PrintScreen()
    {
        ScreenShot.SetActive(true);
    }

    public void EndScreen()
    {
        ScreenShot.SetActive(false);
    }

    public void FixedUpdate()
    {
        curTime += Time.fixedDeltaTime;
        if (curTime >= 1f)
        {
            // Income is summed in 3600ths of a coin, and only whole coins are paid out: 1000
            // carried plus 3000 added gives 4000, which pays 1 coin and keeps 400.
            cityGold += DataManager.GetData.commonInfo.GetAllCityGold();
            if (cityGold / 3600 > 0)
            {
                int coins = (int)(cityGold / 3600);
                cityGold %= 3600;
                DataManager.GetData.commonInfo.UpdateCoin(coins);
            }

            // These timers tick down by one per second and stop at zero.
            if (DataManager.GetData.commonInfo.HalfCakeTime > 0)
                DataManager.GetData.commonInfo.HalfCakeTime--;

            if (DataManager.GetData.commonInfo.DoubleFillTime > 0)
                DataManager.GetData.commonInfo.DoubleFillTime--;

            TimeSpan checkTen = DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime();
            if (checkTen.TotalSeconds <= 0)
            {
                CoinRain.SetActive(false);
            }
            // Subtracting one second instead of resetting to zero keeps the overshoot, so 1.02
            // leaves 0.02 and the timing does not drift.
            curTime--;
        }
    }

    IEnumerator AutoGoldUp()
    {
        // Pays whole coins every second without carrying the fraction, so a rate of 7200 pays 2
        // coins each second, and the loop ends once the rate falls below 3600.
        while (DataManager.GetData.commonInfo.GetAllCityGold() / 3600 > 0)
        {
            yield return new WaitForSeconds(1f);
            int coins = DataManager.GetData.commonInfo.GetAllCityGold() / 3600;
            DataManager.GetData.commonInfo.UpdateCoin(coins);
        }
    }

    IEnumerator All_Timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // Mirrors the once-per-second countdowns of FixedUpdate, but is driven by
            // WaitForSeconds.
            if (DataManager.GetData.commonInfo.AlarmTime > 0)
            {
            }
            if (DataManager.GetData.commonInfo.HalfCakeTime > 0)
                DataManager.GetData.commonInfo.HalfCakeTime--;

            if (DataManager.GetData.commonInfo.DoubleFillTime > 0)
                DataManager.GetData.commonInfo.DoubleFillTime--;

            TimeSpan checkTen = DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime();
            if (checkTen.TotalSeconds <= 0)
            {
                CoinRain.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The big tooltip stays visible for one second and the small one for two.
    /// </summary>
    IEnumerator BigToolTipAction()
    {
        BigToolTip.SetActive(true);
        yield return new WaitForSeconds(1f);
        BigToolTip.SetActive(false);
    }
    IEnumerator SmallToolTipAction()
    {
        SmallToolTip.SetActive(true);
        yield return new WaitForSeconds(2f);
        SmallToolTip.SetActive(false);
    }

    IEnumerator GoldEffector()
    {
        while (SubGold > 0)
        {
            yield return new WaitForEndOfFrame();
            // Rechecked after the wait, because SubGold can change between frames.
            if (SubGold > 0)
            {
                // Each frame reports the remaining amount through SendGold before splitting it.
                NJUtil.SendGameEvent(GameEventType.SendGold, null, SubGold);
                if (SubGold == 1)
                {
                    SubGold = 0;
                    GameObject newEffector = Instantiate(Resources.Load("Prefabs/Coin") as GameObject, transform);
                    newEffector.GetComponent<EffectCoin>().setGold(1);
                }
                else
                {
                    // Each frame spawns a coin worth half the remainder, rounded down, and keeps
                    // the rest: 10 becomes coins of 5, 2, 1, 1 and 1, which together sum back to
                    // 10.
                    int half = SubGold / 2;
                    SubGold -= SubGold / 2;
                    GameObject newEffector = Instantiate(Resources.Load("Prefabs/Coin") as GameObject, transform);
                    newEffector.GetComponent<EffectCoin>().setGold(half);
                }
            }
        }
    }
}
