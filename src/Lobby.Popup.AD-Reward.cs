/*
 * Shows a rewarded-video offer for one reward kind and applies that reward when the video
 * finishes. A ChangeAlarmPopup event carries the UnityAdsType. HandleGameEvent stores it in AdType
 * and calls SetUI, which snapshots the alarm city and its data, shows the matching reward panel
 * and prefetches a video. OnClickButton_Watch then plays the video through ADManager2. On success
 * it writes the reward into DataManager's commonInfo and broadcasts View_UnityAd with the type,
 * and HandleGameEvent closes the popup when that broadcast arrives. A failed video, or a type with
 * no case, closes the popup at once.
 */
using UnityEngine;
using System;

public class Lobby_Popup_AD_Reward : UIMaster {

    public UILabel Label_Title;
    public UILabel Label_Button_Name;
    public UILabel Label_Deadly, Label_CakeTime;
    public UILabel Label_PillNum;

    public GameObject Pillx2TimeObj;
    public GameObject Pillx2Object;
    public GameObject Pill30Object;
    public GameObject DeadlyObject;
    public GameObject CostumeObject;
    public GameObject CakeObject;

    public GameObject Sprite_Button;

    public GameObject Label_DoubleFillTime;

    public UIButton buttonAd;

    /// <summary>
    /// Set only from the ChangeAlarmPopup event. SetUI's panel choice and the Watch switch both
    /// branch on it, so that event has to arrive before the button is pressed.
    /// </summary>
    UnityAdsType AdType;

    /// <summary>
    /// Copied from commonInfo.AlarmCity in SetUI, so FreeFill, Deadly, Costume and DoubleFill
    /// rewards go to the city the popup was opened for. OnClickButton_Close writes it back to
    /// curcityIndex for those same types.
    /// </summary>
    int SaveCityIndex;
    /// <summary>
    /// Alarm data captured in SetUI; the DoubleFill reward reads its value as a duration in
    /// seconds.
    /// </summary>
    TableContext_Alarm.Alarm_Node SaveCityData;

    public override void Awake()
    {
        base.Awake();
        this.transform.Resize4vs3();
    }

    /// <summary>
    /// Listens for ChangeAlarmPopup to configure itself and for View_UnityAd to close after a
    /// granted reward. It also listens for AD_Reward_End, which HandleGameEvent accepts without
    /// acting.
    /// </summary>
    void OnEnable()
    {
        RegisterGameEvent(GameEventType.View_UnityAd);
        RegisterGameEvent(GameEventType.ChangeAlarmPopup);
        RegisterGameEvent(GameEventType.AD_Reward_End);
    }

    public override void OnDestroy()
    {
        UnregisterGameEvent();
        base.OnDestroy();
    }


    /// <summary>
    /// Closes this popup. For Costume, FreeFill, Deadly and DoubleFill it also restores
    /// curcityIndex, resets the ad reward state, closes the stage map and clears
    /// GameManager.isStage. Other types only close the popup. Called by the button, by every failed
    /// video callback and by HandleGameEvent after a granted reward.
    /// </summary>
    public void OnClickButton_Close()
    {
        NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_AD_Reward);

        if (AdType == UnityAdsType.Costume || AdType == UnityAdsType.FreeFill || AdType == UnityAdsType.Deadly || AdType == UnityAdsType.DoubleFill)
        {
            // Puts back the city index captured in SetUI, so the current city matches the one the
            // popup was opened for.
            DataManager.GetData.commonInfo.curcityIndex = SaveCityIndex;
            DataManager.GetData.commonInfo.ResetAdReward();

            NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.StageMap);
            NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_ok");

