/*
 * Drives the in-game HUD, switching between lobby and play layouts in response to game events that
 * Awake registers and HandleGameEvent dispatches. When a round is readied, StartReady lays out the
 * gauge slots, runs a 3-2-1 countdown, flies the center gauge row into the HUD and then sends
 * GameStart. During play, touch results zoom every non-UI camera through coroutines that change
 * orthographicSize frame by frame. On death or victory it shows a result label, takes a screenshot
 * through CaptureScreenShotStatic and opens the next popup. Counters, scores and flags are read
 * from and written to the shared DataManager.GetData state.
 */
using Neon;
using SocialConnector;
using System.Collections;
using UnityEngine;

/// <summary>
/// 인게임 UI
/// </summary>
public class Panel_UI : UIMaster
{
    /// <summary>
    /// Set in Awake to the instance that woke last, so other code can reach the HUD without a
    /// reference.
    /// </summary>
    public static Panel_UI inst = null;
    /// <summary>
    /// Only the gameObjects of these transforms are toggled; Label_3, Label_2 and Label_1 are the
    /// countdown that StartReady shows one at a time.
    /// </summary>
    public Transform Label_Start, Label_Fail, Label_Success, Label_3, Label_2, Label_1;    //게임 준비 표시 레이블
    public Transform Label_Combo;  //콤보 레이블
    /// <summary>
    /// Running gauge value that SetBarValue adds to; it is capped at 100 from above.
    /// </summary>
    float curPoint;
    /// <summary>
    /// Zeroed in Start together with curPoint.
    /// </summary>
    float _Time, _GaugeTick;

    /// <summary>
    /// Root objects for the lobby and in-game layouts; most event handlers work by switching these
    /// two on and off.
    /// </summary>
    public GameObject m_Lobby, m_InGame;
    public GameObject VIP_Object, Costume_Object, Deadly_Object;
    public UILabel Label_Level, Label_Lv, Label_Best, Label_BestScore, Label_Tap, Label_Costume, Label_Deadly, Label_BounsNum, Label_CityName;
    public GameObject uiUserLabel;
    public UILabel txtUserLabel;
    public GameObject Tutorial_Intro;
    public UILabel txtTutorial_Intro;
    public UILabel uiMinLabel, uiMinScore;
    //인게임 UI
    public GameObject uiBonus;//보너스 UI 표시
    public GameObject uiScore;    //최고 점수 UI 표시
    public UILabel Label_Bonus; //보너스 %
    public UILabel Label_BonusTxt;  //보너스 텍스트
    public UILabel Label_Score; //최고 점수
    public UILabel Label_ScoreBonus;    //보너스로 받은 점수
    /// <summary>
    /// Gauge slots indexed from 0 to CommonInfo.MAX_COLON_NUM - 1; StartReady indexes this list and
    /// the other gauge collections in parallel, so all of them need at least that many entries.
    /// </summary>
    public System.Collections.Generic.List<GameObject> GaugeList = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// Effect object for each slot, switched on for one slot when RushStart arrives.
    /// </summary>
    public System.Collections.Generic.List<GameObject> FX_GaugeList = new System.Collections.Generic.List<GameObject>();
    public Animator aniInGame;
    public UIGrid InGamePower;
    public UIGrid CenterPower;
    public UIPanel CenterPowerPanel;
    /// <summary>
    /// Foreground sprite for each gauge slot; RushStart hides the one for the current touch.
    /// </summary>
    public UISprite[] GaugeFGList;
    /// <summary>
    /// Start overwrites this with CenterPower's local position, and StartReady moves CenterPower
    /// back here before each fly-in animation.
    /// </summary>
    public Vector3 centerAniPos1 = new Vector3(0f, 140f, 0f);
    /// <summary>
    /// Copies of the gauge slots shown under CenterPower during the countdown.
    /// </summary>
    public GameObject[] CntGaugeObjects;
    /// <summary>
    /// Sprites whose names StartReady fills in one by one from the player's gauge types.
    /// </summary>
    public UISprite[] CntGaugeSprites;

