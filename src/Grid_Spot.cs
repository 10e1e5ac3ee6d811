/*
 * Draws one city spot on the stage map and acts on clicks. SetUI shows the city's level, gold per
 * hour and happy points, an owned or not-open animation with a move or promotion hint, a marker
 * for the current city, and an ad button while a timed alarm offer for this city is open. Update
 * keeps gold and happy points current every frame. A click opens the ad popup, moves to an owned
 * city, or plays a fail sound. The Unlock_City event plays the unlock animation on the spot whose
 * index matches, and the BuffTimer coroutine counts the ad offer down and clears it at zero.
 */
using System.Collections;
using UnityEngine;

public class Grid_Spot : GameEventHandler
{
    /// <summary>
    /// Awake resets this to 0, and SetUI does nothing while it is 0, so the index must be assigned
    /// after Awake and before SetUI.
    /// </summary>
    public int cityindex;
    
    public Transform m_Complete;
    public Transform m_Dis;

    public  UILabel         Label_Stage_Num;
    public  UILabel         Label_Gold_Num;
    public  UILabel         Label_Happy_Num;
    public  UILabel         Label_disStage_Num;
    public  UILabel         Label_Time;
    public  UILabel         Label_Lv;
    public  UILabel         Label_ADTime;

    public  UILabel         Label_Red;
    public  UILabel         Label_Yellow;

    public  GameObject      MyPosObject;

    public  GameObject      Button_AD;
    public  GameObject      Icon_Max;

    public  UISprite        Sprite_Icon;
    
    /// <summary>
    /// Seconds left on the ad offer. SetUI sets it to 20 and BuffTimer counts it down to 0.
    /// </summary>
    private int     BuffTime;

    public override void OnDestroy()
    {
        this.UnregisterGameEvent();
        base.OnDestroy();
    }

    void Awake()
    {
        this.RegisterGameEvent(GameEventType.ChangeCity);
        this.RegisterGameEvent(GameEventType.Unlock_City);
        this.RegisterGameEvent(GameEventType.AD_Reward_End);
        this.RegisterGameEvent(GameEventType.AD_Reward_Refresh);
        cityindex = 0;
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            // The two ad events are registered but change nothing here.
            case GameEventType.AD_Reward_Refresh:
                break;
            case GameEventType.AD_Reward_End:
                break;
            case GameEventType.ChangeCity:
                this.SetUI();
                break;
            case GameEventType.Unlock_City:
                // Only the spot whose cityindex equals the int carried by the event plays the
                // unlock animation.
                int _index = ge.ReadInt();
                if (_index == this.cityindex)
                {
                    this.PlayUnlockAni();
                }
                break;
        }
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Refreshes only gold and happy points each frame; every other part of the spot changes only
    /// through SetUI.
    /// </summary>
    void Update()
    {
        double _value = DataManager.GetData.commonInfo.GET_CityGold(cityindex);
        Label_Gold_Num.text  = MonoSingleton<ConvertTool>.Instance.ConvertGold(_value) + "/H";
        Label_Happy_Num.text = DataManager.GetData.commonInfo.Get_cityHappyPoint(cityindex).ToString();
    }

