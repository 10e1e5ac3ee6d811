/*
 * Offers a rewarded video for extra weight in the current city but only signals the grant. On
 * success it broadcasts View_UnityAd with ADDPOOP and closes, leaving the reward to whatever
 * handles that event. On failure the button is re-enabled and the popup stays open. Escape closes
 * it.
 */
using UnityEngine;

public class Lobby_Popup_Add_Poop : UIMaster
{

    public UILabel label_poop;

    public UIButton buttonGet;


    public override void Awake()
    {
        base.Awake();
        this.transform.Resize4vs3();
    }

    public void OnEnable()
    {
        SetUI();
    }
    public void OnDisable()
    {
        UnregisterGameEvent();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
    }
    public override void HandleGameEvent(GameEvent ge)
    {
    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.OnClickButton_Close();
        }
    }


    void SetUI()
    {
        // The shown amount is 30 times the current city's numtoton, formatted by ConvertWeight;
        // with numtoton 2, the label shows the converted form of 60.
        var addValue = 30 * DataManager.GetData.commonInfo.GetCurrCityTable().numtoton;
        label_poop.text = "+ " + MonoSingleton<ConvertTool>.Instance.ConvertWeight(addValue);
        ADManager2.Instance.PreFetchVideo();
    }

    public void OnClickButton_Close()
    {
        NJUtil.SendGameEvent(GameEventType.Close_UI, prefabname: PrefabName.Lobby_Popup_Add_Poop);
    }

    public void OnClickButton_AD()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, "btn_ok");
        this.buttonGet.enabled = false;
        ADManager2.Instance.ViewVideo((isSuccess) =>
        {
            if (isSuccess)
            {
                this.buttonGet.enabled = true;
                NJUtil.SendGameEvent(GameEventType.View_UnityAd, param1: UnityAdsType.ADDPOOP);
                OnClickButton_Close();
            }
            else
            {
                this.buttonGet.enabled = true;
            }
        });
    }
}