    //인게임 코드
    public override void Awake()
    {
        // Must run before any other object reads Panel_UI.inst.
        inst = this;
        // Resizes the panel for the 4:3 screen layout before any labels are set.
        NJUtil.Resize4vs3(transform);

        // Each type registered here is delivered to HandleGameEvent; OnDestroy removes the
        // registrations again.
        RegisterGameEvent(GameEventType.Load_Lobby);                //로비 부분을 로드할 때 발생
        RegisterGameEvent(GameEventType.Load_Interior);             //인게임 부분을 로드할 때 발생
        RegisterGameEvent(GameEventType.RushStart);                 //RushEvent가 발생됐을 때
        RegisterGameEvent(GameEventType.LobbyToIngame);             //UI 화면이 로비에서 인게임으로 넘어가는 상황
        RegisterGameEvent(GameEventType.InGameReady);               //인게임 플레이 준비 상황
        RegisterGameEvent(GameEventType.InGameActive);              //게임 플레이 시 인게임 준비가 완료되고 플레이가 시작될 때
        RegisterGameEvent(GameEventType.LobbyActive);               //인게임에서 로비로 다시 돌아올 때 UI 변환 이벤트
        RegisterGameEvent(GameEventType.Dead_Character);            //캐릭터 죽을 때의 이벤트
        RegisterGameEvent(GameEventType.Touched);                   //터치했을 때
        RegisterGameEvent(GameEventType.GameEnd);                   //GameManager의 GameEnd에서 실행된다.
        RegisterGameEvent(GameEventType.GameClear);                 //GameManager의 GameEnd에서 실행된다.
        RegisterGameEvent(GameEventType.TouchGaugeEvent);           //발라스 오르는 부분에서 발생
        RegisterGameEvent(GameEventType.ClashStart);                //UI 부딪혀서 게임 시간일 때
        RegisterGameEvent(GameEventType.View_UI);                   //인게임에서 표시할 UI가 불려진다.
        RegisterGameEvent(GameEventType.Close_UI);                  //인게임에서 표시할 UI가 꺼질 때
        RegisterGameEvent(GameEventType.Combo);                     //UI 표시할 때                 
        RegisterGameEvent(GameEventType.ComboEnd);                  //UI 닫을 때
        RegisterGameEvent(GameEventType.ChangeLanguage);            //언어가 변경됐을 때
        RegisterGameEvent(GameEventType.Open_Skin);                  //스킨 창이 열릴 때
        RegisterGameEvent(GameEventType.Close_Skin);                  //스킨 창이 닫힐 때
        // The score label starts at "0" until Update or a later event overwrites it.
        Label_Score.text = "0";
        UILabel successLabel = Label_Success.gameObject.GetComponent<UILabel>();
        // The success caption is set once here; GameEnd only shows and animates the label.
        NJUtil.SetText(ref successLabel, MonoSingleton<TableManager>.Instance.GetCaption("cp_ingame_result_text_002"));
    }

    private void OnEnable()
    {
        // The queued action counts one more play and refreshes the static labels each time the
        // panel is enabled.
        BackProcess.AddProc(() =>
        {
            DataManager.GetData.commonInfo.GamePlayNum++;
            SetUI();
        });
    }

    private void OnDisable()
    {
    }

    public override void OnDestroy()
    {
        // Registrations are removed before the base teardown runs, so no event reaches a destroyed
        // panel.
        UnregisterGameEvent();
        base.OnDestroy();
    }

    void Start()
    {
        curPoint = 0;
        _Time = 0;
        _GaugeTick = 0;
        // Takes CenterPower's editor position as the start point of the countdown animation.
        centerAniPos1 = CenterPower.transform.localPosition;
        SetLobbyUI();
    }

