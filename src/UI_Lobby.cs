/*
 * Runs the lobby screen's HUD. Every frame, Update re-reads the current city's food, coins, happy
 * points, income boosts and alarms from DataManager.GetData.commonInfo, then redraws labels and
 * shows or hides buttons. SetUI does the larger one-time refresh when the lobby becomes active or
 * the stage map closes. Buying food works by press and hold: OnClickButton_Food buys once and sets
 * isBuyFood, Update keeps calling FoodBuy at a rising rate, and OnClickButton_FoodDown ends the
 * loop. Game events registered in Awake reach HandleGameEvent, and the coroutines UITimer and
 * DoubleFillTimer redraw countdowns once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Neon;
/// <summary>
/// Overrides Awake, OnDestroy and HandleGameEvent from UIMaster.
/// </summary>
public class UI_Lobby : UIMaster
{
    /// <summary>
    /// Static handle to the last lobby that ran Awake; it is assigned before base.Awake runs.
    /// </summary>
    public static UI_Lobby inst;

    /// <summary>
    /// CrossFadeInFixedTime calls pick this animator's layer by index: 0 for UI appear and
    /// disappear, 1 for the speech bubble, 3 for the add-fill idle and 4 for the double-fill
    /// effect.
    /// </summary>
    public Animator aniLobby;

    public UILabel Label_PoopNum;       //똥
    public UILabel Label_HappyPoint;    //해피포인트
    public UILabel Label_Gold_Num;      //골드1
    public UILabel Label_Hour_Num;      //골드2
    public UILabel Label_FoodGold_Num;  //음식골드
    public UILabel Label_ColonGold_Num; //게이지 골드
    public UILabel Label_CityHappyPoint;//시티까지 남은 포인트

    public UILabel Label_Income;
    public UILabel Label_DoubleFill;
    public UILabel Label_DoubleFillTime;
    public UILabel Label_CakeDiscountTime;

    public UILabel Label_BestScore;
    public UILabel Label_Best;

    public GameObject SkinPopup;
    public Transform btn_Colon;
    public GameObject Button_AddPoop;
    public GameObject Button_Food;

    public Transform Ham_Pool;
    /// <summary>
    /// Pool of hamburger icons under Ham_Pool. OnEnable tops it up to m_MaxHamburger entries, and
    /// FoodBuy indexes it modulo that size, so the pool must be filled before the first purchase.
    /// </summary>
    [HideInInspector]
    public List<GameObject> Hamburger_List = new List<GameObject>();

    public GameObject StageAdObject;
    public GameObject CakeDiscountObject;
    public GameObject Drone_Object;
    public GameObject AD_Object;
    public GameObject VIP_Object;

    public GameObject AlarmObject;

    public GameObject InteriorAlarm;
    public GameObject newSkinAlarm;
    public GameObject newInteriorAlarm;

    public GameObject InteriorCheck;

    public UISprite[] missionIcon;
    public UILabel missionDesc;

    public Transform Sprite_Speech;
    public Transform sprite_gold;
    public GameObject[] Sprite_Colons;
    public GameObject[] FX_Colons;

    public GameObject uiSkinNeed;
    public GameObject uiSkinStage;
    public GameObject uiSkinBox;

    public UIProgressBar Bar_HappyPoint;

	/// <summary>
	/// Awake adds side padding to these four anchors on screens no wider than 16:9.
	/// </summary>
	[HideInInspector]
	public UIAnchor uiTopLeft;

	[HideInInspector]
	public UIAnchor uiLeft;

	[HideInInspector]
	public UIAnchor uiTopRight;

	[HideInInspector]
	public UIAnchor uiRight;

    public UISprite img_Buff;
	public UISprite img_costume;

    public GameObject BuffObject;
	public GameObject CostumeObject;

    /// <summary>
    /// True while the InCome10Time boost has time left. It reads remain5Time, which only Update and
    /// SetUI recompute.
    /// </summary>
    public bool IsIncome10Time
    {
        get { return remain5Time.TotalSeconds > 0; }
    }

    /// <summary>
    /// Seconds counted since the last automatic purchase while the food button is held.
    /// </summary>
    private float TouchTime;
    /// <summary>
    /// Number of purchases in the current hold plus one. It sets both the repeat rate in Update and
    /// which hamburger icon FoodBuy lights.
    /// </summary>
    private int m_BuyCount;
    /// <summary>
    /// Cap on m_BuyCount in the rate formula. Awake sets it to m_MaxHamburger, so the interval
    /// never drops below 1/20 s.
    /// </summary>
    private int m_BuyMax;
    private int m_MaxHamburger;

    /// <summary>
    /// This city's row in city_table.city. Update finds it by city_index and uses it to read
    /// max_happypoint.
    /// </summary>
    private int curindex;
    private int cityindex;

    /// <summary>
    /// Set while the food button is held; Update calls FoodBuy repeatedly only while it is true.
    /// </summary>
    private bool isBuyFood = false;

    /// <summary>
    /// Records that a purchase revealed the drone, so SetUI may show it again while DronTime is
    /// positive.
    /// </summary>
    private bool isDroneActive = false;

    private string FoodAniName;

    private SkeletonAnimation _SpineAni;

    /// <summary>
    /// Time left on the InCome2Time and InCome10Time boosts. Update and SetUI recompute these; the
    /// value is zero or negative once a boost has expired.
    /// </summary>
    private System.TimeSpan remain2Time;
    private System.TimeSpan remain5Time;

	/// <summary>
	/// 0 before the first drone tap; after that, a 1-based position in drone_table.drone_list.
	/// </summary>
	private int DroneIndex = 0;

	DroneAdsName DroneName;
    int DroneValue;

    /// <summary>
    /// Registers the lobby's game events, sets the starting purchase state and adjusts anchor
    /// padding to the screen shape.
    /// </summary>
    public override void Awake()
    {
        inst = this;

		base.Awake();

        NJUtil.Resize4vs3(this.transform);

        // Each type registered here is delivered to HandleGameEvent.
        RegisterGameEvent(GameEventType.BuffObjectControll, null);
        RegisterGameEvent(GameEventType.InGameReady, null);
        RegisterGameEvent(GameEventType.Close_Skin, null);
        RegisterGameEvent(GameEventType.View_UnityAd, null);
        RegisterGameEvent(GameEventType.Update_Coin, null);
        RegisterGameEvent(GameEventType.LobbyToIngame, null);
        RegisterGameEvent(GameEventType.Update_Food, null);
        RegisterGameEvent(GameEventType.Close_UI, null);
		RegisterGameEvent (GameEventType.LobbyActive, null);

        TouchTime = 0;
        isBuyFood = false;
        isDroneActive = false;
        // m_BuyCount starts at 1, so the first hold interval in Update is 1/1 = 1 second.
        m_BuyCount = 1;
        m_MaxHamburger = 20;
        m_BuyMax = m_MaxHamburger;

		// Screens at or below 16:9 (plus 0.01 tolerance) get anchors moved 20 px in from the sides
		// and 6 px down at the top. For example, 1920x1080 gives 1.778 and 4:3 gives 1.333, and
		// both qualify. A 2340x1080 screen (2.17) keeps the inspector offsets.
		float stdRatio = 16f / 9f;

		float nowRatio = (float)Screen.width / (float)Screen.height;

		if (nowRatio <= stdRatio + 0.01f)
		{
			uiTopLeft.pixelOffset = new Vector2(20f, -6f);
			uiLeft.pixelOffset = new Vector2(20f, 0f);
			uiTopRight.pixelOffset = new Vector2(-20f, -6f);
			uiRight.pixelOffset = new Vector2(-20f, 0f);
		}
    }

    /// <summary>
    /// Reads the city index, then after a 0.01 s delay fills the hamburger pool, resets the hold
    /// state, shows the buff icon when AlarmTime is in range and starts the once-a-second UITimer.
    /// </summary>
    void OnEnable()
    {

        cityindex = DataManager.GetData.commonInfo.curcityIndex;
        MDelay.Begin(gameObject, 0.01f, delegate
        {
            // Starts from the current count, so a second enable only adds what is missing. Each
            // new entry is loaded from Resources and hidden, up to m_MaxHamburger (20).
            for (int i = Hamburger_List.Count; i < m_MaxHamburger; i++)
            {
                var effect = NGUITools.AddChild(Ham_Pool.gameObject, Resources.Load("Prefabs/Sprite_Ico_ham") as GameObject);
                Hamburger_List.Add(effect);
                Hamburger_List[Hamburger_List.Count - 1].SetActive(false);
            }

            isBuyFood = false;
            m_BuyCount = 1;
            // An AlarmTime from 5 up to but not including 25 turns the buff on, through the same
            // event that HandleGameEvent handles.
            if (DataManager.GetData.commonInfo.AlarmTime < 25 &&
                DataManager.GetData.commonInfo.AlarmTime >= 5)
            {
                NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, true);
            }

            StartCoroutine("UITimer");
        });
    }

    /// <summary>
    /// Stops UITimer by name, matching the string-based StartCoroutine call in OnEnable.
    /// </summary>
    void OnDisable()
    {
        StopCoroutine("UITimer");
    }

    /// <summary>
    /// Per-frame refresh: first advances the held-purchase loop, then redraws every HUD number and
    /// shows or hides buttons and alarms from the saved data.
    /// </summary>
    void Update()
    {
        cityindex = DataManager.GetData.commonInfo.curcityIndex;
        // Maps the saved city index to its row in the city table.
        curindex = MonoSingleton<TableManager>.Instance.city_table.city.FindIndex(item => item.city_index == cityindex);

        if (isBuyFood)
        {
            TouchTime += Time.deltaTime;
            // While held, purchases come every 1/buycount seconds, with buycount capped at
            // m_BuyMax. The first buy leaves m_BuyCount at 2, so the next comes 0.5 s later. After
            // 9 buys it is 10 and the gap is 0.1 s. From 20 on the gap stays at 0.05 s.
            var buycount = m_BuyCount;
            if (buycount >= m_BuyMax)
                buycount = m_BuyMax;



            if (TouchTime >= (1.0f / (float)buycount))
            {
                // Resets the counter instead of subtracting the interval, so leftover time is
                // dropped and at most one purchase happens per frame.
                TouchTime = 0.0f;
                FoodBuy();
            }
        }


        // Once the one-time isAddPoop reward has been claimed, the ad-fill button stays hidden.
        if (DataManager.GetData.commonInfo.isAddPoop)
        {
            Button_AddPoop.SetActive(false);
        }
        else
        {
            Button_AddPoop.SetActive(true);
        }


        double Hamburger_Num = DataManager.GetData.commonInfo.GET_curCityFood();
        Label_PoopNum.text = ConvertTool.Instance.ConvertWeight(Hamburger_Num);

        // The bar fills to curHappyPoint over the player maximum; for example, 30 of 120 gives
        // 0.25.
        var maxpoint = DataManager.GetData.commonInfo.Get_PlayerHappPointMax();
        Label_HappyPoint.text = string.Format("{0}/{1}", DataManager.GetData.commonInfo.curHappyPoint, maxpoint);
        Bar_HappyPoint.value = ((float)DataManager.GetData.commonInfo.curHappyPoint / (float)maxpoint);

        maxpoint = DataManager.GetData.commonInfo.GET_cityHappyPoint_MAX();
        Label_CityHappyPoint.text = DataManager.GetData.commonInfo.Get_cityHappyPoint().ToString();

        double comma_Num = DataManager.GetData.commonInfo.coin;
        Label_Gold_Num.text = ConvertTool.Instance.ConvertGold(comma_Num);

        // GetAllCityGold is divided by 3600 before display in Label_Hour_Num; for example, 7200
        // shows as 2.
        comma_Num = DataManager.GetData.commonInfo.GetAllCityGold() / 3600;
        Label_Hour_Num.text = ConvertTool.Instance.ConvertGold(comma_Num);

        // The food price grows with the food already held: poo_cost times current food. While
        // HalfCakeTime is positive it is halved and rounded. For example, poo_cost 15 and 5 food
        // give 75, halved to 37.5 and shown as 38.
        comma_Num = DataManager.GetData.commonInfo.GetCurrCityTable().poo_cost * DataManager.GetData.commonInfo.GET_curCityFood();
        if (DataManager.GetData.commonInfo.HalfCakeTime > 0)
        {
            comma_Num /= 2;
            comma_Num = Mathf.RoundToInt((float)comma_Num);
            CakeDiscountObject.SetActive(true);
            Label_CakeDiscountTime.gameObject.SetActive(true);
        }
        else
        {
            CakeDiscountObject.SetActive(false);
            Label_CakeDiscountTime.gameObject.SetActive(false);
        }
        Label_FoodGold_Num.text = ConvertTool.Instance.ConvertGold(comma_Num);
        // The colon upgrade button shows only while the city's count is not
        // CommonInfo.MAX_COLON_NUM.
        bool canUpgradeColon = (DataManager.GetData.commonInfo.GET_CityColon() != CommonInfo.MAX_COLON_NUM);
        btn_Colon.gameObject.SetActive(canUpgradeColon);
        // Upgrade cost scales with the current level: gauge_upgrade_cost times (count -
        // MIN_COLON_NUM + 1). With a cost of 100, the minimum count costs 100 and each level above
        // it adds another 100.
        comma_Num = DataManager.GetData.commonInfo.GetCurrCityTable().gauge_upgrade_cost * (DataManager.GetData.commonInfo.GET_CityColon()
            - CommonInfo.MIN_COLON_NUM + 1);
        Label_ColonGold_Num.text = ConvertTool.Instance.ConvertGold(comma_Num);

        // The food button hides once the city's points plus the food in hand reach the city's
        // max_happypoint. For example, 950 points plus 50 food against a cap of 1000 hides it.
        var myscore = (int)(DataManager.GetData.commonInfo.citiesPoint[cityindex]);

        var cityscore = MonoSingleton<TableManager>.Instance.city_table.city[curindex].max_happypoint;
        if ((myscore + DataManager.GetData.commonInfo.GET_curCityFood()) >= cityscore)
        {
            Button_Food.SetActive(false);
        }
        else
        {
            Button_Food.SetActive(true);
        }


        // 다음 마을 개방 알림 아이콘
        if (DataManager.GetData.commonInfo.CheckNextCityUnlock() == false)
        {
            AlarmObject.SetActive(false);
        }
        else
        {
            AlarmObject.SetActive(true);
        }

        // The new-skin badge lights for either a pending new cloth or a pending new skin.
        if ((DataManager.GetData.commonInfo.m_newCloth != null) || (DataManager.GetData.commonInfo.m_newSkin != null))
        {
            newSkinAlarm.SetActive(true);
        }
        else
        {
            newSkinAlarm.SetActive(false);
        }

        if (InteriorManager.newInterior != null)
        {
            newInteriorAlarm.SetActive(true);
        }
        else
        {
            newInteriorAlarm.SetActive(false);
        }

        // The income badge is hidden first, then each matching rule below overwrites it, so the
        // last true rule wins. Subscription alone shows X2. The InCome2 boost shows X2 (X4 with
        // subscription). Otherwise the InCome10 boost shows X10 (X20). Both boosts together show
        // X20 (X40).
        Label_Income.gameObject.SetActive(false);

        remain2Time = DataManager.GetData.commonInfo.InCome2Time - NJUtil.GetTime(); ;
        remain5Time = DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime(); ;

        if (DataManager.GetData.commonInfo.isSubscription == true)
        {
            Label_Income.gameObject.SetActive(true);
            Label_Income.text = "X2";
        }

        if (remain2Time.TotalSeconds > 0)
        {
            Label_Income.gameObject.SetActive(true);
            if (DataManager.GetData.commonInfo.isSubscription == true)
            {
                Label_Income.text = "X4";
            }
            else
            {
                Label_Income.text = "X2";
            }
        }
        else if (remain5Time.TotalSeconds > 0)
        {
            Label_Income.gameObject.SetActive(true);
            if (DataManager.GetData.commonInfo.isSubscription == true)
            {
                Label_Income.text = "X20";
            }
            else
            {
                Label_Income.text = "X10";
            }
        }
        // Runs after the else-if chain, which prefers the 2x boost; when both boosts are live,
        // this rule overrides that choice.
        if (remain2Time.TotalSeconds > 0 && remain5Time.TotalSeconds > 0)
        {
            Label_Income.gameObject.SetActive(true); 
            if (DataManager.GetData.commonInfo.isSubscription == true)
            {
                Label_Income.text = "X40";
            }
            else
            {
                Label_Income.text = "X20";
            }
        }

        if (DataManager.GetData.commonInfo.isSubscription == true)
        {
            VIP_Object.SetActive(true);
        }
        else
        {
            VIP_Object.SetActive(false);
        }

		// When both counters are positive, the costume sprite is assigned last, so Icon_Costume
		// wins over Icon_Deadly.
		if ((DataManager.GetData.commonInfo.Get_CityDeadly() > 0) || (DataManager.GetData.commonInfo.Get_CityCostume() > 0))
		{
			CostumeObject.SetActive(true);

			if (DataManager.GetData.commonInfo.Get_CityDeadly() > 0)
			{
				img_costume.spriteName = "Icon_Deadly";
			}
				
			if (DataManager.GetData.commonInfo.Get_CityCostume() > 0)
			{
				img_costume.spriteName = "Icon_Costume";
			}
		}
		else
		{
			CostumeObject.SetActive(false);
		}

        // The back key opens the exit popup only while the game controller reports state NONE.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(EventSingleton<GameController>.Instance.m_currentState == GameController.InGameState.NONE)
            {
                // 게임 종료창 팝업
                NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_Btn_2);
                NJUtil.SendGameEvent(GameEventType.ChangePOPUP, PopupType2.EXIT_APP);
            }
        }
    }
    /// <summary>
    /// Removes the event registrations before the base teardown.
    /// </summary>
    public override void OnDestroy()
    {
        UnregisterGameEvent(null);
        base.OnDestroy();
    }

    /// <summary>
    /// Single handler for every event type registered in Awake.
    /// </summary>
    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.BuffObjectControll:
                {
                    // The bool payload shows or hides both the buff icon and BuffObject.
                    bool bValue = ge.ReadBool();

                    img_Buff.gameObject.SetActive(bValue);
                    BuffObject.SetActive(bValue);

                    // Each child widget moves between two depth bands. A depth below 1000 is
                    // raised by 1000, but only while the tutorial's uiNewBranch is active. A depth
                    // of 1000 or more is always lowered by 1000. For example, depth 5 becomes 1005
                    // during that tutorial branch, then returns to 5 on the next event.
                    if (BuffObject.transform.childCount != 0)   // 런타임에서 파티클이 깊이 없이 생성됨 (강제...ㅠㅠ)
                    {
                        for (int i = 0; i < BuffObject.transform.childCount; i++)
                        {
                            if (BuffObject.transform.GetChild(i).GetComponent<UIWidget>() != null)
                            {
                                if (BuffObject.transform.GetChild(i).GetComponent<UIWidget>().depth < 1000)
                                {
                                    if (TutorialManager2.Instance.uiNewBranch.activeSelf)
                                    {
                                        BuffObject.transform.GetChild(i).GetComponent<UIWidget>().depth 
                                            = BuffObject.transform.GetChild(i).GetComponent<UIWidget>().depth + 1000;
                                    }
                                }
                                else BuffObject.transform.GetChild(i).GetComponent<UIWidget>().depth
                                            = BuffObject.transform.GetChild(i).GetComponent<UIWidget>().depth - 1000;
                            }
                        }
                    }


                    // The icon name comes from TmpAlarmData.alarm_name. Both pill kinds share
                    // Icon_Pill, and a name not listed keeps the previous sprite.
                    if (bValue)
                    {
                        if (DataManager.GetData.commonInfo.TmpAlarmData != null)
                        {
                            switch (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name)
                            {
                                case AlarmAdsName.costume: img_Buff.spriteName = "Icon_Costume"; break;
                                case AlarmAdsName.doublepills: img_Buff.spriteName = "Icon_Pill"; break;
                                case AlarmAdsName.freepills: img_Buff.spriteName = "Icon_Pill"; break;
                                case AlarmAdsName.tapmaster: img_Buff.spriteName = "Icon_Deadly"; break;
                            }
                        }
                    }
                    else img_Buff.spriteName = string.Empty;
                }
                break;
            // Only closing the StageMap triggers a full SetUI refresh.
            case GameEventType.Close_UI:
                PrefabName close = ge.ReadEnum<PrefabName>();
                if (close == PrefabName.StageMap)
                {
                    SetUI();
                }
                break;

			case GameEventType.LobbyActive:
				SetUI ();
				break;

            // When leaving for the game, hides the battery hint, counts the play toward the colon
            // hint once every tutorial is clear, and switches to the in-game music and start
            // sound.
            case GameEventType.LobbyToIngame:
                TutorialManager2.Instance.uiLobbyBattery.SetActive(false);
                if (TutorialManager2.Instance.IsAllClear())
                {
                    // SetUI reads countColonPlay; once it reaches four, the battery hint may
                    // appear.
                    DataManager.GetData.commonInfo.countColonPlay++;
                }
                StopEatSound();
                NJUtil.SendGameEvent(GameEventType.PlaySound, "bgm_ingame");
                NJUtil.SendGameEvent(GameEventType.PlaySound, "ingame_start");

				// If the lobby animator is inactive there is no disappear animation to wait for,
				// so InGameReady is sent at once. Otherwise the animations run, and
				// AnimationEnd_Start sends the same event.
				if (aniLobby.gameObject.activeInHierarchy == false)
				{
					NJUtil.SendGameEvent(GameEventType.InGameReady);
				}
				else 
				{
					aniLobby.CrossFadeInFixedTime("lobby_Speechbubble_start", 0, 1);
					aniLobby.CrossFadeInFixedTime("lobby_ui_disappear", 0, 0);
					Drone_Object.SetActive(false);
					// Entering with exactly 1 food sets isCheckFood1 the first time and
					// isCheckFood2 the second. FoodBuy clears both, and SetUI shows the ingame_006
					// tooltip when both are set and the tutorial flags are off.
					if (DataManager.GetData.commonInfo.GET_curCityFood() == 1)
					{
						if (DataManager.GetData.commonInfo.isCheckFood1 == false)
						{
							DataManager.GetData.commonInfo.isCheckFood1 = true;
						}
						else if (DataManager.GetData.commonInfo.isCheckFood2 == false && DataManager.GetData.commonInfo.isCheckFood1 == true)
						{
							DataManager.GetData.commonInfo.isCheckFood2 = true;
						}
					}
				}
				break;
            
            case GameEventType.Close_Skin:
                SkinPopup.SetActive(false);
                NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_cancel");
                break;
            
            // Applies an ad reward, chosen by the UnityAdsType payload.
            case GameEventType.View_UnityAd:
				UnityAdsType adType = ge.ReadEnum<UnityAdsType> ();
				if (adType == UnityAdsType.ADDPOOP)
                {
                    // ADDPOOP adds a flat 30 food and marks the one-time reward as used, so Update
                    // keeps its button hidden.
                    DataManager.GetData.commonInfo.UpdateCityFood(DataManager.GetData.commonInfo.GET_curCityFood() + 30);
                    DataManager.GetData.commonInfo.isAddPoop = true;
                    Button_AddPoop.SetActive(false);
                    NJUtil.SendGameEvent(GameEventType.PlaySound, "get_item");
                    NJUtil.SendGameEvent(GameEventType.Update_Food);
				}
				else if (adType == UnityAdsType.DOUBLE_FOOD)
                {
                    aniLobby.CrossFadeInFixedTime("lobby_dubble_fill", 0, 4);
                    Label_DoubleFillTime.text = string.Empty;
                    // Shows the remaining double-food buff as mm:ss; for example, 125 s left gives
                    // 02:05. The timer coroutine is stopped before it restarts, so only one copy
                    // runs.
                    if (DataManager.GetData.commonInfo.citiesBuff.ContainsKey(cityindex))
                    {
                        
						var buffRemain = DataManager.GetData.commonInfo.citiesBuff[cityindex] - NJUtil.GetTime();
                        if (buffRemain.TotalSeconds > 0)
                        {
                            Label_DoubleFill.gameObject.SetActive(true);
                            Label_DoubleFillTime.gameObject.SetActive(true);
                            int min = (int)buffRemain.TotalSeconds / 60;
                            int sec = (int)buffRemain.TotalSeconds % 60;

                            Label_DoubleFillTime.text = string.Format("{0:D2}:{1:D2}", min, sec);

                            StopCoroutine("DoubleFillTimer");
                            StartCoroutine("DoubleFillTimer");
                        }
                        else
                        {
                            Label_DoubleFill.gameObject.SetActive(false);
                            Label_DoubleFillTime.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        Label_DoubleFill.gameObject.SetActive(false);
                        Label_DoubleFillTime.gameObject.SetActive(false);
                    }
				}
				else if (adType == UnityAdsType.AddFill) 
				{
					aniLobby.CrossFadeInFixedTime("lobby_dubble_fill", 0, 4);
					Button_AddPoop.SetActive(false);
					NJUtil.SendGameEvent(GameEventType.PlaySound, "get_item");
					NJUtil.SendGameEvent(GameEventType.Update_Food);
					// The player's idle animation is chosen from this city's updated food count.
					EventSingleton<Player>.Instance.ChangeIdleAni(DataManager.GetData.commonInfo.citiesFood[cityindex]);
				}
                else if(adType == UnityAdsType.FreeFill)
                {
                    aniLobby.CrossFadeInFixedTime("lobby_dubble_fill", 0, 4);
                }
                break;
            
            case GameEventType.Update_Coin:
                // Refreshes the coin label at once instead of waiting for Update.
                double comma_Num = DataManager.GetData.commonInfo.coin;
                Label_Gold_Num.text = ConvertTool.Instance.ConvertGold(comma_Num);
                break;
            case GameEventType.Update_Food:
                aniLobby.CrossFadeInFixedTime("add_fill_idle", 0, 3);
                break;
        }
    }

    /// <summary>
    /// Full lobby refresh on LobbyActive and on StageMap close. Sets up food, colons, buttons, the
    /// income badge, the mission, timers, the drone, buffs and tutorials, then starts the eating
    /// sound with no delay.
    /// </summary>
    void SetUI()
    {
        uiSkinNeed.SetActive(false);
        cityindex = DataManager.GetData.commonInfo.curcityIndex;

        TutorialManager2.mode = TutorialManager2.MODE.Lobby;
        // Zero food is raised to 1 before anything else reads it.
        if (DataManager.GetData.commonInfo.citiesFood[cityindex] == 0)
        {
            DataManager.GetData.commonInfo.UpdateCityFood(1);   //처음시작이라면... 0이면 꺼지므로
        }

        double Hamburger_Num = DataManager.GetData.commonInfo.GET_curCityFood();
        Label_PoopNum.text = ConvertTool.Instance.ConvertWeight(Hamburger_Num);


        // Lights the first N colon sprites, where N is the city's colon count; for example, a
        // count of 3 shows indices 0 to 2. Sprite_Colons needs at least MAX_COLON_NUM entries.
        for (int i = 0; i < CommonInfo.MAX_COLON_NUM; i++)
        {
            Sprite_Colons[i].gameObject.SetActive(false);

            if (i < DataManager.GetData.commonInfo.citiesColon[cityindex])
            {
                Sprite_Colons[i].gameObject.SetActive(true);
            }
        }

        if (DataManager.GetData.commonInfo.isAddPoop)
        {
            Button_AddPoop.SetActive(false);
        }
        else
        {
            Button_AddPoop.SetActive(true);
        }

        SkinPopup.SetActive(false);

        aniLobby.enabled = true;
        // Layer 0 plays the UI appear animation; the layer-1 speech bubble eat animation is queued
        // through BackProcess rather than played directly.
        aniLobby.CrossFadeInFixedTime("lobby_ui_appear", 0f, 0);

        Sprite_Speech.gameObject.SetActive(true);
        BackProcess.AddProc(() => { aniLobby.CrossFadeInFixedTime("lobby_Speechbubble_eat", 0f, 1); });
        Label_Income.gameObject.SetActive(false);

        remain2Time = DataManager.GetData.commonInfo.InCome2Time - NJUtil.GetTime(); ;
        remain5Time = DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime(); ;

        // Same income badge rules as in Update, applied once here.
        if (DataManager.GetData.commonInfo.isSubscription == true)
        {
            Label_Income.gameObject.SetActive(true);
            Label_Income.text = "X2";
        }

        if (remain2Time.TotalSeconds > 0)
        {
            Label_Income.gameObject.SetActive(true);
            if (DataManager.GetData.commonInfo.isSubscription == true)
            {
                Label_Income.text = "X4";
            }
            else
            {
                Label_Income.text = "X2";
            }
        }
        else if (remain5Time.TotalSeconds > 0)
        {
            Label_Income.gameObject.SetActive(true);
            if (DataManager.GetData.commonInfo.isSubscription == true)
            {
                Label_Income.text = "X20";
            }
            else
            {
                Label_Income.text = "X10";
            }
        }

        if (remain2Time.TotalSeconds > 0 && remain5Time.TotalSeconds > 0)
        {
            Label_Income.gameObject.SetActive(true);
            if (DataManager.GetData.commonInfo.isSubscription == true)
            {
                Label_Income.text = "X40";
            }
            else
            {
                Label_Income.text = "X20";
            }
        }

        InteriorAlarm.SetActive(true);

        TableContext_Mission.Reward_Node rewardNode = DataManager.GetData.commonInfo.missionRewardItem;

        // Picks the mission icon slot: 0 when there is no reward, otherwise the reward type plus
        // one, so type 0 uses slot 1. Only that slot is shown, and it gets the reward's interior
        // image.
        int iconIndex = (rewardNode != null ? (int)rewardNode.type + 1 : 0);

        for (int i = 0; i < missionIcon.Length; ++i)
        {
            missionIcon[i].gameObject.SetActive(i == iconIndex);

            if (i == iconIndex)
            {
                missionIcon[i].spriteName = DataManager.GetData.commonInfo.GetInteriorImageName(DataManager.GetData.commonInfo.missionRewardItem);
            }
        }

        missionDesc.text = 
            ConvertTool.Instance.ConvertGold(DataManager.GetData.commonInfo.curMissionValue) + "/" + 
            ConvertTool.Instance.ConvertGold(DataManager.GetData.commonInfo.clearMissionValue);

        // InteriorCheck shows when CheckMission reports the mission as done.
        bool isMissionClear = DataManager.GetData.commonInfo.CheckMission();

        InteriorCheck.SetActive(isMissionClear);

        // InteriorAlarm, turned on above, is hidden again 2 s later.
        MDelay.Begin(this.gameObject, 2.0f, delegate {
            InteriorAlarm.SetActive(false);
        });

        if (DataManager.GetData.commonInfo.isSubscription == true)
        {
            VIP_Object.SetActive(true);
        }
        else
        {
            VIP_Object.SetActive(false);
        }

        // On each refresh, pushes happy points to the leaderboard and reports the owned skin count
        // for the SKIN achievement.
        DataManager.GetData.commonInfo.UpdateLeaderBoard_HappyPoint();
        DataManager.GetData.achievementInfo.UpdateData(
            MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, 
            AchievementType.SKIN, 
            DataManager.GetData.commonInfo.GetSkinList.Count);

        // The discount objects follow HalfCakeTime; UITimer fills in the countdown text each
        // second.
        if (DataManager.GetData.commonInfo.HalfCakeTime > 0)
        {
            CakeDiscountObject.SetActive(true);
            Label_CakeDiscountTime.gameObject.SetActive(true);
        }
        else
        {
            CakeDiscountObject.SetActive(false);
            Label_CakeDiscountTime.gameObject.SetActive(false);
        }

        Label_DoubleFillTime.text = string.Empty;

        // Same mm:ss buff countdown as in HandleGameEvent. StartCoroutine is guarded because Unity
        // cannot start a coroutine on an inactive object.
        if (DataManager.GetData.commonInfo.citiesBuff.ContainsKey(cityindex))
        {
            var buffRemain = DataManager.GetData.commonInfo.citiesBuff[cityindex] - NJUtil.GetTime();
            if (buffRemain.TotalSeconds > 0)
            {
                Label_DoubleFill.gameObject.SetActive(true);
                Label_DoubleFillTime.gameObject.SetActive(true);
                int min = (int)buffRemain.TotalSeconds / 60;
                int sec = (int)buffRemain.TotalSeconds % 60;

                Label_DoubleFillTime.text = string.Format("{0:D2}:{1:D2}", min, sec);
               
                StopCoroutine("DoubleFillTimer");
                if (this.gameObject.activeInHierarchy)
                {
                    StartCoroutine("DoubleFillTimer");
                }
            }
            else
            {
                Label_DoubleFill.gameObject.SetActive(false);
                Label_DoubleFillTime.gameObject.SetActive(false);
            }
        }
        else
        {
            Label_DoubleFill.gameObject.SetActive(false);
            Label_DoubleFillTime.gameObject.SetActive(false);
        }

        // The drone reappears only if a purchase revealed it earlier and DronTime is still
        // positive.
        if (DataManager.GetData.commonInfo.DronTime > 0 && isDroneActive == true)
        {
            Drone_Object.SetActive(true);
        }

        // BuffObject starts hidden. If isAlarmActive is set, isBuff is set and AD_Reward_Start is
        // sent.
        BuffObject.SetActive(false);
        if (DataManager.GetData.commonInfo.isAlarmActive)
        {
            DataManager.GetData.commonInfo.isBuff = true;
            NJUtil.SendGameEvent(GameEventType.AD_Reward_Start);
        }

        if (DataManager.GetData.commonInfo.isCheckFood1 == true
            && DataManager.GetData.commonInfo.isCheckFood2 == true
            && DataManager.GetData.commonInfo.isInGameTutorial == false
            && DataManager.GetData.commonInfo.isLobbyTutorial == false
            && DataManager.GetData.commonInfo.isLobby2Tutorial == false)
        {
            NJUtil.SendGameEvent(GameEventType.SmallTooltip, "cp_tuto_ingame_006");       // 모두 클릭해서 획득합시다
        }

        if (TutorialManager2.Use())
		{
			TutorialManager2.Instance.FOCUS_LOBBY ();
		}

        // Uses zero delay, so the sound for the current food amount starts now instead of after
        // the default 2 s.
        PlayEatSound(0);

        // The battery hint shows when all of these hold: the upgrade button is visible, at least
        // four plays have passed since the last reset, CurPositionIndex is at most 12 and coins
        // cover the next upgrade. Showing it resets the play count.
        if (this.btn_Colon.gameObject.activeSelf && DataManager.GetData.commonInfo.countColonPlay >= 4 && DataManager.GetData.commonInfo.CurPositionIndex <= 12)
        {
            double comma_Num = DataManager.GetData.commonInfo.GetCurrCityTable().gauge_upgrade_cost * (DataManager.GetData.commonInfo.citiesColon[cityindex]
        - CommonInfo.MIN_COLON_NUM + 1);
            if (DataManager.GetData.commonInfo.coin >= comma_Num)
            {
                TutorialManager2.Instance.uiLobbyBattery.SetActive(true);
                TutorialManager2.Instance.uiLobbyBattery.GetComponentInChildren<UILabel>().text = MonoSingleton<TableManager>.Instance.GetCaption("cp_tuto_ingame_010"); //게이지를 충전해 보아요!
                DataManager.GetData.commonInfo.countColonPlay = 0;
            }
        }
    }

    #region Button
    /// <summary>
    /// While TouchController.isWelcome is set, this handler (like the others that check it) only
    /// sends Close_UI. Otherwise the options popup opens, but only when no game is in progress.
    /// </summary>
    public void OnClickButton_Option()
    {
        TutorialManager2.Instance.uiLobbyBattery.SetActive(false);
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        if (EventSingleton<GameController>.Instance.m_currentState == GameController.InGameState.NONE)
        {
            NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_Option);
        }
    }

    /// <summary>
    /// Opens the stage map and sends ChangeCity only when no game is in progress. The eating sound
    /// stops in every case except the welcome return.
    /// </summary>
    public void OnClickButton_Stage()
    {
        TutorialManager2.Instance.uiLobbyBattery.SetActive(false);
        TutorialManager2.UseCheckRelease();
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        if (EventSingleton<GameController>.Instance.m_currentState == GameController.InGameState.NONE)
        {
            NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.StageMap);
            NJUtil.SendGameEvent(GameEventType.ChangeCity);
            EventSingleton<GameManager>.Instance.isStage = true;
        }
        StopEatSound();
    }

    /// <summary>
    /// The mission popup opens whatever the game state is, and the tutorial focus is applied again
    /// afterwards.
    /// </summary>
    public void OnClickButton_Mission()
    {
        TutorialManager2.Instance.uiLobbyBattery.SetActive(false);
        TutorialManager2.UseCheckRelease();
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        NJUtil.SendGameEvent(GameEventType.PlaySound, "popup_open");
        NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_Mission);
        if (TutorialManager2.Use())
        {
            TutorialManager2.Instance.FOCUS_LOBBY();
        }
    }
    public void OnClickButton_Interior()
    {
        TutorialManager2.Instance.uiLobbyBattery.SetActive(false);
        TutorialManager2.UseCheckRelease();
        newInteriorAlarm.SetActive(false);
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        NJUtil.SendGameEvent(GameEventType.PlaySound, "popup_open");
        NJUtil.SendGameEvent(GameEventType.Load_Interior);
    }

    /// <summary>
    /// Plays the same sound and opens the same popup as the mission button.
    /// </summary>
    public void OnClickButton_Clothes()
    {
        TutorialManager2.UseCheckRelease();
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

            NJUtil.SendGameEvent(GameEventType.PlaySound, "popup_open");
            NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_Mission);
    }

    /// <summary>
    /// Shows the skin popup and asks it to list every skin type; a Close_Skin event hides it again.
    /// </summary>
    public void OnClickButton_Hat()
    {
        TutorialManager2.UseCheckRelease();
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        NJUtil.SendGameEvent(GameEventType.PlaySound, "popup_open");
        SkinPopup.SetActive(true);
        NJUtil.SendGameEvent(GameEventType.Open_Skin, SkinType.ALL);
    }

    /// <summary>
    /// Press of the food button. Clears DoubleFoodCount and resets m_BuyCount to 1 even when the
    /// welcome check returns. Then checks the price and the city cap, starts the eat animation,
    /// buys one item and arms the hold loop in Update.
    /// </summary>
    public void OnClickButton_Food()
    {
        TutorialManager2.UseCheckRelease();
        StopEatSound();
        DataManager.GetData.commonInfo.DoubleFoodCount = 0 ;
        m_BuyCount = 1;
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        // Gold is an int here, so halving truncates: 75 becomes 37.
        int Gold = DataManager.GetData.commonInfo.GetCurrCityTable().poo_cost * DataManager.GetData.commonInfo.GET_curCityFood();
        if (DataManager.GetData.commonInfo.HalfCakeTime > 0)
        {
            Gold /= 2;
            Gold = Mathf.RoundToInt(Gold);
        }
        if (Gold > DataManager.GetData.commonInfo.coin)
        {
            NJUtil.SendGameEvent(GameEventType.PlaySound, "fail_001");
            NJUtil.SendGameEvent(GameEventType.BigTooltip, "cp_notenoughcoins");        //코인이 부족합니다
            return;
        }

        var myscore = (int)(DataManager.GetData.commonInfo.citiesPoint[cityindex]);

        var cityscore = MonoSingleton<TableManager>.Instance.city_table.city[curindex].max_happypoint;
        if ((myscore + DataManager.GetData.commonInfo.GET_curCityFood()) >= cityscore)
        {
            return;
        }

        NJUtil.SendGameEvent(GameEventType.Eat_FOOD, PlayerAniState.eat_start);

        FoodBuy();
        isBuyFood = true;
    }
    
    /// <summary>
    /// Release of the food button. Repeats the price and cap checks. Once DoubleFoodCount has
    /// reached 100 or more since the press, it opens the double-food ad popup. It then ends the eat
    /// animation, plays the eating sound after its default 2 s delay and stops the hold loop.
    /// </summary>
    public void OnClickButton_FoodDown()
    {
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        int Gold = DataManager.GetData.commonInfo.GetCurrCityTable().poo_cost
            * DataManager.GetData.commonInfo.GET_curCityFood();
        if (DataManager.GetData.commonInfo.HalfCakeTime > 0)
        {
            Gold /= 2;
            Gold = Mathf.RoundToInt(Gold);
        }
        // These early returns leave isBuyFood as it is; FoodBuy clears it itself under the same
        // conditions.
        if (Gold > DataManager.GetData.commonInfo.coin)
        {
            NJUtil.SendGameEvent(GameEventType.BigTooltip,"cp_notenoughcoins");
            return;
        }

        var myscore = (int)(DataManager.GetData.commonInfo.citiesPoint[cityindex]);
        var cityscore = MonoSingleton<TableManager>.Instance.city_table.city[curindex].max_happypoint;
        if ((myscore + DataManager.GetData.commonInfo.GET_curCityFood()) >= cityscore)
        {
            return;
        }

        if(DataManager.GetData.commonInfo.DoubleFoodCount >= 100)
        {
            NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_AD_Reward);
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, UnityAdsType.DOUBLE_FOOD);
        }
        NJUtil.SendGameEvent(GameEventType.Update_Food);
        NJUtil.SendGameEvent(GameEventType.Eat_FOOD, PlayerAniState.eat_end);
        PlayEatSound();
        TouchTime = 0;
        isBuyFood = false;
    }

    #region FoodBuy
    /// <summary>
    /// Makes one purchase; it is called on the press and then repeatedly from Update. If coins are
    /// short or the city is full, it ends the eat animation and clears isBuyFood, which stops the
    /// loop.
    /// </summary>
    void FoodBuy()
    {
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        int Gold = DataManager.GetData.commonInfo.GetCurrCityTable().poo_cost * DataManager.GetData.commonInfo.GET_curCityFood();
        if (DataManager.GetData.commonInfo.HalfCakeTime > 0)
        {
            Gold /= 2;
            Gold = Mathf.RoundToInt(Gold);
        }
        if (Gold > DataManager.GetData.commonInfo.coin)
        {
            NJUtil.SendGameEvent(GameEventType.Eat_FOOD, PlayerAniState.eat_end);
            isBuyFood = false;
            NJUtil.SendGameEvent(GameEventType.PlaySound, "fail_001");
            NJUtil.SendGameEvent(GameEventType.BigTooltip, "cp_notenoughcoins");        //코인이 부족합니다
            return;
        }

        var myscore = (int)(DataManager.GetData.commonInfo.citiesPoint[cityindex]);

        var cityscore = MonoSingleton<TableManager>.Instance.city_table.city[curindex].max_happypoint;
        if ((myscore + DataManager.GetData.commonInfo.GET_curCityFood()) >= cityscore)
        {
            NJUtil.SendGameEvent(GameEventType.Eat_FOOD, PlayerAniState.eat_end);
            isBuyFood = false;
            return;
        }

        // FREEFOOD skips the coin charge, but the food is still added.
        if (!EventSingleton<GameManager>.Instance.FREEFOOD)
            DataManager.GetData.commonInfo.UpdateCoin(-Gold);
        NJUtil.SendGameEvent(GameEventType.PlaySound, "d_up");
        aniLobby.CrossFadeInFixedTime("lobby_Speechbubble_eat", 0, 1);
        // Food per purchase: 500 with is100Food, 2 while the city's double-food buff is active,
        // otherwise 1. DoubleFoodCount grows by the same amount, except in the 500 case.
        if (EventSingleton<GameManager>.Instance.is100Food)
        {
            DataManager.GetData.commonInfo.UpdateCityFood(DataManager.GetData.commonInfo.GET_curCityFood() + 500);
        }
        else if (DataManager.GetData.commonInfo.citiesBuff.ContainsKey(cityindex))
        {
            if ((DataManager.GetData.commonInfo.citiesBuff[cityindex] - NJUtil.GetTime()).TotalSeconds > 0)
            {
                DataManager.GetData.commonInfo.UpdateCityFood(DataManager.GetData.commonInfo.GET_curCityFood() + 2);
                DataManager.GetData.commonInfo.DoubleFoodCount += 2 ;
            }
            else
            {
                DataManager.GetData.commonInfo.UpdateCityFood(DataManager.GetData.commonInfo.GET_curCityFood() + 1);
                DataManager.GetData.commonInfo.DoubleFoodCount += 1 ;
            }
        }
        else
        {
            DataManager.GetData.commonInfo.UpdateCityFood(DataManager.GetData.commonInfo.GET_curCityFood() + 1);
            DataManager.GetData.commonInfo.DoubleFoodCount += 1 ;
        }
        double Hamburger_Num = DataManager.GetData.commonInfo.GET_curCityFood();
        Label_PoopNum.text = ConvertTool.Instance.ConvertWeight(Hamburger_Num);

        m_BuyCount++;

        EventSingleton<Player>.Instance.ChangeIdleAni(DataManager.GetData.commonInfo.citiesFood[cityindex]);
        NJUtil.SendGameEvent(GameEventType.Eat_FOOD, PlayerAniState.eat_idle);


        // The icon index wraps over the pool. m_BuyCount has just been incremented, so the first
        // purchase of a hold lights index 1, and an m_BuyCount of 21 wraps to index 0. Icons are
        // only ever turned on here.
        int hamcount = (m_BuyCount - 1) % m_MaxHamburger;
        Hamburger_List[hamcount].SetActive(true);

        // The next price for the label is halved as a double, so it is not truncated like the int
        // charge above.
        double foodGold = DataManager.GetData.commonInfo.GetCurrCityTable().poo_cost * DataManager.GetData.commonInfo.GET_curCityFood();
        if (DataManager.GetData.commonInfo.HalfCakeTime > 0)
        {
            foodGold /= 2;
        }
        Label_FoodGold_Num.text = ConvertTool.Instance.ConvertGold(foodGold);


        // The first purchase reveals the drone and records that for SetUI.
        if (Drone_Object.activeInHierarchy == false)
        {
            Drone_Object.SetActive(true);
            isDroneActive = true;
        }

        // Every purchase clears both flags behind the SetUI tooltip.
        DataManager.GetData.commonInfo.isCheckFood1 = false;
        DataManager.GetData.commonInfo.isCheckFood2 = false;
    }
    #endregion

    /// <summary>
    /// Colon upgrade: checks coins, charges the current-level cost, raises the count (clamped at
    /// MAX_COLON_NUM), lights the new sprite and effect, shows the next cost and saves the user
    /// data.
    /// </summary>
    public void OnClickButton_Colon()
    {
        TutorialManager2.UseCheckRelease();
        // With testAnalytics set, a test purchase and a test event are sent before anything else.
        if (EventSingleton<GameManager>.Instance.testAnalytics)
        {
            AppsFlyerManager.inst.Purchase();
            FlurryManager.inst.LogEvent("test", "1600");
        }

        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        int Gold = DataManager.GetData.commonInfo.GetCurrCityTable().gauge_upgrade_cost * (DataManager.GetData.commonInfo.citiesColon[cityindex] 
            - CommonInfo.MIN_COLON_NUM + 1);
        if (Gold > DataManager.GetData.commonInfo.coin)
        {
            NJUtil.SendGameEvent(GameEventType.PlaySound,"fail_001");
            NJUtil.SendGameEvent(GameEventType.BigTooltip,"cp_notenoughcoins");        // 코인이 부족합니다
            return;
        }

        DataManager.GetData.commonInfo.countColonPlay = 0;
        TutorialManager2.Instance.uiLobbyBattery.SetActive(false);
        NJUtil.SendGameEvent(GameEventType.Upgrade_Energy);
        DataManager.GetData.commonInfo.UpdateCoin(-Gold);

        DataManager.GetData.commonInfo.citiesColon[cityindex]++;
        if (DataManager.GetData.commonInfo.citiesColon[cityindex] >= CommonInfo.MAX_COLON_NUM)
        {
            DataManager.GetData.commonInfo.citiesColon[cityindex] = CommonInfo.MAX_COLON_NUM; //넘어갔으면 최대치로 고정
            btn_Colon.gameObject.SetActive(false); //최대값인 경우 비활성화
            DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.MAXBOOST, CommonInfo.MAX_COLON_NUM);
        }

        // The sprite and effect for the level just reached sit at count - 1; for example, going
        // from 2 to 3 lights index 2.
        Sprite_Colons[DataManager.GetData.commonInfo.citiesColon[cityindex] - 1].gameObject.SetActive(true);

        FX_Colons[DataManager.GetData.commonInfo.citiesColon[cityindex] - 1].GetComponentInChildren<ColonEffect>().PlayEffect();

        Gold = DataManager.GetData.commonInfo.GetCurrCityTable().gauge_upgrade_cost * (DataManager.GetData.commonInfo.citiesColon[cityindex]
            - CommonInfo.MIN_COLON_NUM + 1);
        Label_ColonGold_Num.text = ConvertTool.Instance.ConvertGold(Gold);
        NJUtil.SendGameEvent(GameEventType.PlaySound, "j_up");
        // Saves after both the coin change and the count change.
        DataManager.SetUserData();

        if (TutorialManager2.Use())
        {
			TutorialManager2.Instance.FOCUS_LOBBY ();
		}

    }

    /// <summary>
    /// Opens the AddFill ad popup only while the one-time reward is still unclaimed.
    /// </summary>
    public void OnClickButton_AddPoop()
    {
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }

        if (DataManager.GetData.commonInfo.isAddPoop == false)
        {
            NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_AD_Reward);
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, UnityAdsType.AddFill);
            NJUtil.SendGameEvent(GameEventType.PlaySound, "popup_open");
        }
    }

    public void OnClickButton_Shop()
    {
        if (EventSingleton<TouchController>.Instance.isWelcome == true)
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI);
            return;
        }
        NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_Shop);
        NJUtil.SendGameEvent(GameEventType.PlaySound, "popup_open");
    }

    /// <summary>
    /// Picks the next drone offer. The first tap starts at 1 or 2, since Random.Range's int upper
    /// bound is exclusive. Later taps step up by one and wrap to 1 after the last table entry; with
    /// 4 entries, 4 goes back to 1.
    /// </summary>
    public void OnClickButton_Drone()
    {

        if (DroneIndex == 0)
        {
            DroneIndex = Random.Range(1, 3);
        }
        else
        {
            DroneIndex += 1;
            if (DroneIndex > MonoSingleton<TableManager>.Instance.drone_table.drone_list.Count)
            {
                DroneIndex = 1;
            }
        }

        // Stores the chosen row for the reward popup, sends the drone away, then sets the popup
        // mode from its ads_name. Any other name leaves the mode unchanged.
        DataManager.GetData.commonInfo.TmpDroneData = MonoSingleton<TableManager>.Instance.drone_table.drone_list[DroneIndex - 1];

        MonoSingleton<Dron>.Instance.Drone_Exit();

        NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_AD_Reward);

        // 반감기 케이크 / 최대 30개 주는 드론
        if(DataManager.GetData.commonInfo.TmpDroneData.ads_name == DroneAdsName.halfcakebundle)
        {
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, UnityAdsType.HalfCake);
        }
        else if(DataManager.GetData.commonInfo.TmpDroneData.ads_name == DroneAdsName.addpills)
        {
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, UnityAdsType.DroneAddFill);
        }
    }

    /// <summary>
    /// Ignored while the player is running; otherwise opens the ad popup.
    /// </summary>
    public void OnClickButton_VIP()
    {
        if (EventSingleton<Player>.Instance.m_currentState == Player.PlayerState.Run)
        {
            return;
        }

            NJUtil.SendGameEvent(GameEventType.PlaySound, "popup_open");
            NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Popup_AD);
    }
    #endregion

    /// <summary>
    /// Returns the speech bubble layer to its idle eating animation.
    /// </summary>
    public void AnimationEnd_Eat()
    {
        aniLobby.CrossFadeInFixedTime("lobby_Speechbubble_eat_idle", 0, 1);
    }
    /// <summary>
    /// Sends InGameReady, the same event LobbyToIngame sends directly when the animator is
    /// inactive.
    /// </summary>
    public void AnimationEnd_Start()
    {
        NJUtil.SendGameEvent(GameEventType.InGameReady);
    }

    /// <summary>
    /// Eating-sound state, written by PlayEatSound and cleared by StopEatSound. loopFoodSoundType
    /// and timeFoodSoundDelay record which loop to use and its period.
    /// </summary>
    public bool loopFoodSound = false;
    public float timeFoodSound = 0.0f;
    public float timeFoodSoundDelay = 0.0f;
    public int loopFoodSoundType = 0;

    /// <summary>
    /// Chooses the sound by food count after delay seconds. 100 to 199 plays eatingsound01 once.
    /// 200 to 299 sets the loop flags to type 2 with 1.62 s. 300 and above sets type 3 with 3 s.
    /// Below 100 does nothing. All of these use the named delay DELAYSOUND.
    /// </summary>
    public void PlayEatSound(float delay = 2.0f)
    {
        double foodcount = DataManager.GetData.commonInfo.GET_curCityFood();
        if (foodcount >= 100 && foodcount < 200)
        {
            MDelay.Begin(gameObject, "DELAYSOUND", delay, delegate ()
            {
                loopFoodSound = false;
                NJUtil.SendGameEvent(GameEventType.PlaySound, "eatingsound01");
            });
        }
        if (foodcount >= 200 && foodcount < 300)
        {
            MDelay.Begin(gameObject, "DELAYSOUND", delay, delegate ()
            {
                loopFoodSound = true;
                loopFoodSoundType = 2;
                timeFoodSoundDelay = 1.62f;
            });
        }
        if (foodcount >= 300)
        {
            MDelay.Begin(gameObject, "DELAYSOUND", delay, delegate ()
            {
                loopFoodSound = true;
                loopFoodSoundType = 3;
                timeFoodSoundDelay = 3.0f;
            });
        }
    }

    /// <summary>
    /// Cancels a pending DELAYSOUND delay, clears the loop flag and stops both looped eating
    /// sounds.
    /// </summary>
    public void StopEatSound()
    {
        loopFoodSound = false;
        MDelay.Remove(gameObject, "DELAYSOUND");
        NJUtil.SendGameEvent(GameEventType.StopSound, "eatingsound02");
        NJUtil.SendGameEvent(GameEventType.StopSound, "eatingsound03");
    }

    /// <summary>
    /// Resets the skeleton to its setup pose before setting the animation on track 0, so bones from
    /// the previous animation do not carry over, then shows the object.
    /// </summary>
    private void ChangeSpineAni(string _path, bool _loop)
    {
        _SpineAni.skeleton.SetToSetupPose();
        _SpineAni.AnimationState.SetAnimation(0, _path, _loop);
        _SpineAni.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs once a second until stopped. A positive HalfCakeTime is shown as mm:ss, so 90 gives
    /// 01:30; at zero both discount objects are hidden.
    /// </summary>
    IEnumerator UITimer()
    {
        while(true)
        {
            yield return new WaitForSeconds(1);
            if (DataManager.GetData.commonInfo.HalfCakeTime > 0)
            {
                int cakeTime = DataManager.GetData.commonInfo.HalfCakeTime;
                Label_CakeDiscountTime.gameObject.SetActive(true);
                Label_CakeDiscountTime.text = string.Format("{0:D2}:{1:D2}", cakeTime / 60, cakeTime % 60);
            }
            else
            {
                Label_CakeDiscountTime.gameObject.SetActive(false);
                CakeDiscountObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs once a second until stopped. A missing buff entry counts as zero and hides both labels;
    /// otherwise the remaining time is shown as mm:ss.
    /// </summary>
    IEnumerator DoubleFillTimer()
    {
        while(true)
        {
            yield return new WaitForSeconds(1f);

            var buffRemain = DataManager.GetData.commonInfo.citiesBuff.ContainsKey(cityindex) ? DataManager.GetData.commonInfo.citiesBuff[cityindex] - NJUtil.GetTime() : System.TimeSpan.Zero;

            if(buffRemain.TotalSeconds > 0)
            {
                int min = (int)buffRemain.TotalSeconds / 60;
                int sec = (int)buffRemain.TotalSeconds % 60;

                Label_DoubleFillTime.text = string.Format("{0:D2}:{1:D2}", min, sec);
                Label_DoubleFill.gameObject.SetActive(true);
                Label_DoubleFillTime.gameObject.SetActive(true);
            }
            else
            {
                Label_DoubleFill.gameObject.SetActive(false);
                Label_DoubleFillTime.gameObject.SetActive(false);
            }
        }
    }
}
