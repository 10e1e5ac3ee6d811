/*
 * Shows the current mission from commonInfo with its reward, description and progress, and lets
 * the player claim a finished mission or watch a video to replace it. SetUI reads tmpMission, the
 * reward fields and the mission counters; it runs on every enable and after a skip.
 * OnClickButton_OK claims the reward only when CheckMission passes, closes at once and sets up the
 * next mission half a second later. OnClickButton_Skip swaps the mission after a successful video
 * and redraws in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lobby_Popup_Mission : UIMaster {

    public UIProgressBar progressObject;

    public UILabel Label_Num;
    public UILabel Label_Description;
    public UILabel Label_Skip;
    public UILabel Label_OK;
    public UILabel Label_Gold;

    public GameObject GoldObject;

    public GameObject Button_Skip;
    public GameObject Button_Close;

    /// <summary>
    /// Indexed by the integer value of InteriorType; the entry whose index equals the reward item's
    /// type is the one shown.
    /// </summary>
    public List<UISprite> RewardList = new List<UISprite>();

    public override void Awake()
    {
        base.Awake();
        this.transform.Resize4vs3();
    }
    
    public void OnEnable () {
        SetUI();
	}


    public void OnDisable()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.OnClickButton_Close();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    void SetUI()
    {
        Label_Skip.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_skip");

        GoldObject.SetActive(false);
        // Every icon is hidden first and at most one is shown again, so an icon from an earlier
        // mission never stays visible. With a null reward item, none are shown.
        for (int i = 0; i < RewardList.Count; i++)
        {
            RewardList[i].gameObject.SetActive(false);
            if (DataManager.GetData.commonInfo.missionRewardItem != null && i == (int)DataManager.GetData.commonInfo.missionRewardItem.type)
            {
                RewardList[i].gameObject.SetActive(true);
                RewardList[i].spriteName = DataManager.GetData.commonInfo.GetInteriorImageName(DataManager.GetData.commonInfo.missionRewardItem);
            }
        }

       
        // Gold and item rewards are independent, so either panel, both or neither can be visible.
        if (DataManager.GetData.commonInfo.missionRewardGold != null)
        {
            GoldObject.SetActive(true);
            Label_Gold.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(DataManager.GetData.commonInfo.missionRewardGold.money);
        }

        Label_OK.text = MonoSingleton<TableManager>.Instance.GetCaption("mission_btn");

        // Without a tmpMission, the description, counter and progress bar keep what they showed
        // before, and no video is prefetched.
        if (DataManager.GetData.commonInfo.tmpMission != null)
        {
            var mission = DataManager.GetData.commonInfo.tmpMission;
            // Each mission type formats its own caption with DestTargetValue, except gameplay and
            // watchads, which use clearMissionValue.
            if (mission.type == TableContext_Mission.Mission_Node.MissionType.combo)
            {
                Label_Description.text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("mission_combo"), DataManager.GetData.commonInfo.DestTargetValue);
            }
            else if (mission.type == TableContext_Mission.Mission_Node.MissionType.score)
            {
                Label_Description.text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("mission_score"), DataManager.GetData.commonInfo.DestTargetValue);
            }
            else if (mission.type == TableContext_Mission.Mission_Node.MissionType.highscore)
            {
                Label_Description.text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("mission_highscore"), DataManager.GetData.commonInfo.DestTargetValue);
            }
            else if (mission.type == TableContext_Mission.Mission_Node.MissionType.deliver)
            {
                Label_Description.text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("mission_deliver"), DataManager.GetData.commonInfo.DestTargetValue);
            }
            else if (mission.type == TableContext_Mission.Mission_Node.MissionType.city)
            {
                // City missions hold a city_index in DestTargetValue. The caption gets the
                // localized city name, or CITY_NAME_ERROR when no table row matches.
                var cityInfo = MonoSingleton<TableManager>.Instance.city_table.city.Find(item => item.city_index == DataManager.GetData.commonInfo.DestTargetValue);
                if (cityInfo != null)
                {
                    string cityname = MonoSingleton<TableManager>.Instance.GetCaption(cityInfo.city_name);
                    Label_Description.text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("mission_city"), cityname);
                }
                else
                {
                    Label_Description.text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("mission_city"), "CITY_NAME_ERROR");
                }
            }
            else if (mission.type == TableContext_Mission.Mission_Node.MissionType.pill)
            {
                Label_Description.text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("mission_pill"), DataManager.GetData.commonInfo.DestTargetValue);
            }
            else if (mission.type == TableContext_Mission.Mission_Node.MissionType.getmoney)
            {
                Label_Description.text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("mission_getmoney"), MonoSingleton<ConvertTool>.Instance.ConvertGold(DataManager.GetData.commonInfo.DestTargetValue));
            }
            else if (mission.type == TableContext_Mission.Mission_Node.MissionType.gameplay)
            {
                Label_Description.text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("mission_gameplay"), DataManager.GetData.commonInfo.clearMissionValue);
            }
            else if (mission.type == TableContext_Mission.Mission_Node.MissionType.watchads)
            {
                Label_Description.text = string.Format(MonoSingleton<TableManager>.Instance.GetCaption("mission_watchads"), DataManager.GetData.commonInfo.clearMissionValue);
            }


            // The default counter is raw current/target, such as 3/10; getmoney overwrites it with
            // both numbers passed through ConvertGold.
            Label_Num.text = string.Format("{0}/{1}", DataManager.GetData.commonInfo.curMissionValue, DataManager.GetData.commonInfo.clearMissionValue);
            if (mission.type == TableContext_Mission.Mission_Node.MissionType.getmoney)
            {
                Label_Num.text = string.Format("{0}/{1}", MonoSingleton<ConvertTool>.Instance.ConvertGold(DataManager.GetData.commonInfo.curMissionValue), MonoSingleton<ConvertTool>.Instance.ConvertGold(DataManager.GetData.commonInfo.clearMissionValue));
            }

            // Fraction complete: 3 of 10 gives 0.3. Because the division is float, a target of 0
            // gives Infinity or NaN instead of an exception.
            float rate = (float)DataManager.GetData.commonInfo.curMissionValue / (float)DataManager.GetData.commonInfo.clearMissionValue;

            // Zeroed before Set, whose true argument also notifies the bar's change listeners.
            progressObject.value = 0;
            progressObject.Set(rate, true);
            ADManager2.Instance.PreFetchVideo();
        }

        // While the tutorial is in use and the mission is already complete, the close button is
        // hidden, so OK is the only way out.
        if (TutorialManager2.Use() && DataManager.GetData.commonInfo.CheckMission())
        {
            Button_Close.SetActive(false);
        }
        else
        {
            Button_Close.SetActive(true);
        }
    }

    /// <summary>
    /// The button is disabled during the video and re-enabled in both outcomes. A successful view
    /// replaces the mission. isNoReward is true when the mission's difficulty is 0 or the reward is
    /// a Background item; a missing reward counts as NONE, which alone leaves it false. SetUI then
    /// redraws without closing.
    /// </summary>
    public void OnClickButton_Skip()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_ok");
        Button_Skip.GetComponent<UIButton>().enabled = false;
        ADManager2.Instance.ViewVideo((isSuccess) =>
        {
            if (isSuccess)
            {
                Button_Skip.GetComponent<UIButton>().enabled = true;
                var mission = DataManager.GetData.commonInfo.tmpMission;
                var reward = DataManager.GetData.commonInfo.missionRewardItem;
                InteriorType type = reward != null ? reward.type : InteriorType.NONE;
                bool isNoReward = (mission.difficulty == 0 || type == InteriorType.Background);
                DataManager.GetData.commonInfo.SettingNewMission(isNoReward);
                SetUI();
            }
            else
            {
                Button_Skip.GetComponent<UIButton>().enabled = true;
            }
        });
    }

    /// <summary>
    /// Does nothing unless CheckMission reports the mission complete. The reward is stored in
    /// InteriorManager.newInterior before TakeMissionReward runs, and then the mission count is
    /// updated. The sound, the new mission and the lobby tutorial focus follow 0.5 seconds later on
    /// BackProcess's object, while this popup closes right away.
    /// </summary>
    public void OnClickButton_OK()
    {
        if (DataManager.GetData.commonInfo.CheckMission())
        {
            TutorialManager2.UseCheckRelease();
            var reward = DataManager.GetData.commonInfo.missionRewardItem;
            InteriorManager.newInterior = reward;
            DataManager.GetData.commonInfo.TakeMissionReward();
            DataManager.GetData.commonInfo.CountMissionNum();

            Neon.MDelay.Begin(BackProcess.inst.gameObject, 0.5f, () => {
                NJUtil.SendGameEvent(GameEventType.PlaySound, "j_up");
                DataManager.GetData.commonInfo.SettingNewMission(false);
                TutorialManager2.Instance.FOCUS_LOBBY();
            });
            OnClickButton_Close();
        }
    }

    public void OnClickButton_Close()
    {
        NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_Mission);
    }
}
