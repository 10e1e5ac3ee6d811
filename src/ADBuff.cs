/*
 * Runs a lobby-only second counter in commonInfo.AlarmTime that turns an ad reward buff on and off
 * and tells listeners through BuffObjectControll events. ADTimer adds one per second while the
 * game is neither playing nor in a stage. At 5 it applies the reward and shows the buff. At 25 it
 * hides the buff, clears the reward and sends AD_Reward_End. At 45 it wraps to 0, so each cycle is
 * 45 lobby seconds with the buff up for counts 5 to 24. OnEnable and the LobbyActive event re-send
 * the visibility that fits the current count, and Buff_Start restarts the cycle.
 */
using System.Collections;
using UnityEngine;

public class ADBuff : EventSingleton<ADBuff>
{
    public UISprite img_Buff;
    public GameObject AlarmObject;
    Coroutine adTimer;
    private void Awake()
    {
        RegisterGameEvent(GameEventType.LobbyActive);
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
            case GameEventType.LobbyActive:
                // Only re-shows the buff when the count is inside the 5 to 24 window; nothing is
                // sent outside it, so hiding comes from the timer or Buff_Exit.
                if(DataManager.GetData.commonInfo.AlarmTime<25 && DataManager.GetData.commonInfo.AlarmTime>=5)
                    NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, true);

                break;
        }
    }

    private void OnEnable()
    {
        // Syncs listeners with the saved count on enable: 5 to 24 shows the buff, 25 and above
        // hides it, and below 5 sends nothing.
        if (DataManager.GetData.commonInfo.AlarmTime <25 && DataManager.GetData.commonInfo.AlarmTime >= 5)
            NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, true);
        else if(DataManager.GetData.commonInfo.AlarmTime >= 25)
            NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, false);

        // The handle is kept so OnDisable can stop this loop; without that, each re-enable would
        // start another loop and the count would rise faster than once per second.
        adTimer = StartCoroutine(ADTimer());
    }

    private void OnDisable()
    {
        if (adTimer != null)
            StopCoroutine(adTimer);
        adTimer = null;
    }

    IEnumerator ADTimer()
    {
       
        while (true)
        {
            yield return new WaitForSeconds(1);

            //로비에서만 시행
            if (EventSingleton<GameManager>.Instance.IsPlaying==false
                && EventSingleton<GameManager>.Instance.isStage == false)
            {
                // The thresholds below are compared with ==, so each one fires once as the count
                // passes it one step at a time.
                DataManager.GetData.commonInfo.AlarmTime++;

                //기능 실행, 5~24까지 실행
                if (DataManager.GetData.commonInfo.AlarmTime == 5)
                {
                    DataManager.GetData.commonInfo.SettingAdReward();
                    NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, true);
                    
                }//기능 종료, 25번째 시행
                else if (DataManager.GetData.commonInfo.AlarmTime == 25)
                {
                    NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, false);
                    //적용한 광고 보상 클리어
                    DataManager.GetData.commonInfo.ResetAdReward();

                    NJUtil.SendGameEvent(GameEventType.AD_Reward_End);

                }//45번째 시행 초기화
                else if (DataManager.GetData.commonInfo.AlarmTime == 45)
                {
                    DataManager.GetData.commonInfo.AlarmTime = 0;
                }
            }


        }
    }

    public void Buff_Exit()
    {
        SetObjectActive(false);
        NJUtil.SendGameEvent(GameEventType.BuffObjectControll, null, false);
    }

    public void Buff_Start()
    {
        // Setting the count to 0 brings the reward back after five more lobby seconds; for
        // example, calling this at count 30 skips the remaining 15 idle seconds.
        DataManager.GetData.commonInfo.AlarmTime = 0;
    }
    void SetUI()
    {
        if (DataManager.GetData.commonInfo.TmpAlarmData != null)
        {
            // Both pill rewards share the pill icon, and a name not listed here leaves the current
            // sprite unchanged.
            switch (DataManager.GetData.commonInfo.TmpAlarmData.alarm_name)
            {
                case AlarmAdsName.costume:
                    img_Buff.spriteName = "Icon_Costume";
                    break;
                case AlarmAdsName.doublepills:
                    img_Buff.spriteName = "Icon_Pill";
                    break;
                case AlarmAdsName.freepills:
                    img_Buff.spriteName = "Icon_Pill";
                    break;
                case AlarmAdsName.tapmaster:
                    img_Buff.spriteName = "Icon_Deadly";
                    break;
            }
        }
    }

    void SetObjectActive(bool _value)
    {
        img_Buff.gameObject.SetActive(_value);
        AlarmObject.SetActive(_value);
    }
}
