/*
 * Runs the player character through a run: it reacts to broadcast game events, drives the Spine
 * animation, shows a timing gauge for each touch, grades each touch from BAD to INSANE, and then
 * rewards and moves the player. InGameReady calls ReadyInGame, which picks a gauge type per
 * segment, loads the city's gauge rows and slides the player into place until InGameActive is
 * sent. Each ViewGauge restarts GaugeStart for gaugeType[currTouch]. Touched events reach the
 * matching OnTouchPlayer_* handler only in the Ready state. TouchPlayer_Result and SetGaugeLabel
 * switch to Run, which ends the gauge loop. RunTimeChecker later sends ViewGauge for the next
 * touch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;

/// <summary>
/// 플레이어는 Gauge를 터치해서 좋은 게이지를 유도해 콤보 공격을 하는 것을 중요목표로 삼는다.
/// 
/// 콤보 공격에 필요한 GameObject
///     Spine 기반 캐릭터
///     파티클 이펙트
///     상단 공격에 필요한 UI
///     유니티 컴포넌트
/// </summary>
public class Player : EventSingleton<Player>
{
    /// <summary>
    /// State machine for the player. Most changes go through SetState, so m_prevState keeps the
    /// state before it. Touched only acts in Ready, and every gauge loop exits once the state
    /// becomes Run.
    /// </summary>
    public enum PlayerState
    {
        Idle = 0,
        Attack,
        Dead,
        Slow,
        Clear,
        TimeOut,
        Run,
        Ready,
    }

    /// <summary>
    /// Gates input: HandleGameEvent passes touches on only while this is Ready. SetGaugeLabel sets
    /// Run, which also stops the running gauge coroutine at its next check.
    /// </summary>
    public PlayerState m_currentState = PlayerState.Idle;       // 현재 플레이어 상태
    /// <summary>
    /// Written only by SetState. PlayerAttackEnd reads it to return to Clear after an attack that
    /// began during a clear.
    /// </summary>
    public PlayerState m_prevState = PlayerState.Idle;           // 이전 플레이어 상태
    /// <summary>
    /// Last graded result. It selects the run and attack animations, the camera offset, the
    /// RunTimeChecker delay and the NPC display point.
    /// </summary>
    public GaugeState m_GaugeState;
    public GaugeState m_PrevGaugeState;
    public SpeedType m_SpeedState;
    public GaugeSpeedType m_GaugeSpeed;
    public NPCType m_NPCType;
    public GameObject m_TargetNPC;


    public GameObject PlayerSpine1;
    public GameObject PlayerSpine2;
    public Transform UI_Player;

    public UILabel Label_Bad;
    public UILabel Label_Good;
    public UILabel Label_GREAT;
    public UILabel Label_Perfect;
    public UILabel Label_Insane;
    public Transform FX_run00;
    public Transform FX_run03;
    public Transform FX_run04;
    public Transform FX_Boom;
    public Transform FX_Combo;
    public Transform FX_ComboRun;
    public UIProgressBar TouchGauge;
    public Camera m_ShakeCamera;
    /// <summary>
    /// Count of consecutive INSANE results. Any other grade in TouchPlayer_Result resets it to 0,
    /// as does SetInGameUI at the start of each run. A value above 1 switches on the combo effects.
    /// </summary>
    public int m_Combo = 0;

    public GameObject FX_Gauge01;
    public GameObject FX_Gauge02;
    public GameObject FX_Gauge03;
    public GameObject FX_Gauge04;
    
    public GameObject Label_Gauge;
    public GameObject GoldObject;
    public UILabel Label_Gold;

    /// <summary>
    /// One queued camera push: tm is the Time.time when it was queued, and am is the x amplitude
    /// that tweenCurve scales.
    /// </summary>
    public struct CamTween {
        public float tm;
        public float am;
    }

    /// <summary>
    /// Camera pushes, oldest first. UpdateCameraTween removes at most one expired entry per frame
    /// and sums the rest.
    /// </summary>
    public List<CamTween> tweenTimes = new List<CamTween>();

    /// <summary>
    /// crFillNormal is the fill tint restored by GaugeStart, and crFillPerpec tints the tap-fill
    /// sprite in Continue and Fishing. The other four tint the target arcs, one colour per gauge
    /// TYPE.
    /// </summary>
    public Color crFillNormal = new Color32(255, 255, 255, 170);
    public Color crFillPerpec = new Color32(255, 255, 155, 255);
    public Color crTouch      = new Color32(  0, 233, 255, 255);
    public Color crThree      = new Color32(104, 255,  30, 255);
    public Color crContinue   = new Color32(255,  28,  39, 255);
    public Color crFishing    = new Color32(255, 233,  25, 255);
    public UISprite spGaugeBack ;
    public UISprite spGauge01 ;
    public UISprite spGauge02 ;
    public UISprite spGauge03 ; 
    public UISprite spGaugeTime;
    public UISprite spGaugeFill;
    /// <summary>
    /// Indexed in TYPE order (Touch, Three, Continue, Fishing). It sets the segment backgrounds in
    /// SetupGaugeType and the centre battery icon in each gauge.
    /// </summary>
    public static string[] typeSpriteName2 = new string[]{
        "Gage_Ingame_Character_Background_blue",
        "Gage_Ingame_Character_Background_green",
        "Gage_Ingame_Character_Background_red",
        "Gage_Ingame_Character_Background_yellow",
    };
    public static string[] typeSpriteName = new string[]{
        "Gage_Colon_Foreground_blue",
        "Gage_Colon_Foreground_green",
        "Gage_Colon_Foreground_red",
        "Gage_Colon_Foreground_yellow",
    };
    /// <summary>
    /// Gauge markers, at least three. The Three gauge places one per tap at index numTouch;
    /// Continue and Fishing use index 0 to mark the final fill.
    /// </summary>
    public Transform[] tsGaugeCheck;
    /// <summary>
    /// Evaluated with elapsed time divided by CameraTweenTime, so input 0..1 spans one push. The
    /// result is multiplied by the push amplitude.
    /// </summary>
    public AnimationCurve tweenCurve;

    /// <summary>
    /// Player Animation을 제어하기 위한 Spine API
    /// </summary>
    private SkeletonAnimation _SpineAni;
    private float _SlowAniSpeed;
    /// <summary>
    /// Base run animation chosen by AnimationControl from the speed band. OnRushComplete compares
    /// track 0 with it.
    /// </summary>
    private string _DefaultAniName;
    /// <summary>
    /// Idle loop used by SpineReset when city food is at least 100. ChangeIdleAni rewrites it.
    /// </summary>
    private string IdleAniName;
    /// <summary>
    /// Last eat animation requested. PlayerEatAni skips a request for the same name, so a repeated
    /// event does not restart the clip.
    /// </summary>
    private string EatAniName;
    /// <summary>
    /// Gauge rows for the current city category, sorted by tab and indexed by touch number. Their
    /// time, type2_time, type3_time and type4_time fields give each gauge's duration in seconds.
    /// </summary>
    TableContext_Gauge.Gauge[] curCityGauge;
    /// <summary>
    /// Selects die_0N and the matching death sound in PlayerDead. It is kept in 1..3 by
    /// ChangeIdleAni and starts at 1.
    /// </summary>
    public int m_DieType;

    /// <summary>
    /// Loop flag for RunTimeChecker. SetGaugeLabel sets it true, and it goes false once ViewGauge
    /// is sent.
    /// </summary>
    bool isRunTime = false;
    public UILabel Label_RunTime;
    /// <summary>
    /// Captured once per run in SetInGameUI from the city deadly counter. While true,
    /// TouchPlayer_Result upgrades GREAT and PERFECT to INSANE.
    /// </summary>
    bool isDeadlyBuff = false;
    /// <summary>
    /// Seconds each gauge waits after its setup before it starts filling. Taps in that window are
    /// ignored because inLoop is still false.
    /// </summary>
    public float preDelay = 0.5f;

    /// <summary>
    /// 시작 시, 초기화 메소드
    /// </summary>
    void Awake()
    {
        var player = EventSingleton<Player>.Instance;

        // Subscribes to every event type that HandleGameEvent switches on. OnDestroy unregisters
        // them all before the base teardown.
        base.RegisterGameEvent(GameEventType.CoinRain_End);
        base.RegisterGameEvent(GameEventType.Upgrade_Energy);
        base.RegisterGameEvent(GameEventType.InGamePause);
        base.RegisterGameEvent(GameEventType.InGameResume);
        base.RegisterGameEvent(GameEventType.GameClearEffect);
        base.RegisterGameEvent(GameEventType.Change_Player);
        base.RegisterGameEvent(GameEventType.Change_Skin);
        base.RegisterGameEvent(GameEventType.InGameActive);
        base.RegisterGameEvent(GameEventType.InGameReady);
        base.RegisterGameEvent(GameEventType.LobbyActive);
        base.RegisterGameEvent(GameEventType.Dead_Character);
        base.RegisterGameEvent(GameEventType.Reset_Character);
        base.RegisterGameEvent(GameEventType.RushStart);
        base.RegisterGameEvent(GameEventType.ClashStart);
        base.RegisterGameEvent(GameEventType.ClashEnd);
        base.RegisterGameEvent(GameEventType.GameClear);
        base.RegisterGameEvent(GameEventType.GameStart);
        base.RegisterGameEvent(GameEventType.TouchGaugeEvent);
        base.RegisterGameEvent(GameEventType.Touched);
        base.RegisterGameEvent(GameEventType.DummyAttack);
        base.RegisterGameEvent(GameEventType.ViewGauge);
        base.RegisterGameEvent(GameEventType.GameEnd);
        base.RegisterGameEvent(GameEventType.Eat_FOOD);

        // Starting values: Idle, no grade yet, slow speed. The Touched handler ignores input until
        // GameStart or ViewGauge sets Ready.
        m_currentState = PlayerState.Idle;
        m_GaugeState = GaugeState.NONE;
        m_SpeedState = SpeedType.SLOW;

        IdleAniName = "idle_01";
        EatAniName = string.Empty;

        // Default death animation index until ChangeIdleAni derives one from city food.
        m_DieType = 1;
    }

    void Start() {
        // Reads BGManager's slow value and prepares vibration once, after every object's Awake has
        // run.
        _SlowAniSpeed = EventSingleton<BGManager>.Instance.slowvalue;
        Vibration.Init();
    }
    
    void Update() {
        // Applies the queued camera pushes every frame, even when no gauge is active.
        UpdateCameraTween();
    }

    void OnEnable() {
        // Each enable starts with an empty, hidden gauge and no run, boom or combo effects, for
        // example after GameClear has disabled the object.
        TouchGauge.Set(0);
        TouchGauge.gameObject.SetActive(false);
        FX_Boom.gameObject.SetActive(false);
        FX_run00.gameObject.SetActive(false);
        FX_ComboRun.gameObject.SetActive(false);
        FX_Combo.gameObject.SetActive(false);
    }

    void OnDisable() {
        // Ends the gauge, movement, run-timer and clear coroutines so none of them resumes on
        // stale state.
        StopAllCoroutines();
    }

    public override void OnDestroy()
    {
        base.UnregisterGameEvent();
        base.OnDestroy();
    }

    /// <summary>
    /// Fires a short peek vibration through the Vibration helper on each accepted touch.
    /// </summary>
    public void DoVibrator(long timeInMilliseconds = 100) {
        Vibration.VibratePeek();
    }

    /// <summary>
    /// Dispatches the registered events. Payloads are read with ReadString and ReadEnum, so each
    /// case reads values in the order the sender wrote them.
    /// </summary>
    public override void HandleGameEvent(GameEvent ge) {
        switch (ge.event_type) {
            case GameEventType.CoinRain_End:

                // Returns to the idle animation only outside play and only when the coin-income
                // timer has run out, so a running timer keeps idle_coin.
                if (!EventSingleton<GameManager>.Instance.IsPlaying && (DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime()).TotalSeconds <= 0) {
                    SpineReset();
                }

                break;

            case GameEventType.Upgrade_Energy : 
                // Plays "upgrade" once. When it completes, OnComplete finds it on track 0 and
                // calls SpineReset to return to idle.
                ChangeSpineAni("upgrade", false);
                break;
            case GameEventType.InGameResume:
                // Pause and resume set the Spine timeScale to 0 or 1. GaugePause and GaugeResume
                // test that same value to tell whether the player is paused.
                SetPlayerAni(1f);
                break;
            case GameEventType.InGamePause:
                SetPlayerAni(0f);

                FX_run00.gameObject.SetActive(false);
                FX_Combo.gameObject.SetActive(false);
                FX_ComboRun.gameObject.SetActive(false);
                FX_run03.gameObject.SetActive(false);
                FX_run04.gameObject.SetActive(false);
            break;
        case GameEventType.GameClearEffect :
		// Clears the deadly buff counter, then starts the slide-off coroutine, which sends
		// GameClear when the player is off screen.
		DataManager.GetData.commonInfo.Update_CityDeadly(0);
                StartCoroutine( PlayerGameClear() );
                break;

            case GameEventType.Change_Player:

                // Skin identifier from the payload. Six named skins use the second skeleton and
                // all others use the first. _SpineAni is re-pointed so that later animation calls
                // reach the visible one.
                string _skinType = ge.ReadString();
                
                if (    _skinType.Equals("Icon_Shop_Closet_003") ||
                        _skinType.Equals("Icon_Shop_Closet_005") ||
                        _skinType.Equals("Icon_Shop_Closet_001") ||
                        _skinType.Equals("Icon_Shop_Closet_004") ||
                        _skinType.Equals("Icon_Shop_Closet_006") ||
                        _skinType.Equals("Icon_Shop_Closet_012")) {

                    PlayerSpine2.SetActive(true);
                    PlayerSpine1.SetActive(false);
                    _SpineAni = PlayerSpine2.GetComponent<SkeletonAnimation>();
                } else {
                    PlayerSpine2.SetActive(false);
                    PlayerSpine1.SetActive(true);
                    _SpineAni = PlayerSpine1.GetComponent<SkeletonAnimation>();
                }

                // Broadcasts the dress change with its atlas and skin name. Change_Skin is also
                // registered here, and its case runs PlayerApplySkin.
                NJUtil.SendGameEvent(GameEventType.Change_Skin, null, PlayerSkinType.DRESS, SkinAtlasName.Icon_Shop_03, _skinType);
                
                // Plays the short scale pop that marks a skin change.
                PlayerApplySkin();

                break;

            case GameEventType.Change_Skin:

                PlayerApplySkin();

            break;

            case GameEventType.InGameReady :
                ReadyInGame();
                break;
            case GameEventType.InGameActive :
                SetInGameUI();
                break;
            case GameEventType.LobbyActive :
                SetLobbyUI();
                break;
            case GameEventType.Dead_Character :
                // State becomes Dead before PlayerDead, which stops every coroutine, so no gauge
                // or run timer continues afterward. The death type comes from the payload.
                SetState(PlayerState.Dead);
                DeadType dieState = ge.ReadEnum<DeadType>();
                PlayerDead(dieState);
                // Clears the city deadly and costume counters when the player dies.
                DataManager.GetData.commonInfo.Update_CityDeadly(0);
                DataManager.GetData.commonInfo.Update_CityCostume(0);

                // 튜토리얼 진행 중 게임때 죽었으면 튜토리얼 리셋
                if (TutorialManager2.Use()) {
                    // The tutorial is always told about the death, but it restarts only if it has
                    // not yet reached the GiftTap step.
                    TutorialManager2.Instance.DeadInGame();
                    if (TutorialManager2.Instance.nowStep.value < TutorialManager2.STEP.GiftTap) {
                        TutorialManager2.Instance.StartTutorial();
                    }
                }
                if (DataManager.GetData.commonInfo.Get_CityCostume() > 0) {
                    DataManager.GetData.commonInfo.Update_CityCostume(0);
                }
                break;

            case GameEventType.Reset_Character :
                SetState(PlayerState.Idle);
                PlayerReset();
                break;
            case GameEventType.Touched :
                // A tap counts only in Ready. After a result, SetGaugeLabel switches to Run, so
                // extra taps on a finished gauge are dropped.
                if (m_currentState == PlayerState.Ready)
                {
                    DoVibrator();
                    OnTouchPlayer();                    
                }
                break;

            case GameEventType.ClashEnd:
                
                break;
            case GameEventType.ClashStart:
                break;
            case GameEventType.DummyAttack:
                if (m_currentState == PlayerState.Attack)
                {

                }
                // Marks the target as a dummy and starts the attack animation for the current
                // grade. OnEvent then routes the hit.
                m_NPCType = NPCType.Dummy;
                PlayerAttack(m_GaugeState);
                break;
            case GameEventType.GameClear:

                // Freezes the main camera's position tween and marks Clear, then hides the player.
                // The disable also stops its coroutines.
                TweenPosition tween = UnityEngine.Camera.main.GetComponent<TweenPosition>();
                tween.enabled = false;
                
                SetState(PlayerState.Clear);
                gameObject.SetActive(false);
                break;
            case GameEventType.ViewGauge:
                // Starts the next gauge: Ready so taps count, gauge effects hidden, gauge reset,
                // and the type-specific loop run through GaugeStart.
                TutorialManager2.mode = TutorialManager2.MODE.Play;
                SetState(PlayerState.Ready);
                FX_run03.gameObject.SetActive(false);
                FX_run04.gameObject.SetActive(false);
                FX_Combo.gameObject.SetActive(false);
                InitShowGauge();
                StopCoroutine( GaugeStart() );
                StartCoroutine( GaugeStart() );
                break;
            case GameEventType.GameStart:
                // Puts the tutorial in play mode and accepts touches.
                TutorialManager2.mode = TutorialManager2.MODE.Play;
                SetState(PlayerState.Ready);
                break;
            case GameEventType.GameEnd:
                // Hides every run and combo effect at the end of a game.
                FX_run00.gameObject.SetActive(false);
                FX_run03.gameObject.SetActive(false);
                FX_run04.gameObject.SetActive(false);
                FX_Combo.gameObject.SetActive(false);
                FX_ComboRun.gameObject.SetActive(false);
                break;

            case GameEventType.RushStart:
                
                break;

            case GameEventType.Eat_FOOD:
                // Reads the eat animation state from the payload. PlayerEatAni plays it only if it
                // differs from the last one.
                PlayerAniState stateAni = ge.ReadEnum<PlayerAniState>();
                PlayerEatAni(stateAni);

                break;
        }        
    }

    /// <summary>
    /// Shifts the current state into m_prevState before setting the new one.
    /// </summary>
    private void SetState(PlayerState _state)
    {
        m_prevState = m_currentState;
        m_currentState = _state;
    }

    /// <summary>
    /// Lobby pose: visible, gold hidden, idle animation, skeleton lowered by 100 and the object at
    /// x 640 with scale 2. From scale 2, ReadyRun later needs 50 frames to shrink to 1.5.
    /// </summary>
    private void SetLobbyUI() {
        gameObject.SetActive(true);
        GoldObject.SetActive(false);
        SpineReset();
        PlayerSpine1.transform.localPosition = new Vector3(0, -100f, 0);

        // 대전 플레이어 위치 조절
        transform.localPosition = new Vector3(640, 0, 0);
        transform.localScale = new Vector3(2, 2, 1);
        
        FX_run00.gameObject.SetActive(false);
        FX_Boom.gameObject.SetActive(false);
        FX_ComboRun.gameObject.SetActive(false);
        FX_Combo.gameObject.SetActive(false);

        // Puts every camera back at its local origin, clearing any leftover shake or tween offset.
        foreach (Camera cam in Camera.allCameras) {
            cam.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Chooses the idle animation: idle_coin while the coin-income timer runs, otherwise idle_01.
    /// When city food is 100 or more, ChangeIdleAni's result replaces it, and that result is still
    /// idle_coin if the timer runs.
    /// </summary>
    private void SpineReset() {
        if ((DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime()).TotalSeconds > 0) {
            ChangeSpineAni("idle_coin", true);
        } else {
            ChangeSpineAni("idle_01", true);
        }
        
        if (DataManager.GetData.commonInfo.GET_curCityFood() >= 100) {
            ChangeIdleAni(DataManager.GetData.commonInfo.GET_curCityFood());
            ChangeSpineAni(IdleAniName, true);
        }
    }

    /// <summary>
    /// Maps food to an idle level: food/100 + 1, capped at 4. For example, 250 gives 3 ("idle_03",
    /// die type 3), and 450 gives 5, capped to 4 ("idle_04"), with die type clamped to 3.
    /// </summary>
    public void ChangeIdleAni(int _num) {
        int tempValue = ((_num / 100) + 1);

        if (tempValue > 4) tempValue = 4;

        m_DieType = tempValue;
        if( m_DieType < 1 ) m_DieType = 1;
        if( m_DieType > 3 ) m_DieType = 3;

        string _temp = string.Format("idle_0{0}", tempValue);

        if (!IdleAniName.Equals(_temp)) IdleAniName = _temp;
        
        // A running coin timer overrides the food-based idle name.
        if ((DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime()).TotalSeconds > 0) {
            IdleAniName = "idle_coin";
        }
    }

    private void ReadyInGame() {

        // Loads the localized grade captions shown by SetGaugeLabel.
        NJUtil.SetText(ref Label_Bad, MonoSingleton<TableManager>.Instance.GetCaption("cp_bad_ingame"));
        NJUtil.SetText(ref Label_Good, MonoSingleton<TableManager>.Instance.GetCaption("cp_good_ingame"));
        NJUtil.SetText(ref Label_GREAT, MonoSingleton<TableManager>.Instance.GetCaption("cp_great_ingame"));
        NJUtil.SetText(ref Label_Perfect, MonoSingleton<TableManager>.Instance.GetCaption("cp_perfect_ingame"));
        NJUtil.SetText(ref Label_Insane, MonoSingleton<TableManager>.Instance.GetCaption("cp_insane_ingame"));
        
        ChangeSpineAni("run_00", true);

        // Decides every segment's gauge type before the run starts. GaugeStart and OnTouchPlayer
        // index the result with currTouch.
        SetupGaugeType();

        // Slides and shrinks the player into run position. InGameActive is sent when done.
        StartCoroutine( ReadyRun() );

        // 도시에 따른 기본 게이지 설정
        int category = DataManager.GetData.commonInfo.GET_CityCategory();
        // Gauge rows for this city category in ascending tab order, so curCityGauge[i] holds the
        // timings for touch i.
        List<TableContext_Gauge.Gauge> list_filter = MonoSingleton<TableManager>.Instance.gauge_table.gauge.FindAll( item => item.category == category);
        list_filter.Sort( (a, b) => a.tab >= b.tab ? 1 : -1 );
        curCityGauge = new TableContext_Gauge.Gauge[ list_filter.Count ];
        for( int i=0; i< list_filter.Count; i++ ) curCityGauge[i] = list_filter[i];
    }

    private void SetInGameUI() {
        StopCoroutine(ReadyRun());

        // Combo and deadly buff are reset at the start of each run. The buff is on only while the
        // city deadly counter is above 0.
        m_Combo = 0;
        
        isDeadlyBuff = false;
        if (DataManager.GetData.commonInfo.Get_CityDeadly() > 0) {
            isDeadlyBuff = true;
        }

        TouchGauge.Set (0);	
        ChangeSpineAni("run_00", true);

        FX_run00.gameObject.SetActive(true);
        GoldObject.SetActive(false);

        // Clears camera offsets before the run. UpdateCameraTween moves the main camera from here
        // on.
        foreach (Camera cam in Camera.allCameras) {
            cam.transform.localPosition = new Vector3(0, 0, 0);
        }
        
    }

    /// <summary>
    /// Hides the four grade effects and shows an empty gauge. ViewGauge calls it, and so does each
    /// GaugeStart_* setup.
    /// </summary>
    void InitShowGauge() {
        FX_Gauge01.SetActive(false);
        FX_Gauge02.SetActive(false);
        FX_Gauge03.SetActive(false);
        FX_Gauge04.SetActive(false);

        TouchGauge.value = 0f;
        TouchGauge.Set(0);

        TouchGauge.gameObject.SetActive(true);
    }

    void PlayerDead(DeadType _state) {

        // Records a loss, hides the gauge and all run effects, and stops every coroutine so no
        // ViewGauge or movement follows.
        DataManager.GetData.commonInfo.isVictory = false;

        FX_run03.gameObject.SetActive(false);
        FX_run04.gameObject.SetActive(false);
        FX_run00.gameObject.SetActive(false);
        FX_Combo.gameObject.SetActive(false);
        FX_ComboRun.gameObject.SetActive(false);
        TouchGauge.gameObject.SetActive(false);

        StopAllCoroutines();
        
        TweenPosition tween = UnityEngine.Camera.main.GetComponent<TweenPosition>();
        tween.enabled = false;

        // NoTouch adds one FAIL achievement and plays die_0N with a sound for the current die
        // type, for example type 2 gives "die_02". Type 3 also shows the boom effect.
        if (_state == DeadType.NoTouch) {

            DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.FAIL, 1);
            string _ani = string.Format("die_0{0}", m_DieType);

            ChangeSpineAni(_ani, false);

		 if( m_DieType == 1 ) NJUtil.SendGameEvent(GameEventType.PlaySound, null, "ingame_poo_001");
		else if( m_DieType == 2 ) NJUtil.SendGameEvent(GameEventType.PlaySound, null, "ingame_poo_002");
		else if( m_DieType == 3 ) NJUtil.SendGameEvent(GameEventType.PlaySound, null, "ingame_poo_003");	
            if( m_DieType == 3 ) FX_Boom.gameObject.SetActive(true);
        } else if (_state == DeadType.TimeOut) {
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "bung");
            
            // TimeOut queues die_timeout through BackProcess, then switches to the looping
            // die_timeout_idle 2.167 seconds later.
            BackProcess.AddProc( delegate() {
                ChangeSpineAni("die_timeout", false);
            } );
            Neon.MDelay.Begin( gameObject, 2.167f, delegate() {
                ChangeSpineAni("die_timeout_idle", true);	
            } );
        }
    }

    void PlayerReset()
    {
        // Restores normal speed and the run loop. ChangeSpineAni subscribes OnComplete, and the
        // next line removes it, so after a reset the completion handler is off.
        _SpineAni.state.TimeScale = 1f;
        ChangeSpineAni("run_00", true);
        _SpineAni.state.Complete -= OnComplete;
    }

    /// <summary>
    /// Attacks play on track 1 so they layer over the run loop on track 0. Removing the handler
    /// before adding it keeps OnEvent subscribed exactly once. BAD and GOOD share attack_01; other
    /// states leave track 1 empty.
    /// </summary>
    void PlayerAttack(GaugeState _state)
    {
        m_GaugeState = _state;

        _SpineAni.state.ClearTrack(1);
        _SpineAni.state.Event -= OnEvent;
        _SpineAni.state.Event += OnEvent;

        if (_state == GaugeState.BAD || _state == GaugeState.GOOD)
        {
            _SpineAni.state.SetAnimation(1, "attack_01", false);
        }
        else if (_state == GaugeState.GREAT)
        {
            _SpineAni.state.SetAnimation(1, "attack_02", false);
        }
        else if (_state == GaugeState.PERFECT)
        {
            _SpineAni.state.SetAnimation(1, "attack_03", false);
        }
        else if (_state == GaugeState.INSANE)
        {
            _SpineAni.state.SetAnimation(1, "attack_04", false);
        }        
    }

    /// <summary>
    /// Loops the run animation for the grade on track 0, then queues the camera push and starts
    /// moving the player forward.
    /// </summary>
    void PlayerRun(GaugeState _state)
    {
        m_PrevGaugeState = m_GaugeState;
        m_GaugeState = _state;

        if (_state == GaugeState.BAD || _state == GaugeState.GOOD)
        {
            _SpineAni.state.SetAnimation(0, "run_01", true);
        }
        else if (_state == GaugeState.GREAT)
        {
            _SpineAni.state.SetAnimation(0, "run_02", true);
        }
        else if (_state == GaugeState.PERFECT)
        {
            _SpineAni.state.SetAnimation(0, "run_03", true);
        }
        else if (_state == GaugeState.INSANE)
        {
            _SpineAni.state.SetAnimation(0, "run_04", true);
        }

        // PlayerMoveTween only queues while the state is Run, which SetGaugeLabel sets before
        // calling here.
        PlayerMoveTween();
        StartCoroutine(PlayerMove());
    }

    /// <summary>
    /// Camera push per grade: INSANE -300 and PERFECT -150. GREAT, GOOD and BAD give 0 and are not
    /// queued.
    /// </summary>
    void PlayerMoveTween() {
        if (m_currentState != PlayerState.Run)
            return;

        float am = 0f;
        switch (m_GaugeState) {
            case GaugeState.INSANE:  am = -300f; break;
            case GaugeState.PERFECT: am = -150f; break;
            case GaugeState.GREAT:   am =  0f; break;
            case GaugeState.GOOD:    am =  0f; break;
        }

        if (am != 0f) {
            tweenTimes.Add( new CamTween() { tm = Time.time, am = am } );
        }
    }
    /// <summary>
    /// Moves the main camera to the summed offset of all pushes. If the oldest push is older than
    /// CameraTweenTime, it is removed first.
    /// </summary>
    void UpdateCameraTween() {
        if (tweenTimes.Count == 0)
            return;

        Camera m_MainCam = Camera.main;
        float tweenTime = MonoSingleton<CustomData>.Instance.CameraTweenTime;
        float curtween  = Time.time - tweenTimes[0].tm;
        if (curtween > tweenTime) tweenTimes.RemoveAt(0);

        float camMoveX = 0f;
        for (int cnt = tweenTimes.Count, i = 0; i < cnt; i++) {
            // Each push adds tweenCurve(elapsed / tweenTime) times its amplitude. With a tween
            // time of 1, an INSANE push 0.5 s old adds curve(0.5) × -300, and overlapping pushes
            // add together.
            curtween  = Time.time - tweenTimes[i].tm;

            camMoveX += tweenCurve.Evaluate( curtween / tweenTime) * tweenTimes[i].am;
        }
        // y and z are forced to 0. Once the list is empty, the method returns early and the last
        // position stays.
        m_MainCam.transform.localPosition = new Vector3( camMoveX, 0, 0);
    }

    /// <summary>
    /// Plays an eat animation only when its name changes. eat_idle loops and the others play once;
    /// when eat_end completes, OnComplete returns to idle.
    /// </summary>
    void PlayerEatAni(PlayerAniState _state) {

        if (!EatAniName.Equals(_state.ToString())) {
            EatAniName = _state.ToString();

            if (EatAniName.Equals("eat_idle")) {
                ChangeSpineAni(_state.ToString(), true);
            } else {
                ChangeSpineAni(_state.ToString(), false);
            }
        }
    }

    IEnumerator ReadyRun() {
        bool isPositionX = false;
        bool isPositionY = false;
        bool isScale = false;

        // Each frame the scale drops by 0.01 and x steps 3 toward PlayerPositionX while y falls by
        // 1. Each is clamped at its target, which sets its flag.
        while (true) {
            yield return new WaitForEndOfFrame();

            // 플레이어 스케일 조정
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.01f, gameObject.transform.localScale.y - 0.01f, 1f);

            // 플레이어 X 위치 조정
            if (gameObject.transform.localPosition.x >= MonoSingleton<CustomData>.Instance.PlayerPositionX) {
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - 3f, gameObject.transform.localPosition.y - 1f, 0f);
                if (gameObject.transform.localPosition.x < MonoSingleton<CustomData>.Instance.PlayerPositionX) {
                    gameObject.transform.localPosition = new Vector3(MonoSingleton<CustomData>.Instance.PlayerPositionX, gameObject.transform.localPosition.y, 0f);
                    isPositionX = true;
                }
            } else {
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + 3f, gameObject.transform.localPosition.y - 1f, 0f);
                if (gameObject.transform.localPosition.x > MonoSingleton<CustomData>.Instance.PlayerPositionX) {
                    gameObject.transform.localPosition = new Vector3(MonoSingleton<CustomData>.Instance.PlayerPositionX, gameObject.transform.localPosition.y, 0f);
                    isPositionX = true;
                }
            }

            // 플레이어 Y 위치 조정
            if (gameObject.transform.localPosition.y < -100f) {
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, -100f, 0f);
                isPositionY = true;
            }

            // 플레이어와 카메라 줌인 상태 조정
            if (gameObject.transform.localScale.x < 1.5f) {
                gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                isScale = true;
            }

            // The flags never reset, so the loop ends on the first frame when x, y and scale have
            // all reached their targets, then hands off with InGameActive.
            if (isPositionX && isPositionY && isScale) {
                NJUtil.SendGameEvent(GameEventType.InGameActive, null);
                break;
            }
        }
    }

    /// <summary>
    /// Moves forward to PlayerPositionX plus this touch's distance entry. Each fixed step adds 2 on
    /// BAD or BGManager's speed otherwise, so a speed of 0 from GaugePause holds the player in
    /// place.
    /// </summary>
    IEnumerator PlayerMove() {
        float _x = MonoSingleton<CustomData>.Instance.Distance_List[EventSingleton<BGManager>.Instance._CurTouch];

        while ( transform.localPosition.x < MonoSingleton<CustomData>.Instance.PlayerPositionX + _x ) {	
            yield return new WaitForFixedUpdate();
            float move = (m_GaugeState == GaugeState.BAD) ? 2.0f : EventSingleton<BGManager>.Instance.speed;
            transform.localPosition = new Vector3(transform.localPosition.x + move, transform.localPosition.y, transform.localPosition.z);
        }
        StopCoroutine(PlayerMove());
    }


    /// <summary>
    /// Jitters m_ShakeCamera within a 2.8-unit sphere around its starting position until _Time
    /// seconds of frame time pass, then puts it back exactly.
    /// </summary>
    IEnumerator CameraShake(float _Time) {
        float shakeDuration = _Time;
        float shakeAmount = 2.8f;
        float decreaseFactor = 1.0f;

        Vector3 originalPos = m_ShakeCamera.transform.localPosition;

        while (shakeDuration > 0) {
            yield return new WaitForEndOfFrame();

            m_ShakeCamera.transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            shakeDuration -= Time.deltaTime * decreaseFactor;

            if (shakeDuration <= 0) {
                shakeDuration = 0f;
                m_ShakeCamera.transform.localPosition = originalPos;
                break;
            }
        }
    }
    

    /// <summary>
    /// Adds to the combo and reports it through the Combo event and the COMBO achievement. It also
    /// raises the lifetime INSANE count for the DEADLY achievement, then applies the INSANE result.
    /// </summary>
    void OnInsane() {
        m_Combo++;
        NJUtil.SendGameEvent(GameEventType.Combo, null, m_Combo);
        
        DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.COMBO, m_Combo);

        DataManager.GetData.commonInfo.InsaneCount++;
        DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.DEADLY, DataManager.GetData.commonInfo.InsaneCount);
        
        SetGaugeLabel(GaugeState.INSANE);
        FX_Gauge04.SetActive(true);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "ingame_run_insane");
    }

	/// <summary>
	/// Runs when any track completes. If track 0's entry, compared as a string, is eat_end or
	/// upgrade, the idle animation returns. The skeleton is then reset to its setup pose.
	/// </summary>
	void OnComplete(Spine.AnimationState _state, int _trackindex, int loopcount)
	{
        if (_SpineAni.state.Tracks.Items[0].ToString().Equals(PlayerAniState.eat_end.ToString()) || _SpineAni.state.Tracks.Items[0].ToString().Equals("upgrade")) {
            SpineReset();
        }

		_SpineAni.skeleton.SetToSetupPose();		
	}

	void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
        // "hit_start" comes from an attack animation. The current NPC's Character decides the
        // branch, but the hit itself is delivered to m_TargetNPC through NPCHit.
        if (e.ToString().Equals("hit_start")) {
            GameObject npcObject = EventSingleton<CharacterManager>.Instance.GetCurrentNPC();
            Character character = npcObject.transform.GetChild(0).GetComponentInChildren<Character>();

            if (character.m_npcType == NPCType.NPC) {
                float Damage = 0f;
                switch (m_GaugeState) {
                    // The grade sets CharacterManager's display point from 4 (INSANE) down to 0
                    // (BAD).
                    case GaugeState.INSANE:	Damage = 1.5f;	EventSingleton<CharacterManager>.Instance._gaugeDispoint = 4; break;
                    case GaugeState.PERFECT:Damage = 1.3f;	EventSingleton<CharacterManager>.Instance._gaugeDispoint = 3; break;
                    case GaugeState.GREAT:	Damage = 1.2f;	EventSingleton<CharacterManager>.Instance._gaugeDispoint = 2; break;
                    case GaugeState.GOOD:	Damage = 1.1f;	EventSingleton<CharacterManager>.Instance._gaugeDispoint = 1; break;
                    case GaugeState.BAD:	Damage = 1f;	EventSingleton<CharacterManager>.Instance._gaugeDispoint = 0; break;
                }
                Damage = 1f; // 새 시스템 때문에 데미지에 따른 체력 변화가 없기 때문에. 지금은 패스
                NPCHit();
            } else if (character.m_npcType == NPCType.Dummy) {
                NPCHit();
            }
        } else if (e.ToString().Equals("hit_end")) {
            // "hit_end" closes the attack and restores normal time: timeScale 1 and a fixed step
            // of 0.02 s.
            PlayerAttackEnd();
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
        }
	}

    void NPCHit() {
        m_TargetNPC.GetComponent<Character>().OnTouchChara();
    }

    void PlayerAttackEnd()
    {
        // Back to normal animation speed. If the attack started during Clear, the state returns to
        // Clear directly, leaving m_prevState unchanged.
        _SpineAni.state.TimeScale = 1f;

        if (m_prevState == PlayerState.Clear)
            m_currentState = PlayerState.Clear;
    }

    /// <summary>
    /// Applies a graded touch. It resets the labels and effects, ends the combo unless the grade is
    /// INSANE, starts the run timer and switches to Run before PlayerRun so the camera push is
    /// queued. It then pays gold and shows the matching label.
    /// </summary>
    void SetGaugeLabel(GaugeState _state)
    {
        Label_Gauge.SetActive(true);
        GoldObject.SetActive(true);

        Label_Bad.gameObject.SetActive(false);
        Label_Good.gameObject.SetActive(false);
        Label_GREAT.gameObject.SetActive(false);
        Label_Perfect.gameObject.SetActive(false);
        Label_Insane.gameObject.SetActive(false);

        // insane, perfect, combo  이펙트는 따로 꺼주어야 한다;;
        FX_run03.gameObject.SetActive(false);
        FX_run04.gameObject.SetActive(false);
        FX_Combo.gameObject.SetActive(false);
        FX_ComboRun.gameObject.SetActive(false);

        // Any non-INSANE grade ends the combo for listeners. TouchPlayer_Result has already set
        // m_Combo to 0 for these grades.
        if (_state != GaugeState.INSANE) NJUtil.SendGameEvent(GameEventType.ComboEnd, null);

        m_PrevGaugeState = m_GaugeState;
        m_GaugeState = _state;

        Label_RunTime.text = "0s";
        isRunTime = true;
        StartCoroutine( RunTimeChecker() );

        // Entering Run makes the gauge loop exit and makes HandleGameEvent ignore further taps
        // until the next ViewGauge.
        SetState(PlayerState.Run);
        PlayerRun(_state);

        GaugeAddGold(_state);
        NJUtil.SendGameEvent(GameEventType.TouchGaugeEvent, null, _state);


        switch (_state) {
            case GaugeState.BAD: 
                Label_Bad.gameObject.SetActive(true);
                break;

            case GaugeState.GOOD: 
                Label_Good.gameObject.SetActive(true);
                break;

            case GaugeState.GREAT: 
                Label_GREAT.gameObject.SetActive(true);
                break;

            case GaugeState.PERFECT: 
                Label_Perfect.gameObject.SetActive(true);
                FX_run03.gameObject.SetActive(true);
                break;

            case GaugeState.INSANE: 
                Label_Insane.gameObject.SetActive(true);

        // From the second consecutive INSANE on, the combo effects and sound replace the single
        // INSANE run effect.
        if( m_Combo > 1 ) {
                    FX_Combo.gameObject.SetActive(true);
                    FX_ComboRun.gameObject.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "ingame_run_combo");
                }   
        else {
                FX_run04.gameObject.SetActive(true);
                FX_ComboRun.gameObject.SetActive(false);
                }   
                break;
        }
    }

    /// <summary>
    /// Speed bands: below 4 is SLOW and 4 to 5 is NORMAL, both with run_00; 5 to 6 is FAST with
    /// run_00_1, and 6 or more is VERYFAST with run_00_2. For example, speed 5.5 with PERFECT plays
    /// run_00_1_back_3 once, then loops run_00_1.
    /// </summary>
    public void AnimationControl(float _speed)
    {
        if (_speed < 4) {
            m_SpeedState = SpeedType.SLOW;
            _DefaultAniName = "run_00";
        } else if (_speed >= 4 && _speed < 5) {
            m_SpeedState = SpeedType.NORMAL;            
            _DefaultAniName = "run_00";
        } else if (_speed >= 5 && _speed < 6) {
            m_SpeedState = SpeedType.FAST;
            _DefaultAniName = "run_00_1";
        } else if (_speed >= 6) {
            m_SpeedState = SpeedType.VERYFAST;
            _DefaultAniName = "run_00_2";
        }

        switch (m_GaugeState) {
            case GaugeState.INSANE:
                _SpineAni.state.SetAnimation(0, _DefaultAniName + "_back_4", false);
            break;
            case GaugeState.PERFECT:
                _SpineAni.state.SetAnimation(0, _DefaultAniName + "_back_3", false);
            break;
            case GaugeState.GREAT:
                _SpineAni.state.SetAnimation(0, _DefaultAniName + "_back_2", false);
            break;
            case GaugeState.GOOD:
                _SpineAni.state.SetAnimation(0, _DefaultAniName + "_back_1", false);
            break;
            case GaugeState.BAD:
                _SpineAni.state.SetAnimation(0, _DefaultAniName + "_back_1", false);
            break;
        }
        
		// Queues the base loop after the one-shot back animation and listens for completions until
		// OnRushComplete sees the base loop on track 0.
		_SpineAni.state.AddAnimation(0, _DefaultAniName, true, 0);
		_SpineAni.state.Complete += OnRushComplete;
    }

    /// <summary>
    /// Unsubscribes itself once track 0 holds the base run loop set by AnimationControl.
    /// </summary>
    void OnRushComplete(Spine.AnimationState _state, int _trackindex, int loopcount)
    {
        if (_SpineAni.state.Tracks.Items[0].ToString().Equals(_DefaultAniName))
        {
            _SpineAni.state.Complete -= OnRushComplete;            
            if( EventSingleton<GameController>.Instance.m_currentState != GameController.InGameState.GameClear)
            {
            }
        }
    }

    /// <summary>
    /// Replaces track 0, snaps to the setup pose so no bones keep the old clip's pose, and keeps
    /// OnComplete subscribed exactly once.
    /// </summary>
    void ChangeSpineAni(string _path, bool _loop) {
        _SpineAni.state.SetAnimation( 0, _path, _loop );
        _SpineAni.skeleton.SetToSetupPose();
        _SpineAni.gameObject.SetActive(true);
        _SpineAni.state.Complete -= OnComplete;
        _SpineAni.state.Complete += OnComplete;
    }

    public void SetPlayerAni(float _value) {
        // 0 freezes the character. GaugePause and GaugeResume use this value as the pause flag.
        _SpineAni.timeScale = _value;
    }

    public float GetPlayerAni() {
        return _SpineAni.timeScale;
    }

    /// <summary>
    /// Gold per grade is the CommonInfo base constant times the city's gold_boost. For example, a
    /// gold_boost of 3 pays three times PERFECT_Gold for a PERFECT. The amount is added to the
    /// in-game coins and shown on the label.
    /// </summary>
    private void GaugeAddGold(GaugeState _state) {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "get_gold");

        switch (_state) {
            case GaugeState.INSANE:
                int insaneValue = CommonInfo.INSANE_Gold * DataManager.GetData.commonInfo.GetCurrCityTable().gold_boost;
                DataManager.GetData.commonInfo.InGameAddCoin(insaneValue);
                GoldUp(insaneValue);
                break;
            case GaugeState.PERFECT:
                int perfectValue = CommonInfo.PERFECT_Gold * DataManager.GetData.commonInfo.GetCurrCityTable().gold_boost;
                DataManager.GetData.commonInfo.InGameAddCoin(perfectValue);
                GoldUp(perfectValue);
                break;
            case GaugeState.GREAT:
                int greatValue = CommonInfo.GREAT_Gold * DataManager.GetData.commonInfo.GetCurrCityTable().gold_boost;
                DataManager.GetData.commonInfo.InGameAddCoin(greatValue);
                GoldUp(greatValue);
                break;
            case GaugeState.GOOD:
                int goldValue = CommonInfo.GOOD_Gold * DataManager.GetData.commonInfo.GetCurrCityTable().gold_boost;
                DataManager.GetData.commonInfo.InGameAddCoin(goldValue);
                GoldUp(goldValue);
                break;
            case GaugeState.BAD:
                int badValue = CommonInfo.BAD_Gold * DataManager.GetData.commonInfo.GetCurrCityTable().gold_boost;
                DataManager.GetData.commonInfo.InGameAddCoin(badValue);
                GoldUp(badValue);
                break;
        }
    }

    /// <summary>
    /// Scale pop: tweens from 2 to 2.2 in 0.25 s. The finish callback PlayerApplySkinEnd tweens
    /// back to 2 with no further callback, so the pop runs once.
    /// </summary>
    public void PlayerApplySkin() {
        TweenScale _ts = GetComponent<TweenScale>();

        _ts.ResetToBeginning();
        _ts.from = new Vector3(2,2,1);
        _ts.to = new Vector3(2.2f, 2.2f, 1f);
        _ts.duration = 0.25f;
        _ts.PlayForward();
        _ts.eventReceiver = gameObject;
        _ts.callWhenFinished = "PlayerApplySkinEnd";

        _ts.StopAllCoroutines();
    }

    public void PlayerApplySkinEnd() {
        TweenScale _ts = GetComponent<TweenScale>();

        _ts.ResetToBeginning();
        _ts.from = new Vector3(2.2f, 2.2f, 1);
        _ts.to = new Vector3(2,2,1);
        _ts.duration = 0.25f;
        _ts.PlayForward();
        _ts.eventReceiver = gameObject;
        _ts.callWhenFinished = string.Empty;

        _ts.StopAllCoroutines();
    }

    /// <summary>
    /// After 1 s, slides the player right 20 units per frame until x reaches 1700, then sends
    /// GameClear, which hides the player.
    /// </summary>
    IEnumerator PlayerGameClear()
    {
        yield return new WaitForSeconds(1f);
        while (gameObject.transform.localPosition.x < 1700f) {
            yield return new WaitForEndOfFrame();
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x + 20f, gameObject.transform.localPosition.y, 0f);
        }

        NJUtil.SendGameEvent(GameEventType.GameClear, null);
    }

    /// <summary>
    /// Counts frames since the result, and the local Time hides UnityEngine.Time here. The label
    /// reads frames/60 "." frames%60, so 75 frames shows "1.15s".
    /// </summary>
    IEnumerator RunTimeChecker() {
        int Time = 0;
        float EffectEndTime = 0;

        while (this.isRunTime) {
            yield return new WaitForEndOfFrame();
            Time++;
            Label_RunTime.text = string.Format("{0}.{1}s", Time / 60, Time % 60);
            // The grade's delay from CustomData decides when the next gauge appears. The grade is
            // re-read every frame.
            if (m_GaugeState == GaugeState.INSANE) {
                EffectEndTime = MonoSingleton<CustomData>.Instance.InsaneDelay;
            } else if (m_GaugeState == GaugeState.PERFECT) {
                EffectEndTime = MonoSingleton<CustomData>.Instance.PerfectDelay;
            } else if (m_GaugeState == GaugeState.GREAT) {
                EffectEndTime = MonoSingleton<CustomData>.Instance.GreatDelay;
            } else if (m_GaugeState == GaugeState.GOOD) {
                EffectEndTime = MonoSingleton<CustomData>.Instance.GoodDelay;
            } else if (m_GaugeState == GaugeState.BAD) {
                EffectEndTime = MonoSingleton<CustomData>.Instance.BadDelay;
            }

            // Fires on the frame that equals the delay times 60, so a PerfectDelay of 1.5 triggers
            // at frame 90. Only then, and only while touches remain, is ViewGauge sent; on the
            // last touch the loop keeps counting.
            if (Time == Mathf.RoundToInt(EffectEndTime * 60f) &&
                EventSingleton<BGManager>.Instance._CurTouch < EventSingleton<BGManager>.Instance._MaxTouch
            ) {
                NJUtil.SendGameEvent(GameEventType.ViewGauge, null);
                isRunTime = false;
                StopCoroutine( RunTimeChecker() );
            }
        }
    }

    public void StopRunFx(){
        FX_run00.gameObject.SetActive(false);
    }
    
    public void StartRunFx(){
        FX_run00.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the payout, formatted by ConvertTool, on the gold label that SetGaugeLabel made
    /// visible.
    /// </summary>
    public void GoldUp(int value) {
        double goldValue = value;
        Label_Gold.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(goldValue);
    }

    /// <summary>
    /// Shows the gold object for half a second.
    /// </summary>
    IEnumerator FX_GoldUp() {
        GoldObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        GoldObject.SetActive(false);
    }

    // ---------------------------------------- 3가지 게이지 부착 ----------------------------------------- //
    public enum TYPE {
        /// <summary>
        /// Order matters: it indexes typeSpriteName2, and the gauge timing table's battery_type is
        /// (int)TYPE + 1.
        /// </summary>
        Touch,
        Three,
        Continue,
        Fishing,
    }

    /// <summary>
    /// One gauge type per segment of the current city, filled by SetupGaugeType and read with
    /// currTouch.
    /// </summary>
    public TYPE[] gaugeType;
    /// <summary>
    /// Touch index kept by BGManager. It selects the entries of gaugeType and curCityGauge for the
    /// gauge now shown.
    /// </summary>
    public int currTouch {
        get { return EventSingleton<BGManager>.Instance._CurTouch; }
    }
    /// <summary>
    /// True only once a gauge loop has passed its preDelay. OnTouchPlayer ignores taps while it is
    /// false, and GaugeStart clears it.
    /// </summary>
    public bool inLoop = false;

    /// <summary>
    /// Picks each segment's gauge type by weighted chance. Touch always has weight 1, and each
    /// other type has weight 1 while its count so far is below the city's battery_typeN quota. It
    /// also sets each segment's background and resets its counter sprite.
    /// </summary>
    public void SetupGaugeType() {
        int category = DataManager.GetData.commonInfo.GET_CityCategory();
        int gaugeCounter = DataManager.GetData.commonInfo.curcityIndex;
        int rangeCity_col = DataManager.GetData.commonInfo.citiesColon[ gaugeCounter ];
        TableContext_City.City_Node cityNode = MonoSingleton<TableManager>.Instance.city_table.indexCity[gaugeCounter];

        List<TableContext_Gauge.Gauge> list_filter = MonoSingleton<TableManager>.Instance.gauge_table.gauge.FindAll( item => item.category == category);
        list_filter.Sort( (a, b) => a.tab >= b.tab ? 1 : -1 );

        int battery_type2 = 0;
        int battery_type3 = 0;
        int battery_type4 = 0;

        gaugeType = new TYPE[ rangeCity_col ];
        for (int i = 0, cnt = rangeCity_col; i < cnt; i++) {
            int weight0 = 1;
            int weight1 = weight0 + ((cityNode.battery_type2 > battery_type2) ? 1 : 0);
            int weight2 = weight1 + ((cityNode.battery_type3 > battery_type3) ? 1 : 0);
            int weight3 = weight2 + ((cityNode.battery_type4 > battery_type4) ? 1 : 0);
            int weight_sum = weight3;
            // With quotas of one Three and no others, weights are 1 and 2: rnd is 0 (Touch) or 1
            // (Three). After one Three, only Touch remains. Random.value can be exactly 1, giving
            // weight_sum; that matches no branch, and the entry keeps the array default, Touch.
            int weight_rnd = (int)(Random.value * weight_sum);

            // 테스팅
            if (EventSingleton<GameManager>.Instance.testGauge) {
                switch (EventSingleton<GameManager>.Instance.testGaugeType) {
                    case TYPE.Touch:    weight_rnd = 0; break;
                    case TYPE.Three:    weight1 = weight0 + 1; weight_rnd = weight1 - 1; break;
                    case TYPE.Continue: weight2 = weight1 + 1; weight_rnd = weight2 - 1; break;
                    case TYPE.Fishing:  weight3 = weight2 + 1; weight_rnd = weight3 - 1; break;
                }
            }

            if (weight_rnd < weight0) {
                gaugeType[i] = TYPE.Touch;
                Panel_UI.inst.GaugeFGList[i].spriteName = typeSpriteName2[0];
            } else if (weight_rnd < weight1) {
                gaugeType[i] = TYPE.Three;
                battery_type2++;
                Panel_UI.inst.GaugeFGList[i].spriteName = typeSpriteName2[1];
            } else if (weight_rnd < weight2) {
                gaugeType[i] = TYPE.Continue;
                battery_type3++;
                Panel_UI.inst.GaugeFGList[i].spriteName = typeSpriteName2[2];
            } else if (weight_rnd < weight3) {
                gaugeType[i] = TYPE.Fishing;
                battery_type4++;
                Panel_UI.inst.GaugeFGList[i].spriteName = typeSpriteName2[3];
            }

            Panel_UI.inst.CntGaugeSprites[i].spriteName = "Gage_Colon_Foreground";
            Panel_UI.inst.CntGaugeSprites[i].transform.localScale = Vector3.one;
        }
    }

    public GameObject uiTouchBar;
    public GameObject uiThreeBar;
    public GameObject uiContinueBar;
    public GameObject uiFishingBar;
    /// <summary>
    /// Taps made on the current Three gauge, 0 to 3. At 3 the result is computed and the state
    /// leaves Ready, so it is never used past index 2.
    /// </summary>
    public int numTouch = 0;
    /// <summary>
    /// Grade of each Three tap; needs three entries.
    /// </summary>
    public GaugeState[] threeStage;

    public UILabel gaugeLabel;
    public UISprite uiCenterBattery;
    public UISprite uiClock;
    public UILabel labFill01;
    public UILabel labFill02;

    /// <summary>
    /// Resets the shared gauge visuals, then runs the loop for this touch's type to the end through
    /// a nested yield.
    /// </summary>
    IEnumerator GaugeStart() {

        // 각 게이지 타입에 따라 다르게 처리해야 함.
        // 세 개 일 경우 미리 푼 것들을 표시해 줌
        tsGaugeCheck[0].gameObject.SetActive(false);
        tsGaugeCheck[1].gameObject.SetActive(false);
        tsGaugeCheck[2].gameObject.SetActive(false);

        uiClock.gameObject.SetActive(false);
        spGaugeFill.color = crFillNormal;
        gaugeLabel.color  = Color.white;
        labFill01.gameObject.SetActive(false);
        labFill02.gameObject.SetActive(false);

        inLoop = false;
        switch (gaugeType[currTouch]) {
            case TYPE.Touch:    yield return GaugeStart_Touch();    break;
            case TYPE.Three:    yield return GaugeStart_Three();    break;
            case TYPE.Continue: yield return GaugeStart_Continue(); break;
            case TYPE.Fishing:  yield return GaugeStart_Fishing();  break;
        }
        yield return null;
    }

    /// <summary>
    /// The highlighted arc runs from the lowest "perpect" row's gauge_min for type 1 to 100. With a
    /// min of 80, spGauge01 is rotated 288 degrees and filled 0.2.
    /// </summary>
    IEnumerator GaugeStart_Touch() {
        List<TableContext_Gauge.Timing> list_filter = MonoSingleton<TableManager>.Instance.gauge_table.timing.FindAll(item => item.battery_type == (int)TYPE.Touch+1 && item.timing == "perpect");
        list_filter.Sort((a, b) => a.gauge_min >= b.gauge_min ? 1 : -1);

        float _min = list_filter[0].gauge_min;
        float _max = 100f;

        spGauge01.transform.localEulerAngles = new Vector3(0f, 0f, 360f * _min * 0.01f);
        spGauge01.fillAmount = (_max - _min) * 0.01f;
        spGauge01.color = crTouch;
        spGauge02.gameObject.SetActive(false);
        spGauge03.gameObject.SetActive(false);
        spGaugeFill.gameObject.SetActive(false);
        spGaugeTime.gameObject.SetActive(true);
        gaugeLabel.gameObject.SetActive(false);

        uiCenterBattery.spriteName = typeSpriteName2[0];

        // 게이지 속도 구하기
        float gaugeSpeed = 1f / curCityGauge[ currTouch ].time; // per second
        float p = 0f;

        // Frames spent with the gauge already full. Death needs more than LimitTouchEvent such
        // frames as well as p at LimitTouchTime.
        int cnt_limit = 0;

        InitShowGauge();

        if (TutorialManager2.Use()) {
            TutorialManager2.Instance.FOCUS_GUAGE();
        }


        yield return new WaitForSeconds(preDelay);
        while( true ) {
            inLoop = true;
            p += gaugeSpeed * Time.deltaTime;
            TouchGauge.value = p;

            // ---------------------튜토리얼 부분 예외처리--------------------- //
            if( TutorialManager2.Use() && TutorialManager2.Instance.nowStep.value < TutorialManager2.STEP.GiftTap &&
                TutorialManager2.Instance.UPDATE_GUAGE(p) ) break;
            // -------------------------------------------------------------------------------- //

            if( p >= 1 && EventSingleton<GameManager>.Instance.isAutoInsane ) {
                OnTouchPlayer();
                break;
            } else if (p <= 1) {
                TouchGauge.Set(p);                
            } else {
                TouchGauge.Set(1);

                if( p >= MonoSingleton<CustomData>.Instance.LimitTouchTime && cnt_limit > MonoSingleton<CustomData>.Instance.LimitTouchEvent )	{
                    DebugPanel.Log("-Die-");
                    NJUtil.SendGameEvent(GameEventType.Dead_Character, null, DeadType.NoTouch);
                    break;
                } else {
                    cnt_limit++;
                }
            }
            yield return new WaitForEndOfFrame();

            // The loop also stops at 1.2 sweeps or when a tap has switched the state to Run.
            if (p >= 1.2f || m_currentState == PlayerState.Run) break;
        }
    }

    /// <summary>
    /// Needs at least five "perpect" rows for type 2, sorted by min. Rows 0–1, 2–3 and 4–100 give
    /// three target arcs, one for each of the three taps.
    /// </summary>
    IEnumerator GaugeStart_Three() {
        List<TableContext_Gauge.Timing> list_filter = MonoSingleton<TableManager>.Instance.gauge_table.timing.FindAll(item => item.battery_type == (int)TYPE.Three+1 && item.timing == "perpect");
        list_filter.Sort((a, b) => a.gauge_min >= b.gauge_min ? 1 : -1);

        float _min1 = list_filter[0].gauge_min;
        float _max1 = list_filter[1].gauge_max;
        float _min2 = list_filter[2].gauge_min;
        float _max2 = list_filter[3].gauge_max;
        float _min3 = list_filter[4].gauge_min;
        float _max3 = 100f;

        spGauge01.transform.localEulerAngles = new Vector3(0f, 0f, 360f * _min1 * 0.01f);
        spGauge02.transform.localEulerAngles = new Vector3(0f, 0f, 360f * _min2 * 0.01f);
        spGauge03.transform.localEulerAngles = new Vector3(0f, 0f, 360f * _min3 * 0.01f);
        spGauge01.fillAmount = (_max1 - _min1) * 0.01f;
        spGauge02.fillAmount = (_max2 - _min2) * 0.01f;
        spGauge03.fillAmount = (_max3 - _min3) * 0.01f;
        spGauge01.color = crThree;
        spGauge02.color = crThree;
        spGauge03.color = crThree;
        spGauge02.gameObject.SetActive(true);
        spGauge03.gameObject.SetActive(true);
        spGaugeFill.gameObject.SetActive(false);
        spGaugeTime.gameObject.SetActive(true);
        gaugeLabel.gameObject.SetActive(false);

        tsGaugeCheck[0].gameObject.SetActive(false);
        tsGaugeCheck[1].gameObject.SetActive(false);
        tsGaugeCheck[2].gameObject.SetActive(false);

        uiCenterBattery.spriteName = typeSpriteName2[1];

        // 게이지 속도 구하기
        float gaugeSpeed = 1f / curCityGauge[ currTouch ].type2_time; // per second
        float p = 0f;

        InitShowGauge();

        if( TutorialManager2.Use() && !TutorialManager2.Instance.tapPlayThree)
            TutorialManager2.Instance.uiPlayThree.SetActive(true);

        // The tap count and the three stage grades start fresh for each Three gauge.
        numTouch = 0;
        threeStage[0] = GaugeState.BAD;
        threeStage[1] = GaugeState.BAD;
        threeStage[2] = GaugeState.BAD;
        yield return new WaitForSeconds(preDelay);
        while (true) {
            inLoop = true;
            // In the tutorial, the gauge holds still while it sits in the insane window for the
            // next tap, until tapPlayThree is set.
            if (TutorialManager2.Use() && !TutorialManager2.Instance.tapPlayThree && IsInsaneOrder(numTouch) ) {
                GaugePause();
                TutorialManager2.Instance.uiPlayThree.SetActive(true);
                yield return new WaitForEndOfFrame();
                continue;
            }
            p += gaugeSpeed * Time.deltaTime;
            TouchGauge.value = p;

            if (p <= 1) {
                TouchGauge.Set(p);
            } else {
                TouchGauge.Set(1);

                // After the sweep ends: with no taps, death once p reaches LimitTouchTime; with
                // one or two taps, the gauge ends as BAD at once.
                if (p >= MonoSingleton<CustomData>.Instance.LimitTouchTime && numTouch == 0) {
                    DebugPanel.Log("-Die-");
                    NJUtil.SendGameEvent(GameEventType.Dead_Character, null, DeadType.NoTouch);
                    break;
                } else if (numTouch > 0) {
                    TouchPlayer_Result(GaugeState.BAD);
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
            if (p >= 1.2f || m_currentState == PlayerState.Run) break;
        }
    }


    /// <summary>
    /// Time gauge: the clock runs for type3_time seconds while each tap adds fill. When time runs
    /// out, the fill percentage is graded like a Touch position.
    /// </summary>
    IEnumerator GaugeStart_Continue() {
        // 게이지 최소, 최대치
        List<TableContext_Gauge.Timing> list_filter = MonoSingleton<TableManager>.Instance.gauge_table.timing.FindAll(item => item.battery_type == (int)TYPE.Continue+1 && item.timing == "perpect");
        list_filter.Sort((a, b) => a.gauge_min >= b.gauge_min ? 1 : -1);

        float _min = list_filter[0].gauge_min;
        float _max = 100f;

        spGauge01.transform.localEulerAngles = new Vector3(0f, 0f, 360f * _min * 0.01f);
        spGauge01.fillAmount = (_max - _min) *  0.01f;
        spGauge01.color = crContinue;
        spGauge02.gameObject.SetActive(false);
        spGauge03.gameObject.SetActive(false);
        spGaugeFill.gameObject.SetActive(true);
        spGaugeFill.fillAmount = 0;
        gaugeLabel.gameObject.SetActive(true);
        uiClock.gameObject.SetActive(true);
        spGaugeTime.gameObject.SetActive(false);

        uiCenterBattery.spriteName = typeSpriteName2[2];
        spGaugeFill.color = crFillPerpec;
        labFill01.gameObject.SetActive(true);

        // 게이지 속도 구하기
        float gaugeSpeed = 1f / curCityGauge[ currTouch ].type3_time; // per second
        float p = 0f;

        InitShowGauge();

        // Countdown text. With a type3_time of 4 and p at 0.25 it shows "3.00 s".
        gaugeLabel.text = curCityGauge[ currTouch ].type3_time.ToString("0.00 s");
        yield return new WaitForSeconds(preDelay);
        while (true) {
            inLoop = true;
            // Until tapPlayContinue is set, the tutorial shows the finger hint and keeps the gauge
            // paused on every frame.
            if (TutorialManager2.Use() && !TutorialManager2.Instance.tapPlayContinue) {

                if (!TutorialManager2.Instance.uiTutoFinger.activeSelf) {                
                    TutorialManager2.Instance.uiTutoFinger.SetActive(true);
                    TutorialManager2.Instance.uiTutoFingerAni.CrossFadeInFixedTime("tutorial_finger_ingame_idle", 0f, 0);
                }
                TutorialManager2.Instance.uiPlayContinue.SetActive(true);

                GaugePause();
                yield return new WaitForEndOfFrame();
                continue;
            }
            p += gaugeSpeed * Time.deltaTime;
            TouchGauge.value = p;

            if (p <= 1) {
                TouchGauge.Set(p);
                gaugeLabel.text = (curCityGauge[ currTouch ].type3_time * (1f - p)).ToString("0.00 s");

                // Fill shown as a whole percent, for example a fill of 0.456 shows "45%".
                int cap = (int)(spGaugeFill.fillAmount * 100f);
                labFill01.text = string.Format("{0}%", cap);
            } else {
                TouchGauge.Set(1);
                gaugeLabel.text = "0.00 s";

                // Time is up: the marker goes at the fill angle, and the truncated fill percent is
                // graded and applied at once.
                tsGaugeCheck[0].gameObject.SetActive(true);
                tsGaugeCheck[0].localEulerAngles = new Vector3(0f,0f,360f * spGaugeFill.fillAmount);
                GaugeState state = GetTimingState((int)(spGaugeFill.fillAmount * 100f));
                TouchPlayer_Result(state);
                break;
            }
            yield return new WaitForEndOfFrame();

            if (p >= 1.2f || m_currentState == PlayerState.Run)break;
        }
    }


    /// <summary>
    /// Like Continue, but the fill drains over time. The target is the "perpect" arc from row 0's
    /// min to row 1's max for type 4, and the label compares the fill with the insane window's
    /// midpoint.
    /// </summary>
    IEnumerator GaugeStart_Fishing() {
        // 게이지 최소, 최대치 구하기 [ insane, perpect ]
        List<TableContext_Gauge.Timing> list_filter = MonoSingleton<TableManager>.Instance.gauge_table.timing;
        
        TableContext_Gauge.Timing gauge_insane = list_filter.FindAll(item => item.battery_type == 4 && item.timing == "insane")[0];
        // Midpoint of the insane window: with 60–80, it is 70.
        float _insane_mid = (gauge_insane.gauge_min + gauge_insane.gauge_max) / 2f;

        List<TableContext_Gauge.Timing> gauge_pefect = list_filter.FindAll(item => item.battery_type == 4 && item.timing == "perpect");
        gauge_pefect.Sort((a, b) => a.gauge_min >= b.gauge_min ? 1 : -1);

        float _min = gauge_pefect[0].gauge_min;
        float _max = gauge_pefect[1].gauge_max;

        spGauge01.transform.localEulerAngles = new Vector3(0f, 0f, 360f * _min * 0.01f);
        spGauge01.fillAmount = (_max - _min) *  0.01f;
        spGauge01.color = crFishing;
        spGauge02.gameObject.SetActive(false);
        spGauge03.gameObject.SetActive(false);
        spGaugeFill.gameObject.SetActive(true);
        spGaugeFill.fillAmount = 0;
        gaugeLabel.gameObject.SetActive(true);
        uiClock.gameObject.SetActive(true);
        spGaugeTime.gameObject.SetActive(false);

        uiCenterBattery.spriteName = typeSpriteName2[3];
        spGaugeFill.color = crFillPerpec;
        labFill02.gameObject.SetActive(true);

        // 게이지 속도 구하기
        float gaugeSpeed = 1f / curCityGauge[ currTouch ].type4_time; // per second
        float pout = 0f;

        InitShowGauge();
        gaugeLabel.text = curCityGauge[ currTouch ].type4_time.ToString("0.00 s");
        yield return new WaitForSeconds(preDelay);
        while(true) {
            inLoop = true;
            if (TutorialManager2.Use() && !TutorialManager2.Instance.tapPlayFishing) {

                if (!TutorialManager2.Instance.uiTutoFinger.activeSelf) {                
                    TutorialManager2.Instance.uiTutoFinger.SetActive(true);
                    TutorialManager2.Instance.uiTutoFingerAni.CrossFadeInFixedTime("tutorial_finger_ingame_idle", 0f, 0);
                }
                TutorialManager2.Instance.uiPlayFishing.SetActive(true);

                GaugePause();
                yield return new WaitForEndOfFrame();
                continue;
            }
            // Drain is type4_out percent of the fill per second, scaled by frame time and clamped
            // at 0. A type4_out of 20 empties 0.2 per second.
            float spGaugeFillTime = Time.deltaTime * curCityGauge[ currTouch ].type4_out * 0.01f;
            float spGaugeFillLevel = spGaugeFill.fillAmount - spGaugeFillTime;
            if( spGaugeFillLevel < 0 ) spGaugeFillLevel = 0;
            spGaugeFill.fillAmount = spGaugeFillLevel;

            pout += gaugeSpeed * Time.deltaTime;
            TouchGauge.value = pout;
            
            if (pout <= 1) {
                TouchGauge.Set(pout);
                gaugeLabel.text = (curCityGauge[ currTouch ].type4_time * (1f - pout)).ToString("0.00 s");
                float fillPercent = spGaugeFill.fillAmount * 100f;
                // Fill relative to the insane midpoint: a fill of 35% against a midpoint of 70
                // shows "50%", so 100% means the centre of the insane window.
                float insaneRatio = fillPercent / _insane_mid;
                labFill02.text = string.Format("{0}%", (int)(insaneRatio*100f));
            } else {
                TouchGauge.Set(1);
                gaugeLabel.text = "0.00 s";

                tsGaugeCheck[0].gameObject.SetActive(true);
                tsGaugeCheck[0].localEulerAngles = new Vector3(0f,0f,360f * spGaugeFill.fillAmount);

                GaugeState state = GetTimingState((int)(spGaugeFill.fillAmount * 100f));
                TouchPlayer_Result(state);
                break;
            }
            yield return new WaitForEndOfFrame();
            if (pout >= 1.2f || m_currentState == PlayerState.Run)break;
        }
    }

    /// <summary>
    /// Grade effects from the last result are hidden on each tap. The tap then reaches the handler
    /// for this segment's type only while a gauge loop is running.
    /// </summary>
    public void OnTouchPlayer() {
        FX_Gauge01.SetActive(false);
        FX_Gauge02.SetActive(false);
        FX_Gauge03.SetActive(false);
        FX_Gauge04.SetActive(false);

        if (inLoop) {
			switch (gaugeType[currTouch]) {
				case TYPE.Touch:
					OnTouchPlayer_Touch();
					break;
				case TYPE.Three:
					OnTouchPlayer_Three();
					break;
				case TYPE.Continue:
					OnTouchPlayer_Continue();
					break;
				case TYPE.Fishing:
					OnTouchPlayer_Fishing();
					break;					
			}
        }
    }

    /// <summary>
    /// Before GiftTap, the tutorial can reject a release, and the tap is then ignored.
    /// </summary>
    public void OnTouchPlayer_Touch() {
        // 터치 시 잘못 눌렀습니다. 표시
        if (TutorialManager2.Use() && 
            TutorialManager2.Instance.nowStep.value < TutorialManager2.STEP.GiftTap &&
            !TutorialManager2.Instance.RELEASE_GUAGE(TouchGauge.value) ) return;
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "push_timing_gauge");
        // The position is truncated to a whole percent, so 0.876 is graded as 87.
        int gaugeValue = (int)(TouchGauge.value * 100);
        GaugeState state = GetTimingState(gaugeValue);
        TouchPlayer_Result(state);
    }

    public void OnTouchPlayer_Three() {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "push_timing_gauge");
        int gaugeValue = (int)(TouchGauge.value * 100);
        // Records the grade at this tap and places a marker at the tap's angle.
        threeStage[numTouch] = GetTimingState(gaugeValue);
        tsGaugeCheck[numTouch].gameObject.SetActive(true);
        tsGaugeCheck[numTouch].localEulerAngles = new Vector3(0f, 0f, 360f * TouchGauge.value);

        numTouch++;
        if (numTouch == 3) {
            // The final result is the smallest of the three grades by GaugeState's underlying
            // value.
            GaugeState state = (threeStage[0] < threeStage[1]) ? threeStage[0] : threeStage[1];
            state = (state < threeStage[2]) ? state : threeStage[2];
            TouchPlayer_Result(state);
        }

        if (TutorialManager2.Use() ) {
            // In the tutorial, each tap resumes a gauge paused at an insane window. The third tap
            // hides the Three hint once tapPlayThree's check passes.
            if( !TutorialManager2.Instance.tapPlayThree) GaugeResume();
            if( numTouch == 3 && TutorialManager2.Instance.tapPlayThree.Check() ) {
                TutorialManager2.Instance.uiPlayThree.SetActive(false);
            }
        }
    }

    public void OnTouchPlayer_Continue() {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "push_timing_gauge");
        // add fill_gauge ...
        float add = spGaugeFill.fillAmount + curCityGauge[ currTouch ].type3_fill * 0.01f;
        if (add > 1) add = 1;
        spGaugeFill.fillAmount = add;

        if( TutorialManager2.Use()) {
            GaugeResume();
            if( TutorialManager2.Instance.tapPlayContinue.Check() ) {
                TutorialManager2.Instance.uiPlayContinue.SetActive(false);
                TutorialManager2.Instance.uiTutoFinger.SetActive(false);
            }
        }
    }

    public void OnTouchPlayer_Fishing() {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "push_timing_gauge");
        // Each tap adds type4_fill percent against the constant drain, capped at full.
        float add = spGaugeFill.fillAmount + curCityGauge[ currTouch ].type4_fill * 0.01f;
        if (add > 1) add = 1;
        spGaugeFill.fillAmount = add;

        if( TutorialManager2.Use()) {
            GaugeResume();
            if( TutorialManager2.Instance.tapPlayFishing.Check() ) {
                TutorialManager2.Instance.uiPlayFishing.SetActive(false);
                TutorialManager2.Instance.uiTutoFinger.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Scans the current type's rows in ascending gauge_min. It returns the first row with min ≤
    /// value &lt; max, so a value equal to a row's max falls to the next row. No match returns
    /// "bad".
    /// </summary>
    string GetTimingString(int gaugeValue) {
        List<TableContext_Gauge.Timing> list_filter = MonoSingleton<TableManager>.Instance.gauge_table.timing.FindAll(item => item.battery_type == (int)gaugeType[currTouch]+1);
        list_filter.Sort((a, b) => a.gauge_min >= b.gauge_min ? 1 : -1);

        for( int i = 0, cnt = list_filter.Count; i < cnt; i++ ) {
            if( list_filter[i].gauge_min <= gaugeValue && list_filter[i].gauge_max > gaugeValue) {
                return list_filter[i].timing;
            }
        }
        return "bad";
    }

    /// <summary>
    /// Maps the table's timing strings, including its spelling "perpect", to grades. Any other
    /// string becomes BAD.
    /// </summary>
    GaugeState GetTimingState(int gaugeValue) {
        string timing = GetTimingString(gaugeValue);
        switch ( timing ) {
        case "insane" : return GaugeState.INSANE;
        case "perpect": return GaugeState.PERFECT;
        case "great"  : return GaugeState.GREAT;
        case "good"   : return GaugeState.GOOD;
        case "bad"    : return GaugeState.BAD;
        default       : return GaugeState.BAD;
        }
    }

    /// <summary>
    /// Entry point for every graded result. The deadly buff upgrades GREAT and PERFECT to INSANE
    /// before anything else. Every non-INSANE grade resets the combo, and SetGaugeLabel then
    /// switches to Run.
    /// </summary>
    public void TouchPlayer_Result(GaugeState state) {
        if ( isDeadlyBuff ) {
            if ( state == GaugeState.PERFECT || state == GaugeState.GREAT)
                state = GaugeState.INSANE;
        }

        switch ( state ) {
        case GaugeState.INSANE:
            OnInsane();
            break;
        case GaugeState.PERFECT:
            m_Combo = 0;
            SetGaugeLabel(GaugeState.PERFECT);
            FX_Gauge03.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "ingame_run_perfect");
            break;
        case GaugeState.GREAT:
            m_Combo = 0;
            SetGaugeLabel(GaugeState.GREAT);
            FX_Gauge02.SetActive(true);
            break;
        case GaugeState.GOOD:
            m_Combo = 0;
            SetGaugeLabel(GaugeState.GOOD);
            FX_Gauge01.SetActive(true);
            break;
        default:
        case GaugeState.BAD:
            m_Combo = 0;
            SetGaugeLabel(GaugeState.BAD);
            FX_Gauge01.SetActive(true);
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "ingame_run_bad");
            break;
        }
        // Replays the progress label animation on the player UI for every result.
        UI_Player.GetComponent<Animator>().CrossFadeInFixedTime("ingame_progress_label", 0);

        // m_GaugeState already holds this result, after any deadly upgrade. Random.Range(0, 3)
        // picks index 0–2, and that sound plays 0.2 s later.
        if (m_GaugeState == GaugeState.INSANE || m_GaugeState == GaugeState.GREAT || m_GaugeState == GaugeState.PERFECT) {

            int rand = Random.Range(0, 3);
            string[] snds = new string[3]{ "Run_screen01", "Run_screen02", "Start_Yipee" };

            Neon.MDelay.Begin( gameObject, 0.2f, delegate() {
                NJUtil.SendGameEvent(GameEventType.PlaySound, null, snds[rand]);
            } );
        }

        // Exactly on the fifth consecutive INSANE, an extra sound plays 1 s later.
        if( m_Combo == 5 ) {
            Neon.MDelay.Begin( gameObject, 1.0f, delegate() {
                NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Fantastic_Awesome");
            } );
        }
    }

    /// <summary>
    /// True when the gauge's whole-percent position is inside the i-th insane window of the current
    /// type. Three needs at least numTouch + 1 insane rows.
    /// </summary>
    public bool IsInsaneOrder( int i ) {
        List<TableContext_Gauge.Timing> list_filter = MonoSingleton<TableManager>.Instance.gauge_table.timing.FindAll(item => item.battery_type == (int)gaugeType[currTouch]+1 && item.timing == "insane");
        list_filter.Sort((a, b) => a.gauge_min >= b.gauge_min ? 1 : -1);
        
        int p = ( int )(TouchGauge.value * 100);
        return  list_filter[i].gauge_min <= p && 
                list_filter[i].gauge_max >  p;
    }

    public void GaugePause() {
        // A Spine timeScale of 0 means already paused, so calling this every frame stops the
        // background, run effects and animation, and queues Tutorial_Stop only once.
        if (EventSingleton<Player>.Instance.GetPlayerAni() != 0) {
            EventSingleton<BGManager>.Instance.speed = 0;
            EventSingleton<Player>.Instance.StopRunFx();
            EventSingleton<Player>.Instance.SetPlayerAni(0f);
            
            BackProcess.AddProc( delegate() {
                NJUtil.SendGameEvent(GameEventType.Tutorial_Stop, null);
            } );
        }
    }
    public void GaugeResume() {
        // Only a paused player is resumed: background speed, animation and run effects return, and
        // Tutorial_StopEnd is sent.
        if( EventSingleton<Player>.Instance.GetPlayerAni() == 0 ) {
            EventSingleton<BGManager>.Instance.SetDefaultSpeed();
            EventSingleton<Player>.Instance.SetPlayerAni(1f);
            EventSingleton<Player>.Instance.StartRunFx();
            NJUtil.SendGameEvent(GameEventType.Tutorial_StopEnd, null);
        }
    }
}
