/*
 * Welcome-back popup that shows the gold earned while away and then pays it out. On enable, it
 * registers for Close_UI, flags the touch controller and reads the welcome gold into savedGold. It
 * also stamps the game end time and prefetches a reward video. OK, Escape, a Close_UI event
 * carrying the default prefab name, or a successful double-reward video all lead to
 * GoldTakeAndCloseUI. That method switches to the gold panel, sends the gold as four effect events
 * and closes the popup after one second, opening the ad popup for non-subscribers.
 */
using Neon;
using UnityEngine;

public class Lobby_Popup_Welcome : UIMaster
{
	public UILabel Label_Gold;
	public UILabel Label_Title;
	public UILabel Label_Description;
	public UILabel Label_ButtonOK;
	public UILabel Label_ButtonCancel;
    public UILabel Label_Pill_Num;
    public UILabel Label_Stage_Num;

	public GameObject Button_Double;
	public GameObject Panel_Center;
	public GameObject Panel_Gold;
    public GameObject Panel_Gray;

	public UILabel Label_uiGold;
	public UILabel Label_SubGold;

	/// <summary>
	/// Amount to pay out. It is set in SetUI, doubled after a watched video and split into effects
	/// by GoldTakeAndCloseUI.
	/// </summary>
	private double savedGold;
	public override void Awake()
	{
		base.Awake();
		this.transform.Resize4vs3 ();
	}

	public void OnEnable()
	{
		RegisterGameEvent(GameEventType.Close_UI);
		SetUI();
	}
    public void OnDisable()
    {
        this.UnregisterGameEvent();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
        if (ge.event_type == GameEventType.Close_UI && ge.ReadEnum<PrefabName>() == default(PrefabName))
            GoldTakeAndCloseUI();
    }

    void Update()
	{
		// The Panel_Center check makes Escape do nothing once the payout has started, because that
		// panel is hidden then.
		if(Input.GetKeyDown(KeyCode.Escape) && Panel_Center.activeSelf)
		{
			OnClickButton_OK();
		}
	}
	void SetUI()
	{
		TouchController.Instance.isWelcome = true;
		Panel_Center.SetActive (true);
		Panel_Gray.SetActive (true);
		Panel_Gold.SetActive (false);
		Button_Double.SetActive (true);

		var currentGold = DataManager.GetData.commonInfo.CheckWelcomeGold();
		savedGold = currentGold;

		var goldText = MonoSingleton<ConvertTool>.Instance.ConvertGold(currentGold);

		Label_Gold.text = goldText;
		Label_uiGold.text = goldText;

        // Stamps the current time as the game end time right after the welcome gold has been read.
        DataManager.GetData.commonInfo.GameEndTime = NJUtil.GetTime();

		Label_Title.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_welcomeback");
		Label_Description.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_youveearned");
        Label_ButtonOK.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_ok");
        Label_ButtonCancel.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_double");

        Label_Pill_Num.text = DataManager.GetData.commonInfo.GET_AllCityHappyPoint().ToString();
        Label_Stage_Num.text = DataManager.GetData.commonInfo.GET_AllUnlockCityNum().ToString();

		Label_SubGold.gameObject.SetActive (false);

		if(DataManager.GetData.commonInfo.isSubscription)
			Label_SubGold.gameObject.SetActive (true);

        ADManager2.Instance.PreFetchVideo();
	}
	public void GoldTakeAndCloseUI()
	{
		TouchController.Instance.isWelcome = false;
		Panel_Center.SetActive (false);
        Panel_Gray.SetActive(false);
        Panel_Gold.SetActive (true);

		// Splits the gold into three equal parts plus a remainder. For 1000 gold, goldset is 250
		// and goldlast is 1000 - 750 = 250. For 1001 gold, goldset is 250 and goldlast is 251, so
		// the four parts still add up to the whole.
		int goldset = (int)(savedGold / 4f);
		int goldlast = (int)(savedGold - goldset * 3);

		int count = 0;
		MMotion.Begin (BackProcess.inst.gameObject, 0.5f, (rt) => {

			// Sends one effect each time rt * 4 passes the running count. That gives at most four
			// events, and four once rt reaches 1. The first three carry goldset and the fourth
			// carries goldlast.
			if(count < rt * 4)
			{
				count++;

				NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "coins" });
				NJUtil.SendGameEvent(GameEventType.Gold_Effect, null, new object[] {  count<4 ? goldset : goldlast} );
			}
		});
		MDelay.Begin (BackProcess.inst.gameObject, 1f, () => {
			NJUtil.SendGameEvent(GameEventType.Close_UI, null, new object[] { PrefabName.Lobby_Popup_Welcome });
			if(!DataManager.GetData.commonInfo.isSubscription)
				NJUtil.SendGameEvent(GameEventType.View_UI, null, new object[] { PrefabName.Popup_AD } );

		});
	}

	public void OnClickButton_OK()
	{
		GoldTakeAndCloseUI ();
	}

	public void OnClickButton_Vip()
	{
		NJUtil.SendGameEvent(GameEventType.View_UI, null, new object[] { PrefabName.Popup_AD } );
	}

	public void OnClickButton_Double()
    {
		NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "btn_ok" } );

        // Doubling happens only in the success callback. On failure the popup stays open with the
        // original amount and the double button.
        ADManager2.Instance.ViewVideo((isSuccess) =>
        {
            if (isSuccess)
            {
                Label_Gold.text = MonoSingleton<ConvertTool>.Instance.ConvertGold(savedGold * 2);
                Label_Description.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_incomedoubled");

                Button_Double.SetActive(false);

                NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "get_item" } );

                savedGold = savedGold * 2;

                GoldTakeAndCloseUI();
            }
        });
	}
}