    void Update()
    {
        // Each frame, the costume counter is shown only while a round is playing and the count is
        // positive, e.g. a count of 3 shows "x3".
        if ((DataManager.GetData.commonInfo.Get_CityCostume() > 0) && EventSingleton<GameManager>.Instance.IsPlaying)
        {
            Costume_Object.SetActive(true);
            Label_Costume.text = string.Format("x{0}", DataManager.GetData.commonInfo.Get_CityCostume());
        }
        else
        {
            Costume_Object.SetActive(false);
        }

        // Same rule for the deadly counter.
        if ((DataManager.GetData.commonInfo.Get_CityDeadly() > 0) && EventSingleton<GameManager>.Instance.IsPlaying)
        {
            Deadly_Object.SetActive(true);
            Label_Deadly.text = string.Format("x{0}", DataManager.GetData.commonInfo.Get_CityDeadly());
        }
        else
        {
            Deadly_Object.SetActive(false);
        }
        // When both counters are visible they are placed side by side, costume at x 0 and deadly
        // at x 108; when only deadly is visible it takes x 0.
        if (DataManager.GetData.commonInfo.Get_CityDeadly() > 0 && EventSingleton<GameManager>.Instance.IsPlaying)
        {
            Deadly_Object.SetActive(true);
            if (DataManager.GetData.commonInfo.Get_CityCostume() > 0 && EventSingleton<GameManager>.Instance.IsPlaying)
            {
                Costume_Object.transform.localPosition = new Vector3(0, 0, 0);
                Deadly_Object.transform.localPosition = new Vector3(108, 0, 0);
                Costume_Object.SetActive(true);
            }
            else
            {
                Deadly_Object.transform.localPosition = new Vector3(0, 0, 0);
            }
        }

        // The live score is copied only while the score panel is visible and the bonus box is
        // hidden, so the score shown at death stays fixed once ShowBonusBox opens the box; "#,0"
        // groups thousands, e.g. 12345 becomes "12,345".
        if (uiScore.activeInHierarchy && (!uiBonus.activeSelf))
        {
            Label_Score.text = EventSingleton<BGManager>.Instance.m_ScoreInt.ToString("#,0");
        }
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            // Both roots are switched on, and the captions are refreshed for the loaded lobby.
            case GameEventType.Load_Lobby:
                m_Lobby.SetActive(true);
                m_InGame.SetActive(true);
                SetUI();
                break;

            // Both roots are hidden while the interior scene is loaded.
            case GameEventType.Load_Interior:
                m_InGame.SetActive(false);
                m_Lobby.SetActive(false);
                break;

            case GameEventType.RushStart:
                {
                    int curColon = DataManager.GetData.commonInfo.GET_CityColon();
                    // _CurTouch is used as a 1-based slot number, so it must be at least 1 and no
                    // larger than the list lengths; touch 2 hides foreground 1 and shows effect 1.
                    int Index = EventSingleton<BGManager>.Instance._CurTouch;

                    GaugeFGList[Index - 1].gameObject.SetActive(false);
                    FX_GaugeList[Index - 1].SetActive(true);
                }
                break;

            case GameEventType.LobbyToIngame:
                Label_Start.gameObject.SetActive(false);
                break;

            case GameEventType.Open_Skin:
                Label_Start.gameObject.SetActive(false);
                break;

            case GameEventType.Close_Skin:
                Label_Start.gameObject.SetActive(true);
                break;

            case GameEventType.InGameReady:
                {
                    // The interstitial ad is preloaded before the countdown begins, so it can be
                    // ready when the round ends.
                    ADManager2.Instance.PreInterstitial();
                    StartCoroutine(StartReady());
                }
                break;

            case GameEventType.Close_UI:
                // The prefab enum is compared by its name string; only the result screen and the
                // stage map cause layout changes here.
                PrefabName ptype = ge.ReadEnum<PrefabName>();
                if (ptype.ToString().Equals(PrefabName.InGame_Result.ToString()))
                {
                    // Closing the result screen clears the end-of-round labels and fades the
                    // in-game layer. It then sends LobbyActive, which comes back into this handler
                    // and runs SetLobbyUI.
                    uiScore.SetActive(false);
                    Label_Fail.gameObject.SetActive(false);
                    Label_Success.gameObject.SetActive(false);
                    m_InGame.gameObject.SetActive(true);
                    aniInGame.enabled = true;
                    aniInGame.CrossFadeInFixedTime("ingame_endgame_faded_out", 0, 0);

                    NJUtil.SendGameEvent(GameEventType.LobbyActive);
                }
                else if (ptype.ToString().Equals(PrefabName.StageMap.ToString()))
                {
                    m_Lobby.SetActive(true);
                    NJUtil.SendGameEvent(GameEventType.LobbyActive);
                }
                break;

            case GameEventType.View_UI:
                // Opening the result screen or the stage map hides the layer that would sit behind
                // it.
                PrefabName ptype2 = ge.ReadEnum<PrefabName>();
                if (ptype2.ToString().Equals(PrefabName.InGame_Result.ToString()))
                {
                    m_InGame.SetActive(false);
                }
                else if (ptype2.ToString().Equals(PrefabName.StageMap.ToString()))
                {
                    m_Lobby.SetActive(false);
                }
                break;

            case GameEventType.InGameActive:
                SetInGameUI();
                break;

            case GameEventType.LobbyActive:
                SetLobbyUI();
                break;

            case GameEventType.Dead_Character:
                // Marks the round as lost before the bonus and result flow reads the flag.
                DataManager.GetData.commonInfo.isVictory = false;

                //보너스 효과
                int bonusScore = EventSingleton<BGManager>.Instance.GetBonusScore();

                ShowBonusBox(bonusScore);

                // After one second the in-game music is stopped and the death voice is played.
                Neon.MDelay.Begin(this.gameObject, 1f, () =>
                {
                    NJUtil.SendGameEvent(GameEventType.StopSound, null, "bgm_ingame");
                    NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Angelic_voices");
                }
                );
                // Random.Range with int bounds excludes the maximum, so Result is 0, 1 or 2, and
                // each value pairs a fail caption with its own sound.
                int Result = UnityEngine.Random.Range(0, 3);
                Label_Fail.gameObject.SetActive(true);
                UILabel failLabel = Label_Fail.gameObject.GetComponent<UILabel>();
                if (Result == 0)
                {
                    NJUtil.SetText(ref failLabel, MonoSingleton<TableManager>.Instance.GetCaption("cp_ingame_result_fail_001"));
                    NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Oops");
                }
                else if (Result == 1)
                {
                    NJUtil.SetText(ref failLabel, MonoSingleton<TableManager>.Instance.GetCaption("cp_ingame_result_fail_002"));
                    NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Fail_Mammamia");
                }
                else
                {
                    NJUtil.SetText(ref failLabel, MonoSingleton<TableManager>.Instance.GetCaption("cp_ingame_result_fail_003"));
                    NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Oh_No");
                }
                Label_Combo.gameObject.SetActive(false);

                // With 10 or more food the player is offered the save popup. Otherwise food is set
                // to 0 and the result flow starts after 2 seconds.
                if (DataManager.GetData.commonInfo.GET_curCityFood() >= 10)
                {
                    StartCoroutine(DelaySavePopup());
                }
                else
                {
                    int p_Index = DataManager.GetData.commonInfo.curcityIndex;
                    DataManager.GetData.commonInfo.UpdateCityFood(0);
                    StartCoroutine(DelayEvent_View_Result(2f));
                }
                // The counters and both gauge rows are hidden for the rest of the death sequence.
                Deadly_Object.SetActive(false);
                Costume_Object.SetActive(false);
                InGamePower.gameObject.SetActive(false);
                CenterPower.gameObject.SetActive(false);
                break;

            case GameEventType.Touched:
                if (Label_Start.gameObject.activeSelf) NJUtil.SendGameEvent(GameEventType.LobbyToIngame);
                break;

            case GameEventType.GameEnd:
                // Marks the round as won; the result screen is requested through a delayed event
                // one second later.
                DataManager.GetData.commonInfo.isVictory = true;
                Label_Success.gameObject.SetActive(true);
                // Plays the success animation on layer 2 of the Animator on child index 1 of this
                // panel, so the child order in the hierarchy matters.
                gameObject.transform.GetChild(1).GetComponent<Animator>().CrossFadeInFixedTime("ingame_label_success", 0f, 2);
                MonoSingleton<EventManager>.Instance.SendEvent_DelayEvent(1.0f, GameEventType.View_UI, PrefabName.InGame_Result);
                double CurTapScore = DataManager.GetData.commonInfo.GET_curCityFood();

                // The food count is truncated to int and recorded for the MAXBOOST achievement
                // before any subscription bonus is added.
                DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.MAXBOOST, (int)CurTapScore);