            EventSingleton<GameManager>.Instance.isStage = false;
        }
    }


    /// <summary>
    /// buttonAd is disabled before the video starts so repeated taps cannot start a second one, and
    /// every callback branch re-enables it. Each case passes ViewVideo a callback that grants its
    /// reward and broadcasts View_UnityAd on success, or closes the popup on failure.
    /// </summary>
    public void OnClickButton_Watch()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_ok");
        this.buttonAd.enabled = false;

        switch (AdType)
        {
            case UnityAdsType.DOUBLE_FOOD:
                {
                    ADManager2.Instance.ViewVideo((isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            this.buttonAd.enabled = true;
                            MonoSingleton<FaceBookManager>.Instance.Send_FaceBookLog("Double pills in stage");

                            // Doubles the current city's food and caps it at 1000: 400 becomes
                            // 800, while 600 becomes 1200 and is clamped to 1000. The result is
                            // stored at curcityIndex, not at SaveCityIndex.
                            var doublefill = DataManager.GetData.commonInfo.GET_curCityFood() * 2;
                            if (doublefill > 1000)
                                doublefill = 1000;

                            DataManager.GetData.commonInfo.citiesFood[DataManager.GetData.commonInfo.curcityIndex] = doublefill;
                            NJUtil.SendGameEvent(GameEventType.View_UnityAd, param1: UnityAdsType.DOUBLE_FOOD);
                        }
                        else
                        {
                            this.buttonAd.enabled = true;
                            this.OnClickButton_Close();
                        }
                    });
                    break;
                }

            case UnityAdsType.DoubleFill:
                {
                    ADManager2.Instance.ViewVideo((isSuccess) =>
                   {
                       if (isSuccess)
                       {
                           this.buttonAd.enabled = true;
                           MonoSingleton<FaceBookManager>.Instance.Send_FaceBookLog("Double pills");
                           // The buff ends SaveCityData.value seconds from now; with a value of
                           // 600, the buff on SaveCityIndex lasts ten minutes.
                           DateTime time = NJUtil.GetTime().AddSeconds(SaveCityData.value);
                           DataManager.GetData.commonInfo.Update_CityBuff(SaveCityIndex, time);
                           NJUtil.SendGameEvent(GameEventType.View_UnityAd, param1: UnityAdsType.DoubleFill);
                       }
                       else
                       {
                           this.buttonAd.enabled = true;
                           this.OnClickButton_Close();
                       }

                   });
                    break;
                }

            case UnityAdsType.DroneAddFill:
                {
                    ADManager2.Instance.ViewVideo((isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            this.buttonAd.enabled = true;
                            // Adds 30 food to the current city, like AddFill but without setting
                            // isAddPoop.
                            DataManager.GetData.commonInfo.UpdateCityFood(DataManager.GetData.commonInfo.GET_curCityFood() + 30);
                            MonoSingleton<FaceBookManager>.Instance.Send_FaceBookLog("Add pills");
                            // Reported with the AddFill type, which HandleGameEvent also treats as
                            // a granted reward and closes on.
                            NJUtil.SendGameEvent(GameEventType.View_UnityAd, param1: UnityAdsType.AddFill);
                            NJUtil.SendGameEvent(GameEventType.Update_Food);
                        }
                        else
                        {
                            this.buttonAd.enabled = true;
                            this.OnClickButton_Close();
                        }
                    });
                    break;
                }

            case UnityAdsType.AddFill:
                {
                    ADManager2.Instance.ViewVideo((isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            this.buttonAd.enabled = true;
                            MonoSingleton<FaceBookManager>.Instance.Send_FaceBookLog("Add pills");
                            DataManager.GetData.commonInfo.UpdateCityFood(DataManager.GetData.commonInfo.GET_curCityFood() + 30);
                            // Unlike the DroneAddFill path, this one also sets isAddPoop in
                            // commonInfo.
                            DataManager.GetData.commonInfo.isAddPoop = true;

                            NJUtil.SendGameEvent(GameEventType.View_UnityAd, param1: UnityAdsType.AddFill);
                            NJUtil.SendGameEvent(GameEventType.Update_Food);
                        }
                        else
                        {
                            this.buttonAd.enabled = true;
                            this.OnClickButton_Close();
                        }
                    });
                    break;
                }

            case UnityAdsType.FreeFill:
                {
                    ADManager2.Instance.ViewVideo((isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            this.buttonAd.enabled = true;
                            // FreeFill adds 30 food to the saved alarm city rather than the
                            // current one: a saved city holding 50 ends with 80.
                            DataManager.GetData.commonInfo.UpdateCityFood(SaveCityIndex, DataManager.GetData.commonInfo.GET_CityFood(SaveCityIndex) + 30);
                            MonoSingleton<FaceBookManager>.Instance.Send_FaceBookLog("Pills free");
                            NJUtil.SendGameEvent(GameEventType.View_UnityAd, param1: UnityAdsType.FreeFill);
                        }
                        else
                        {
                            this.buttonAd.enabled = true;
                            this.OnClickButton_Close();
                        }
                    });
                    break;
                }
            case UnityAdsType.Deadly:
                {
                    ADManager2.Instance.ViewVideo((isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            this.buttonAd.enabled = true;
                            MonoSingleton<FaceBookManager>.Instance.Send_FaceBookLog("Tap master");
                            // Passes the saved alarm city index and 1 to Update_CityDeadly, not
                            // the current city.
                            DataManager.GetData.commonInfo.Update_CityDeadly(SaveCityIndex, 1);
                            NJUtil.SendGameEvent(GameEventType.View_UnityAd, param1: UnityAdsType.Deadly);

                        }
                        else
                        {
                            this.buttonAd.enabled = true;
                            this.OnClickButton_Close();
                        }
                    });
                    break;
                }
            case UnityAdsType.Costume:
                {
                    ADManager2.Instance.ViewVideo((isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            this.buttonAd.enabled = true;
                            MonoSingleton<FaceBookManager>.Instance.Send_FaceBookLog("Costume in stage");
                            // Same pattern as Deadly: the saved city index and 1 go to
                            // Update_CityCostume.
                            DataManager.GetData.commonInfo.Update_CityCostume(SaveCityIndex, 1);
                            NJUtil.SendGameEvent(GameEventType.View_UnityAd, param1: UnityAdsType.Costume);
                        }
                        else
                        {
                            this.buttonAd.enabled = true;
                            this.OnClickButton_Close();
                        }
                    });
                    break;
                }
            case UnityAdsType.HalfCake:
                {
                    ADManager2.Instance.ViewVideo((isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            this.buttonAd.enabled = true;
                            MonoSingleton<FaceBookManager>.Instance.Send_FaceBookLog("Half price of cake");
                            // Extends HalfCakeTime by the same drone data value that SetUI shows
                            // as MM:SS, so the label and the granted time come from one field.
                            DataManager.GetData.commonInfo.HalfCakeTime += DataManager.GetData.commonInfo.TmpDroneData.value;
                            NJUtil.SendGameEvent(GameEventType.View_UnityAd, param1: UnityAdsType.HalfCake);
                        }
                        else
                        {
                            this.buttonAd.enabled = true;
                            this.OnClickButton_Close();
                        }
                    });
                    break;
                }

            default:
                {
                    // Types with no case, such as ADDPOOP, never start a video. The button is
                    // re-enabled and the popup closes.
                    this.buttonAd.enabled = true;
                    this.OnClickButton_Close();
                    break;
                }
        }
    }

    /// <summary>
    /// View_UnityAd is broadcast by this popup's own reward callbacks and also by other popups.
    /// isUnityAds is cleared for every type, but the popup closes only for the eight types it
    /// grants, so ADDPOOP from the poop popup leaves it open. ChangeAlarmPopup reconfigures the
    /// popup for a new type, and AD_Reward_End has no effect.
    /// </summary>
    public override void HandleGameEvent(GameEvent ge)
    {
        switch (ge.event_type)
        {
            case GameEventType.AD_Reward_End:
                break;

            case GameEventType.View_UnityAd:
                {
                    UIController.isUnityAds = false;
                    UnityAdsType type = ge.ReadEnum<UnityAdsType>();

                    if (type == UnityAdsType.DoubleFill ||
                        type == UnityAdsType.AddFill || 
                        type == UnityAdsType.FreeFill ||
                        type == UnityAdsType.DroneAddFill || 
                        type == UnityAdsType.Deadly || 
                        type == UnityAdsType.Costume || 
                        type == UnityAdsType.HalfCake || 
                        type == UnityAdsType.DOUBLE_FOOD)
                    {
                        OnClickButton_Close();
                    }
                    break;
                }

            case GameEventType.ChangeAlarmPopup:
                {
                    AdType = ge.ReadEnum<UnityAdsType>();
                    SetUI();
                    break;
                }
        }
    }




    /// <summary>
    /// Hides the watch icon and shows the OK caption centred at x 0, the reverse of the layout
    /// SetUI builds.
    /// </summary>
    void SetEndUI()
    {
        Sprite_Button.SetActive(false);

        Label_Button_Name.transform.localPosition = new Vector3(0, 0, 0);
        Label_Button_Name.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_ok");
    }
    /// <summary>
    /// Resets the shared texts and hides all six reward panels before enabling the one that matches
    /// AdType, so a reused popup never keeps an earlier type's panel.
    /// </summary>
    void SetUI()
    {
        Label_Title.text = "AD REWARDS";
        Label_Button_Name.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_watch");

        Sprite_Button.SetActive(true);

        // The caption is moved 24 units right to leave room for the watch icon enabled above.
        Label_Button_Name.transform.localPosition = new Vector3(24, 0, 0);

        Label_Deadly.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_insane_ingame");


        Pillx2TimeObj.SetActive(false);
        Pillx2Object.SetActive(false);
        Pill30Object.SetActive(false);
        DeadlyObject.SetActive(false);
        CostumeObject.SetActive(false);
        CakeObject.SetActive(false);

        // Snapshots are taken here, so later reward callbacks and OnClickButton_Close use the city
        // the popup was opened for, even if commonInfo's alarm fields change while the video
        // plays.
        SaveCityIndex = DataManager.GetData.commonInfo.AlarmCity;
        SaveCityData = DataManager.GetData.commonInfo.TmpAlarmData;


        if (AdType == UnityAdsType.DoubleFill)
        {
            Pillx2TimeObj.SetActive(true);
            Label_DoubleFillTime.SetActive(true);
            // ADBuff.Buff_Exit runs on opening for DoubleFill, FreeFill, Deadly and Costume.
            // AddFill, DroneAddFill, HalfCake and DOUBLE_FOOD do not call it.
            EventSingleton<ADBuff>.Instance.Buff_Exit();
        }
        else if (AdType == UnityAdsType.AddFill)
        {
            Pill30Object.SetActive(true);
        }
        else if (AdType == UnityAdsType.DroneAddFill)
        {
            Pill30Object.SetActive(true);
        }
        else if (AdType == UnityAdsType.FreeFill)
        {
            Pill30Object.SetActive(true);
            EventSingleton<ADBuff>.Instance.Buff_Exit();
        }
        else if (AdType == UnityAdsType.Deadly)
        {
            DeadlyObject.SetActive(true);
            EventSingleton<ADBuff>.Instance.Buff_Exit();
        }
        else if (AdType == UnityAdsType.Costume)
        {
            CostumeObject.SetActive(true);
            EventSingleton<ADBuff>.Instance.Buff_Exit();

        }
        else if (AdType == UnityAdsType.HalfCake)
        {
            CakeObject.SetActive(true);
            int time = DataManager.GetData.commonInfo.TmpDroneData.value;
            // Seconds are shown as two-digit minutes and seconds: 125 gives "02:05".
            Label_CakeTime.text = string.Format("{0:D2}:{1:D2}", time / 60, time % 60);
        }
        else if (AdType == UnityAdsType.DOUBLE_FOOD)
        {
            Pillx2Object.SetActive(true);
            // Shows the city food before doubling; the Watch callback reads the value again when
            // it grants the reward.
            Label_PillNum.text = DataManager.GetData.commonInfo.GET_curCityFood().ToString();
            Label_DoubleFillTime.SetActive(false);
        }
        // Requests the video ahead of the Watch tap.
        ADManager2.Instance.PreFetchVideo();


    }
}