    public  void    SetUI()
    {
        if( this.cityindex == 0 )
            return;

        int _value      = DataManager.GetData.commonInfo.Get_cityHappyPoint(cityindex);
        int _MaxValue   = DataManager.GetData.commonInfo.GET_cityHappyPoint_MAX(cityindex);

        // When happy points reach the maximum, the full_label caption is appended to the level
        // text. The second label always shows the plain level.
        string _levelText  = (_value == _MaxValue) ? NJUtil.GetLevel(cityindex) + MonoSingleton<TableManager>.Instance.GetCaption("full_label") : NJUtil.GetLevel(cityindex);

        NJUtil.SetText(ref Label_Stage_Num, _levelText );
        NJUtil.SetText(ref Label_disStage_Num, NJUtil.GetLevel(cityindex));
        Label_Lv.text           = DataManager.GetData.commonInfo.GetCityTable(cityindex).index.ToString();

        double _getGold = DataManager.GetData.commonInfo.GET_CityGold(cityindex);
        Label_Gold_Num.text     = MonoSingleton<ConvertTool>.Instance.ConvertGold(_getGold) + "/H";
        Label_Happy_Num.text    = _value.ToString();

        Icon_Max.SetActive(_value == _MaxValue);

        if (DataManager.GetData.commonInfo.CheckOwnerCity(cityindex))
        {
            this.GetComponentInChildren<Animator>().Play("stagemap_stagespot_complete_idle");
            Label_Yellow.gameObject.SetActive(false);
        }
        else
        {
            this.GetComponentInChildren<Animator>().Play("stagemap_stagespot_notopen_idle");

            // The move becomes available once the player's current happy points reach this city's
            // happypoint entry in the position table. Otherwise the red label shows the promotion
            // caption formatted with the city's player level.
            int _curPoint = DataManager.GetData.commonInfo.curHappyPoint;
            // The position table needs an entry whose category_index equals this city; Find
            // returns null when none matches.
            int _maxPoint = MonoSingleton<TableManager>.Instance.position_table.position.Find(item => item.category_index == cityindex).happypoint;

            string _cityLevel = DataManager.GetData.commonInfo.Get_CityPlayerLevel(cityindex);
            if (_curPoint >= _maxPoint)
            {
                double _curGold = DataManager.GetData.commonInfo.coin;
                double _needGold = DataManager.GetData.commonInfo.GET_NextCityMoveGold();

                string _format = MonoSingleton<TableManager>.Instance.GetCaption("cp_move_available");

                NJUtil.SetText(ref Label_Yellow, string.Format("{0}\n{1}", _cityLevel, _format));
                Label_Yellow.gameObject.SetActive(true);
                Label_Red.gameObject.SetActive(false);
            }
            else
            {
                string _requiredFormat = MonoSingleton<TableManager>.Instance.GetCaption("cp_Promotion_required");

                NJUtil.SetText(ref Label_Red, string.Format(_requiredFormat, _cityLevel));

                Label_Yellow.gameObject.SetActive(false);
                Label_Red.gameObject.SetActive(true);
            }
        }

        if (cityindex == DataManager.GetData.commonInfo.curcityIndex)
        {
            MyPosObject.SetActive(true);
        }
        else
        {
            MyPosObject.SetActive(false);
        }

        this.Button_AD.SetActive(false);
        // The ad button appears only for the alarm city, with alarm data present and AlarmTime
        // from 5 up to but not including 25. For example, 5 or 24 shows it and 25 does not. Inside
        // that window the countdown restarts at 20 seconds. Outside it, the button stays hidden
        // from the step above and BuffTime keeps its value.
        if (cityindex == DataManager.GetData.commonInfo.AlarmCity 
            && DataManager.GetData.commonInfo.TmpAlarmData != null )
        {
            if( DataManager.GetData.commonInfo.AlarmTime >= 5
                && DataManager.GetData.commonInfo.AlarmTime < 25)
            {
                BuffTime = 20;
                this.Button_AD.SetActive(true);
                ChangeIcon();
            }
        }
        else
        {
            this.BuffTime = 0;
            this.Button_AD.SetActive(false);
        }
    }