                if (DataManager.GetData.commonInfo.isSubscription == true)
                { //푸드 멤버쉽 추가량
                    // Subscribers get 20 more food after the achievement update, so the bonus does
                    // not count toward MAXBOOST.
                    DataManager.GetData.commonInfo.UpdateCityFood(DataManager.GetData.commonInfo.GET_curCityFood() + 20);
                }
                break;

            case GameEventType.GameClear:
                // Puts the world cameras back to size 1.0 after a clear.
                StartCoroutine(CameraControllBack());
                break;

            case GameEventType.TouchGaugeEvent:
                GaugeState _state = ge.ReadEnum<GaugeState>();
                // Only some gauge states start a camera zoom; TouchEventCameraControll decides
                // which.
                TouchEventCameraControll(_state);
                break;

            case GameEventType.ComboEnd:
                Label_Combo.gameObject.SetActive(false);
                break;

            case GameEventType.Combo://게임 콤보의 화면 표시
                // A combo of 1 or less shows nothing. A combo of 5 shows "5 " followed by the
                // combo caption, restarts the label animation and reports 5 to the combo mission.
                int gameCombo = ge.ReadInt();
                if (gameCombo > 1)
                {
                    string combo = MonoSingleton<TableManager>.Instance.GetCaption("cp_combo");
                    Label_Combo.GetComponentInChildren<UILabel>().text = string.Format("{0} {1}", gameCombo, combo);
                    Label_Combo.GetComponent<Animator>().CrossFadeInFixedTime("ingame_combo_label", 0f);
                    Label_Combo.gameObject.SetActive(true);

                    DataManager.GetData.commonInfo.UpdateMission(TableContext_Mission.Mission_Node.MissionType.combo, gameCombo);
                }
                break;

