/*
 * Drives the stage map screen. SetUI fills the level, happy-point, gold, hourly-gold and
 * next-city-cost labels from DataManager.GetData.commonInfo and runs a once-per-second countdown
 * for the double-income period. HandleGameEvent refreshes parts of that view on coin, city, ad and
 * loading events. Pressing Next spends the move cost, scrolls the SpringPanel to the next city,
 * and animates either a car tween within a category or a Bezier airplane flight to a new category;
 * both paths end in MoveEnd, which records the new city, fires an unlock event and redraws the
 * labels. ReturnStagePositionX maps a city index to the panel x coordinate used by the scrolling,
 * car placement and tween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageMap : UIMaster
{
    public UILabel Label_HappyPoint;
    public UILabel Label_Gold_Num;
    public UILabel Label_Hour_Num;
    public UILabel Label_StageGold;
    public UILabel Label_Level;
    public UILabel Label_Lv;
    public UILabel Label_Income;
    public UILabel Label_IncomeUI;
    public UISprite img_StageButton;
    public UISprite icon_Gold;

    public UIProgressBar Bar_HappyPoint;

    public GameObject Airplane;
    public GameObject Car;
    public GameObject Button_Next;
    public GameObject ScrollPanel;
    public GameObject TutoObject;
    public GameObject AlarmObject;
    public GameObject IncomeObject;
    public GameObject FX_x2;
    public GameObject tuto_Gray;

    public UIAnchor uiTopLeft;
    public UIAnchor uiLeft;
    public UIAnchor uiTopRight;
    public UIAnchor uiRight;

    /// <summary>
    /// These four control points of the airplane's cubic curve are set in OnClickButton_Next and
    /// read by Bezier.
    /// </summary>
    Vector3 p0;
    Vector3 p1;
    Vector3 p2;
    Vector3 p3;
    /// <summary>
    /// This is the curve parameter at which the flight ends; it is set to 1, the end point p3.
    /// </summary>
    float t;

    /// <summary>
    /// This is the time left on InCome2Time; SetUI and Timer overwrite it, and Timer loops while it
    /// is positive.
    /// </summary>
    TimeSpan remainTime;
    TimeSpan remain2Time;
    TimeSpan remain5Time;

    public override void Awake()
    {
        base.Awake();
        NJUtil.Resize4vs3(this.transform);

        RegisterGameEvent(GameEventType.AD_Reward_Refresh);
        RegisterGameEvent(GameEventType.StageLoadingEnd);
        RegisterGameEvent(GameEventType.View_UnityAd);
        RegisterGameEvent(GameEventType.Update_Coin);
        RegisterGameEvent(GameEventType.ChangeCity);
        RegisterGameEvent(GameEventType.Close_UI);

        // The anchors are nudged inward only on screens no wider than 16:9, with 0.01 of
        // tolerance. For example, 1920x1080 gives 1.778, which is at most 1.788, so the offsets
        // apply; 2340x1080 gives 2.17, so they do not.
        float currentAspectRatio = (float)Screen.width / (float)Screen.height;

        float TargetAspectRatio_2 = (float)16.0 / (float)9.0;

        if (currentAspectRatio <= TargetAspectRatio_2 + 0.01f)
        {
            // The x offsets move the left anchors 20 pixels right and the right anchors 20 pixels
            // left; the top ones also drop 6 pixels.
            uiTopLeft.pixelOffset = new Vector2(20f, -6f);
            uiLeft.pixelOffset = new Vector2(20f, 0f);
            uiTopRight.pixelOffset = new Vector2(-20f, -6f);
            uiRight.pixelOffset = new Vector2(-20f, 0f);
        }
    }

    public void OnEnable()
    {
        SetUI();
    }

    public void OnDisable()
    {
    }

    public override void OnDestroy()
    {
        this.UnregisterGameEvent();
        base.OnDestroy();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.StageMap);
        }


        // The gold label is rewritten every frame from the coin value, as well as on Update_Coin
        // events.
        double goldNum = DataManager.GetData.commonInfo.coin;
        Label_Gold_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(goldNum);
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.View_UnityAd:
                {
                    UnityAdsType type = ge.ReadEnum<UnityAdsType>();
                    if (type == UnityAdsType.INCOME2)
                    {
                        SetUI();
                    }
                }
                break;
            case GameEventType.ChangeCity:
                {
                    int CurrentMapNumber = DataManager.GetData.commonInfo.curcityIndex;

                    // The target is negated because moving the panel left by a city's x brings
                    // that city into view.
                    Vector3 cityTarget = new Vector3(-ReturnStagePositionX(CurrentMapNumber), 0, 0);


                    ScrollPanel.GetComponent<SpringPanel>().enabled = true;
                    ScrollPanel.GetComponent<SpringPanel>().target = cityTarget;

                    // A nonzero AlarmCity overrides the current city, so the panel scrolls to the
                    // alarm city instead; the spring is disabled while its target is swapped.
                    if (DataManager.GetData.commonInfo.AlarmCity != 0)
                    {
                        ScrollPanel.GetComponent<SpringPanel>().enabled = false;

                        Vector3 alarmTarget = new Vector3(-ReturnStagePositionX(DataManager.GetData.commonInfo.AlarmCity), 0, 0);
                        ScrollPanel.GetComponent<SpringPanel>().target = alarmTarget;
                        ScrollPanel.GetComponent<SpringPanel>().enabled = true;
                    }
                }
                break;
            case GameEventType.AD_Reward_Refresh:
                break;
            case GameEventType.StageLoadingEnd:
                {
                    int curcityindex = DataManager.GetData.commonInfo.curcityIndex;

                    // y -74 is the road height also used by the car tween in OnClickButton_Next.
                    Car.transform.localPosition = new Vector3(ReturnStagePositionX(curcityindex), -74, 0);
                }
                break;
            case GameEventType.Update_Coin:
                {
                    double goldNum = DataManager.GetData.commonInfo.coin;
                    Label_Gold_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(goldNum);
                    // Red marks a next city that cannot yet be unlocked, and yellow one that can;
                    // SetUI and MoveEnd use the same rule.
                    if (DataManager.GetData.commonInfo.CheckNextCityUnlock() == false)
                    {
                        Label_StageGold.color = Color.red;
                    }
                    else
                    {
                        Label_StageGold.color = Color.yellow;
                    }
                }
                break;
            case GameEventType.Close_UI:
                {
                    PrefabName target_prefabName = ge.ReadEnum<PrefabName>();

                    // Close_UI is broadcast for every prefab, so only this screen's own close
                    // clears isStage and closes the two popups that StageManager flags as open.
                    if (target_prefabName.Equals(PrefabName.StageMap))
                    {
                        EventSingleton<GameManager>.Instance.isStage = false;
                        if (MonoSingleton<StageManager>.Instance.isPopup)
                        {
                            // isPopup is set by OnClickButton_x2, so the import-call popup opened
                            // from this map closes along with it.
                            NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Popup_ImportCall);
                        }

                        if (MonoSingleton<StageManager>.Instance.isAlarm)
                        {
                            NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.Lobby_Popup_AD_Reward);
                        }
                    }
                }
                break;
            default:
                // Unhandled event types leave without doing anything.
                return;
        }
    }

    void SetUI()
    {
        TutorialManager2.mode = TutorialManager2.MODE.StageMap;

        TutoObject.SetActive(false);

        NJUtil.SetText(ref Label_Level, NJUtil.GetLevel());
        Label_Lv.text = (DataManager.GetData.commonInfo.CurPositionIndex + 1).ToString();

        int happypointmax = DataManager.GetData.commonInfo.Get_PlayerHappPointMax();

        Label_HappyPoint.text = string.Format("{0}/{1}", DataManager.GetData.commonInfo.curHappyPoint, happypointmax);

        // The bar takes a 0 to 1 fraction; for example, 30 of 120 happy points gives 0.25.
        Bar_HappyPoint.Set((float)DataManager.GetData.commonInfo.curHappyPoint / (float)happypointmax, true);

        double goldNum = DataManager.GetData.commonInfo.coin;

        Label_Gold_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(goldNum);

        // The total from GetAllCityGold is divided by 3600 for the hour label, so a total of 7200
        // shows as 2.
        goldNum = DataManager.GetData.commonInfo.GetAllCityGold() / 3600;
        Label_Hour_Num.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(goldNum);

        goldNum = DataManager.GetData.commonInfo.GET_NextCityMoveGold();

        Label_StageGold.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(goldNum);


        // A zero move cost shows the "free" caption without the gold icon, and the label sits at x
        // 59 instead of 69.
        if (goldNum == 0)
        {
            icon_Gold.gameObject.SetActive(false);
            Label_StageGold.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_free");
            Label_StageGold.transform.localPosition = new Vector3(59f, 0f, 0f);
        }
        else
        {
            icon_Gold.gameObject.SetActive(true);
            Label_StageGold.transform.localPosition = new Vector3(69f, 0f, 0f);
        }

        if (DataManager.GetData.commonInfo.CheckNextCityUnlock() == false)
        {
            Label_StageGold.color = Color.red;
            AlarmObject.SetActive(false);
        }
        else
        {
            Label_StageGold.color = Color.yellow;
            AlarmObject.SetActive(true);
        }


        Airplane.SetActive(false);
        Car.SetActive(false);

        // CheckNextCity is true when the furthest owned city is the last one in its category; the
        // button sprite then loses its "here" variant.
        if (!CheckNextCity())
        {
            img_StageButton.spriteName = "Icon_Stage_here";
        }
        else
        {
            img_StageButton.spriteName = "Icon_Stage";
        }


        IncomeObject.SetActive(false);
        Label_Income.gameObject.SetActive(false);
        FX_x2.SetActive(true);
        // A positive remainder means the double-income period is still running. The countdown
        // label is then shown and FX_x2 is hidden; otherwise FX_x2 stays visible.
        remainTime = DataManager.GetData.commonInfo.InCome2Time.Subtract(NJUtil.GetTime());
        if (remainTime.TotalSeconds > 0)
        {
            IncomeObject.SetActive(true);
            Label_Income.gameObject.SetActive(true);
            int hour = remainTime.Hours,
                minute = remainTime.Minutes,
                second = remainTime.Seconds;
            // The time is shown as zero-padded parts; 1 h 5 min 9 s becomes "01H 05M 09S".
            string time = string.Format("{0:D2}H {1:D2}M {2:D2}S", hour, minute, second);

            NJUtil.SetText(ref Label_Income, time);
            // The running countdown is stopped before a new one starts, so repeated SetUI calls
            // never leave two Timer loops updating the label.
            StopCoroutine("Timer");
            StartCoroutine("Timer");

            FX_x2.SetActive(false);
        }

        Label_IncomeUI.gameObject.SetActive(false);



        remain2Time = DataManager.GetData.commonInfo.InCome2Time.Subtract(NJUtil.GetTime());
        remain5Time = DataManager.GetData.commonInfo.InCome10Time.Subtract(NJUtil.GetTime());

        if (TutorialManager2.Use())
        {
            TutorialManager2.Instance.FOCUS_LOBBY();
        }
    }

    IEnumerator Timer()
    {
        // Each pass recomputes the remainder from the clock instead of subtracting one second, so
        // the label stays correct even if frames or waits run late.
        while (remainTime.TotalSeconds > 0)
        {
            remainTime = DataManager.GetData.commonInfo.InCome2Time.Subtract(NJUtil.GetTime());
            int hour = remainTime.Hours,
            minute = remainTime.Minutes,
            second = remainTime.Seconds;
            string time = string.Format("{0:D2}H {1:D2}M {2:D2}S", hour, minute, second);
            Label_Income.text = time;

            yield return new WaitForSeconds(1);
        }

        // Once the period ends, SetUI runs again with a non-positive remainder, which hides the
        // countdown, shows FX_x2 and does not restart Timer.
        SetUI();
    }

    public void OnClickButton_x2()
    {
        TutorialManager2.UseCheckRelease();

        // UseOK is cleared before the popup opens, and ChangePOPUP then switches it to the INCOME2
        // content.
        InGame_Popup_ImportCall.UseOK = false;
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Popup_ImportCall);
        NJUtil.SendGameEvent(GameEventType.ChangePOPUP, null, ImportantCallType.INCOME2);
        // This flag lets the Close_UI handler close the import-call popup when the map itself
        // closes.
        MonoSingleton<StageManager>.Instance.isPopup = true;

    }

    public void OnClickButton_Option()
    {
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_Option);
    }

    public void OnClickButton_Close()
    {
        TutorialManager2.UseCheckRelease();
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.StageMap);
    }

    public void OnClickButton_Next()
    {
        if (DataManager.GetData.commonInfo.CheckNextCityUnlock() == false)
        {
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "fail_001");
            int categoryIndex = DataManager.GetData.commonInfo.GET_PostionInfo().category_index;
            // A next city beyond the current position's category index needs a promotion;
            // otherwise a tooltip appears only when coins are short. The fail sound plays in every
            // locked case.
            if (DataManager.GetData.commonInfo.GET_NextCityIndex() > categoryIndex)
            {
                NJUtil.SendGameEvent(GameEventType.BigTooltip, null, "cp_Promotion_required2");
            }
            else
            {
                if (DataManager.GetData.commonInfo.GET_NextCityMoveGold() > DataManager.GetData.commonInfo.coin)
                {
                    NJUtil.SendGameEvent(GameEventType.BigTooltip, null, "cp_notenoughcoins");
                }
            }
            return;
        }

        if (TutorialManager2.Use())
        {
            TutorialManager2.UseCheckRelease();
            if (TutorialManager2.Instance.tapMoveBranch.value)
            {
                TutoObject.SetActive(false);
            }
        }
        else
        {
            // Outside TutorialManager2, the one-time stage tutorial flag is cleared on the first
            // successful move.
            if (DataManager.GetData.commonInfo.isStageTutorial)
            {
                DataManager.GetData.commonInfo.isStageTutorial = false;
                TutoObject.SetActive(false);
            }
        }

        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

        // Next is hidden for the whole animation and shown again only in MoveEnd, so a second tap
        // cannot start another move.
        Button_Next.SetActive(false);

        // The move cost is taken as soon as the animation starts, but ownership of the next city
        // is only recorded later in MoveEnd.
        DataManager.GetData.commonInfo.UpdateCoin(-DataManager.GetData.commonInfo.GET_NextCityMoveGold());

        Button_Next.gameObject.SetActive(false);
        int maxCityIdx = DataManager.GetData.commonInfo.maxcityIndex;
        int nextCityIdx = DataManager.GetData.commonInfo.GET_NextCityIndex();

        int category = DataManager.GetData.commonInfo.GET_CityCategory(maxCityIdx);
        int category2 = DataManager.GetData.commonInfo.GET_CityCategory(nextCityIdx);

        int categoryIdx1 = 0;
        int categoryIdx2 = 0;

        float posx = ReturnStagePositionX(nextCityIdx);

        ScrollPanel.GetComponent<SpringPanel>().enabled = true;
        ScrollPanel.GetComponent<SpringPanel>().target = new Vector3(-posx, 0, 0);

        // The category ids are turned into row positions in city_category_table, because
        // GET_StagePosX takes a row position. An id not found leaves row 0.
        for (int i = 0; i < MonoSingleton<TableManager>.Instance.city_category_table.city_category.Count; ++i)
        {
            if (category == MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].index)
            {
                categoryIdx1 = i;
            }

            if (category2 == MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].index)
            {
                categoryIdx2 = i;
            }
        }


        // Crossing into a new category uses the airplane; moving within one uses the car.
        if (CheckNextCity())
        {
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "plane_engine");
            // The plane flies between category stage origins, so it leaves out the per-spot and
            // 56-pixel offsets that ReturnStagePositionX adds.
            float defaultX = -383f;

            float posX1 = defaultX + MonoSingleton<StageManager>.Instance.GET_StagePosX(categoryIdx1);
            float posX2 = defaultX + MonoSingleton<StageManager>.Instance.GET_StagePosX(categoryIdx2);

            Airplane.SetActive(true);

            p0 = new Vector3(posX1, 0, 0);
            // Both middle control points are raised to 400, so the path arcs upward between the
            // two stages and lands back at y 0.
            p1 = new Vector3(posX1, 400, 0);
            p2 = new Vector3(posX2, 400, 0);
            p3 = new Vector3(posX2, 0, 0);

            t = 1.0f;

            Airplane.transform.localPosition = p0;

            StartCoroutine(Bezier(categoryIdx1 + 1));
        }
        else
        {
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "car_horn");

            Car.gameObject.SetActive(true);
            TweenPosition tween = Car.GetComponent<TweenPosition>();
            tween.ResetToBeginning();
            tween.from = new Vector3(ReturnStagePositionX(maxCityIdx), -74, 0);
            tween.to = new Vector3(ReturnStagePositionX(nextCityIdx), -74, 0);
            tween.duration = 1.0f;

            tween.PlayForward();
            tween.eventReceiver = this.gameObject;
            // When the one-second tween ends, NGUI calls MoveEnd on this object by name, which
            // completes the car move.
            tween.callWhenFinished = "MoveEnd";

            tween.StopAllCoroutines();
        }
    }

    void MoveEnd()
    {
        Button_Next.SetActive(true);

        // The category is read before and after UPDATE_OwnedCity; if it changed, Unlock_Category
        // is sent, and otherwise Unlock_City.
        int category = DataManager.GetData.commonInfo.GET_CityCategory(DataManager.GetData.commonInfo.maxcityIndex);
        int nextcity = DataManager.GetData.commonInfo.GET_NextCityIndex();
        DataManager.GetData.commonInfo.UPDATE_OwnedCity(nextcity);

        int newCategory = DataManager.GetData.commonInfo.GET_CityCategory(DataManager.GetData.commonInfo.maxcityIndex);

        if (category != newCategory)
        {
            NJUtil.SendGameEvent(GameEventType.Unlock_Category, null, newCategory);
        }
        else
        {
            NJUtil.SendGameEvent(GameEventType.Unlock_City, null, nextcity);
        }


        int categoryIdx = 0;

        for (int i = 0; i < MonoSingleton<TableManager>.Instance.city_category_table.city_category.Count; ++i)
        {
            if (DataManager.GetData.commonInfo.GET_CityCategory(DataManager.GetData.commonInfo.maxcityIndex) == MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].index)
            {
                categoryIdx = i;
                break;
            }
        }

        Car.gameObject.SetActive(false);
        Button_Next.gameObject.SetActive(true);


        // The cost label, its colour, the alarm and the stage sprite are recomputed, because
        // maxcityIndex has just advanced.
        double goldNum = DataManager.GetData.commonInfo.GET_NextCityMoveGold();

        Label_StageGold.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(goldNum);

        if (DataManager.GetData.commonInfo.CheckNextCityUnlock() == false)
        {
            Label_StageGold.color = Color.red;
            AlarmObject.SetActive(false);
        }
        else
        {
            Label_StageGold.color = Color.yellow;
            AlarmObject.SetActive(true);
        }

        if (!CheckNextCity())
        {
            img_StageButton.spriteName = "Icon_Stage_here";
        }
        else
        {
            img_StageButton.spriteName = "Icon_Stage";
        }

        NJUtil.SetText(ref Label_Level, NJUtil.GetLevel());
        Label_Lv.text = (DataManager.GetData.commonInfo.CurPositionIndex + 1).ToString();


        MonoSingleton<StageManager>.Instance.RefreshStageMap();

        // The OFFICE achievement is fed the new count of owned cities.
        DataManager.GetData.achievementInfo.UpdateData(MonoSingleton<TableManager>.Instance.achievement_table.achievement_list, AchievementType.OFFICE, DataManager.GetData.commonInfo.ownedCityList.Count);
    }

    IEnumerator Bezier(int nextCategory)
    {
        float time = 0;


        while (true)
        {
            yield return new WaitForEndOfFrame();

            // Time advances at half the frame time, so reaching t = 1 takes about two seconds of
            // flight.
            time += Time.deltaTime * 0.5f;
            Airplane.transform.localPosition = GetPointOnBezierCurve(p0, p1, p2, p3, time);


            // The last frame can push time slightly past 1 before the loop ends.
            if (time >= t)
            {
                break;
            }
        }
        // The new category event gets the row position plus one, then the plane stays visible for
        // two more seconds before MoveEnd runs.
        MonoSingleton<StageManager>.Instance.EventNewCategory(nextCategory);
        yield return new WaitForSeconds(2);
        Airplane.SetActive(false);
        MoveEnd();
        var curcityindex = DataManager.GetData.commonInfo.curcityIndex;
        // The car is moved to the current city after the flight, because no tween placed it there.
        Car.transform.localPosition = new Vector3(ReturnStagePositionX(curcityindex), -74, 0);
        StopCoroutine(Bezier(nextCategory));
    }

    /// <summary>
    /// This is the cubic Bernstein form, where t = 0 gives p0 and t = 1 gives p3. At t = 0.5 the
    /// weights are 1/8, 3/8, 3/8 and 1/8, so the flight path (x1,0),(x1,400),(x2,400),(x2,0) peaks
    /// at ((x1+x2)/2, 300).
    /// </summary>
    Vector3 GetPointOnBezierCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        //참조 : https://en.wikipedia.org/wiki/B%C3%A9zier_curve#Cubic_B.C3.A9zier_curves
        float u = (1 - t) * 1;
        float t2 = t * t;

        float u2 = u * u;
        float u3 = u2 * u;

        float t3 = t2 * t;

        Vector3 result =
            (u3) * p0 +
            (3 * u2 * t) * p1 +
            (3 * u * t2) * p2 +
            (t3) * p3;

        return result;
    }

    bool CheckNextCity()
    {
        // This returns true only when maxcityIndex is found at the last position of its category's
        // list. A city not in the list gives false.
        int cateogoryInt = DataManager.GetData.commonInfo.GET_CityCategory();

        List<int> list = DataManager.GetData.commonInfo.City_Category_List[cateogoryInt];
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] == DataManager.GetData.commonInfo.maxcityIndex)
            {
                if (i == list.Count - 1)
                {
                    return true;
                }

            }
        }

        return false;
    }

    /// <summary>
    /// The x coordinate is -383 + 170 per spot + 56 + the category's stage x. For example, the
    /// third city (spot 2) in a category whose stage x is 1000 gives -383 + 340 + 56 + 1000 = 1013.
    /// </summary>
    float ReturnStagePositionX(int _index)
    {
        float returnValue = 0;
        int spotIndex = 0;
        int categoryIdx = 0;

        int cateogoryInt = DataManager.GetData.commonInfo.GET_CityCategory(_index);
        // Neither loop breaks, so the last match wins, and an index not found keeps position 0.
        for (int j = 0; j < MonoSingleton<TableManager>.Instance.city_category_table.city_category.Count; ++j)
        {
            if (cateogoryInt == MonoSingleton<TableManager>.Instance.city_category_table.city_category[j].index)
            {
                categoryIdx = j;
            }
        }
        List<int> list = DataManager.GetData.commonInfo.City_Category_List[cateogoryInt];
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] == _index)
            {
                spotIndex = i;
            }
        }

        var defaultX = -383f;

        var spotX = spotIndex * 170f;
        var firstSpotX = 56f;
        var stageX = MonoSingleton<StageManager>.Instance.GET_StagePosX(categoryIdx);

        returnValue = defaultX + spotX + firstSpotX + stageX;

        return returnValue;
    }
}
