/*
 * Drives a step-by-step tutorial across lobby, stage map and in-game play, and keeps its progress
 * in PlayerPrefs so it survives restarts. A saved STEP value (nowStep) moves through a fixed
 * linear sequence, while separate named PlayState flags track one-off lobby prompts. Paired FOCUS_
 * and RELEASE_ methods show a prompt and lift a UI icon above a gray overlay, then hide the
 * prompt, drop the lift and advance progress. Delayed prompts share one MDelay key, so a release
 * can drop a focus that is still pending. The static Instance, set in Awake, is what the static
 * helpers use.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using Neon;


public class TutorialManager2 : MonoBehaviour
{
    public static TutorialManager2 Instance = null;
    /// <summary>
    /// Static, so every instance shares it; IsOnLobby and IsOnStageMap read it to decide which
    /// lobby prompts FOCUS_LOBBY may open.
    /// </summary>
    public static MODE mode = MODE.Lobby;

    // 튜토리얼 데이터는 모두 저장 필요함
    #region Tuto Save States

    static string _delayAct_ = "DELAY";
    /// <summary>
    /// Current position in the linear tutorial sequence, reloaded from the PlayerPrefs key nowStep
    /// on each OnEnable.
    /// </summary>
    public PlayStep nowStep;
         
    public enum MODE
    {
        Lobby,StageMap,Play
    }

    /// <summary>
    /// Order matters: Next adds one to the integer value and FOCUS_LOBBY tests for steps after
    /// GiftTap, so inserting or moving a member changes what each step advances to. Saved progress
    /// is stored by name.
    /// </summary>
    public enum STEP
    {
        PlayStart, PlayTouch1, PlayTouch2, PlayTouch3, PlayTouch4, GiftTap, LobbyCheese, ResultCoin, LobbyBattery, GROUP_TUTO, COMPLETE
    }

    /// <summary>
    /// Being a struct, a copy holds its own st; Next and the setter must be called on the nowStep
    /// field itself for the change to stick in memory.
    /// </summary>
    [Serializable]
    public struct PlayStep
    {
        public string name;
        public STEP st;

        /// <summary>
        /// Loads the step saved under name, defaulting to PlayStart when the key is absent; a
        /// stored string that Enum.Parse rejects also falls back to PlayStart instead of throwing.
        /// </summary>
        public PlayStep(string n)
        {
            name = n;
            string savedStep = PlayerPrefs.GetString(name, STEP.PlayStart.ToString());
            try
            {
                st = (STEP)Enum.Parse(typeof(STEP), savedStep);
            }
            catch
            {
                st = STEP.PlayStart;
            }
        }

        public STEP value
        {
            get { return st; }
            // Each assignment writes the step name and calls PlayerPrefs.Save, so progress reaches
            // storage at once.
            set { st = value; PlayerPrefs.SetString(name, value.ToString()); PlayerPrefs.Save(); }
        }

        public static implicit operator STEP(PlayStep s)
        {
            return s.value;
        }

        /// <summary>
        /// +1 Step
        /// </summary>
        public void Next()
        {
                // Adds one to the integer and saves through the setter; e.g. LobbyBattery (8)
                // becomes GROUP_TUTO (9). Every call in this class is made at a step below
                // COMPLETE.
                int next = (int)st + 1;
                value = (STEP)next;
        }
    }

    /// <summary>
    /// Flags for one-off lobby prompts, each rebuilt in OnEnable under its own key; tapMissionCheck
    /// and tapMissionReward use the keys tapMissionRew1 and tapMissionRew2.
    /// </summary>
    public PlayState tapGift;
    public PlayState tapNewBranch;
    public PlayState tapMoveBranch;
    public PlayState tapMissionCheck;
    public PlayState tapMissionReward;
    public PlayState tapOfficeDeco;
    public PlayState tapGetDress;

    /// <summary>
    /// In-game prompt flags; unlike the lobby flags, ResetState leaves these untouched.
    /// </summary>
    public PlayState tapPlayThree;
    public PlayState tapPlayContinue;
    public PlayState tapPlayFishing;
    public GameObject uiTutorial;
    public GameObject uiLobby;
    public GameObject uiPlayTouch1;
    public GameObject uiPlayTouch2;
    public GameObject uiPlayTouch3;
    public GameObject uiPlayThree;
    public GameObject uiPlayContinue;
    public GameObject uiPlayFishing;
    public GameObject uiGiftTap;
    public GameObject uiLobbyCheese;
    public GameObject uiResultCoin;
    public GameObject uiLobbyBattery;
    public GameObject uiNewBranch;
    public GameObject uiMoveBranch;
    public GameObject uiMission;
    public GameObject uiMissionRew;
    public GameObject uiOfficeDeco;
    public GameObject uiGetDress;

    /// <summary>
    /// Pointer hint that FOCUS_GUAGE shows after a delay; DeadInGame and most RELEASE_GUAGE paths
    /// hide it.
    /// </summary>
    public GameObject uiTutoFinger;
    public Animator uiTutoFingerAni;
    public GameObject uiTutoPanelGray;
    public GameObject uiCheeseIcon;
    public GameObject uiBatteryIcon;
    public GameObject uiNewBranchIcon;
    public GameObject uiMissionIcon;
    public GameObject uiClothesIcon;
    public GameObject uiDecorateIcon;
    public UILabel uiHappyPoint;
    public GameObject uiResultLabelLeft;
    public GameObject uiResultLabelRight;

    public GameObject popObject; // 뒷면 팝업 아이콘(필수)
    /// <summary>
    /// Widgets that PopupIcon raised by 1000 in depth. ReleaseIcon lowers only the widgets it can
    /// remove from this list, so each one is lowered once and only after it was raised.
    /// </summary>
    List<UIWidget> popWidgets = new List<UIWidget>();


    #endregion

    public int cheatClick;
    /// <summary>
    /// True when no icon is popped, or when the popped icon is inactive in the hierarchy.
    /// </summary>
    public bool hiddenPopObj
    {
        get
        {
            if (popObject == null)
                return true;

            return !popObject.activeInHierarchy;
        }
    }


    public static bool Use()
    {
        return Instance.enabled;
    }

    /// <summary>
    /// Does nothing while the component is disabled, so no flag or step changes then.
    /// </summary>
    public static void UseCheckRelease()
    {
        if (Instance.enabled)
        {
            Instance.RELEASE_LOBBY();
        }
    }


    /// <summary>
    /// Rebuilds every progress object from its saved key each time the component is enabled.
    /// </summary>
    private void OnEnable()
    {
        // 튜토리얼 시작 진행도
        nowStep = new PlayStep("nowStep");


        // 로비 마우스 클릭들
        tapGift = new PlayState("tapGift");
        tapNewBranch = new PlayState("tapNewBranch");
        tapMoveBranch = new PlayState("tapMoveBranch");
        tapMissionCheck = new PlayState("tapMissionRew1");
        tapMissionReward = new PlayState("tapMissionRew2");
        tapOfficeDeco = new PlayState("tapOfficeDeco");
        tapGetDress = new PlayState("tapGetDress");

        // 게임 클릭들
        tapPlayThree = new PlayState("tapPlayThree");
        tapPlayContinue = new PlayState("tapPlayContinue");
        tapPlayFishing = new PlayState("tapPlayFishing");
    }

    private void Awake()
    {
        // The most recently awakened instance becomes the one that Use and UseCheckRelease read.
        Instance = this;
        NJUtil.Resize4vs3(uiTutorial.transform);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    // 튜토리얼 강제로 끝낼때 사용
    public void StartTutorial()
    {
        // Rewinds progress to PlayStart and clears the seven lobby flags; the in-game prompt flags
        // keep their values.
        nowStep.value = STEP.PlayStart;
        ResetState();
    }

    // 상태초기화
    public void ResetState()
    {
        tapGift.value = false;
        tapNewBranch.value = false;
        tapMoveBranch.value = false;
        tapMissionCheck.value = false;
        tapMissionReward.value = false;
        tapOfficeDeco.value = false;
        tapGetDress.value = false;
    }

    // 게임중 게임종료(터치 없앰)
    public void DeadInGame()
    {
        // Only hides the touch prompts and the finger; nowStep is unchanged, so the next
        // FOCUS_GUAGE call shows the same touch step again.
        uiPlayTouch1.SetActive(false);
        uiPlayTouch2.SetActive(false);
        uiPlayTouch3.SetActive(false);

        uiTutoFinger.SetActive(false);
    }

    // 버튼 선택 튜토리얼 효과
    public void PopupIcon(GameObject icon)
    {
        // 버튼 가장 상단으로
        UIWidget[] widget = icon.GetComponentsInChildren<UIWidget>();
        // Depths below 1000 are raised by 1000 and recorded, e.g. 5 becomes 1005. A widget already
        // at 1000 or more is left alone, so popping the same icon twice does not raise it twice.
        for(int i = 0; i < widget.Length; i++)
        {
            if(widget[i].depth < 1000)
            {
                widget[i].depth += 1000;
                popWidgets.Add(widget[i]);
            }
        }

        // 팝업 버튼만 인터랙션 되게
        BoxCollider col = icon.GetComponent<BoxCollider>();
        // The gray panel appears only if the icon has its own BoxCollider; ReleaseIcon later puts
        // the centre back at the origin, whatever it was before.
        if(col != null)
        {
            uiTutoPanelGray.SetActive(true);
            col.center = new Vector3(0, 0, -1);
        }

        popObject = icon;
    }

    public void PopupIcon(string name)
    {
        // GameObject.Find returns only active objects; when none matches, the call does nothing.
        GameObject obj = GameObject.Find(name);
        if (obj == null)
            return;

        PopupIcon(obj);
    }

    public void PopupGrayStageMap()
    {
        // The StageMap lookup happens inside the callback passed to BackProcess.AddProc, so the
        // search runs when that callback runs, not at this call.
        BackProcess.AddProc(delegate ()
        {
            GameObject smap = GameObject.Find("StageMap");
            if (smap == null)
                return;

            StageMap stagemap = smap.GetComponent<StageMap>();
            stagemap.tuto_Gray.SetActive(true);
        });
    }

    public void PopupGiftIcon()
    {
        // Searches the whole Toilet hierarchy depth-first. The result is used without a null
        // check, so a Button_Box must exist there.
        Transform icon = TutorialManager2.FindChildRecursive(BGManager.Instance.Toilet.transform, "Button_Box");

        // 버튼 가장 상단으로
        PopupIcon(icon.gameObject);

        // Icon 위치, 부모 모두 변경
        icon.parent = UIController.GetUIObject(PrefabName.InGame_Result).transform;
        // The button is reparented under the InGame_Result object and hidden until the BackProcess
        // callback enables it again; ReleaseGiftIcon later finds it there as a direct child.
        icon.gameObject.SetActive(false);

        BackProcess.AddProc(delegate ()
        {
            icon.gameObject.SetActive(true);
        });
    }

    public void PopupGrayResult()
    {
        // Turns the result screen's gray overlay on through a SetResultGray event carrying true;
        // ReleaseGrayResult sends false.
        NJUtil.SendGameEvent(GameEventType.SetResultGray, null, true);
    }

    public void ReleaseIcon(GameObject icon)
    {
        // Hides the gray panel even when the icon had no BoxCollider.
        uiTutoPanelGray.SetActive(false);

        // 버튼 가장 상단 해제
        UIWidget[] widget = icon.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < widget.Length; i++)
        {
            // Remove succeeds only for recorded widgets. So a widget raised to 1005 goes back to
            // 5, while one that was already above 1000 before popping keeps its depth.
            if (popWidgets.Remove(widget[i])) 
            {
                widget[i].depth -= 1000;
            }
        }

        // 팝업 버튼 인터랙션 해제
        BoxCollider col = icon.GetComponent<BoxCollider>();
        if (col != null)
        {
            col.center = new Vector3(0, 0, 0);
        }

        popObject = null;
    }

    public void ReleaseIcon(string name)
    {
        GameObject obj = GameObject.Find(name);
        if (obj == null)
            return;

        ReleaseIcon(obj);
    }

    /// <summary>
    /// Unlike PopupGrayStageMap, the lookup happens now and the found object is captured, so
    /// nothing is passed to BackProcess when StageMap is absent.
    /// </summary>
    public void ReleaseGrayStageMap()
    {
        GameObject smap = GameObject.Find("StageMap");
        if (smap == null)
            return;

        
        BackProcess.AddProc(delegate ()
        {
            StageMap stagemap = smap.GetComponent<StageMap>();
            stagemap.tuto_Gray.SetActive(false);
        });
    }
    /// <summary>
    /// Destroys the moved gift button instead of calling ReleaseIcon. Transform.Find checks direct
    /// children only here, which matches where PopupGiftIcon placed the button.
    /// </summary>
    public void ReleaseGiftIcon()
    {
        uiTutoPanelGray.SetActive(false);

        GameObject result = UIController.GetUIObject(PrefabName.InGame_Result);
        if (result == null)
            return;

        Transform icon = result.transform.Find("Button_Box");
        if(icon != null)
        {
            GameObject.Destroy(icon.gameObject);
        }
    }

    public void ReleaseGrayResult()
    {
        NJUtil.SendGameEvent(GameEventType.SetResultGray, null, false);
    }

    public void SetHappyPoint(string text)
    {
        uiHappyPoint.text = text;
    }
    // 로비 진입시 마우스 터치 포커스
    #region Lobby Focus & Release
    public void FOCUS_LOBBY()
    {
        // GROUP_TUTO is the only step left on a flag check rather than a release: once IsAllClear
        // holds, the step advances to COMPLETE and the next check returns.
        if (nowStep.value == STEP.GROUP_TUTO && IsAllClear())
            nowStep.Next();
        if (nowStep.value == STEP.COMPLETE)
            return;

        // The lobby overlay shows for every step except PlayStart, where the switch below hides
        // it.
        if(nowStep.value != STEP.PlayStart)
        {
            uiLobby.SetActive(true);
        }

        // Stops when Neon.MDelay.Check is true for the shared key. Every delayed prompt here
        // starts with that key, and RELEASE_LOBBY and RELEASE_Result remove it.
        if (Neon.MDelay.Check(this.gameObject, _delayAct_))
            return;

        // Side prompts are tried in a fixed order, and each branch that opens a prompt returns. At
        // most one opens per call, and they come before the LobbyCheese and LobbyBattery prompts
        // below. E.g. with 49 happy points the new-branch prompt is skipped and the next condition
        // is tested.
        if (nowStep.value > STEP.GiftTap) // 로비 첫 선물 받기 선택중 아님
        {
            // 상자 튜토리얼 (각각의 포커스)    상품 획득량 50 이상일때
            if (!tapNewBranch.value && IsOnLobby() && DataManager.GetData.commonInfo.curHappyPoint >= 50)
            {
                Neon.MDelay.Begin(this.gameObject, _delayAct_, 0.5f, delegate ()
                {
                    uiNewBranch.SetActive(true);
                    uiNewBranch.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_008");

                    PopupIcon(uiNewBranchIcon);
                });
                return;
            }
            // 지하철 진입 튜토리얼
            else if (!tapMoveBranch.value && IsOnStageMap() && tapNewBranch.value)
            {
                // Opens at once, without the delay, and lifts the stage-map button by name.
                uiMoveBranch.SetActive(true);
                uiMoveBranch.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_009");

                PopupIcon("Button_MapStage");
                PopupGrayStageMap();
                return;
            }

            // 보상 튜토리얼 미션 보이면 따로 보상 채타나는 튜토 진행
            else if (!tapMissionCheck.value && IsOnLobby() && DataManager.GetData.commonInfo.CheckMission())
            {
                Neon.MDelay.Begin(this.gameObject, _delayAct_, 0.5f, delegate ()
                {
                    uiMission.SetActive(true);
                    uiMission.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_012");

                    PopupIcon(uiMissionIcon);
                });
                return;
            }
            else if (!tapMissionReward.value && IsOnLobby() && tapMissionCheck.value)
            {
                // Shows only the label and lifts no icon, so RELEASE_LOBBY hides this panel
                // without calling ReleaseIcon.
                uiMissionRew.SetActive(true);
                uiMissionRew.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_013");
                return;
            }

            // 사무실 데코
            else if (!tapOfficeDeco.value && IsOnLobby() && DataManager.GetData.commonInfo.haveInteriorList.Count > 3)
            {
                Neon.MDelay.Begin(this.gameObject, _delayAct_, 0.5f, delegate ()
                {
                    uiOfficeDeco.SetActive(true);
                    uiOfficeDeco.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_011");

                    PopupIcon(uiDecorateIcon);
                });
                return;
            }

            // 옷 탈의
            else if (!tapGetDress.value && IsOnLobby())
            {
                // Without any cloth or skin this branch does not return, so control reaches the
                // step switch below.
                if (DataManager.GetData.commonInfo.haveClothList.Count > 0 || DataManager.GetData.commonInfo.GetSkinList.Count > 0) // 의상을 여러개,스킨여러개 얻었을때
                {
                    Neon.MDelay.Begin(this.gameObject, _delayAct_, 0.5f, delegate ()
                    {
                        uiGetDress.SetActive(true);
                        uiGetDress.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_014");

                        PopupIcon(uiClothesIcon);
                    });
                    return;
                }
            }
        }

        // Steps with no case here (the play touches, GiftTap, ResultCoin and GROUP_TUTO) open no
        // lobby prompt.
        switch (nowStep.value)
        {
            case STEP.PlayStart: // 게임 첫 시작(로비 진입) 튜토리얼
                uiLobby.SetActive(false);
                break;

            case STEP.LobbyCheese:
                if (!IsOnLobby())
                    break;
                Neon.MDelay.Begin(this.gameObject, _delayAct_, 0.5f, delegate ()
                {
                    uiLobbyCheese.SetActive(true);
                    uiLobbyCheese.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_005");

                    PopupIcon(uiCheeseIcon);
                });
                break;

            case STEP.LobbyBattery:
                if (!IsOnLobby())
                    break;
                Neon.MDelay.Begin(this.gameObject, _delayAct_, 0.5f, delegate ()
                {
                    uiLobbyBattery.SetActive(true);
                    uiLobbyBattery.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_010");

                    PopupIcon(uiBatteryIcon);
                });
                break;
        }
    }
    public bool IsOnLobby()
    {
        return mode == MODE.Lobby;
    }
    public bool IsOnStageMap()
    {
        return mode == MODE.StageMap;
    }


    /// <summary>
    /// Covers six flags; tapGift is not among them.
    /// </summary>
    public bool IsAllClear()
    {
        return tapNewBranch.value && tapMoveBranch.value && tapMissionCheck.value && tapMissionReward.value && tapOfficeDeco.value && tapGetDress.value;
    }

    public void RELEASE_LOBBY()
    {
        // Drops any pending delayed prompt under the shared key before deciding what this release
        // completes.
        Neon.MDelay.Remove(this.gameObject, _delayAct_);

        // A flag is set only while its panel is active, so a release with nothing visible marks no
        // prompt done. The checks follow the FOCUS_LOBBY order, and the first match returns.
        if (!tapNewBranch.value && uiNewBranch.activeSelf)
        {
            tapNewBranch.value = true;
            uiNewBranch.SetActive(false);
            ReleaseIcon(uiNewBranchIcon);
            return;
        }

        if (!tapMoveBranch.value && uiMoveBranch.activeSelf)
        {
            tapMoveBranch.value = true;
            uiMoveBranch.SetActive(false);
            ReleaseIcon("Button_MapStage");
            ReleaseGrayStageMap();
            return;
        }

        if (!tapMissionCheck.value && uiMission.activeSelf)
        {
            tapMissionCheck.value = true;
            uiMission.SetActive(false);
            ReleaseIcon(uiMissionIcon);
            return;
        }

        if (!tapMissionReward.value && uiMissionRew.activeSelf)
        {
            tapMissionReward.value = true;
            uiMissionRew.SetActive(false);
            return;
        }

        if (!tapOfficeDeco.value && uiOfficeDeco.activeSelf)
        {
            tapOfficeDeco.value = true;
            uiOfficeDeco.SetActive(false);
            ReleaseIcon(uiDecorateIcon);
            return;
        }

        if (!tapGetDress.value && uiGetDress.activeSelf)
        {
            tapGetDress.value = true;
            uiGetDress.SetActive(false);
            ReleaseIcon(uiClothesIcon);
            return;
        }

        // Reached only when no unfinished side prompt is showing. PlayStart goes to PlayTouch1,
        // LobbyCheese to ResultCoin and LobbyBattery to GROUP_TUTO, whether or not the delayed
        // panel had appeared yet.
        switch (nowStep.value)
        {
            case STEP.PlayStart:
                nowStep.Next();
                break;
            case STEP.LobbyCheese:
                nowStep.Next();
                uiLobbyCheese.SetActive(false); 
                ReleaseIcon(uiCheeseIcon);
                break;

            case STEP.LobbyBattery:
                nowStep.Next();
                uiLobbyBattery.SetActive(false);
                ReleaseIcon(uiBatteryIcon);
                break;
        }
    }
    #endregion

    // 게임 게이지 포커스
    #region Guage Focus & Release
    public void FOCUS_GUAGE()
    {
        if (nowStep.value == STEP.COMPLETE)
            return;

        // Only PlayTouch1 and PlayTouch2 show anything. Each places its panel and hides the
        // finger, then shows the finger again after 2 s or 1.6 s with the idle animation
        // restarted.
        switch (nowStep.value)
        {
            case STEP.PlayTouch1:
                uiPlayTouch1.transform.localPosition = new Vector3(-160, 98,0);
                uiPlayTouch1.SetActive(true);
                uiPlayTouch1.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_001");
                uiTutoFinger.SetActive(false);

                Neon.MDelay.Begin(this.gameObject, 2f, delegate() {
                    uiTutoFinger.SetActive(true);
                    uiTutoFingerAni.CrossFadeInFixedTime("tutorial_finger_idle", 0, 0);
                });
                break;

            case STEP.PlayTouch2:
                uiPlayTouch2.transform.localPosition = new Vector3(-145, 98, 0);
                uiPlayTouch2.SetActive(true);
                uiPlayTouch2.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_003");
                uiTutoFinger.SetActive(false);

                Neon.MDelay.Begin(this.gameObject, 1.6f, delegate ()
                {
                    uiTutoFinger.SetActive(true);
                    uiTutoFingerAni.CrossFadeInFixedTime("tutorial_finger_idle", 0, 0);
                });
                break;
        }
    }

    // 게이지 상황에 따라 max도달시 포커스
    public bool UPDATE_GUAGE(float guage)
    {
        // Returns true only for PlayTouch1 once guage reaches 0.97. E.g. 0.96 returns false, while
        // 0.97 stops the runner and background and hands Tutorial_Stop to BackProcess; ObjectMove
        // answers that event by setting its speed to 0.
        if (nowStep.value == STEP.COMPLETE)
            return false;

        switch (nowStep.value)
        {
            case STEP.PlayTouch1:
                if (guage >= 0.97f)
                {
                    uiPlayTouch1.SetActive(true);
                    uiPlayTouch1.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_002");

                    // 일단 모든 진행 정지
                    EventSingleton<Player>.Instance.StopRunFx();
                    EventSingleton<BGManager>.Instance.speed = 0.0f;
                    EventSingleton<Player>.Instance.SetPlayerAni(0.0f);

                    BackProcess.AddProc(delegate ()
                    {
                        NJUtil.SendGameEvent(GameEventType.Tutorial_Stop, null);
                    });
                    return true;
                }
                break;

            case STEP.PlayTouch2:
                // PlayTouch2 shows its panel at 0.92 or above but still returns false.
                if (guage >= 0.92f)
                {
                    uiPlayTouch2.SetActive(true);
                }
                break;
        }
        return false;
    }

    // 특정 게이지 이하 일때 터치 포커스 삭제
    public bool RELEASE_GUAGE(float guage)
    {
        // For PlayTouch1, a guage below 0.97 returns false and changes nothing. At 0.97 or above
        // the run resumes, Tutorial_StopEnd restores ObjectMove's normal speed and the step moves
        // to PlayTouch2; the method returns before the finger is hidden.
        switch (nowStep.value)
        {
            case STEP.PlayTouch1:
                if (guage >= 0.97f)
                {
                    uiPlayTouch1.SetActive(false);
                    EventSingleton<Player>.Instance.SetPlayerAni(1.0f);
                    EventSingleton<BGManager>.Instance.SetDefaultSpeed();
                    EventSingleton<Player>.Instance.StartRunFx();
                    NJUtil.SendGameEvent(GameEventType.Tutorial_StopEnd, null);
                    nowStep.Next();
                    return true;
                }
                else
                    return false;

            // PlayTouch2 to PlayTouch4 advance whatever the guage; PlayTouch4 moves on to GiftTap.
            case STEP.PlayTouch2:
                uiPlayTouch2.SetActive(false);
                nowStep.Next();
                break;

            case STEP.PlayTouch3:
                nowStep.Next();
                break;

            case STEP.PlayTouch4:
                nowStep.Next();
                break;
        }

        // Every other step, COMPLETE included, only hides the finger and returns true.
        uiTutoFinger.SetActive(false);
        return true;
    }
    #endregion

    // 결과창 포커스
    #region Result Focus & Release
    public void FOCUS_Result()
    {
        // Both prompts wait until the player is in the Clear state; in any other state the result
        // screen gets no prompt.
        switch (nowStep.value)
        {
            case STEP.GiftTap: // 첫 선물상자 튜토
                if (EventSingleton<Player>.Instance.m_currentState != Player.PlayerState.Clear)
                    return;

                Neon.MDelay.Begin(this.gameObject, _delayAct_, 0.5f, delegate ()
                {
                    uiGiftTap.SetActive(true);
                    uiGiftTap.GetComponentInChildren<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_004");
                    PopupGiftIcon();
                    PopupGrayResult();
                });
                break;

            case STEP.ResultCoin: // 먹은 치즈 튜토
                if (EventSingleton<Player>.Instance.m_currentState != Player.PlayerState.Clear)
                    return;

                Neon.MDelay.Begin(this.gameObject, _delayAct_, 0.5f, delegate ()
                {
                    uiResultCoin.SetActive(true);
                    uiResultLabelLeft.GetComponent<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_005");
                    uiResultLabelRight.GetComponent<UILabel>().text = TableManager.Instance.GetCaption("cp_tuto_ingame_006");

                    PopupGrayResult();
                });
                break;
        }
    }

    public void RELEASE_Result()
    {
        // Removes any pending delayed prompt first. E.g. releasing GiftTap before its prompt fired
        // still advances the step, and ReleaseGiftIcon then finds no Button_Box to destroy.
        Neon.MDelay.Remove(this.gameObject, _delayAct_);

        switch (nowStep.value)
        {
            case STEP.GiftTap:
                nowStep.Next();
                uiGiftTap.SetActive(false);
                ReleaseGiftIcon();
                ReleaseGrayResult();
                break;

            case STEP.ResultCoin:
                // ResultCoin advances only if its panel is visible, so a release before the
                // delayed panel appears keeps the step; otherwise the step moves on to
                // LobbyBattery.
                if (!uiResultCoin.activeSelf)
                    return;

                uiResultCoin.SetActive(false);
                ReleaseGrayResult();
                nowStep.Next();
                break;
        }
    }
    #endregion


    // 자식 검색용
    public static Transform FindChildRecursive(Transform root, string name)
    {
        // Checks direct children by name first, then recurses into each child in order. It returns
        // the first match found depth-first, or null.
        Transform obj = root.Find(name);
        if (obj == null)
        {
            foreach (Transform child in root)
            {
                obj = FindChildRecursive(child, name);
                if (obj != null)
                {
                    return obj;
                }
            }
        }
        return obj;
    }


    public void OnCheat()
    {
        // Actions fire only when the count equals exactly 5, 10 or 20, so clicks past 20 do
        // nothing more.
        cheatClick++;

        if(cheatClick == 5) // 아이템 아이템 치트
        {
            DataManager.SetupAll_ItemAndCity();
        }

        if (cheatClick == 10) // 질주 치트
        {
            EventSingleton<GameManager>.Instance.isAutoInsane = true;
        }

        if (cheatClick == 20) // 튜토 초기화
        {
            // Wipes every PlayerPrefs key, tutorial progress and flags included, then quits;
            // Application.Quit has no effect in the editor.
            PlayerPrefs.DeleteAll();
            Application.Quit();
        }
    }
}
