/*
 * Drives the lobby through its buttons, popups and events and checks the coins, pills and labels
 * that follow, along with the economy rules behind them. Each test boots a fresh Sandbox to the
 * lobby, works on the shared save through Info, runs Engine frames or seconds so that timers and
 * income elapse, and ends by asserting that no errors were logged. Most worked numbers start from
 * city 101 at 100 happy points, which gives 36000 gold an hour, 10 a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Welcome back, the HUD, buying pills, the gauge, the ad offers, and the economy rules they rest on.</summary>
public class LobbyTests
{
	static UserData.CommonInfo Info { get { return DataManager.GetData.commonInfo; } }

	[Fact]
	public void HudShowsPillsCoinsIncomeCostsAndMultiplierAndIncomeAccrues()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var l = UI_Lobby.inst;
			Assert.Equal("1G", l.Label_PoopNum.text);
			Info.UpdateCityHappyPoint(101, 100);
			Info.UpdateCityFood(1500);
			Engine.RunFrames(2);
			// 1500 pills read 1.50KG, while the new save's single pill read 1G.
			Assert.Equal("1.50KG", l.Label_PoopNum.text);
			Assert.Equal("100", l.Label_CityHappyPoint.text);
			Assert.Equal("10", l.Label_Hour_Num.text);
			Assert.Equal("1.50K", l.Label_FoodGold_Num.text);
			Assert.Equal("50", l.Label_ColonGold_Num.text);
			Assert.False(l.Label_Income.gameObject.activeSelf);
			var coin = Info.coin;
			// At 100 happy points the lobby shows 10 a second, so ten seconds add 90 to 100 coins,
			// the lower bound allowing for a partial second.
			Engine.RunSeconds(10);
			Assert.InRange(Info.coin - coin, 90, 100);
			Assert.Equal(ConvertTool.Instance.ConvertGold(Info.coin), l.Label_Gold_Num.text);
			// An active x2 boost doubles the shown rate from 10 to 20 and shows the X2 label.
			Info.InCome2Time = NJUtil.GetTime().AddSeconds(240);
			Engine.RunFrames(2);
			Assert.Equal("X2", l.Label_Income.text);
			Assert.True(l.Label_Income.gameObject.activeSelf);
			Assert.Equal("20", l.Label_Hour_Num.text);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void HoldingFoodBuysPillsUpToTheCurrentCitysCapAndAHundredOffersDoublePills()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var l = UI_Lobby.inst;
			// City 102, owned and made current, gets a 60 s double-pill buff, so a single 2-coin
			// buy lands at 3 pills.
			Info.UpdateCoin(1000000);
			Info.UPDATE_OwnedCity(102);
			Info.curcityIndex = 102;
			Info.Update_CityBuff(102, NJUtil.GetTime().AddSeconds(60));
			Engine.RunFrames(2);
			var coin = Info.coin;
			l.OnClickButton_Food();
			l.OnClickButton_FoodDown();
			Assert.Equal(3, Info.GET_curCityFood());
			Assert.Equal(coin - 2, Info.coin);
			Info.Update_CityBuff(102, NJUtil.GetTime());
			l.OnClickButton_Food();
			// Holding Food keeps buying until DoubleFoodCount reaches 100, and the release stops
			// it at 103 pills.
			Assert.True(Engine.RunUntil(() => Info.DoubleFoodCount >= 100));
			l.OnClickButton_FoodDown();
			Engine.RunFrames(2);
			var food = Info.GET_curCityFood();
			Assert.Equal(103, food);
			// Each pill costs twice the pills already held: the 100 buys made at 3 to 102 pills
			// cost 2 × (3 + … + 102) = 2 × (102 × 103 / 2 − 3) = 10500 coins.
			Assert.Equal(coin - 2 - 2 * (102 * 103 / 2 - 3), Info.coin);
			var ad = Sandbox.Popup<Lobby_Popup_AD_Reward>(PrefabName.Lobby_Popup_AD_Reward);
			// A hundred buys unlock the double offer, and watching it takes 103 pills to 206.
			Assert.True(ad.Pillx2Object.activeSelf);
			ad.OnClickButton_Watch();
			Assert.Equal(206, Info.GET_curCityFood());
			Assert.Null(Sandbox.Popup<Lobby_Popup_AD_Reward>(PrefabName.Lobby_Popup_AD_Reward));
			l.OnClickButton_Food();
			Engine.RunSeconds(10);
			// Holding again stops at 300, city 102's cap, and the Food button hides once the city
			// is full.
			Assert.Equal(300, Info.GET_curCityFood());
			Assert.False(l.Button_Food.activeSelf);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void UpgradingTheGaugePaysPerLevelUpToNineAndSaves()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var l = UI_Lobby.inst;
			var key = PlayerPrefsKey.UserData.ToString();
			l.OnClickButton_Colon();
			Assert.Equal(4, Info.citiesColon[101]);
			Info.UpdateCoin(1000);
			var saved = PlayerPrefs.GetString(key);
			// The first click reached 4 before any coins were added; five more take it to 9 for
			// 50, 100, 150, 200 and 250 coins, 750 in all.
			for (int i = 0; i < 5; i++) { l.OnClickButton_Colon(); Engine.RunFrames(1); }
			Assert.Equal(9, Info.citiesColon[101]);
			Assert.Equal(1000 - 50 * (1 + 2 + 3 + 4 + 5), Info.coin);
			// Level 9 is the top: MAXBOOST records it, the button hides, slot index 8 lights up
			// and the saved UserData string changes.
			Assert.Equal(9, DataManager.GetData.achievementInfo.achievementData[AchievementType.MAXBOOST].value1);
			Assert.False(l.btn_Colon.gameObject.activeSelf);
			Assert.True(l.FX_Colons[8].activeSelf && l.Sprite_Colons[8].activeSelf);
			Assert.NotEqual(saved, PlayerPrefs.GetString(key));
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void ComingBackAfterAWhileOffersTheOfflineGoldOnceAndTheAdDoublesIt()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			Assert.InRange(Info.GET_WelcomTimeSec(), 0, 60);   // a new save counts from when it was made
			Info.UpdateCityHappyPoint(101, 100);
			// Pausing, moving GameEndTime back 201 s and resuming makes the lobby count a 201 s
			// absence; at 10 a second that is 2010 gold, shown as 2.01K.
			Func<Lobby_Popup_Welcome> away = () =>
			{
				Engine.Pause(true);
				Info.GameEndTime = Info.GameEndTime.AddSeconds(-201);
				Engine.Pause(false);
				Engine.RunFrames(1);
				return Sandbox.Popup<Lobby_Popup_Welcome>(PrefabName.Lobby_Popup_Welcome);
			};
			// The probe logs the int of each Gold_Effect event; OfType<int> later drops the string
			// entries it logs alongside.
			var paid = new GameObject("paid").AddComponent<EventTests.Probe>();
			paid.RegisterGameEvent(GameEventType.Gold_Effect);
			var w = away();
			Assert.Equal("2.01K", w.Label_Gold.text);
			var coin = Info.coin;
			w.OnClickButton_OK();
			Engine.RunFrames(40);
			Input.PressKey(KeyCode.Escape);
			Engine.RunSeconds(2);
			Assert.Equal(2010, paid.got.OfType<int>().Sum());   // four payments add up to the gold shown
			// The upper bound allows for the ordinary income earned in the frames and seconds run
			// after OK.
			Assert.InRange(Info.coin - coin, 2010, 2010 + 35);
			Assert.Null(Sandbox.Popup<Lobby_Popup_Welcome>(PrefabName.Lobby_Popup_Welcome));
			away();
			coin = Info.coin;
			UI_Lobby.inst.OnClickButton_Option();   // a lobby button under the popup collects and closes it as its OK does
			Engine.RunSeconds(2);
			Assert.True(Info.coin - coin >= 2010 && !EventSingleton<TouchController>.Instance.isWelcome && Sandbox.Popup<Lobby_Popup_Welcome>(PrefabName.Lobby_Popup_Welcome) == null);
			w = away();
			coin = Info.coin;
			// Double pays 4020, twice the offer, plus at most 25 of ordinary income over the two
			// seconds.
			w.OnClickButton_Double();
			Engine.RunSeconds(2);
			Assert.InRange(Info.coin - coin, 4020, 4020 + 25);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void AddPillsAndTheDroneOffersPayByAnAd()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var l = UI_Lobby.inst;
			Info.UpdateCoin(1000);
			// Watching the first AddPoop offer takes the single pill to 31 and spends the offer,
			// so a second click opens nothing.
			l.OnClickButton_AddPoop();
			var ad = Sandbox.Popup<Lobby_Popup_AD_Reward>(PrefabName.Lobby_Popup_AD_Reward);
			Assert.True(ad.Pill30Object.activeSelf);
			Assert.Equal("Watch", ad.Label_Button_Name.text);
			ad.OnClickButton_Watch();
			Engine.RunFrames(2);
			Assert.Equal(31, Info.GET_curCityFood());
			Assert.True(Info.isAddPoop);
			Assert.False(l.Button_AddPoop.activeSelf);
			l.OnClickButton_AddPoop();
			Assert.Null(Sandbox.Popup<Lobby_Popup_AD_Reward>(PrefabName.Lobby_Popup_AD_Reward));
			NJUtil.SendGameEvent(GameEventType.View_UI, PrefabName.Lobby_Popup_Add_Poop);
			var add = Sandbox.Popup<Lobby_Popup_Add_Poop>(PrefabName.Lobby_Popup_Add_Poop);
			Assert.Equal("+ 30G", add.label_poop.text);
			add.OnClickButton_AD();
			Assert.Equal(61, Info.GET_curCityFood());
			Assert.Null(Sandbox.Popup<Lobby_Popup_Add_Poop>(PrefabName.Lobby_Popup_Add_Poop));
			// Each round buys one pill, which brings the drone; its two ads between them add 30
			// pills once and start a half-cake timer near 300 s, so 61 + 2 + 30 = 93.
			for (int i = 0; i < 2; i++)
			{
				l.OnClickButton_Food();
				l.OnClickButton_FoodDown();
				Engine.RunFrames(2);
				Assert.True(l.Drone_Object.activeSelf);
				l.OnClickButton_Drone();
				Assert.False(l.Drone_Object.activeSelf);
				Sandbox.Popup<Lobby_Popup_AD_Reward>(PrefabName.Lobby_Popup_AD_Reward).OnClickButton_Watch();
			}
			Assert.Equal(62 + 1 + 30, Info.GET_curCityFood());
			Assert.InRange(Info.HalfCakeTime, 298, 300);
			Engine.RunFrames(2);
			Assert.True(l.CakeDiscountObject.activeSelf);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void TheAlarmBuffShowsFromFiveToTwentyFiveSecondsAndEachOfferPaysItsCity()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var l = UI_Lobby.inst;
			Info.isAlarmActive = true;
			// With the alarm on, LobbyActive starts the cycle: the first buff shows at 5 s for
			// city 101, stays about 20 s, and leaves no offer data when it hides.
			NJUtil.SendGameEvent(GameEventType.LobbyActive);
			Assert.True(Engine.RunUntil(() => l.BuffObject.activeSelf, 60 * 6));
			Assert.Equal(5, Info.AlarmTime);
			Assert.Equal(101, Info.AlarmCity);
			var from = Time.time;
			Assert.True(Engine.RunUntil(() => !l.BuffObject.activeSelf, 60 * 21));
			Assert.InRange(Time.time - from, 19.5f, 20.5f);
			Assert.Null(Info.TmpAlarmData);
			var types = new Dictionary<AlarmAdsName, UnityAdsType> { { AlarmAdsName.costume, UnityAdsType.Costume }, { AlarmAdsName.tapmaster, UnityAdsType.Deadly }, { AlarmAdsName.doublepills, UnityAdsType.DoubleFill }, { AlarmAdsName.freepills, UnityAdsType.FreeFill } };
			var seen = new HashSet<AlarmAdsName>();
			// Four rounds must meet four different names, so each offer comes once, and each one
			// pays into city 101 and leaves it current.
			for (int i = 0; i < 4; i++)
			{
				Assert.True(Engine.RunUntil(() => l.BuffObject.activeSelf && Info.TmpAlarmData != null, 60 * 50));
				var alarm = Info.TmpAlarmData.alarm_name;
				seen.Add(alarm);
				NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_AD_Reward);
				NJUtil.SendGameEvent(GameEventType.ChangeAlarmPopup, null, types[alarm]);
				Assert.False(l.BuffObject.activeSelf);
				var food = Info.GET_curCityFood();
				Sandbox.Popup<Lobby_Popup_AD_Reward>(PrefabName.Lobby_Popup_AD_Reward).OnClickButton_Watch();
				Assert.Equal(101, Info.curcityIndex);
				if (alarm == AlarmAdsName.costume) Assert.Equal(1, Info.Get_CityCostume());
				if (alarm == AlarmAdsName.tapmaster) Assert.Equal(1, Info.Get_CityDeadly());
				if (alarm == AlarmAdsName.doublepills) Assert.InRange((Info.citiesBuff[101] - NJUtil.GetTime()).TotalSeconds, 590, 600);
				if (alarm == AlarmAdsName.freepills) Assert.Equal(food + 30, Info.GET_curCityFood());
			}
			Assert.Equal(4, seen.Count);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void BannerAndInterstitialSkipNoAdsAndVipOwnersWhileTheRewardedVideoStillPays()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var shown = new List<string>();
			// Collects only banner and interstitial messages with this prefix, so the later AdMob
			// and Unity Ads lines do not count.
			Application.logMessageReceived += (m, s, t) => { if (m.StartsWith("Heyzap: banner shown") || m.StartsWith("Heyzap: interstitial")) shown.Add(m); };
			// At ADMOB_BANNER_INGAME_END plays, one show() yields both a banner and an
			// interstitial message.
			Info.InGamePlayEndNum = CommonInfo.ADMOB_BANNER_INGAME_END;
			Action show = () => { NJUtil.SendGameEvent(GameEventType.LobbyActive); ADManager2.Instance.ViewInterstitail(); };
			show();
			Assert.Equal(2, shown.Count);
			// No-ads, and then a subscription, each suppress both messages, yet the rewarded video
			// still reports true.
			Info.isPurchasedNoADS = true;
			show();
			Info.isPurchasedNoADS = false;
			Info.isSubscription = true;
			show();
			Assert.Equal(2, shown.Count);
			bool? paid = null;
			ADManager2.Instance.ViewVideo(ok => paid = ok);
			Assert.True(paid);
			// the Unity Ads / AdMob front on an iPhone: a video asked before init answers false
			Info.isSubscription = false;
			Application.platform = RuntimePlatform.IPhonePlayer;
			var log = new List<string>();
			Application.logMessageReceived += (m, s, t) => log.Add(m);
			var ads = MonoSingleton<ADManager>.Instance;
			paid = null;
			// On iPhone a video asked before init answers false; after Init_Admob the first line
			// is the Unity Ads start, the banner sits at the bottom and the interstitial logs
			// last.
			ads.ViewVideo(ok => paid = ok);
			Assert.False(paid);
			Assert.False(UIController.isUnityAds);
			ads.Init_Admob();
			ads.ViewBanner();
			ads.ViewInterstitail();
			Assert.Equal("Unity Ads: initialized 2672598", log[0]);
			Assert.EndsWith("shown at Bottom", log.Last(m => m.StartsWith("AdMob: banner")));
			Assert.StartsWith("AdMob: interstitial", log.Last());
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void EconomyRules_IncomeMultipliersOfflineCapsAndHalfCakePrice()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var l = UI_Lobby.inst;
			Info.UpdateCityHappyPoint(101, 100);
			// 100 happy points give 36000 gold an hour, 360 for each point.
			Assert.Equal(10, Info.GetAllCityGold() / 3600);
			Info.isSubscription = true;
			Info.InCome10Time = NJUtil.GetTime().AddSeconds(60);
			Info.InCome2Time = NJUtil.GetTime().AddSeconds(60);
			// 400 = 10 × 10 × 2 × 2: the x10 and x2 boosts and the subscription multiply, the
			// subscription adding another ×2.
			Assert.Equal(400, Info.GetAllCityGold() / 3600);
			Info.isSubscription = false;
			Info.InCome10Time = Info.InCome2Time = NJUtil.GetTime();
			Info.GameEndTime = NJUtil.GetTime().AddSeconds(-100);
			Assert.Equal(1000, Info.CheckWelcomeGold());
			Info.InCome2Time = NJUtil.GetTime().AddSeconds(60);
			Assert.Equal(2000, Info.CheckWelcomeGold());   // the x2 boost counts once
			Info.InCome2Time = NJUtil.GetTime();
			// Happy points add up: 100 + 5 = 105 points at 360 an hour each.
			Info.UpdateCityHappyPoint(101, 5);
			Assert.Equal(1050, Info.CheckWelcomeGold());   // 37800 an hour is 10.5 a second
			Info.GameEndTime = NJUtil.GetTime().AddDays(-2);
			// Two days away count as 21600 s, six hours, and the offer stops at 3000 however large
			// 21600 × 10.5 is; the subscription lifts it to 3600.
			Assert.Equal(21600, Info.GET_WelcomTimeSec());
			Assert.Equal(3000, Info.CheckWelcomeGold());
			Info.isSubscription = true;
			Assert.Equal(3600, Info.CheckWelcomeGold());
			Info.UpdateCoin(100);
			Info.UpdateCityFood(3);
			Info.HalfCakeTime = 2;
			var coin = Info.coin;
			// While HalfCakeTime runs a pill costs 1 coin; three seconds bring the timer to 0 and
			// the next pill costs 4.
			l.OnClickButton_Food();
			l.OnClickButton_FoodDown();
			Assert.Equal(coin - 1, Info.coin);
			Engine.RunSeconds(3);
			Assert.Equal(0, Info.HalfCakeTime);
			coin = Info.coin;
			l.OnClickButton_Food();
			l.OnClickButton_FoodDown();
			Assert.Equal(coin - 4, Info.coin);
			Assert.Empty(Engine.Errors);
		});
	}
}
