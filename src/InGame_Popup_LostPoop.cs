/*
 * Popup shown when the current city's food is about to be lost; it shows the amount and offers a
 * rewarded video to keep it. A successful video copies GET_curCityFood into SavePoopNum, zeroes
 * the city food, sends View_UnityAd and switches to a confirmation state in which the same button
 * only closes. Closing, in either state, zeroes the city food and opens InGame_Result.
 * UIController.isCurrentLostPoop is true while the popup is enabled.
 */
using UnityEngine;
using Neon;

public class InGame_Popup_LostPoop : UIMaster
{
    public UILabel Label_Poop_Num;
    public UILabel Label_Button;
    public UILabel Label_Lost;
    public UISprite Sprite_Button;
    public UIButton buttonSave;

    /// <summary>
    /// False until a video succeeds; after that, the save button acts as OK.
    /// </summary>
    private bool isAdView;

    public override void Awake()
    {
        base.Awake();

        NJUtil.Resize4vs3(this.transform);
    }

    public void OnEnable()
    {
        SetUI();

        UIController.isCurrentLostPoop = true;
    }

    public void OnDisable()
    {
        UnregisterGameEvent();

        UIController.isCurrentLostPoop = false;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && buttonSave.enabled) { // not while the save ad is answering
            OnClickButton_Close();
        }
    }

    public override void HandleGameEvent(GameEvent ge)
    {
    }

    private void SetUI()
    {
        double poopNum = DataManager.GetData.commonInfo.GET_curCityFood();
        Label_Poop_Num.text = ConvertTool.Instance.ConvertWeight(poopNum);

        Label_Button.text = "SAVE";
        Label_Button.transform.localPosition = new Vector3(24f, 0f, 0f);
        Label_Lost.text = "LOST";
        Sprite_Button.gameObject.SetActive(true);
        isAdView = false;

		// The fail sound plays half a second after the popup opens.
		MDelay.Begin(gameObject, 0.5f, () => {
			NJUtil.SendGameEvent(GameEventType.PlaySound, null, "Fail_Save");
		});

        ADManager2.Instance.PreFetchVideo();
    }

    public void OnClickButton_AD()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

        if (isAdView) {
            OnClickButton_Close();
        } else {
            // Disabled while the video plays, which also blocks the back key in Update. Both
            // callback branches enable it again.
            buttonSave.enabled = false;

			ADManager2.Instance.ViewVideo(isSuccess => {
                if (isSuccess)
                {
					buttonSave.enabled = true;
					// The saved amount is read before UpdateCityFood(0) clears it; reversing these
					// two steps would save zero.
					DataManager.GetData.commonInfo.SavePoopNum = DataManager.GetData.commonInfo.GET_curCityFood();
					DataManager.GetData.commonInfo.UpdateCityFood(0);
					UIController.isCurrentLostPoop = false;
					NJUtil.SendGameEvent(GameEventType.View_UnityAd, null, UnityAdsType.SAVEPOOP);
					ChangeUI();
                }else {
                    buttonSave.enabled = true;
                }
			});
        }
    }

    private void ChangeUI()
    {
        isAdView = true;

        Label_Button.text = TableManager.Instance.GetCaption("cp_ok");
        Label_Button.transform.localPosition = new Vector3(0f, 0f, 0f);
        Label_Lost.text = "SAVE";
        Sprite_Button.gameObject.SetActive(false);
    }

    public void OnClickButton_Close()
    {
        // Runs in both states; after a successful save the food is already zero.
        DataManager.GetData.commonInfo.UpdateCityFood(0);
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_cancel");
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.InGame_Popup_LostPoop);
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Result);
    }
}
