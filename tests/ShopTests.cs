/*
 * Exercises the lobby shop and the VIP membership popup, with UnityPurchasing.Paid deciding
 * whether the store accepts a purchase; left unset, every purchase fails. After each purchase the
 * tests read coins, ownership flags and open popups from the current commonInfo. Two tests carry
 * state across separate Sandbox.Run calls: one hands the Bought receipts to a second run as its
 * input to model a new device, and the other shares a data folder so saved VIP state is loaded
 * again at the next boot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The shop and VIP membership on the store stand-in: unpaid for the game; paid only where a test sets it.</summary>
public class ShopTests
{
	/// <summary>
	/// Reads through DataManager.GetData on every access, so it always reflects the data of the run
	/// in progress instead of holding one object.
	/// </summary>
	static UserData.CommonInfo Info { get { return DataManager.GetData.commonInfo; } }
	/// <summary>
	/// Returns null when the one-button popup is not open, so a test can compare the result
	/// directly with the expected failure text.
	/// </summary>
	static string Alert() { var a = Sandbox.Popup<Lobby_Popup_One_Button>(PrefabName.Lobby_Popup_Btn_1); return a == null ? null : a.Label_Description.text; }

	[Fact]
	public void UnpaidPurchasesFromTheShopGrantNothingAndShowTheFailure()
	{
		// Paid is never set in this run, so the store turns down all three purchases below.
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			UI_Lobby.inst.OnClickButton_Option();
			// Tapping NoAds in the options popup closes options and opens the shop in its place,
			// as the next two lines check.
			Sandbox.Popup<Lobby_Popup_Option>(PrefabName.Lobby_Popup_Option).OnClickButton_NoAds();
			var shop = Sandbox.Popup<Lobby_Popup_Shop>(PrefabName.Lobby_Popup_Shop);
			Assert.Null(Sandbox.Popup<Lobby_Popup_Option>(PrefabName.Lobby_Popup_Option));
			Assert.Equal(new[] { "Shop", "20.00K", "USD 0.99", "USD 3.99", "USD 4.99" }, new[] { shop.Label_Title.text, shop.Label_Gold1.text, shop.Label_GoldPrice1.text, shop.Label_PackagePrice.text, shop.Label_NoAdPrice.text });
			// The coin total is taken before buying so the later check proves the failed purchases
			// added nothing.
			var coin = Info.coin;
			shop.OnClickButton_BuyGold3();
			Assert.Equal("The store is not available.", Alert());
			shop.OnClickButton_BuyPackage();
			shop.OnClickButton_BuyNoAds();
			// A few frames let any deferred purchase callback run before the flags are compared.
			Engine.RunFrames(10);
			Assert.Equal(new object[] { coin, false, false, false }, new object[] { Info.coin, Info.isPackage, Info.isPurchasedNoADS, Info.isSubscription });
			// Failures leave the shop open, and closing then reopening it from the lobby brings
			// back the same popup object.
			Assert.Same(shop, Sandbox.Popup<Lobby_Popup_Shop>(PrefabName.Lobby_Popup_Shop));
			shop.OnClickButton_Close();
			UI_Lobby.inst.OnClickButton_Shop();
			Assert.Same(shop, Sandbox.Popup<Lobby_Popup_Shop>(PrefabName.Lobby_Popup_Shop));
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void MembershipPopupOffersVipLinksThePolicyAndAfterAFailedRoundHandsOverToTheResult()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			UI_Lobby.inst.OnClickButton_VIP();
			var ad = Sandbox.Popup<Popup_AD>(PrefabName.Popup_AD);
			Assert.Equal("USD 5.99 / month", ad.Label_SubBuy.text);
			// The buy button only shows while the touch controller is in membership mode.
			Assert.True(ad.Button_Buy.activeSelf && EventSingleton<TouchController>.Instance.isMembership);
			ad.OnClickButton_Buy();
			Assert.False(Info.isSubscription);
			Assert.Equal("The store is not available.", Alert());
			ad.OnClickButton_Policy();
			// The policy button opens exactly one URL.
			Assert.Single(Application.OpenedURLs);
			ad.OnClickButton_Close();
			Assert.Null(Sandbox.Popup<Popup_AD>(PrefabName.Popup_AD));
			Assert.Null(UIController.GetUIObject(PrefabName.InGame_Result));
			Assert.Empty(Engine.Errors);
			// With IsPlaying set, the popup counts as opened mid-round, so pressing Escape has to
			// close it, leave membership mode and hand over to the result screen.
			EventSingleton<GameManager>.Instance.IsPlaying = true;
			NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Popup_AD);
			Input.PressKey(KeyCode.Escape);
			Engine.RunFrames(1);
			Assert.Null(Sandbox.Popup<Popup_AD>(PrefabName.Popup_AD));
			Assert.False(EventSingleton<TouchController>.Instance.isMembership);
			Assert.NotNull(UIController.GetUIObject(PrefabName.InGame_Result));
		});
	}

	[Fact]
	public void PaidPurchasesGrantEachProductAndARestoreOnANewDeviceGivesBackTheNonConsumables()
	{
		// The first run returns its receipts as the result, and the second run receives them as
		// input.
		var bought = (Dictionary<string, string>)Sandbox.Run(() =>
		{
			UnityPurchasing.Paid = true;
			var log = new List<string>();
			// Log messages are collected so the check below can confirm the banner was hidden
			// after the no-ads purchase.
			Application.logMessageReceived += (m, s, t) => log.Add(m);
			Boot.ToLobby();
			UI_Lobby.inst.OnClickButton_Shop();
			var shop = Sandbox.Popup<Lobby_Popup_Shop>(PrefabName.Lobby_Popup_Shop);
			var coin = Info.coin;
			shop.OnClickButton_BuyGold1();
			shop.OnClickButton_BuyGold2();
			shop.OnClickButton_BuyGold3();
			// The three gold packs together add 440000 coins.
			Assert.Equal(coin + 440000, Info.coin);
			int skins = Info.GetSkinList.Count;
			shop.OnClickButton_BuyPackage();
			Assert.True(Info.isPackage);
			// The package adds another 50000 coins (490000 − 440000) and at least one skin, but
			// not skin 302089, which only VIP grants further down.
			Assert.Equal(coin + 490000, Info.coin);
			Assert.True(Info.GetSkinList.Count > skins);
			Assert.DoesNotContain(Info.GetSkinList, s => s.skin_index == 302089);
			shop.OnClickButton_BuyNoAds();
			Assert.True(Info.isPurchasedNoADS);
			Assert.Contains(log, m => m.Contains("banner") && m.Contains("hidden"));
			shop.OnClickButton_Close();
			UI_Lobby.inst.OnClickButton_Shop();
			// Once reopened, the shop hides the bundle and no-ads buttons because both are now
			// owned.
			Assert.False(shop.Button_bundle.activeSelf || shop.Button_NoAds.activeSelf);
			shop.OnClickButton_Close();
			// Income before VIP is recorded so the check can show the subscription doubles it and
			// the lobby reads X2.
			int income = Info.GET_PlusGoldValue();
			UI_Lobby.inst.OnClickButton_VIP();
			Sandbox.Popup<Popup_AD>(PrefabName.Popup_AD).OnClickButton_Buy();
			// Two frames give the subscription grant time to apply and the popup time to close.
			Engine.RunFrames(2);
			Assert.True(Info.isSubscription);
			Assert.Null(Sandbox.Popup<Popup_AD>(PrefabName.Popup_AD));
			Assert.Contains(Info.haveClothList, c => c.skin_index == 201003);
			Assert.Contains(Info.GetSkinList, s => s.skin_index == 302089);
			Assert.Equal(2 * income, Info.GET_PlusGoldValue());
			Assert.Equal("X2", UI_Lobby.inst.Label_Income.text);
			Assert.Empty(Engine.Errors);
			// Copying Bought into a new dictionary lets the receipts of this run leave it as the
			// result.
			Sandbox.Result(new Dictionary<string, string>(UnityPurchasing.Bought));
		});
		Sandbox.Run(() =>
		{
			UnityPurchasing.Paid = true;
			foreach (var p in (Dictionary<string, string>)Sandbox.Input) UnityPurchasing.Bought[p.Key] = p.Value;
			// The second run stands for a new device: the earlier receipts are loaded into Bought
			// and the platform is set to iPhone before boot.
			Application.platform = RuntimePlatform.IPhonePlayer;
			Boot.ToLobby();
			var coin = Info.coin;
			bool? restored = null;
			MonoSingleton<PaymentManager>.Instance.RestorePurchase(ok => restored = ok);
			// The callback has already run when RestorePurchase returns, so the test can assert
			// without waiting.
			Assert.True(restored);
			Assert.True(Info.isPackage && Info.isPurchasedNoADS && Info.isSubscription);
			// Only the package's 50000 coins come back, and none of the gold packs' 440000.
			Assert.Equal(coin + 50000, Info.coin);
			// A second restore with a null callback adds no coins, so an already restored product
			// is not granted twice.
			MonoSingleton<PaymentManager>.Instance.RestorePurchase(null);
			Assert.Equal(coin + 50000, Info.coin);
			Assert.Empty(Engine.Errors);
		}, input: bought);
	}

	[Fact]
	public void VipIsRevokedOnlyByAFailedSubscriptionOrAnEmptyReceiptAndNoOtherPurchaseGrantsIt()
	{
		// Both this run and the two later ones use this folder, so the state saved at Quit is what
		// the later boots load.
		var folder = Sandbox.NewDataFolder();
		Sandbox.Run(() =>
		{
			UnityPurchasing.Paid = true;
			Boot.ToLobby();
			UI_Lobby.inst.OnClickButton_VIP();
			var ad = Sandbox.Popup<Popup_AD>(PrefabName.Popup_AD);
			// A VIP buy made in the editor and a gold purchase both leave isSubscription false.
			Application.isEditor = true;
			ad.OnClickButton_Buy();
			Application.isEditor = false;
			ad.OnClickButton_Close();
			UI_Lobby.inst.OnClickButton_Shop();
			Sandbox.Popup<Lobby_Popup_Shop>(PrefabName.Lobby_Popup_Shop).OnClickButton_BuyGold1();
			Assert.False(Info.isSubscription);
			var results = new List<bool>();
			// A product ID the shop does not know is reported through OnPurchasedComplete as a
			// failure and grants nothing.
			PaymentManager.OnPurchasedComplete += (ok, id, price) => results.Add(ok);
			var unknown = new Product { definition = new ProductDefinition("old_pack", "old_pack", ProductType.Consumable), metadata = new ProductMetadata() };
			MonoSingleton<PaymentManager>.Instance.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = unknown });
			Assert.Equal(new[] { false }, results);
			MonoSingleton<PaymentManager>.Instance.BuyProductID("vip_monthly");
			// A failed gold purchase after Paid is cleared keeps VIP, but a failed vip_monthly
			// purchase removes both VIP and dress 201003.
			UnityPurchasing.Paid = false;
			Sandbox.Popup<Lobby_Popup_Shop>(PrefabName.Lobby_Popup_Shop).OnClickButton_BuyGold1();
			Assert.True(Info.isSubscription);
			MonoSingleton<PaymentManager>.Instance.BuyProductID("vip_monthly");
			Assert.False(Info.isSubscription);
			Assert.DoesNotContain(Info.haveClothList, c => c.skin_index == 201003);
			UnityPurchasing.Paid = true;
			MonoSingleton<PaymentManager>.Instance.BuyProductID("vip_monthly");
			Assert.True(Info.isSubscription);
			Engine.Quit();
		}, folder);
		// On each later boot with a stored vip_monthly receipt and Use_Subscription on, VIP after
		// the intro matches whether the store reports the purchase as paid.
		foreach (var paid in new[] { true, false })
			Assert.Equal(paid, (bool)Sandbox.Run(() =>
			{
				UnityPurchasing.Paid = (bool)Sandbox.Input;
				UnityPurchasing.Bought["vip_monthly"] = "receipt";
				Boot.Start();
				EventSingleton<GameManager>.Instance.Use_Subscription = true;
				Boot.ThroughIntro();
				Sandbox.Result(Info.isSubscription);
			}, folder, paid));
	}
}
