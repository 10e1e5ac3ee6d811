/*
 * Drives the in-game background: four layer roots scroll left at a shared speed and are recycled
 * into an endless loop, the score grows from that speed, and touch-gauge grades change the speed
 * through a coroutine. Awake builds one copy of every distinct aisle prefab under each layer and
 * then Init loads the run values. OnEnable places the layers and shows only the chosen background.
 * Game events pause, reset, stop or end the run, and after the last allowed touch the SpeedUp
 * coroutine picks either a bonus clear or a time-out death. FixedUpdate, the event handler and the
 * coroutine all share the speed, score and touch fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BGManager : EventSingleton<BGManager>
{
    public GameObject Front;
    public GameObject Middle;
    public GameObject Back;
    public GameObject FinalBack;
    public GameObject Toilet;
    public GameObject Gradation;


    /// <summary>
    /// Grade from the latest ChangeSpeed call. SpeedUp reads it only after its waits, so if a newer
    /// touch comes in first, that touch's grade decides the INSANE pause and the screenshot tier.
    /// </summary>
    GaugeState     m_GaugeState;
    /// <summary>
    /// Current scroll speed. FixedUpdate uses it for movement and score, and SpeedUp ramps it. It
    /// is zero while paused, after death, at game end and after a clear.
    /// </summary>
    public float speed;
    public float normalSpeed;
    public float slowSpeed;
    public float slowvalue;
    public float _SpeedTime;
    public float _SpeedUp;
    public float _SpeedDown;
    public float _SpeedAcc;
    public float _MinSpeed;
    public float _MaxSpeed;
    public float _DestSpeed;
    public float m_Score;
    /// <summary>
    /// Holds the speed across an InGamePause so InGameResume can restore it.
    /// </summary>
    public float SaveSpeed;

    /// <summary>
    /// Number of touches in a round, taken from the current city in Init. SpeedUp ends the round
    /// when its touch number reaches this.
    /// </summary>
    public int _MaxTouch;
    /// <summary>
    /// Incremented by every ChangeSpeed call. A running SpeedUp compares it with its own captured
    /// value to notice that a newer touch has started.
    /// </summary>
    public int _CurTouch;

    /// <summary>
    /// Distinct aisle names in table order. Index i in this list matches index i in each of the
    /// four object lists below.
    /// </summary>
    List<string> AisleNameList = new List<string>();


    List<GameObject> AisleObjectList = new List<GameObject>();
    List<GameObject> second_AisleObjectList = new List<GameObject>();
    List<GameObject> third_AisleObjectList = new List<GameObject>();
    List<GameObject> final_AisleObjectList = new List<GameObject>();

    public int m_ScoreInt;

    /// <summary>
    /// Highest screenshot tier already captured this round: 0 none, 1 GREAT, 2 PERFECT, 3 INSANE.
    /// Init resets it to 0.
    /// </summary>
    int ScreenShotType;

    private void Awake()
    {
        BGManager manager = EventSingleton<BGManager>.Instance;

        RegisterGameEvent(GameEventType.InGamePause, null);
        RegisterGameEvent(GameEventType.InGameResume, null);
        RegisterGameEvent(GameEventType.RushEnd, null);
        RegisterGameEvent(GameEventType.GameClear, null);
        RegisterGameEvent(GameEventType.Dead_Character, null);
        RegisterGameEvent(GameEventType.TouchGaugeEvent, null);
        RegisterGameEvent(GameEventType.GameEnd, null);
        RegisterGameEvent(GameEventType.InGameStart, null);
        RegisterGameEvent(GameEventType.InGameActive, null);
        RegisterGameEvent(GameEventType.LobbyActive, null);
        RegisterGameEvent(GameEventType.InGameReady, null);
        RegisterGameEvent(GameEventType.Reset_Character, null);


        // CreateBG must run before the first OnEnable, because SetUI indexes the lists it fills.
        // Unity calls Awake before OnEnable on the same object.
        CreateBG();
        Init();
    }

    private void OnEnable()
    {

        SetUI();
    }

    void OnDisable()
    {

    }


    public override void OnDestroy()
    {
        UnregisterGameEvent(null);
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.InGameResume:
                {
                    // Restores the value saved at pause. Without a prior pause this is whatever
                    // SaveSpeed last held.
                    speed = SaveSpeed;
                    break;
                }
            case GameEventType.InGamePause:
                {
                    SaveSpeed = speed;
                    speed = 0;
                    break;
                }
            case GameEventType.RushEnd:
                {
                    // Stopping by name only affects coroutines started with the string "SpeedUp",
                    // which is how ChangeSpeed starts them.
                    StopCoroutine("SpeedUp");
                    break;
                }
            case GameEventType.GameClear:
                {
                    GameClear();
                    break;
                }
            case GameEventType.InGameReady:
                {
                    Init();
                    break;
                }
            case GameEventType.LobbyActive:
                {
                    Toilet.SetActive(false);
                    break;
                }
            case GameEventType.InGameActive:
                {
                    break;
                }
            case GameEventType.Dead_Character:
                {
                    // Halts any SpeedUp ramp so it cannot raise the speed again or reach its
                    // end-of-round logic. The truncated run score is then added to the saved
                    // score.
                    StopAllCoroutines();
                    speed = 0;
                    DataManager.GetData.commonInfo.InGameAddScore(m_ScoreInt);
                    break;
                }
            case GameEventType.GameEnd:
                {
                    StopAllCoroutines();
                    speed = 0;

                    // Same stop as on death, plus the end scene objects are swapped in. The score
                    // is added here as well, so a run that sends both events adds it twice.
                    Toilet.SetActive(true);
                    Gradation.SetActive(false);
                    DataManager.GetData.commonInfo.InGameAddScore(m_ScoreInt);

                    break;
                }
            case GameEventType.Reset_Character:
                {
                    speed = normalSpeed;

                    break;
                }
            case GameEventType.TouchGaugeEvent:
                {
                    // The event carries the gauge grade as an enum payload.
                    GaugeState state = ge.ReadEnum<GaugeState>();
                    ChangeSpeed(state);
                    break;
                }
        }
    }

    /// <summary>
    /// Resets the run values at Awake and on every InGameReady. normalSpeed copies the starting
    /// speed so Reset_Character and SetDefaultSpeed can return to it.
    /// </summary>
    void Init()
    {
        int cityIndex = DataManager.GetData.commonInfo.curcityIndex;
        _MinSpeed = 2.0f;
        _MaxSpeed = 12.0f;
        speed = MonoSingleton<CustomData>.Instance.RunSpeed;
        slowSpeed = 0.25f;
        slowvalue = 0.0625f;
        normalSpeed = speed;

        _SpeedUp = 0;
        _SpeedTime = 0;
        _SpeedAcc = 30.0f;
        _CurTouch = 0;
        // Touch limit per round for the current city index. The index must be inside citiesColon.
        _MaxTouch = DataManager.GetData.commonInfo.citiesColon[cityIndex];
        m_Score = 0;
        ScreenShotType = 0;
    }

    /// <summary>
    /// Instantiates each distinct aisle prefab once under every layer root. Several table rows can
    /// share an aisle, so the name check keeps one copy per name. For rows with aisles A, B, A, two
    /// copies of each are created under each of the four layers, and the lists have length 2.
    /// </summary>
    void CreateBG()
    {
        for (int i = 0; i < MonoSingleton<TableManager>.Instance.city_category_table.city_category.Count; i++)
        {
            if (!AisleNameList.Contains(MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].aisle))
            {
                AisleNameList.Add(MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].aisle);

                GameObject obj = NGUITools.AddChild(Front, Resources.Load("Prefabs/" + MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].aisle) as GameObject);
                AisleObjectList.Add(obj);

                GameObject _second_obj = NGUITools.AddChild(Middle, Resources.Load("Prefabs/" + MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].aisle) as GameObject);
                second_AisleObjectList.Add(_second_obj);

                GameObject _third_obj = NGUITools.AddChild(Back, Resources.Load("Prefabs/" + MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].aisle) as GameObject);
                third_AisleObjectList.Add(_third_obj);

                GameObject _FinalBack_obj = NGUITools.AddChild(FinalBack, Resources.Load("Prefabs/" + MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].aisle) as GameObject);
                final_AisleObjectList.Add(_FinalBack_obj);
            }
        }
    }


    /// <summary>
    /// Places the four layers 1000 units apart, from 1340 to 4340, and activates them. Inside each
    /// layer, only the aisle chosen as the Background interior is shown.
    /// </summary>
    void SetUI()
    {
        Front.transform.localPosition = new Vector3(1340, 0, 0);
        Middle.transform.localPosition = new Vector3(2340, 0, 0);
        Back.transform.localPosition = new Vector3(3340, 0, 0);
        FinalBack.transform.localPosition = new Vector3(4340, 0, 0);

        Front.SetActive(true);
        Middle.SetActive(true);
        Back.SetActive(true);
        FinalBack.SetActive(true);

        Gradation.SetActive(true);

        for (int i = 0; i < AisleNameList.Count; i++)
        {
            AisleObjectList[i].transform.localPosition = new Vector3(0, 0, 0);
            second_AisleObjectList[i].transform.localPosition = new Vector3(0, 0, 0);
            third_AisleObjectList[i].transform.localPosition = new Vector3(0, 0, 0);
            final_AisleObjectList[i].transform.localPosition = new Vector3(0, 0, 0);

            // The interior's name is compared as a 1-based index into the aisle list. For example,
            // name 2 shows index 1, the second distinct aisle, and hides the others. A name
            // outside the list hides them all.
            if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name == (i + 1))
            {
                AisleObjectList[i].SetActive(true);
                second_AisleObjectList[i].SetActive(true);
                third_AisleObjectList[i].SetActive(true);
                final_AisleObjectList[i].SetActive(true);
            }
            else
            {
                AisleObjectList[i].SetActive(false);
                second_AisleObjectList[i].SetActive(false);
                third_AisleObjectList[i].SetActive(false);
                final_AisleObjectList[i].SetActive(false);
            }
        }
    }

    void FixedUpdate()
    {
        //가로 설정
        if (Front.transform.localPosition.x <= -1800)
        {
            // Recycles layers in a ring: Front goes behind FinalBack, Middle behind Front, and so
            // on, each 1000 units past its predecessor. The checks run in this order, so each one
            // sees any position already changed above it. Example: when Front reaches -1800,
            // FinalBack sits near 1200, so Front moves to about 2200.
            Front.transform.localPosition = new Vector3(FinalBack.transform.localPosition.x + 1000, 0, 0);
        }

        if (Middle.transform.localPosition.x <= -1800)
        {
            Middle.transform.localPosition = new Vector3(Front.transform.localPosition.x + 1000, 0, 0);
        }

        if (Back.transform.localPosition.x <= -1800)
        {
            Back.transform.localPosition = new Vector3(Middle.transform.localPosition.x + 1000, 0, 0);
        }

        if (FinalBack.transform.localPosition.x <= -1800)
        {
            FinalBack.transform.localPosition = new Vector3(Back.transform.localPosition.x + 1000, 0, 0);
        }

        // All four layers move by the same amount, which keeps their 1000-unit spacing until the
        // next wrap.
        Front.transform.Translate(-speed * Time.fixedDeltaTime, 0, 0);
        Middle.transform.Translate(-speed * Time.fixedDeltaTime, 0, 0);
        Back.transform.Translate(-speed * Time.fixedDeltaTime, 0, 0);
        FinalBack.transform.Translate(-speed * Time.fixedDeltaTime, 0, 0);

        // Score stops growing after a clear and while the bonus panel is showing.
        if (EventSingleton<GameController>.Instance.m_currentState != GameController.InGameState.GameClear)
        {
            if (!Panel_UI.inst.uiBonus.activeSelf)
            {
                if (EventSingleton<Player>.Instance.m_Combo > 1)
                {
                    // Example with speed 5, deltaTime 0.02 and score_boost 1: 5 × 0.02 × 10 = 1.0
                    // per step, or 3.0 with a combo of 3. Combos of 0 or 1 use the plain formula
                    // below.
                    m_Score += (speed * Time.deltaTime * 10) * DataManager.GetData.commonInfo.GetCurrCityTable().score_boost * EventSingleton<Player>.Instance.m_Combo;
                }
                else
                {
                    m_Score += (speed * Time.deltaTime * 10) * DataManager.GetData.commonInfo.GetCurrCityTable().score_boost;
                }
                // Truncated toward zero. This is the value added to saved score and used for the
                // bonus.
                m_ScoreInt = (int)m_Score;
            }
        }
    }

    /// <summary>
    /// Each touch sets a target speed from CustomData, an upward kick and a downward rate, both
    /// scaled by the grade. It then announces RushStart and starts a new SpeedUp. An older SpeedUp
    /// still running sees the changed _CurTouch and leaves its loop.
    /// </summary>
    public void ChangeSpeed(GaugeState _state)
    {

        _CurTouch++;
        m_GaugeState = _state;
        // Kick and drop by grade: INSANE 4 and 0, PERFECT 3 and -1, GREAT 2 and -2, GOOD 1 and -3,
        // BAD 0 and -4. Any other grade keeps the previous values.
        switch (_state)
        {
            case GaugeState.INSANE:
                {
                    _DestSpeed = MonoSingleton<CustomData>.Instance.InsaneSpeed;
                    _SpeedUp = 4;
                    _SpeedDown = 0;
                    _SpeedTime = 2.0f;
                    break;
                }
            case GaugeState.PERFECT:
                {
                    _DestSpeed = MonoSingleton<CustomData>.Instance.PerfectSpeed;
                    _SpeedUp = 3;
                    _SpeedDown = -1;
                    _SpeedTime = 2.0f;
                    break;
                }
            case GaugeState.GREAT:
                {
                    _DestSpeed = MonoSingleton<CustomData>.Instance.GreatSpeed;
                    _SpeedUp = 2;
                    _SpeedDown = -2;
                    _SpeedTime = 1.5f;
                    break;
                }
            case GaugeState.GOOD:
                {
                    _DestSpeed = MonoSingleton<CustomData>.Instance.GoodSpeed;
                    _SpeedUp = 1;
                    _SpeedDown = -3;
                    _SpeedTime = 1.2f;
                    break;
                }
            case GaugeState.BAD:
                {
                    _DestSpeed = MonoSingleton<CustomData>.Instance.BadSpeed;
                    _SpeedUp = 0;
                    _SpeedDown = -4;
                    _SpeedTime = 1.0f;
                    break;
                }
        }
        NJUtil.SendGameEvent(GameEventType.RushStart);
        StartCoroutine("SpeedUp");
    }

    /// <summary>
    /// Below the target, speed rises by a kick that decays each frame. At or above it, speed falls
    /// by a drop that eases toward zero and is clamped at the target. The coroutine then waits
    /// SpeedDelay and either closes the round or takes a screenshot for a new best grade. It ends
    /// by updating the player animation.
    /// </summary>
    IEnumerator SpeedUp()
    {
        int touch = _CurTouch; // a later touch takes over the speed, and only the last touch's ends the round
        if (speed < _DestSpeed)
        {
            while (_SpeedUp > 0 && touch == _CurTouch)
            {
                yield return new WaitForEndOfFrame();
                // The kick falls by RunAccel per second, so the total gain is about
                // kick²/(2·RunAccel). Example: kick 4 with RunAccel 8 lasts 0.5 s and adds about
                // 1.0. The target speed itself is not used as a cap here.
                speed += _SpeedUp * Time.deltaTime;
                _SpeedUp -= MonoSingleton<CustomData>.Instance.RunAccel * Time.deltaTime;
                if (_SpeedUp <= 0)
                {
                    break;
                }
            }
        }
        else
        {
            // INSANE sets the drop to 0, so this loop does not run for it, and the branch waits
            // the extra 2 seconds instead.
            while (_SpeedDown < 0 && touch == _CurTouch)
            {
                yield return new WaitForEndOfFrame();
                speed += _SpeedDown * Time.deltaTime;
                _SpeedDown += MonoSingleton<CustomData>.Instance.RunAccel * Time.deltaTime;
                // Clamped so the falling speed never goes below the target.
                if (speed <= _DestSpeed)
                {
                    speed = _DestSpeed;
                    break;
                }
                if (_SpeedDown >= 0)
                {
                    break;
                }
            }
            if (m_GaugeState == GaugeState.INSANE)
            {
                yield return new WaitForSeconds(2.0f);
            }
        }

        yield return new WaitForSeconds(MonoSingleton<CustomData>.Instance.SpeedDelay);
        // Only the coroutine whose touch number reached _MaxTouch closes the round: it waits,
        // hides the gauge, waits again, then judges the bonus score.
        if (touch >= _MaxTouch)
        {
            yield return new WaitForSeconds(0.5f);

            EventSingleton<Player>.Instance.TouchGauge.gameObject.SetActive(false);

            yield return new WaitForSeconds(1.0f);

            int _bonusScore = GetBonusScore();

            // A bonus at or above the city's minimum counts as a clear. A lower bonus sends a
            // time-out death, which ends this run's scoring through the Dead_Character handler.
            if (_bonusScore >= DataManager.GetData.commonInfo.GetMinScoreCurrentCityTable())
            {
                Panel_UI.inst.ShowBonusBox(_bonusScore);
                NJUtil.SendGameEvent(GameEventType.GameClearEffect);
            }
            else
            {
                NJUtil.SendGameEvent(GameEventType.Dead_Character, null, DeadType.TimeOut);
            }
        }
        else
        {
            // INSANE captures every time. PERFECT and GREAT capture only when they beat the best
            // tier captured so far this round.
            if (m_GaugeState == GaugeState.INSANE)
            {
                ScreenShotType = 3;
                StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png"));
            }
            else if (m_GaugeState == GaugeState.PERFECT)
            {
                if(ScreenShotType < 2)
                {
                    ScreenShotType = 2;
                    StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png"));
                }                
            }
            else if (m_GaugeState == GaugeState.GREAT)
            {
                if (ScreenShotType < 1)
                {
                    ScreenShotType = 1;
                    StartCoroutine(CaptureScreenShotStatic.Capture("ScreenShot.png"));
                }
            }
        }

        PlayerAnimationControl();
    }

    /// <summary>
    /// Applies the interior bonus percentage to the truncated score. Example: score 1000 with bonus
    /// 25 gives 1 + 0.25 = 1.25, so 1250. The result is truncated.
    /// </summary>
    public int GetBonusScore()
    {
        float bonusValue = 1 + (DataManager.GetData.commonInfo.GetInteriorBonus() / 100.0f);
        return (int)(m_ScoreInt * bonusValue);
    }

    /// <summary>
    /// Stops scrolling, replaces the background with the clear scene, recenters the main camera,
    /// and records the last combo for achievements when it is above 1.
    /// </summary>
    void GameClear()
    {
        speed = 0;
        ChangeBG();
        Camera.main.transform.localPosition = new Vector3(0, 0, 0); ;
        Toilet.SetActive(true);

        if (EventSingleton<Player>.Instance.m_Combo > 1)
        {
            DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.LASTCOMBO, EventSingleton<Player>.Instance.m_Combo);
        }
    }

    void ChangeBG()
    {
        Front.SetActive(false);
        Middle.SetActive(false);
        Back.SetActive(false);
        FinalBack.SetActive(false);

        // Existing children are removed first so repeated clears do not stack several copies of
        // the prefab.
        if (Toilet.transform.childCount > 0)
        {
            NGUITools.DestroyChildren(Toilet.transform);
        }

        NGUITools.AddChild(Toilet, Resources.Load("Prefabs/BGObject") as GameObject);

        Toilet.SetActive(true);

        MonoSingleton<SkinController>.Instance.SettingRewardSpine();
    }
    
    public void PlayerAnimationControl()
    {
        EventSingleton<Player>.Instance.AnimationControl(speed);
    }

    public void SetDefaultSpeed()
    {
        speed = normalSpeed;
    }
}
