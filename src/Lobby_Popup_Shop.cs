/*
 * Shop popup offering three gold packs, a bundle and an ad-removal purchase. Enabling it fills the
 * title and discount captions from the caption table and the product names and prices from the
 * payment manager, keyed by in-app indices 1 to 5. It also hides the no-ads and bundle buttons
 * when they are already owned. Each buy button finds its index in the in-app shop list, checks the
 * product code, subscribes to the purchase-complete event and starts the purchase. Closing
 * requests the UI close and then, after a delay, moves the tutorial focus back to the lobby.
 */
using Neon;
using UnityEngine;


public class Lobby_Popup_Shop : UIMaster
{
	public UILabel Label_Title;

    public UILabel Label_NoAds;
    public UILabel Label_Package;

    public UILabel Label_Gold1;
	public UILabel Label_Gold2;
	public UILabel Label_Gold3;

    public UILabel Label_GoldPrice1;
	public UILabel Label_GoldPrice2;
	public UILabel Label_GoldPrice3;

    public UILabel Label_NoAdPrice;
    public UILabel Label_PackagePrice;

    public UILabel Label_Sale1;
	public UILabel Label_Sale2;
	public UILabel Label_Sale3;

    public GameObject Button_bundle;
    public GameObject Button_NoAds;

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
        this.UnregisterGameEvent();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickButton_Close();
        }
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    void SetUI()
    {
        NJUtil.SetText(ref Label_Title, MonoSingleton<TableManager>.Instance.GetCaption("cp_shop_title"));

        // Indices 1 to 3 are the gold packs. The same numbers are used by OnClickButton_BuyGold1
        // to 3 to find their shop-list rows, which keeps labels and purchases matched.
        NJUtil.SetText(ref Label_Gold1, MonoSingleton<PaymentManager>.Instance.GetIAPString(1));
        NJUtil.SetText(ref Label_Gold2, MonoSingleton<PaymentManager>.Instance.GetIAPString(2));
        NJUtil.SetText(ref Label_Gold3, MonoSingleton<PaymentManager>.Instance.GetIAPString(3));

        NJUtil.SetText(ref Label_NoAds, MonoSingleton<TableManager>.Instance.GetCaption("cp_noads_001"));
        NJUtil.SetText(ref Label_Package, MonoSingleton<TableManager>.Instance.GetCaption("cp_pack_001_title"));

        NJUtil.SetText(ref Label_GoldPrice1, MonoSingleton<PaymentManager>.Instance.GetPriceString(1));
        NJUtil.SetText(ref Label_GoldPrice2, MonoSingleton<PaymentManager>.Instance.GetPriceString(2));
        NJUtil.SetText(ref Label_GoldPrice3, MonoSingleton<PaymentManager>.Instance.GetPriceString(3));
        // Index 4 prices the bundle and 5 the no-ads product, the same indices that
        // OnClickButton_BuyPackage and OnClickButton_BuyNoAds look up.
        NJUtil.SetText(ref Label_PackagePrice, MonoSingleton<PaymentManager>.Instance.GetPriceString(4));
        NJUtil.SetText(ref Label_NoAdPrice, MonoSingleton<PaymentManager>.Instance.GetPriceString(5));

        NJUtil.SetText(ref Label_Sale1, MonoSingleton<TableManager>.Instance.GetCaption("cp_shop_discount_001"));
        NJUtil.SetText(ref Label_Sale2, MonoSingleton<TableManager>.Instance.GetCaption("cp_shop_discount_002"));
        NJUtil.SetText(ref Label_Sale3, MonoSingleton<TableManager>.Instance.GetCaption("cp_shop_discount_003"));

        // Only hides these buttons. Nothing in this class turns them back on, so once hidden they
        // stay hidden for this popup instance.
        if (DataManager.GetData.commonInfo.isPurchasedNoADS)
            Button_NoAds.SetActive(false);

        if (DataManager.GetData.commonInfo.isPackage)
            Button_bundle.SetActive(false);
    }
	public void OnClickButton_Close()
	{
		NJUtil.SendGameEvent(GameEventType.Close_UI, null, new object[]{ PrefabName.Lobby_Popup_Shop});

        // Scheduled on BackProcess's object rather than on this popup, which the event above is
        // closing. After 0.5 s it runs the tutorial's lobby-focus step.
        MDelay.Begin(BackProcess.inst.gameObject, 0.5f, TutorialManager2.Instance.FOCUS_LOBBY);
	}

    void OnPurchasedComplete(bool isSuccess, string product, float price)
    {
        // Unsubscribes first, so one purchase result is handled once. Each buy click subscribes
        // again just before buying.
        PaymentManager.OnPurchasedComplete -= OnPurchasedComplete;


        // Success only plays a sound, and this handler grants nothing itself. Failure shows the
        // error_0001 caption as an alert.
        if(isSuccess)
        {
            NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "get_item" } );
        }
        else
            NJUtil.SendGameEvent(GameEventType.ShowAlertMessage, null, MonoSingleton<TableManager>.Instance.GetCaption("error_0001"));
    }

    public void OnClickButton_BuyNoAds()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "btn_ok" } );

        // Selects the no-ads row of the in-app table, the same index 5 used for its price label.
        int inappIndex = 5;

        // Find returns null when no row has this index, and then the click does nothing beyond the
        // sound.
        var node = MonoSingleton<TableManager>.Instance.Inapp_table.shop_list.Find(item =>
        {
            return (item.index == inappIndex);
        });

        if (node != null)
        {
            // If the payment manager rejects the product code, the handler is not subscribed and
            // no purchase starts.
            if (MonoSingleton<PaymentManager>.Instance.IsCorrectInAppSetting(node.GetINAPPCode()))
            {
                // Subscribing before BuyProductID ensures that a result raised during that call
                // still reaches OnPurchasedComplete.
                PaymentManager.OnPurchasedComplete += OnPurchasedComplete;
                MonoSingleton<PaymentManager>.Instance.BuyProductID(node.GetINAPPCode());
            }
        }
    }
    public void OnClickButton_BuyGold1()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "btn_ok" } );

        // Same flow as OnClickButton_BuyNoAds but with index 1. Gold2, Gold3 and Package differ
        // only in the index they look up.
        int inappIndex = 1;

        var node = MonoSingleton<TableManager>.Instance.Inapp_table.shop_list.Find(item =>
        {
            return (item.index == inappIndex);
        });

        if (node != null)
        {
            if (MonoSingleton<PaymentManager>.Instance.IsCorrectInAppSetting(node.GetINAPPCode()))
            {
                PaymentManager.OnPurchasedComplete += OnPurchasedComplete;
                MonoSingleton<PaymentManager>.Instance.BuyProductID(node.GetINAPPCode());
            }
        }
    }
    public void OnClickButton_BuyGold2()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "btn_ok" } );

        int inappIndex = 2;

        var node = MonoSingleton<TableManager>.Instance.Inapp_table.shop_list.Find(item =>
        {
            return (item.index == inappIndex);
        });

        if (node != null)
        {
            if (MonoSingleton<PaymentManager>.Instance.IsCorrectInAppSetting(node.GetINAPPCode()))
            {
                PaymentManager.OnPurchasedComplete += OnPurchasedComplete;
                MonoSingleton<PaymentManager>.Instance.BuyProductID(node.GetINAPPCode());
            }
        }
    }
    public void OnClickButton_BuyGold3()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "btn_ok" } );

        int inappIndex = 3;

        var node = MonoSingleton<TableManager>.Instance.Inapp_table.shop_list.Find(item =>
        {
            return (item.index == inappIndex);
        });

        if (node != null)
        {
            if (MonoSingleton<PaymentManager>.Instance.IsCorrectInAppSetting(node.GetINAPPCode()))
            {
                PaymentManager.OnPurchasedComplete += OnPurchasedComplete;
                MonoSingleton<PaymentManager>.Instance.BuyProductID(node.GetINAPPCode());
            }
        }
    }
    public void OnClickButton_BuyPackage()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, new object[] { "btn_ok" } );

        // Index 4 is the bundle, matching its price label. Its button is hidden in SetUI when
        // isPackage is set.
        int inappIndex = 4;

        var node = MonoSingleton<TableManager>.Instance.Inapp_table.shop_list.Find(item =>
        {
            return (item.index == inappIndex);
        });

        if (node != null)
        {
            if (MonoSingleton<PaymentManager>.Instance.IsCorrectInAppSetting(node.GetINAPPCode()))
            {
                PaymentManager.OnPurchasedComplete += OnPurchasedComplete;
                MonoSingleton<PaymentManager>.Instance.BuyProductID(node.GetINAPPCode());
            }
        }
    }
}