    public  void    OnClick_Button()
    {
        // Same window as in SetUI, plus AlarmIndex above 0. A spot that passes opens the ad reward
        // popup, with the ad type chosen from the alarm name, instead of moving.
        if (cityindex == DataManager.GetData.commonInfo.AlarmCity 
            && DataManager.GetData.commonInfo.TmpAlarmData != null 
            && DataManager.GetData.commonInfo.AlarmIndex > 0 
            && DataManager.GetData.commonInfo.AlarmTime >= 5 
            && DataManager.GetData.commonInfo.AlarmTime < 25)
        {
            this.Button_AD.SetActive(false);
            MonoSingleton<StageManager>.Instance.isAlarm = true;
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_AD_Reward);
            if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.costume)
            {
                NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, UnityAdsType.Costume);
            }
            else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.tapmaster)
            {
                NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, UnityAdsType.Deadly);
            }
            else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.doublepills)
            {
                NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, UnityAdsType.DoubleFill);
            }
            else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.freepills)
            {
                NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, UnityAdsType.FreeFill);
            }
        }
        else if (DataManager.GetData.commonInfo.CheckOwnerCity(cityindex))
        {
            // Moving to an owned city resets the ad reward, makes this city current, and closes
            // the import call popup and the stage map.
            DataManager.GetData.commonInfo.ResetAdReward();

            DataManager.GetData.commonInfo.curcityIndex = cityindex;
            NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Popup_ImportCall);
            NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.StageMap);
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

            EventSingleton<GameManager>.Instance.isStage = false;
        }
        else
        {
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "fail_001");
        }

    }

    private void PlayUnlockAni()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "new_city");
        // SetUI runs first so that the labels show the new state while the open animation plays.
        this.SetUI();

        this.GetComponentInChildren<Animator>().Play("stagemap_stagespot_open");
        StartCoroutine(PlayerUnlockAfter());
    }

    /// <summary>
    /// After the wait passed as 0.5f, the spot cuts straight to the owned idle animation.
    /// </summary>
    IEnumerator PlayerUnlockAfter()
    {
        yield return new WaitForSeconds(0.5f);
        this.GetComponentInChildren<Animator>().CrossFadeInFixedTime("stagemap_stagespot_complete_idle", 0f);
    }

    /// <summary>
    /// Picks the icon by alarm name: costume, the pill icon for both pill offers, and deadly for
    /// tapmaster. With time left it writes the starting time and restarts BuffTimer. The coroutine
    /// is started by name, and that is what lets StopCoroutine with the same name stop the running
    /// timer.
    /// </summary>
    private void ChangeIcon()
    {
        switch (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name)
        {
            case AlarmAdsName.costume:
                this.Sprite_Icon.spriteName = "Icon_Costume";
                if (this.BuffTime > 0)
                {
                    // Minutes are fixed at 0 and the seconds are printed with two digits, so 20
                    // shows as "00:20".
                    Label_ADTime.text = string.Format("{0:D2}:{1:D2}", 0, this.BuffTime);

                    StopCoroutine("BuffTimer");
                    StartCoroutine("BuffTimer");
                }
                else
                {
                    Label_ADTime.text = string.Empty;
                    StopCoroutine("BuffTimer");
                }

                break;

            case AlarmAdsName.doublepills:
                this.Sprite_Icon.spriteName = "Icon_Pill";

                if (this.BuffTime > 0)
                {
                    Label_ADTime.text = string.Format("{0:D2}:{1:D2}", 0, this.BuffTime);

                    StopCoroutine("BuffTimer");
                    StartCoroutine("BuffTimer");
                }
                else
                {
                    StopCoroutine("BuffTimer");
                    Label_ADTime.text = string.Empty;
                }
                break;

            case AlarmAdsName.freepills:
                this.Sprite_Icon.spriteName = "Icon_Pill";
                if (this.BuffTime > 0)
                {
                    Label_ADTime.text = string.Format("{0:D2}:{1:D2}", 0, this.BuffTime);

                    StopCoroutine("BuffTimer");
                    StartCoroutine("BuffTimer");
                }
                else
                {
                    StopCoroutine("BuffTimer");
                    Label_ADTime.text = string.Empty;
                }
                break;

            case AlarmAdsName.tapmaster:
                this.Sprite_Icon.spriteName = "Icon_Deadly";
                if (this.BuffTime > 0)
                {
                    Label_ADTime.text = string.Format("{0:D2}:{1:D2}", 0, this.BuffTime);
                    StopCoroutine("BuffTimer");
                    StartCoroutine("BuffTimer");
                }
                else
                {
                    StopCoroutine("BuffTimer");
                    Label_ADTime.text = string.Empty;
                }
                break;
        }
    }

    /// <summary>
    /// Opens the same ad popup as a click on the spot, without checking the alarm window.
    /// TmpAlarmData must be non-null, which holds whenever SetUI has shown the button.
    /// </summary>
    public void OnClickButton_AD()
    {
        this.Button_AD.SetActive(false);
        MonoSingleton<StageManager>.Instance.isAlarm = true;
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_AD_Reward);
        if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.costume)
        {
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, UnityAdsType.Costume);
        }
        else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.tapmaster)
        {
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, UnityAdsType.Deadly);
        }
        else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.doublepills)
        {
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, UnityAdsType.DoubleFill);
        }
        else if (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name == AlarmAdsName.freepills)
        {
            NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, UnityAdsType.FreeFill);
        }
    }

    /// <summary>
    /// Ticks once a second. Example from 20: after one second the label reads "00:19". After twenty
    /// seconds BuffTime is 0, the loop ends, the label is cleared, the button hidden and the ad
    /// reward reset. The inner check keeps the value from dropping below 0 if it reaches 0 during a
    /// wait.
    /// </summary>
    IEnumerator BuffTimer()
    {
        while (this.BuffTime > 0)
        {
            yield return new WaitForSeconds(1f);

            if (this.BuffTime > 0)
            {
                this.BuffTime--;
                Label_ADTime.text = string.Format("{0:D2}:{1:D2}", 0, this.BuffTime);

            }
        }
        Label_ADTime.text = string.Empty;
        this.Button_AD.SetActive(false);
        DataManager.GetData.commonInfo.ResetAdReward();
    }
}
