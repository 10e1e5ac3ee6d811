/*
 * Shows a membership offer popup whose texts come from TableManager captions, with the price from
 * PaymentManager filled into two of them. The buy button is hidden when commonInfo already has a
 * subscription. Buying registers a handler on the static PaymentManager.OnPurchasedComplete event
 * before the purchase starts, and that handler closes the popup on success. Closing always goes
 * through a Close_UI game event. While the popup is enabled, TouchController.isMembership is true;
 * on disable it is cleared and, during play, the InGame_Result view is requested.
 */
using System;
using UnityEngine;

public class Popup_AD : UIMaster
{
    public UILabel Label_Title;
    public UILabel Label_Script;
    public UILabel Label_Buy;
    public UILabel Label_SubBuy;
    public UILabel Label_Policy;
    public UILabel Label_Button_policy;

    public GameObject Button_Buy;


    public override void Awake()
    {
        base.Awake();
        NJUtil.Resize4vs3(this.transform);
    }

    public void OnEnable()
    {
        // This flag stays true only while the popup is enabled; OnDisable sets it back to false.
        EventSingleton<TouchController>.Instance.isMembership = true;
        SetUI();
    }

    public void OnDisable()
    {
        EventSingleton<TouchController>.Instance.isMembership = false;
        // When the popup is closed during play, it asks for the in-game result view, so the game
        // returns there rather than to nothing.
        if( EventSingleton<GameManager>.Instance.IsPlaying == true )
            NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.InGame_Result);
    }

    void Update()
    {
        // On Android the back key arrives as Escape, so it closes the popup the same way the close
        // button does.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickButton_Close();
        }
    }

    public override void OnDestroy()
    {
        this.UnregisterGameEvent();
        base.OnDestroy();
    }

    public override void HandleGameEvent(GameEvent ge)
    {
    }

    private void SetUI()
    {
        Label_Title.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_membership_title");
        // The five gift captions are joined as dash-prefixed lines, one per line.
        Label_Script.text = String.Format("- {0}\n- {1}\n- {2}\n- {3}\n- {4}", MonoSingleton<TableManager>.Instance.GetCaption("cp_membership_gift_001"), MonoSingleton<TableManager>.Instance.GetCaption("cp_membership_gift_002"), MonoSingleton<TableManager>.Instance.GetCaption("cp_membership_gift_003"), MonoSingleton<TableManager>.Instance.GetCaption("cp_membership_gift_004"), MonoSingleton<TableManager>.Instance.GetCaption("cp_membership_gift_005"));

        Label_Buy.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_membership_btn_001");

        // The caption is a format string, and {0} receives the price string for product index 6,
        // the same index OnClickButton_Buy looks up.
        Label_SubBuy.text = String.Format(MonoSingleton<TableManager>.Instance.GetCaption("cp_membership_btn_002"), MonoSingleton<PaymentManager>.Instance.GetPriceString(6));

        Label_Policy.text = String.Format(MonoSingleton<TableManager>.Instance.GetCaption("cp_membership_sub_001"), MonoSingleton<PaymentManager>.Instance.GetPriceString(6));

        Label_Button_policy.text = MonoSingleton<TableManager>.Instance.GetCaption("cp_membership_policy_btn");


        if (DataManager.GetData.commonInfo.isSubscription)
        {
            Button_Buy.SetActive(false);
        }
        else
        {
            Button_Buy.SetActive(true);
        }
    }

    public void OnClickButton_Close()
    {
        NJUtil.SendGameEvent(GameEventType.Close_UI, null, PrefabName.Popup_AD);
    }

    public void OnClickButton_Buy()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

        int inappIndex = 6;

        // If the shop list has no entry with index 6, Find returns null and the tap only plays the
        // sound, with no alert.
        var inapp = MonoSingleton<TableManager>.Instance.Inapp_table.shop_list.Find(item => item.index == inappIndex);

        if (inapp != null)
        {
            if (MonoSingleton<PaymentManager>.Instance.IsCorrectInAppSetting(NJUtil.GetINAPPCode(inapp)))
            {
                // The handler is added on each tap that passes the setting check, so it must be
                // removed in OnPurchasedComplete.
                PaymentManager.OnPurchasedComplete += OnPurchasedComplete;
                MonoSingleton<PaymentManager>.Instance.BuyProductID(NJUtil.GetINAPPCode(inapp));
            }
            else
            {
                NJUtil.SendGameEvent(GameEventType.ShowAlertMessage, null, MonoSingleton<TableManager>.Instance.GetCaption("error_0001"));
            }
        }
    }

    public void OnClickButton_Policy()
    {
        Application.OpenURL("http://www.studio-games.example/privacy-policy/");
    }

    void OnPurchasedComplete(bool isSuccess, string product, float price)
    {
        // The static event reports every purchase, so results for any other product return early,
        // and the handler stays registered for this one.
        if (product != NJUtil.GetINAPPCode(MonoSingleton<PaymentManager>.Instance.GetSubscription()))
            return;
        PaymentManager.OnPurchasedComplete -= OnPurchasedComplete;

        if (isSuccess)
        {

            NJUtil.SendGameEvent(GameEventType.PlaySound, null, "get_item");

            MonoSingleton<PaymentManager>.Instance.SubscriptionDone();

            OnClickButton_Close();
        }
        else
            NJUtil.SendGameEvent(GameEventType.ShowAlertMessage, null, MonoSingleton<TableManager>.Instance.GetCaption("error_0001"));
    }
}
