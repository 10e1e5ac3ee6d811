/*
 * Shows one popup whose content is chosen by CallType: timed income boosts, a bonus reward, a free
 * skin or dress and their follow-up screens, or a level-up notice. A ChangePOPUP event sets
 * CallType and calls SetUI, which resets every widget and then fills in that case. The watch
 * button plays a rewarded video. On success the reward is written to DataManager and View_UnityAd
 * is sent, which HandleGameEvent receives to switch to an END state, redraw or close. With UseOK
 * set, an OK button grants the same rewards without a video. Active boosts run the Timer
 * coroutine, which shares remainTime with SetUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGame_Popup_ImportCall : UIMaster
{
    /// <summary>
    /// Static, so it applies to every instance. When true, the OK button replaces the watch button
    /// and OnClickButton_OK grants rewards with no video. OnEnable and SetUI read it, and nothing
    /// here writes it.
    /// </summary>
    public static bool UseOK = false;

    public UILabel Label_Title;
    public UILabel Label_Description_b;
    public UILabel Label_Description_s;
    public UILabel Label_Watch;
    public GameObject Button_Watch;
    public GameObject Button_OK;
    public GameObject Button_Close;
    public GameObject SkinObject;
    public GameObject FX_Levelup;

    public UISprite img_Head;
    public UISprite img_Hair;
    public UISprite img_Hat;
    public UISprite img_Mustache;
    public UISprite img_Glass;
    public UISprite img_Closet;

    public GameObject Goldx2;
    public GameObject Goldx10;

    public UILabel Label_Gold2_Gold;
    public UILabel Label_Gold2_Description;
    public UILabel Label_Gold10_Time;
    public UILabel Label_Gold10_Description_s;
    public UILabel Label_Gold10_Description_b;

    /// <summary>
    /// Sprite name of the offered dress. It is read from the ChangePOPUP payload only for BUY_DRESS
    /// and kept afterwards, so BUY_DRESS_END and the cloth lookup in the click handlers reuse it.
    /// </summary>
    private string str_Dress;
    /// <summary>
    /// Time left on the active income boost. SetUI sets it and Timer keeps recomputing it; the
    /// countdown loop ends once it is no longer positive.
    /// </summary>
    private TimeSpan remainTime;

    /// <summary>
    /// Selects the layout in SetUI and the action in the click handlers. ChangePOPUP events set it,
    /// and so does HandleGameEvent after a skin or dress video.
    /// </summary>
    private ImportantCallType CallType;

    public override void Awake()
    {
        base.Awake();

        NJUtil.Resize4vs3(this.transform);
    }

    public void OnEnable()
    {
        // Subscribes each time the popup is enabled; the only unsubscription is in OnDestroy.
        RegisterGameEvent(GameEventType.View_UnityAd);
        RegisterGameEvent(GameEventType.ChangePOPUP);

        // Exactly one of the watch and OK buttons is shown, depending on the static flag.
        Button_Watch.SetActive(!UseOK);
        Button_OK.SetActive(UseOK);
    }

    public void OnDisable()
    {
        // Stops the coroutine by name, which matches the string form of StartCoroutine used in
        // SetUI, so a countdown does not keep running while the popup is hidden.
        StopCoroutine("Timer");
        // Clears the flag that the INCOME5, DOUBLE_REWARD and BUY_SKIN layouts set.
        UIController.isResultBox = false;
    }

    void Update()
    {
        // The back key closes the popup in every state, including the ones that hide Button_Close.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnClickButton_Close();
        }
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
            // This popup's own video callbacks and OK handler send this event after the reward
            // data is written, so SetUI here already sees the new state.
            case GameEventType.View_UnityAd:
                UIController.isUnityAds = false;
                UnityAdsType eType = ge.ReadEnum<UnityAdsType>();
                // A granted skin or dress switches to its END layout, whose button only closes.
                if (eType == UnityAdsType.BUYSKIN)
                {
                    CallType = ImportantCallType.BUY_SKIN_END;
                    SetUI();
                }
                else if (eType == UnityAdsType.BUYDRESS)
                {
                    CallType = ImportantCallType.BUY_DRESS_END;
                    SetUI();

                    // 스테이지 갱신
                    StageManager.Instance.RefreshStageMap();
                }
                else if (eType == UnityAdsType.INCOME2)
                {
                    // CallType is still INCOME2 here, so the SetUI call below finds InCome2Time in
                    // the future and shows the countdown in place of the buttons.
                    FaceBookManager.Instance.Send_FaceBookLog("Double the salary");
                    SetUI();
                }
                else if (eType == UnityAdsType.INCOME5)
                {
                    FaceBookManager.Instance.Send_FaceBookLog("Ten times salary");
                    // INCOME5 and DOUBLE_REWARD close the popup once the reward is granted, rather
                    // than redrawing it.
                    OnClickButton_Close();
                }
                else if (eType == UnityAdsType.DOUBLE_REWARD)
                {
                    OnClickButton_Close();
                }
                break;
            case GameEventType.ChangePOPUP:
                // The payload is read in order: the enum first and, only for BUY_DRESS, a string
                // after it. The sender must write them in that order.
                CallType = ge.ReadEnum<ImportantCallType>();
                if (CallType == ImportantCallType.BUY_DRESS)
                {
                    str_Dress = ge.ReadString();
                }
                SetUI();
                
                break;
        }
    }

    private void SetUI()
    {
        // Starts loading an ad so that one is ready if the watch button is pressed.
        ADManager2.Instance.PreFetchVideo();

        // Every label, image and panel is reset first so nothing from the previous CallType
        // remains; each case then turns on only what it needs.
        Label_Title.text = string.Empty;
        Label_Watch.text = string.Empty;
        // The 24-unit offset leaves room for the icon shown as the watch button's first child. The
        // END and LEVEL_UP cases hide that child and move the label back to 0.
        Label_Watch.transform.localPosition = new Vector3(24f, 0f, 0f);
        Label_Description_b.text = string.Empty;
        Label_Description_s.text = string.Empty;
        Label_Gold10_Description_b.text = string.Empty;
        Label_Gold10_Description_s.text = string.Empty;
        Label_Gold2_Gold.text = string.Empty;
        Label_Gold2_Description.text = string.Empty;

        UIAtlas skinAtlas = SkinController.Instance.LoadAtlas("Lobby_Common");

        // Re-shows the icon that the END and LEVEL_UP cases hide, because the same instance can
        // later be switched back to an ad offer.
        Button_Watch.transform.GetChild(0).gameObject.SetActive(true);

        Button_Watch.SetActive(!UseOK);
        Button_OK.SetActive(UseOK);

        // Close is shown by default. BUY_SKIN_END and LEVEL_UP hide it, so their own button or the
        // back key is the only way out.
        Button_Close.SetActive(true);

        SkinObject.SetActive(false);
        Goldx10.SetActive(false);
        Goldx2.SetActive(false);

        img_Head.gameObject.SetActive(false);
        img_Hair.gameObject.SetActive(false);
        img_Hat.gameObject.SetActive(false);
        img_Mustache.gameObject.SetActive(false);
        img_Glass.gameObject.SetActive(false);
        img_Closet.gameObject.SetActive(false);

        FX_Levelup.gameObject.SetActive(false);

        switch (CallType)
        {
            case ImportantCallType.INCOME2:
                Goldx2.SetActive(true);
                NJUtil.SetText(ref Label_Title, TableManager.Instance.GetCaption("cp_importantcall")); //Important call
                NJUtil.SetText(ref Label_Description_b, TableManager.Instance.GetCaption("cp_income_x_sub_001")); // You Earn 2x Gold You Earn 2x Gold You Earn 2x Gold
                NJUtil.SetText(ref Label_Description_s, TableManager.Instance.GetCaption("cp_income_x_sub_002")); // For 30 minutes. For 30 minutes. For 30 minutes.
                NJUtil.SetText(ref Label_Watch, TableManager.Instance.GetCaption("cp_watch"));

                NJUtil.SetText(ref Label_Gold2_Gold, TableManager.Instance.GetCaption("cp_income_x_sub_001")); // You Earn 2x Gold You Earn 2x Gold You Earn 2x Gold
                NJUtil.SetText(ref Label_Gold2_Description, TableManager.Instance.GetCaption("cp_income_x_sub_002")); // For 30 minutes. For 30 minutes. For 30 minutes.

                Button_Watch.SetActive(!UseOK);
                Button_OK.SetActive(UseOK);

                // Example: if InCome2Time is 10:30:00 and NJUtil.GetTime() returns 10:00:15,
                // remainTime is 29m45s, both buttons are hidden and the label reads "00H 29M 45S".
                // A zero or negative span means no boost is running, so the offer buttons stay
                // visible.
                remainTime = DataManager.GetData.commonInfo.InCome2Time - NJUtil.GetTime();
                if (remainTime.TotalSeconds > 0)
                {
                    Button_Watch.SetActive(false);
                    Button_OK.SetActive(false);

                    int h = remainTime.Hours;
                    int m = remainTime.Minutes;
                    int s = remainTime.Seconds;
                    // D2 pads each part to two digits; for instance, 5 minutes 3 seconds shows as
                    // "00H 05M 03S".
                    string remainText = string.Format("{0:D2}H {1:D2}M {2:D2}S", h, m, s);
                    NJUtil.SetText(ref Label_Gold2_Description, remainText);

                    // Unity cannot start a coroutine on an inactive GameObject, and ChangePOPUP
                    // can arrive before the popup is shown.
                    if (this.gameObject.activeInHierarchy)
                    {
                        StartCoroutine("Timer");
                    }
                }
                break;
            case ImportantCallType.INCOME5:
                Goldx10.SetActive(true);
                // DOUBLE_REWARD and BUY_SKIN also set this flag, and OnDisable clears it.
                UIController.isResultBox = true;

                NJUtil.SetText(ref Label_Title, TableManager.Instance.GetCaption("cp_importantcall")); //Important call
                NJUtil.SetText(ref Label_Description_b, TableManager.Instance.GetCaption("cp_5_income")); // Earn 5x Gold Earn 5x Gold Earn 5x Gold
                NJUtil.SetText(ref Label_Description_s, TableManager.Instance.GetCaption("cp_for_30_min")); // For 30 minutes. For 30 minutes. For 30 minutes.
                NJUtil.SetText(ref Label_Watch, TableManager.Instance.GetCaption("cp_watch"));

                NJUtil.SetText(ref Label_Gold10_Description_b, TableManager.Instance.GetCaption("cp_5_income")); // Earn 5x Gold Earn 5x Gold Earn 5x Gold
                NJUtil.SetText(ref Label_Gold10_Description_s, TableManager.Instance.GetCaption("cp_for_30_min")); // For 30 minutes. For 30 minutes. For 30 minutes.

                // Button_OK keeps the state set during the reset above.
                Button_Watch.SetActive(!UseOK);

                // Runs the same countdown as INCOME2 but against InCome10Time, and writes it into
                // the small description label of the Goldx10 panel.
                remainTime = DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime();
                if (remainTime.TotalSeconds > 0)
                {
                    Button_Watch.SetActive(false);
                    Button_OK.SetActive(false);

                    int h = remainTime.Hours;
                    int m = remainTime.Minutes;
                    int s = remainTime.Seconds;
                    string remainText = string.Format("{0:D2}H {1:D2}M {2:D2}S", h, m, s);
                    NJUtil.SetText(ref Label_Gold10_Description_s, remainText);

                    if (this.gameObject.activeInHierarchy)
                    {
                        StartCoroutine("Timer");
                    }
                }
                break;
            case ImportantCallType.DOUBLE_REWARD:
                // The bonus is the reward multiplier minus one. Example: a value of 1.5 gives
                // fValue 0.5; with SaveCoin 1500 the gold label shows ConvertGold(750) and the
                // description "+50%".
                float fValue = EventManager.Instance.tmpRewardData.value - 1;

                Goldx2.SetActive(true);
                UIController.isResultBox = true;

                NJUtil.SetText(ref Label_Title, TableManager.Instance.GetCaption("cp_importantcall")); //Important call
                NJUtil.SetText(ref Label_Description_b, TableManager.Instance.GetCaption("cp_5_income")); // Earn 5x Gold Earn 5x Gold Earn 5x Gold
                NJUtil.SetText(ref Label_Description_s, TableManager.Instance.GetCaption("cp_for_30_min")); // For 30 minutes. For 30 minutes. For 30 minutes.
                NJUtil.SetText(ref Label_Watch, TableManager.Instance.GetCaption("cp_watch"));

                // The amount shown here is rounded. The click handlers recompute the granted
                // amount at click time from the current SaveCoin.
                NJUtil.SetText(ref Label_Gold2_Gold, ConvertTool.Instance.ConvertGold(Mathf.RoundToInt(DataManager.GetData.commonInfo.SaveCoin * fValue)));
                int iValue = Mathf.RoundToInt(fValue * 100);
                Label_Gold2_Description.text = string.Format("+{0}%", iValue);

                Button_Watch.SetActive(!UseOK);
                Button_OK.SetActive(UseOK);

                break;
            case ImportantCallType.BUY_SKIN:
                SkinObject.SetActive(true);
                UIController.isResultBox = true;

                Label_Title.text = TableManager.Instance.GetCaption("cp_newskin"); // New Skin
                Label_Description_b.text = string.Empty;
                Label_Description_s.text = string.Empty;
                Label_Watch.text = TableManager.Instance.GetCaption("cp_open"); // Open

                // The offered skin comes from GiveSkinInfo, not from the event payload, and its
                // atlas is loaded by the enum's name.
                SkinAtlasName eSkinAtlas = DataManager.GetData.commonInfo.GiveSkinInfo.atlas_name;
                string skinImgName = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                UIAtlas atlas  = SkinController.Instance.LoadAtlas(eSkinAtlas.ToString());
                SkinObject.SetActive(true);
                img_Head.gameObject.SetActive(true);

                // The icon name picks which layer sits over the always-shown head. The first match
                // wins, and a name matching none of the four shows only the head.
                if (skinImgName.Contains("Hair"))
                {
                    img_Hair.gameObject.SetActive(true);
                    img_Hair.atlas = atlas;
                    img_Hair.spriteName = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                }
                else if (skinImgName.Contains("Hat"))
                {
                    img_Hat.gameObject.SetActive(true);
                    img_Hat.atlas = atlas;
                    img_Hat.spriteName = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                }
                else if (skinImgName.Contains("Mustache"))
                {
                    img_Mustache.gameObject.SetActive(true);
                    img_Mustache.atlas = atlas;
                    img_Mustache.spriteName = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                }
                else if (skinImgName.Contains("Glass"))
                {
                    img_Glass.gameObject.SetActive(true);
                    img_Glass.atlas = atlas;
                    img_Glass.spriteName = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                }

                break;
            case ImportantCallType.BUY_DRESS:
                SkinObject.gameObject.SetActive(true);

                Label_Title.text = TableManager.Instance.GetCaption("cp_newskin"); // New Skin
                Label_Description_b.text = string.Empty;
                Label_Description_s.text = string.Empty;
                Label_Watch.text = TableManager.Instance.GetCaption("cp_open"); // Open
                // The closet sprite keeps whatever atlas it already has, so str_Dress must name a
                // sprite in that atlas.
                img_Closet.gameObject.SetActive(true);
                img_Closet.spriteName = str_Dress;

                break;
            case ImportantCallType.BUY_DRESS_END:
                SkinObject.gameObject.SetActive(true);

                Label_Title.text = TableManager.Instance.GetCaption("cp_newskin"); // New Skin
                Label_Description_b.text = string.Empty;
                Label_Description_s.text = string.Empty;
                Label_Watch.text = TableManager.Instance.GetCaption("cp_yes"); // OK
                Label_Watch.transform.localPosition = new Vector3(0f, 0f, 0f);
                img_Closet.gameObject.SetActive(true);
                img_Closet.spriteName = str_Dress;
                // Hides the ad icon: the button now reads OK, and OnClickButton_AD simply closes
                // for this state.
                Button_Watch.transform.GetChild(0).gameObject.SetActive(false);

                break;
            // Draws the same skin as BUY_SKIN, but without the ad icon and with Close hidden, so
            // the player must press OK or the back key.
            case ImportantCallType.BUY_SKIN_END:
                Label_Title.text = TableManager.Instance.GetCaption("cp_newskin"); //New Skin
                Label_Watch.text = TableManager.Instance.GetCaption("cp_yes"); // OK
                Label_Watch.transform.localPosition = new Vector3(0f, 0f, 0f);

                SkinAtlasName eSkinAtlasName = DataManager.GetData.commonInfo.GiveSkinInfo.atlas_name;
                string skinImgFileName = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                UIAtlas atlas3 = SkinController.Instance.LoadAtlas(eSkinAtlasName.ToString());
                SkinObject.SetActive(true);
                img_Head.gameObject.SetActive(true);

                if (skinImgFileName.Contains("Hair"))
                {
                    img_Hair.gameObject.SetActive(true);
                    img_Hair.atlas = atlas3;
                    img_Hair.spriteName = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                }
                else if (skinImgFileName.Contains("Hat"))
                {
                    img_Hat.gameObject.SetActive(true);
                    img_Hat.atlas = atlas3;
                    img_Hat.spriteName = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                }
                else if (skinImgFileName.Contains("Mustache"))
                {
                    img_Mustache.gameObject.SetActive(true);
                    img_Mustache.atlas = atlas3;
                    img_Mustache.spriteName = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                }
                else if (skinImgFileName.Contains("Glass"))
                {
                    img_Glass.gameObject.SetActive(true);
                    img_Glass.atlas = atlas3;
                    img_Glass.spriteName = DataManager.GetData.commonInfo.GiveSkinInfo.icon_name;
                }

                Button_Watch.transform.GetChild(0).gameObject.SetActive(false);
                Button_Close.SetActive(false);

                break;
            case ImportantCallType.LEVEL_UP:
                // Consumes the pending level-up flag in the data. UIController.isLevelUp stays
                // true until a button closes the popup.
                DataManager.GetData.commonInfo.isLevelUp = false;
                UIController.isLevelUp = true;

                Label_Title.text = TableManager.Instance.GetCaption("cp_city_up_title"); // City Up!
                Label_Description_b.text = TableManager.Instance.GetCaption("cp_city_up_sub"); // Higher position, higher income.
                Label_Watch.text = TableManager.Instance.GetCaption("cp_great_001"); // Great!
                Label_Watch.transform.localPosition = new Vector3(0f, 0f, 0f);
                Button_Watch.transform.GetChild(0).gameObject.SetActive(false);
                Button_Close.SetActive(false);
                FX_Levelup.SetActive(true);
				NJUtil.SendGameEvent(GameEventType.PlaySound, null, "position_up");
                break;
        }
    }

    IEnumerator Timer()
    {
        // Waits first, so the text SetUI wrote stays for the first second. The time is then
        // recomputed from the clock rather than decremented, which keeps it correct even if frames
        // are delayed.
        while (remainTime.TotalSeconds > 0)
        {
            yield return new WaitForSeconds(1);

            if (CallType == ImportantCallType.INCOME2)
            {
                remainTime = DataManager.GetData.commonInfo.InCome2Time - NJUtil.GetTime();
            }
            else if (CallType == ImportantCallType.INCOME5)
            {
                remainTime = DataManager.GetData.commonInfo.InCome10Time - NJUtil.GetTime();
            }

            int h = remainTime.Hours;
            int m = remainTime.Minutes;
            int s = remainTime.Seconds;
            string remainText = string.Format("{0:D2}H {1:D2}M {2:D2}S", h, m, s);

            if (CallType == ImportantCallType.INCOME2)
            {
                Label_Gold2_Description.text = remainText;
            }
            if (CallType == ImportantCallType.INCOME5)
            {
                Label_Gold10_Description_s.text = remainText;
            }
        }

        // When the boost runs out, SetUI redraws with a non-positive remainTime, which brings the
        // offer buttons back.
        SetUI();
    }

    public void OnClickButton_Close()
    {
        // Only the LEVEL_UP state sets this flag, so only that state clears it here.
        if (CallType == ImportantCallType.LEVEL_UP) UIController.isLevelUp = false;
        // The popup does not hide itself; the handler of Close_UI does, using the prefab name.
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Popup_ImportCall);
    }

    public void OnClickButton_AD()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

        // Disabled so that a second tap cannot start another video while one is playing. Every
        // callback branch below enables it again, whether or not the video succeeded.
        Button_Watch.GetComponent<UIButton>().enabled = false;

        if (CallType == ImportantCallType.INCOME2)
        {
			// The reward is applied only inside the callback, after ViewVideo reports success.
			ADManager2.Instance.ViewVideo( (isSuccess) => {
                if (isSuccess) {
					// Sets the boost to expire INCOME2TIME minutes from now. The event below then
					// returns to HandleGameEvent, which redraws the popup with the countdown.
					DataManager.GetData.commonInfo.InCome2Time = NJUtil.GetTime().AddMinutes(CommonInfo.INCOME2TIME);
					NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.INCOME2);
					Button_Watch.GetComponent<UIButton>().enabled = true;
                } else {
					Button_Watch.GetComponent<UIButton>().enabled = true;
                }
			} );
        }
        else if (CallType == ImportantCallType.INCOME5)
        {
			ADManager2.Instance.ViewVideo( (isSuccess) => {
                if (isSuccess) {
					DataManager.GetData.commonInfo.InCome10Time = NJUtil.GetTime().AddMinutes(CommonInfo.INCOME5TIME);
					NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.INCOME5);
					Button_Watch.GetComponent<UIButton>().enabled = true;
                } else {
					Button_Watch.GetComponent<UIButton>().enabled = true;
                }
			} );
        }
        else if (CallType == ImportantCallType.DOUBLE_REWARD)
        {
			ADManager2.Instance.ViewVideo( (isSuccess) => {
                if (isSuccess) {
					float fValue = EventManager.Instance.tmpRewardData.value - 1;
					// The granted coins are SaveCoin times the bonus part of the multiplier,
					// truncated by the int cast.
					NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.DOUBLE_REWARD, (int)(DataManager.GetData.commonInfo.SaveCoin * fValue));
					Button_Watch.GetComponent<UIButton>().enabled = true;
                } else {
					Button_Watch.GetComponent<UIButton>().enabled = true;
                }
			} );
        }
        else if (CallType == ImportantCallType.BUY_SKIN)
        {
			ADManager2.Instance.ViewVideo( (isSuccess) => {
                if (isSuccess) {
					// The skin from GiveSkinInfo is granted before the event is sent, so the
					// BUY_SKIN_END screen follows a completed grant.
					DataManager.GetData.commonInfo.Take_Skin(DataManager.GetData.commonInfo.GiveSkinInfo);
					NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.BUYSKIN);
					Button_Watch.GetComponent<UIButton>().enabled = true;
                } else {
					Button_Watch.GetComponent<UIButton>().enabled = true;
                }
			} );
        }
        else if (CallType == ImportantCallType.BUY_DRESS)
        {
			ADManager2.Instance.ViewVideo( (isSuccess) => {
                if (isSuccess) {
					// Finds the cloth row whose icon name equals the stored dress sprite name;
					// Find returns the first match.
					TableContext_Cloth.Cloth_Node node = TableManager.Instance.cloth_table.cloth_list.Find(item => item.icon_name == str_Dress);
					DataManager.GetData.commonInfo.Take_Cloth(node);
					NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.BUYDRESS);
					Button_Watch.GetComponent<UIButton>().enabled = true;
                } else {
					Button_Watch.GetComponent<UIButton>().enabled = true;
                }
                // Saves user data after every finished video, whether it succeeded or not.
                DataManager.SetUserData();
			} );
        }
        else if (CallType == ImportantCallType.BUY_SKIN_END)
        {
            // The END and LEVEL_UP states need no video: the button acts as OK and closes.
            Button_Watch.GetComponent<UIButton>().enabled = true;

            OnClickButton_Close();
        }
        else if (CallType == ImportantCallType.BUY_DRESS_END)
        {
            Button_Watch.GetComponent<UIButton>().enabled = true;

            OnClickButton_Close();
        }
        else if (CallType == ImportantCallType.LEVEL_UP)
        {
            Button_Watch.GetComponent<UIButton>().enabled = true;

            UIController.isLevelUp = false;

            OnClickButton_Close();
        }
    }

    public void OnClickButton_OK()
	{
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

        // Applies the same grants as the video path, but at once. This handler is reached through
        // Button_OK, which is shown only when UseOK is true.
        if (CallType == ImportantCallType.INCOME2)
        {
            DataManager.GetData.commonInfo.InCome2Time = NJUtil.GetTime().AddMinutes(CommonInfo.INCOME2TIME);
            NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.INCOME2);
        }
        else if (CallType == ImportantCallType.INCOME5)
        {
            DataManager.GetData.commonInfo.InCome10Time = NJUtil.GetTime().AddMinutes(CommonInfo.INCOME5TIME);
            NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.INCOME5);
        }
        else if (CallType == ImportantCallType.DOUBLE_REWARD)
        {
            float fValue = EventManager.Instance.tmpRewardData.value - 1;
            NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.DOUBLE_REWARD, (int)(DataManager.GetData.commonInfo.SaveCoin * fValue));
        }
        else if (CallType == ImportantCallType.BUY_SKIN)
        {
            DataManager.GetData.commonInfo.Take_Skin(DataManager.GetData.commonInfo.GiveSkinInfo);
            NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.BUYSKIN);
        }
        else if (CallType == ImportantCallType.BUY_DRESS)
        {
            TableContext_Cloth.Cloth_Node node = TableManager.Instance.cloth_table.cloth_list.Find(item => item.icon_name == str_Dress);
            DataManager.GetData.commonInfo.Take_Cloth(node);
            NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.BUYDRESS);
            DataManager.SetUserData();
        }

        // Cleared for every state, not only LEVEL_UP, before closing.
        UIController.isLevelUp = false;

        OnClickButton_Close();
    }
}
