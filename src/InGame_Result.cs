/*
 * Runs the end-of-run results screen. Each time it is enabled, SetUI fills the score, coin,
 * happy-point and income-multiplier labels from the shared DataManager.GetData.commonInfo and
 * records missions and achievements. It then starts Reward, which drains lastCoin and the current
 * city's food in halving steps while adding happy points and playing animations. When draining
 * ends, Delay_SetUI shows the side buttons, counts the finished game and may open an interstitial
 * or a promotion popup. Game events reaching HandleGameEvent toggle a gray overlay, refresh the
 * coin label or run a second halving countdown for a double-reward ad. Escape, or a click raycast
 * on the play button, calls OnClickButton_PlayTouch, which resets run data, closes this UI and
 * saves.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class InGame_Result : UIMaster
{
	/// <summary>
	/// Set in Awake, so it points at whichever instance woke most recently.
	/// </summary>
	public static InGame_Result inst;

	public UILabel Label_Score;
	public UILabel Label_BestScore;
	public UILabel Label_poop;
	public UILabel Label_Gold;
	public UILabel Label_HappyPoint;
	public UILabel Label_Gold_Num;
	public UILabel Label_Hour_Num;
	public UILabel Label_CityHappyPoint;

	public UILabel Label_Level;
	public UILabel Label_Lv;
	public UILabel Label_Best;
	public UILabel Label_Income;
	public UILabel Label_Bonus;
	public UILabel Label_subGold;
	public UILabel Label_subPill;
	public Transform btn_Like;
	public Transform btn_Share;
	public Transform btn_Leaderboard;
	public Transform btn_Play;
	public Transform grid_Reward;
	public Transform sprite_gold;
	public UIProgressBar	Bar_HappyPoint;
	public GameObject		FX_Levelup;
	
	public GameObject uiBonus;

	public UITexture	Screen_Texture;

	public Animator		m_Animator;

	public GameObject	Poop;
	public GameObject	Gold;
	public GameObject	img_Gray;

	public UIAnchor uiTopLeft;
	public UIAnchor uiLeft;
	public UIAnchor uiTopRight;
	public UIAnchor uiRight;

	private int curindex = 0;
	/// <summary>
	/// Index into citiesFood and citiesPoint. SetUI reads it again on every enable, so draining
	/// targets the city that is current when the screen appears.
	/// </summary>
	private int cityindex = 0;
	private int RateCount = 0;
	private int m_SkinIndex = 0;
	/// <summary>
	/// Coins still to be counted down by DoubleRewardTimer. It is set from the DOUBLE_REWARD event
	/// payload.
	/// </summary>
	int RewardCoin = 0;

	/// <summary>
	/// Time left on the two income boosts, computed in SetUI. A positive TotalSeconds counts as an
	/// active boost.
	/// </summary>
	TimeSpan remain2Time;
	TimeSpan remain5Time;

	public override void Awake ()
	{
		inst = this;
		base.Awake ();
		NJUtil.Resize4vs3 (transform);

		// These registrations route the events to HandleGameEvent. OnDestroy removes them through
		// UnregisterGameEvent.
		RegisterGameEvent (GameEventType.SetResultGray);
		RegisterGameEvent (GameEventType.Update_Coin);
		RegisterGameEvent (GameEventType.View_UnityAd);
		RegisterGameEvent (GameEventType.InGame_Result);
		RegisterGameEvent (GameEventType.Gold_Effect);
		RegisterGameEvent (GameEventType.Gold_Effect_End);
		
		cityindex = DataManager.GetData.commonInfo.curcityIndex;

		// Screens whose aspect is at most about 16:9 get their four anchors pushed 20 px inward.
		// Examples are 1920x1080 (1.78) and 4:3 (1.33). Wider screens such as 2340x1080 (2.17)
		// keep the prefab offsets.
		float min = 16f / 9f;
        float cur = (float)Screen.width / Screen.height;

        if (cur <= min + 0.01f)
        {
            uiTopLeft.pixelOffset = new Vector2(20, -6);
            uiLeft.pixelOffset = new Vector2(20, 0);
            uiTopRight.pixelOffset = new Vector2(-20, -6);
            uiRight.pixelOffset = new Vector2(-20, 0);
        }
    }
	
    /// <summary>
    /// The UI is rebuilt and the reward sequence restarts every time the object is activated, not
    /// only the first time.
    /// </summary>
    public void OnEnable()
	{
        SetUI();
	}

	void Update ()
	{
		// Refreshing every frame keeps the total coin label in step with coins added during the
		// countdowns.
		double nowGold = DataManager.GetData.commonInfo.coin;

        Label_Gold_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(nowGold);

        // Escape first closes the ImportCall popup when UIController.isResultBox is set. Otherwise
        // it acts like the play button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (UIController.isResultBox)
            {
				NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Popup_ImportCall);
            }
            else
            {
                OnClickButton_PlayTouch();
            }
        }

        // A click counts as a play tap only if the main camera's ray through the pointer hits
        // btn_Play's own Collider. This relies on a Collider on the button and a camera tagged
        // MainCamera.
        if (Input.GetMouseButtonDown(0) && btn_Play.gameObject.activeInHierarchy)
        {
            Collider coll = btn_Play.gameObject.GetComponent<Collider>();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (coll.Raycast(ray, out hit, float.MaxValue))
            {
                OnClickButton_PlayTouch();
            }
        }
    }

    public void OnDisable()
	{
		// SetUI enables the animator again only after it has reset labels and objects.
		m_Animator.enabled = false;
	}

    public override void OnDestroy()
    {
		UnregisterGameEvent ();
		base.OnDestroy();
	}

	public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type) {
		case GameEventType.SetResultGray:
		{
			// The bool payload shows or hides the gray overlay.
			img_Gray.SetActive (ge.ReadBool ());
		}
			break;

		case GameEventType.Update_Coin:
			double nowGold = DataManager.GetData.commonInfo.coin;
			Label_Gold_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold (nowGold);
			break;

		case GameEventType.InGame_Result:
			{
				LoadingEnd ();
			}
			break;

		case GameEventType.View_UnityAd:
			{
				// The payload is read in order: the ad type first, then for DOUBLE_REWARD an int
				// coin amount. The sender must write them in that order.
				UnityAdsType type = ge.ReadEnum<UnityAdsType>();

				if(type == UnityAdsType.INCOME5)
				{
					m_Animator.CrossFadeInFixedTime("ingame_result_play_btn", 0.0f, 1);
				}
				else if(type == UnityAdsType.DOUBLE_REWARD)
				{
					RewardCoin = ge.ReadInt();

					Label_Gold.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(RewardCoin);

					// Layer 1 returns to its default state while the double reward counts down.
					// DoubleRewardTimer brings the play-button state back afterwards.
					m_Animator.CrossFadeInFixedTime("ingame_result_play_btn_default", 0.0f, 1);
					StartCoroutine(DoubleRewardTimer());
				}
			}
			break;
		case GameEventType.Gold_Effect:
		{
			// Starts a 0.1 s motion on this object. Its callback plays the happy-point animation
			// on layer 4 only when it receives 0.
			Neon.MMotion.Begin (gameObject, 
				"HAPPY POINT EFFECT",
				0.1f, new System.Action<float>((float rt) => {
					if(rt == 0f)
					{
						m_Animator.CrossFadeInFixedTime("ingame_result_happy_point", 0.0f, 4);
					}
				})
			);
		}
			break;
		case GameEventType.Gold_Effect_End:
		{
			m_Animator.CrossFadeInFixedTime("ingame_result_ui_coin", 0.0f, 2);
		}
			break;
        }
    }

	void LoadingEnd()
	{
	}

	/// <summary>
	/// Labels here show the values before draining. Reward starts last so every mission and
	/// achievement update sees the full lastCoin and food.
	/// </summary>
	void SetUI()
	{
		m_Animator.enabled = false;
		Poop.SetActive(true);
        Gold.SetActive(true);

        ShowBonusBox();

        // Each enable after a victory adds one to InGamePlaySuccNum.
        if(DataManager.GetData.commonInfo.isVictory)
        {
            DataManager.GetData.commonInfo.InGamePlaySuccNum++;
        }

        DataManager.GetData.commonInfo.isLastReward = true;

		NJUtil.SetText (ref Label_Level, NJUtil.GetLevel ());
        Label_Lv.text = (DataManager.GetData.commonInfo.CurPositionIndex + 1).ToString();
        
		NJUtil.SetText (ref Label_Best, MonoSingleton<TableManager>.Instance.GetCaption ("cp_best"));

        cityindex = DataManager.GetData.commonInfo.curcityIndex;

        Label_Score.text = string.Format ("{0:#,0}", DataManager.GetData.commonInfo.lastScore);
        Label_BestScore.text = string.Format ("{0:#,0}", DataManager.GetData.commonInfo.highScore);

        double value = DataManager.GetData.commonInfo.GET_curCityFood () * DataManager.GetData.commonInfo.GetCityTable (cityindex).numtoton;

        value = DataManager.GetData.commonInfo.lastCoin;
        Label_Gold.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(value);


        // lastCoin is copied to SaveCoin here because Reward later drains lastCoin to zero.
        DataManager.GetData.commonInfo.SaveCoin = DataManager.GetData.commonInfo.lastCoin;

        int happyPoint = DataManager.GetData.commonInfo.Get_PlayerHappPointMax ();

		Label_HappyPoint.text = string.Format ("{0}/{1}", DataManager.GetData.commonInfo.curHappyPoint, happyPoint);
        // The bar fraction is current over max. For example, 30 of 120 gives 0.25.
        Bar_HappyPoint.Set((float)DataManager.GetData.commonInfo.curHappyPoint / (float)happyPoint, true);

        happyPoint = DataManager.GetData.commonInfo.GET_cityHappyPoint_MAX(cityindex);
        Label_CityHappyPoint.text = DataManager.GetData.commonInfo.citiesPoint[cityindex].ToString();
        double income = DataManager.GetData.commonInfo.coin;
        Label_Gold_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(income);

        income = DataManager.GetData.commonInfo.GetAllCityGold() / 3600;
        Label_Hour_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(income);
	
		Label_Income.gameObject.SetActive (false);

		// The multiplier label works as follows. A subscription alone shows X2. An active
		// InCome2Time shows X2, or X4 with a subscription. Otherwise an active InCome10Time shows
		// X10, or X20. When both timers are active, the last block overrides with X20, or X40. The
		// label stays hidden when none of these apply.
		remain2Time = DataManager.GetData.commonInfo.InCome2Time - NJUtil.GetTime ();
		remain5Time = DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime ();


		if (DataManager.GetData.commonInfo.isSubscription == true) {
			Label_Income.gameObject.SetActive (true);
			Label_Income.text = "X2";
		}
		if (remain2Time.TotalSeconds > 0 ) {
			Label_Income.gameObject.SetActive (true);
			if (DataManager.GetData.commonInfo.isSubscription == false) {
				Label_Income.text = "X2";
			} else {
				Label_Income.text = "X4";
			}
		} else if (remain5Time.TotalSeconds > 0) {
			Label_Income.gameObject.SetActive (true);
			if (DataManager.GetData.commonInfo.isSubscription == false) {
				Label_Income.text = "X10";
			} else {
				Label_Income.text = "X20";
			}
		}
		if (remain2Time.TotalSeconds > 0 && remain5Time.TotalSeconds > 0) {
			Label_Income.gameObject.SetActive (true);
			if (DataManager.GetData.commonInfo.isSubscription == false) {
				Label_Income.text = "X20";
			} else {
				Label_Income.text = "X40";
			}
		}

		// These stay hidden until Delay_SetUI reveals them once draining has finished.
		btn_Like.gameObject.SetActive (false);
		btn_Share.gameObject.SetActive (false);
		btn_Leaderboard.gameObject.SetActive (false);
		btn_Play.gameObject.SetActive (false);
		FX_Levelup.SetActive (false);

        grid_Reward.gameObject.SetActive(true);

        m_Animator.enabled = true;
		// The appear animation runs on layer 0. Reward later replaces it on the same layer.
		m_Animator.CrossFadeInFixedTime("ingame_result_appear", 0.0f, 0);

		DataManager.GetData.commonInfo.UpdateLeaderBoard_HighScore ();
		DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.MADPOOPER, DataManager.GetData.commonInfo.lastScore);

        if (DataManager.GetData.commonInfo.isVictory) {
			NJUtil.SendGameEvent(GameEventType.PlaySound, null, "ingame_toilet_run");
        }

        DataManager.GetData.commonInfo.isSkinBox = true;

        Screen_Texture.mainTexture = CommonInfo.LoadPNG();

        // Victory adds one gameplay mission step and reports the current city's city_index to the
        // city mission.
        if(DataManager.GetData.commonInfo.isVictory)
        {
			DataManager.GetData.commonInfo.UpdateMission(TableContext_Mission.Mission_Node.MissionType.gameplay, 1);
            DataManager.GetData.commonInfo.UpdateMission(TableContext_Mission.Mission_Node.MissionType.city, DataManager.GetData.commonInfo.GetCurrCityTable().city_index);
        }
        
        DataManager.GetData.commonInfo.UpdateMission (TableContext_Mission.Mission_Node.MissionType.score, DataManager.GetData.commonInfo.lastScore);
		DataManager.GetData.commonInfo.UpdateMission (TableContext_Mission.Mission_Node.MissionType.highscore, DataManager.GetData.commonInfo.lastScore);
        DataManager.GetData.commonInfo.UpdateMission(TableContext_Mission.Mission_Node.MissionType.deliver, DataManager.GetData.commonInfo.GET_curCityFood());
        DataManager.GetData.commonInfo.UpdateMission(TableContext_Mission.Mission_Node.MissionType.pill, DataManager.GetData.commonInfo.GET_curCityFood());

		DataManager.GetData.commonInfo.UpdateMission (TableContext_Mission.Mission_Node.MissionType.getmoney, DataManager.GetData.commonInfo.lastCoin);

        // While the tutorial is in use, the alarm turns on only once its step is past GiftTap.
        if (TutorialManager2.Use())
        {
            if (TutorialManager2.Instance.nowStep.value > TutorialManager2.STEP.GiftTap)
            {
                DataManager.GetData.commonInfo.isAlarmActive = true;
            }
        }
        else
        {
            DataManager.GetData.commonInfo.isAlarmActive = true;
        }
        StartCoroutine(Reward());
	}

    /// <summary>
    /// The box is shown only for a positive bonus. The text keeps one decimal, so 12.34 becomes
    /// "12.3%".
    /// </summary>
    public void ShowBonusBox()
    {
        float bonus = DataManager.GetData.commonInfo.GetInteriorBonus();

        uiBonus.SetActive(bonus > 0);
        Label_Bonus.text = string.Format("{0:0.0}%", bonus);
    }

	/// <summary>
	/// After 0.5 s, the layer 0 animation is chosen by reward. Coins and food play capsule_coin,
	/// coins alone play coin, and no coins play no_reward even if there is food.
	/// </summary>
	IEnumerator Reward ()
	{
		yield return new WaitForSeconds (0.5f);

		if (DataManager.GetData.commonInfo.lastCoin > 0) {
			NJUtil.SendGameEvent(GameEventType.PlaySound, null, "get_gold");
		}

		if (DataManager.GetData.commonInfo.GET_curCityFood () > 0) {
			NJUtil.SendGameEvent(GameEventType.PlaySound, null, "get_happypoint");
		}

		if (DataManager.GetData.commonInfo.lastCoin > 0)
		{
			if(DataManager.GetData.commonInfo.GET_curCityFood () > 0)
			{
				m_Animator.CrossFadeInFixedTime("ingame_result_capsule_coin", 0.0f, 0);
			}
			else
			{
				m_Animator.CrossFadeInFixedTime("ingame_result_coin", 0.0f, 0);
			}
		}
		else
		{
			m_Animator.CrossFadeInFixedTime("ingame_result_no_reward", 0.0f, 0);
		}

        int cityValue = DataManager.GetData.commonInfo.GET_curCityFood();

        // With a subscription and more than 20 food, the label shows the food minus 20 followed by
        // a green "(+20)" in NGUI color markup. For example, 35 shows as "15 [00ff00](+20)".
        if (DataManager.GetData.commonInfo.isSubscription == true && cityValue > 20)
        {
            Label_poop.text = cityValue - 20 + " [00ff00](+20)";
        }
        else
        {
            Label_poop.text = cityValue.ToString();
        }
        double value = DataManager.GetData.commonInfo.lastCoin;
        Label_Gold.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(value);

        // Every 0.1 s, half of each remaining amount is moved (integer division). A remainder of 1
        // is moved alone. The loop ends only when both amounts reach zero.
        while ( DataManager.GetData.commonInfo.lastCoin > 0  ||
                DataManager.GetData.commonInfo.GET_curCityFood () > 0   )
        {
            yield return new WaitForSeconds (0.1f);

            if (DataManager.GetData.commonInfo.lastCoin > 0) // 보유 코인 반영
            {
                if (DataManager.GetData.commonInfo.lastCoin == 1)
                {
                    DataManager.GetData.commonInfo.lastCoin -= 1;
					NJUtil.SendGameEvent(GameEventType.Gold_Effect, null, 1);
                }
                else
                {
                    // For example, lastCoin 10 sends Gold_Effect amounts 5, 2, 1, 1, 1 over five
                    // ticks and ends at 0.
                    int add = DataManager.GetData.commonInfo.lastCoin / 2;
                    DataManager.GetData.commonInfo.lastCoin -= add;
					NJUtil.SendGameEvent(GameEventType.Gold_Effect, null, add);
                }

				NJUtil.SendGameEvent(GameEventType.PlaySound, null, "coins");
            }

            // The value is re-read each tick because the previous tick lowered it. The check uses
            // GET_curCityFood while the decrement uses citiesFood[cityindex].
            cityValue = DataManager.GetData.commonInfo.GET_curCityFood ();
           
            if (cityValue > 0) // 도시 식량 반영
            {
                if (cityValue == 1)
                {
                    DataManager.GetData.commonInfo.citiesFood [cityindex] -= 1;
                    DataManager.GetData.commonInfo.UpdatePlayerHappyPoint (1);
                    DataManager.GetData.commonInfo.UpdateCityHappyPoint (cityindex, 1);

                    // One HappyPoint prefab instance is spawned under this object's parent on
                    // every food tick.
                    GameObject go = Instantiate (Resources.Load ("Prefabs/HappyPoint") as GameObject, this.transform.parent);
                }
                else
                {
                    // Each moved unit of food raises both the player's and the city's happy points
                    // by the same amount.
                    int add = DataManager.GetData.commonInfo.citiesFood [cityindex] / 2;
                    DataManager.GetData.commonInfo.citiesFood [cityindex] -= add;
                    DataManager.GetData.commonInfo.UpdatePlayerHappyPoint (add);
                    DataManager.GetData.commonInfo.UpdateCityHappyPoint (cityindex, add);

                    GameObject go = Instantiate (Resources.Load ("Prefabs/HappyPoint") as GameObject, this.transform.parent);
                }

				NJUtil.SendGameEvent(GameEventType.PlaySound, null, "get_happypoint");

                value = cityValue * DataManager.GetData.commonInfo.GetCityTable (cityindex).numtoton;
             
                int happyPoint = DataManager.GetData.commonInfo.Get_PlayerHappPointMax ();

				Label_HappyPoint.text = string.Format ("{0}/{1}", DataManager.GetData.commonInfo.curHappyPoint, happyPoint);
				// The tutorial receives the same happy-point text that is shown here.
				TutorialManager2.Instance.SetHappyPoint (Label_HappyPoint.text);
				Bar_HappyPoint.Set((float)DataManager.GetData.commonInfo.curHappyPoint / (float)happyPoint, true);

                happyPoint = DataManager.GetData.commonInfo.GET_cityHappyPoint_MAX (cityindex);
                Label_CityHappyPoint.text = DataManager.GetData.commonInfo.citiesPoint [cityindex].ToString ();
				value = DataManager.GetData.commonInfo.GetAllCityGold () / 3600;
				Label_Hour_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold (value);

                // While isLevelUp is set, every food tick refreshes the level labels and keeps the
                // level-up effect on.
                if (DataManager.GetData.commonInfo.isLevelUp == true)
                {
                    Label_Level.text = NJUtil.GetLevel();
	
					Label_Lv.text = (DataManager.GetData.commonInfo.CurPositionIndex + 1).ToString();

					FX_Levelup.SetActive (true);
                }
            }
        }

        // The screen pauses 2 s after draining before the buttons appear.
        yield return new WaitForSeconds (2f);

        Delay_SetUI ();
    }

    private void Delay_SetUI()
    {
		btn_Like.gameObject.SetActive (true);
		btn_Share.gameObject.SetActive (true);
		btn_Leaderboard.gameObject.SetActive (true);

        m_Animator.CrossFadeInFixedTime("ingame_result_play_btn", 0.0f, 1);

        // InGamePlayEndNum goes up here, once draining is done, and not when the screen opens.
        DataManager.GetData.commonInfo.InGamePlayEndNum++;

        // An interstitial is shown whenever the end count is a multiple of
        // ADMOB_INTERSTITAIL_INGAME_END.
        if (DataManager.GetData.commonInfo.InGamePlayEndNum % CommonInfo.ADMOB_INTERSTITAIL_INGAME_END == 0)
        {
            ADManager2.Instance.ViewInterstitail();
        }

        DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.HAPPYPOINT, DataManager.GetData.commonInfo.curHappyPoint);
        DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.CEO, DataManager.GetData.commonInfo.CurPositionIndex);

        // The promotion popup opens after the achievements are updated, whenever isLevelUp is
        // still set.
        if (DataManager.GetData.commonInfo.isLevelUp)
        {
			NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_Promoted);
        }

        if (TutorialManager2.Use())
            TutorialManager2.Instance.FOCUS_Result();

    }
	public void OnClickButton_Play()
	{
		DebugPanel.Log("## Touch Play ##");
	}

	/// <summary>
	/// In the tutorial, RELEASE_Result is always called. The tap then stops there when the player
	/// is in Clear state and the step is ResultCoin.
	/// </summary>
	public void OnClickButton_PlayTouch()
	{
		if (TutorialManager2.Use ()) {
			
			bool no_play  = 
					EventSingleton<Player>.Instance.m_currentState == Player.PlayerState.Clear &&
					TutorialManager2.Instance.nowStep.value == TutorialManager2.STEP.ResultCoin;

			TutorialManager2.Instance.RELEASE_Result ();
			if (no_play)
				return;
		}
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

        // Run data is reset before the UI closes. SetUserData then persists the result.
        DataManager.GetData.commonInfo.DataInit();
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Result);

        DataManager.SetUserData();

    }

	public void OnClickButton_Like()
	{
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

		Application.OpenURL ("https://page.example/toilet-dash/");
    }

	public void OnClickButton_Share()
	{
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");
        string shareText = MonoSingleton<TableManager>.Instance.GetCaption("share_gameplay_desc");
        string hashtag = MonoSingleton<TableManager>.Instance.GetCaption("share_gameplay_hashtag");
        // This is the same ScreenShot.png path under persistentDataPath that OnScreenSuccess
        // shares.
        string ImagePath = Application.persistentDataPath + "/ScreenShot.png";

        SocialConnector.SocialConnector.Share(shareText, hashtag, ImagePath);
    }

    /// <summary>
    /// Calls ObjectManager's EndScreen, then shares with fixed text and hashtag instead of the
    /// table captions.
    /// </summary>
    void OnScreenSuccess()
    {
        EventSingleton<ObjectManager>.Instance.EndScreen();
		string shareText = "#TOILETDASH!";
		string hashtag = "#RUN FOR A PROMOTION#";
		string ImagePath = Application.persistentDataPath + "/ScreenShot.png";

        SocialConnector.SocialConnector.Share(shareText, hashtag, ImagePath);
    }

	public void OnClickButton_Leaderboard()
	{
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");
		// The callback passed to the leaderboard UI does nothing.
		EventSingleton<GameServiceManager>.Instance.ShowLeaderBoardUI (() => {
		});
	}

    /// <summary>
    /// Halves RewardCoin once per frame rather than every 0.1 s, and Label_Gold shows what is left.
    /// For example, 6 sends 3, 1, 1, 1. After 2 s, layer 1 returns to the play-button animation.
    /// </summary>
    IEnumerator DoubleRewardTimer ()
	{
		yield return new WaitForSeconds (0.01f);

		m_Animator.CrossFadeInFixedTime("ingame_result_coin", 0.0f, 0);

		yield return new WaitForSeconds (0.5f);

        while (RewardCoin > 0 )
        {
            yield return new WaitForEndOfFrame();

            if (RewardCoin > 0)
            {
                if (RewardCoin == 1)
                {
                    RewardCoin -= 1;
					NJUtil.SendGameEvent(GameEventType.Gold_Effect, null, 1);
                }
                else
                {
                    int add = RewardCoin / 2;
                    RewardCoin -= add;
					NJUtil.SendGameEvent(GameEventType.Gold_Effect, null, add);
                }

                double value = RewardCoin;
                Label_Gold.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(value);
            }
        }

		yield return new WaitForSeconds (2f);

		m_Animator.CrossFadeInFixedTime("ingame_result_play_btn", 0.0f, 1);
	}
}