            case GameEventType.ChangeLanguage:
                SetUI();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Builds the lobby layout. It also runs on every LobbyActive event, so it must leave the HUD
    /// in a state from which a new round can start.
    /// </summary>
    void SetLobbyUI()
    {
        uiScore.SetActive(false);
        uiMinScore.gameObject.SetActive(false);

        Label_Level.text = NJUtil.GetLevel();
        int idx = DataManager.GetData.commonInfo.CurPositionIndex + 1;
        Label_Lv.text = idx.ToString();
        NJUtil.SetText(ref Label_CityName, DataManager.GetData.commonInfo.GET_CityName());
        // Stops every coroutine on this panel, including a running score-label loop, countdown or
        // camera zoom, before the score loop is started again below.
        StopAllCoroutines();
        // While TutorialManager2.Use() is true, the lobby root is left as it is; otherwise the
        // in-game tutorial flag hides it.
        if (TutorialManager2.Use() == true)
        {
        }
        else
        {
            if (DataManager.GetData.commonInfo.isInGameTutorial == true)
            {
                m_Lobby.SetActive(false);
            }
            else
            {
                m_Lobby.SetActive(true);
            }
        }
        m_InGame.SetActive(true);
        aniInGame.enabled = true;
        // Layer 0 fades the in-game layer in, and layer 4 returns the score display to its default
        // state.
        aniInGame.CrossFadeInFixedTime("ingame_endgame_faded_in", 0, 0);
        aniInGame.CrossFadeInFixedTime("ingame_score_default", 0, 4);
        uiBonus.SetActive(false);
        Label_Start.gameObject.SetActive(true);
        Label_Fail.gameObject.SetActive(false);
        Label_Success.gameObject.SetActive(false);
        Label_Combo.gameObject.SetActive(false);
        // Sets every camera, the UI camera included, back to size 1.0, undoing the zoom from the
        // last round.
        CameraReset();
        Costume_Object.SetActive(false);
        Deadly_Object.SetActive(false);
        Costume_Object.SetActive(false);
        Deadly_Object.SetActive(false);
        InGamePower.gameObject.SetActive(false);
        CenterPower.gameObject.SetActive(false);
        // Unity refuses to start a coroutine on an inactive object, so the score loop starts only
        // when the panel is active in the hierarchy.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(UpdateScoreLabel());
        }
    }

    /// <summary>
    /// Repeats forever, showing the best score for 5 seconds and then the city's minimum score for
    /// 3 seconds. Realtime waits keep the cycle running when timeScale is 0; it ends only through
    /// StopAllCoroutines or the object being disabled.
    /// </summary>
    IEnumerator UpdateScoreLabel()
    {
        while (true)
        {
            Label_Best.text = MonoSingleton<TableManager>.Instance.GetCaption("rank_001");
            string txtscore = DataManager.GetData.commonInfo.highScore == 0 ? "0" : string.Format("{0:#,0}", DataManager.GetData.commonInfo.highScore);
            Label_BestScore.text = txtscore;
            yield return new WaitForSecondsRealtime(5f);

            Label_Best.text = MonoSingleton<TableManager>.Instance.GetCaption("gp_score_lobby");
            // "0,0" groups thousands and pads to two digits, so 5 shows "05" and 1234 shows
            // "1,234".
            Label_BestScore.text = string.Format("{0:0,0}", DataManager.GetData.commonInfo.GetMinScoreCurrentCityTable());
            yield return new WaitForSecondsRealtime(3f);
        }
    }

    /// <summary>
    /// Switches to the play layout when InGameActive arrives, and counts one more started round.
    /// </summary>
    void SetInGameUI()
    {
        uiMinScore.gameObject.SetActive(true);
        // Here the minimum score is written without grouping, e.g. 1234 shows "1234".
        uiMinScore.text = DataManager.GetData.commonInfo.GetMinScoreCurrentCityTable().ToString();

        // Layer 4 of the in-game animator shows the score display.
        aniInGame.CrossFadeInFixedTime("ingame_score_show", 0, 4);
        m_Lobby.SetActive(false);
        m_InGame.SetActive(true);
        uiScore.SetActive(true);
        Label_Score.gameObject.SetActive(true);
        Label_Start.gameObject.SetActive(false);

        DataManager.GetData.commonInfo.InGamePlayStartNum++;

        // Repeats the counter rules from Update so the counters are correct on the first frame,
        // before Update runs.
        if (DataManager.GetData.commonInfo.Get_CityCostume() > 0)
        {
            Costume_Object.SetActive(true);
            Label_Costume.text = string.Format("x{0}", DataManager.GetData.commonInfo.Get_CityCostume());
        }
        else
        {
            Costume_Object.SetActive(false);
        }

        if (DataManager.GetData.commonInfo.Get_CityDeadly() > 0)
        {
            Deadly_Object.SetActive(true);
            Label_Deadly.text = string.Format("x{0}", DataManager.GetData.commonInfo.Get_CityDeadly());
        }
        else
        {
            Deadly_Object.SetActive(false);
        }

        if (DataManager.GetData.commonInfo.Get_CityDeadly() > 0)
        {
            Deadly_Object.SetActive(true);
            if (DataManager.GetData.commonInfo.Get_CityCostume() > 0)
            {
                Costume_Object.transform.localPosition = new Vector3(0, 0, 0);
                Deadly_Object.transform.localPosition = new Vector3(108, 0, 0);
                Costume_Object.SetActive(true);
            }
            else
            {
                Deadly_Object.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Refreshes the static captions and hides the result and countdown labels. It runs on enable,
    /// on lobby load and on language change.
    /// </summary>
    void SetUI()
    {
        uiScore.SetActive(false);
        Label_Success.gameObject.SetActive(false);
        Label_Fail.gameObject.SetActive(false);
        Label_3.gameObject.SetActive(false);
        Label_2.gameObject.SetActive(false);
        Label_1.gameObject.SetActive(false);
        int Index = DataManager.GetData.commonInfo.CurPositionIndex + 1;
        Label_Lv.text = Index.ToString();
        NJUtil.SetText(ref Label_Level, NJUtil.GetLevel());
        // The format string has no placeholder, so the caption key stays "cp_best" whatever the
        // level is.
        NJUtil.SetText(ref Label_Best, MonoSingleton<TableManager>.Instance.GetCaption(string.Format("cp_best", DataManager.GetData.commonInfo.Level)));
        NJUtil.SetText(ref Label_Tap, MonoSingleton<TableManager>.Instance.GetCaption(string.Format("cp_taptostart", DataManager.GetData.commonInfo.Level)));
        NJUtil.SetText(ref Label_CityName, DataManager.GetData.commonInfo.GET_CityName());

        if (DataManager.GetData.commonInfo.isSubscription)
        {
            VIP_Object.SetActive(true);
        }
        else
        {
            VIP_Object.SetActive(false);
        }

        // "0.0" keeps one decimal, so a bonus of 12.345 shows "12.3%".
        Label_BounsNum.text = string.Format("{0:0.0}%", DataManager.GetData.commonInfo.GetInteriorBonus());
        uiUserLabel.SetActive(false);
    }

    //게임 보너스 관련
    public void ShowBonusBox(int bonusScore)
    {
        float expect_bonus = DataManager.GetData.commonInfo.GetInteriorBonus();
        uiBonus.SetActive(expect_bonus > 0f);
        Label_Bonus.text = string.Format("{0:0.0}%", expect_bonus);
        Label_BonusTxt.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_bonus");
        Label_ScoreBonus.text = bonusScore.ToString("#,0");

        aniInGame.CrossFadeInFixedTime("ingame_score_bonus", 0, 4);
    }

    /// <summary>
    /// Maps a gauge state to a step for curPoint: INSANE -5, PERFECT -2, GREAT 0, GOOD +2, BAD +4;
    /// any other state adds 0.
    /// </summary>
    void SetBarPoint(GaugeState _state)   //발란스 게이지의 스크롤이 움직이는 UI, 코드
    {
        float _Setpoint = 0f;
        switch (_state)
        {
            case GaugeState.INSANE:
                _Setpoint = -5;
                break;

            case GaugeState.PERFECT:
                _Setpoint = -2;
                break;

            case GaugeState.GREAT:
                _Setpoint = 0;
                break;

            case GaugeState.GOOD:
                _Setpoint = 2;
                break;

            case GaugeState.BAD:
                _Setpoint = 4;
                break;
        }
        SetBarValue(_Setpoint);
    }

    /// <summary>
    /// Adds the step and caps the sum at 100, e.g. 98 plus 4 gives 100.
    /// </summary>
    public void SetBarValue(float _data)
    {
        curPoint += _data;
        if (curPoint > 100)
        {
            curPoint = 100;
        }
        float cal = curPoint / 100f;
    }

    private void TouchEventCameraControll(GaugeState _state)
    {
        // BAD and any other state do not start a zoom.
        if (_state == GaugeState.GOOD || _state == GaugeState.INSANE || _state == GaugeState.PERFECT || _state == GaugeState.GREAT)
        {
            StartCoroutine(TouchEventCamera(_state));
        }
    }

    /// <summary>
    /// The zoom target is the main camera's current size minus the state's CustomData value divided
    /// by 100, with a floor of MinCameraRange divided by 100. For example, size 1.5 with
    /// PerfectCamera 10 gives 1.4, and a MinCameraRange of 145 raises that target to 1.45.
    /// </summary>
    IEnumerator TouchEventCamera(GaugeState _state)
    {
        float CameraSpeed = (0.02f / 3);
        float MoveDistance = 0;

        if (_state == GaugeState.INSANE)
        {
            MoveDistance = Camera.main.orthographicSize - MonoSingleton<CustomData>.Instance.InsaneCamera * 0.01f;
        }
        else if (_state == GaugeState.PERFECT)
        {
            MoveDistance = Camera.main.orthographicSize - MonoSingleton<CustomData>.Instance.PerfectCamera * 0.01f;
        }
        else if (_state == GaugeState.GREAT)
        {
            MoveDistance = Camera.main.orthographicSize - MonoSingleton<CustomData>.Instance.GreatCamera * 0.01f;
        }
        else if (_state == GaugeState.GOOD)
        {
            MoveDistance = Camera.main.orthographicSize - MonoSingleton<CustomData>.Instance.GoodCamera * 0.01f;
        }

        if (MoveDistance < MonoSingleton<CustomData>.Instance.MinCameraRange * 0.01f)
        {
            MoveDistance = MonoSingleton<CustomData>.Instance.MinCameraRange * 0.01f;
        }

        // Each frame, every camera not named UI_Camera shrinks by 0.02/3 and is clamped at the
        // target; the loop ends when the main camera reaches it.
        while (Camera.main.orthographicSize > MoveDistance)
        {
            yield return new WaitForEndOfFrame();
            Camera[] allCameras = Camera.allCameras;
            foreach (Camera camer in allCameras)
            {
                if (!camer.name.Equals("UI_Camera"))
                {
                    camer.orthographicSize -= CameraSpeed;
                    if (camer.orthographicSize < MoveDistance)
                        camer.orthographicSize = MoveDistance;
                }
            }
        }
    }

    /// <summary>
    /// The countdown runs about four seconds in total, and GameStart is sent only at its end.
    /// </summary>
    IEnumerator StartReady()
    {
        StartCoroutine(CameraControll());
        // Every slot is first hidden and moved to the parent of its grid, so UIGrid.Reposition
        // lays out only the slots attached below.
        for (int i = 0; i < CommonInfo.MAX_COLON_NUM; ++i)
        {
            GaugeList[i].SetActive(false);
            GaugeFGList[i].gameObject.SetActive(false);
            FX_GaugeList[i].SetActive(false);
            GaugeList[i].transform.parent = InGamePower.transform.parent;
            CntGaugeObjects[i].SetActive(false);
            CntGaugeObjects[i].transform.parent = CenterPower.transform.parent;
        }
        // The first GET_CityColon slots are attached to the grids and shown; that count must not
        // be larger than MAX_COLON_NUM.
        for (int j = 0; j < DataManager.GetData.commonInfo.GET_CityColon(); ++j)
        {//도시에서 한번에 몇개의 게이지가 생길지 변화. 
            GaugeList[j].SetActive(true);
            GaugeFGList[j].gameObject.SetActive(true);
            
            GaugeList[j].transform.parent = InGamePower.transform;
            CntGaugeObjects[j].SetActive(true);
            CntGaugeObjects[j].transform.parent = CenterPower.transform;
            CntGaugeObjects[j].transform.localScale = Vector3.one;
        }

        // Only the center copy is visible during the countdown; InGamePower appears when the
        // fly-in ends.
        InGamePower.gameObject.SetActive(false);
        CenterPower.gameObject.SetActive(true);

        CenterPower.transform.localPosition = centerAniPos1;
        CenterPower.transform.localScale = Vector3.one;

        InGamePower.Reposition();
        CenterPower.Reposition();

        Label_3.gameObject.SetActive(false);
        Label_2.gameObject.SetActive(false);
        Label_1.gameObject.SetActive(false);

        yield return new WaitForSeconds(1);
        Label_3.gameObject.SetActive(true);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "se_count");

        // Over 1.5 seconds, one sprite is revealed each time the normalized time rt passes
        // _repeat/gaugeCount. With 3 gauges, slots 0, 1 and 2 appear after rt passes 0, 1/3 and
        // 2/3; at most one is revealed per callback, and once _repeat equals gaugeCount the test
        // can no longer pass.
        int gaugeCount = EventSingleton<Player>.Instance.gaugeType.Length;
        int _repeat = 0;

        MMotion.Begin(gameObject, 1.5f, (float rt) =>
        {
            if (rt > _repeat / (float)gaugeCount)
            {
                CntGaugeSprites[_repeat].spriteName = Player.typeSpriteName[(int)(EventSingleton<Player>.Instance.gaugeType[_repeat])];
                ++_repeat;
            }
        }
        );

        yield return new WaitForSeconds(1);
        Label_3.gameObject.SetActive(false);
        Label_2.gameObject.SetActive(true);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "se_count");
        yield return new WaitForSeconds(1);
        Label_2.gameObject.SetActive(false);
        Label_1.gameObject.SetActive(true);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "se_count");

        // Over one second CenterPower moves in a straight line from its world position to
        // InGamePower's and shrinks from scale 1 to 0.5. The row swap happens only on a callback
        // where rt is exactly 1.0.
        Vector3 sourPos = CenterPower.transform.position;
        Vector3 destPos = InGamePower.transform.position;

        MMotion.Begin(gameObject, 1.0f, (float rt) =>
        {
            Vector3 curPos = sourPos * (1.0f - rt) + destPos * rt;
            CenterPower.transform.position = curPos;
            CenterPower.transform.localScale = Vector3.one * (1f - rt) + Vector3.one * 0.5f * rt;
            float alpha = 3 - rt * 3;
            if (alpha > 1) alpha = 1;

            if (rt == 1.0f)
            {
                InGamePower.gameObject.SetActive(true);
                CenterPower.gameObject.SetActive(false);
            }
        });

        yield return new WaitForSeconds(1);
        Label_1.gameObject.SetActive(false);
        NJUtil.SendGameEvent(GameEventType.GameStart);
    }

    /// <summary>
    /// Unlike the zoom coroutines, this also resets the camera named UI_Camera.
    /// </summary>
    void CameraReset()
    {
        Camera[] allCameras = Camera.allCameras;
        foreach (Camera camer in allCameras)
        {
            camer.orthographicSize = 1.0f; //카메라 거리 조정
        }
    }

    /// <summary>
    /// Moves the world cameras toward 1.3 plus DefaultCameraDistance divided by 100, e.g. 20 gives
    /// 1.5. The main camera's size decides the direction, the step is 0.02/6 per frame, and a
    /// camera that passes the target is snapped onto it.
    /// </summary>
    IEnumerator CameraControll()
    {
        float CameraSpeed = (0.02f / 6);
        float Distance = 1.3f + MonoSingleton<CustomData>.Instance.DefaultCameraDistance * 0.01f; //카메라 거리 조정

        while (Camera.main.orthographicSize != Distance)
        {
            yield return new WaitForEndOfFrame();
            Camera[] allCameras = Camera.allCameras;
            foreach (Camera camer in allCameras)
            {
                if (!camer.name.Equals("UI_Camera"))
                {
                    if (Camera.main.orthographicSize < Distance)
                    {
                        camer.orthographicSize += CameraSpeed;

                        if (camer.orthographicSize >= Distance)
                        {
                            camer.orthographicSize = Distance;
                            StopCoroutine(CameraControll());
                        }
                    }
                    else
                    {
                        camer.orthographicSize -= CameraSpeed;
                        if (camer.orthographicSize < Distance)
                        {
                            camer.orthographicSize = Distance;
                            StopCoroutine(CameraControll());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Snaps every non-UI camera to size 1.0 at the end of a frame; the loop ends once the main
    /// camera is at 1.0.
    /// </summary>
    IEnumerator CameraControllBack()
    {
        float CameraSpeed = -0.02f / 3;

        while (Camera.main.orthographicSize != 1.0f)
        {
            yield return new WaitForEndOfFrame();
            Camera[] allCameras = Camera.allCameras;
            foreach (Camera camer in allCameras)
            {
                if (!camer.name.Equals("UI_Camera"))
                {
                    camer.orthographicSize = 1.0f;
                }
            }
        }
    }

    /// <summary>
    /// Waits 2 seconds, starts a screenshot, then opens the lost-food popup without waiting for the
    /// capture to finish.
    /// </summary>
    IEnumerator DelaySavePopup()
    {
        float sec = (EventSingleton<Player>.Instance.m_DieType == 1) ? 2f : 2f;

        yield return new WaitForSeconds(sec);
        StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png", OnScreenSuccess));
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Popup_LostPoop);
    }

    /// <summary>
    /// After the given delay, starts a screenshot, plays the fail label animation and waits 2 more
    /// seconds before it chooses the next screen.
    /// </summary>
    IEnumerator DelayEvent_View_Result(float _time)
    {
        yield return new WaitForSeconds(_time);

         StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png", OnScreenSuccess));

        gameObject.transform.GetChild(1).GetComponent<Animator>().CrossFadeInFixedTime("ingame_label_fail", 0f, 2);

        yield return new WaitForSeconds(2.0f);
        // A non-subscriber sees the ad popup when the end count is a multiple of
        // INAPP_MEMBERSHIP_COUNT, and 0 counts as a multiple; e.g. with 5, ends 0, 5 and 10
        // qualify. Otherwise the rate popup appears if no rating was stored and at least 5
        // failures exist, and if neither applies the result screen opens.
        if ((DataManager.GetData.commonInfo.InGamePlayEndNum % CommonInfo.INAPP_MEMBERSHIP_COUNT == 0) && (DataManager.GetData.commonInfo.isSubscription == false))
        {
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Popup_AD);
        }
        else if (!NJUtil.PlayerPrefs_HasKey(PlayerPrefsKey.AppRate) && DataManager.GetData.achievementInfo.GET_FailCount() >= 5)
        {
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_Rate);
        }
        else
        {
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Result);
        }
    }

    void OnScreenSuccess()
    {
    }
}

/// <summary>
/// Captures the screen to a file and shares the saved image.
/// </summary>
public static class CaptureScreenShotStatic
{
    /// <summary>
    /// Removes any older file first, since File.Delete does not throw for a missing file. It then
    /// requests the capture by file name alone and polls once per frame until the file exists or
    /// about 2 seconds of frame time pass; the callback runs in both cases.
    /// </summary>
    public static IEnumerator Capture(string imageName = "image.png", System.Action callback = null)
    {
        string _imagePath = (imageName);
        _imagePath = System.IO.Path.Combine(Application.persistentDataPath, imageName);
        System.IO.File.Delete(_imagePath);
        ScreenCapture.CaptureScreenshot(imageName);
        float _latency = 0f; float _latencyLimit = 2f;
        while (_latency < _latencyLimit)
        {
            if (System.IO.File.Exists(_imagePath)) break;
            _latency += Time.deltaTime;
            yield return null;
        }
        if (callback != null) callback();
    }

    /// <summary>
    /// Shares the last score caption with the image saved as ScreenShot.png in persistentDataPath,
    /// so Capture must have written that name earlier.
    /// </summary>
    public static void SendScrenShot()
    {
        string title = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("share_0001"), DataManager.GetData.commonInfo.GetLastScore());
        string subject = string.Empty;
        string imagePath = Application.persistentDataPath + "/" + "ScreenShot.png";
        SocialConnector.SocialConnector.Share(title, subject, imagePath);
    }
}
