/*
 * Drives the stage map through city purchases, moves and offers, then the alarm city's ad spot,
 * promotion, the lobby's cross-promotion frame, the whole tutorial chain, a second launch, and the
 * rules for buying the next city. The helpers work on live objects: OpenMap opens the map from the
 * lobby and waits for it to build, and Spot finds a city's spot by searching the spot lists of
 * every stage. Spots come from the SpotManager on each stage's third child, so a city's spot can
 * be found even when it sits in another category.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The stage map, promotion and cross-promotion, the tutorial, a later start; then the city rules.</summary>
public class StageTests
{
	static UserData.CommonInfo Info { get { return DataManager.GetData.commonInfo; } }
	/// <summary>
	/// Asking for the popup as a plain Transform checks only that the prefab is open, whatever its
	/// component.
	/// </summary>
	static bool Open(PrefabName p) { return Sandbox.Popup<Transform>(p) != null; }

	static StageMap OpenMap()
	{
		UI_Lobby.inst.OnClickButton_Stage();
		// Ten frames give the map time to build its stages and spots before the caller reads them.
		Engine.RunFrames(10);
		return UIController.GetUIObject(PrefabName.StageMap).GetComponent<StageMap>();
	}

	static Grid_Spot Spot(int city)
	{
		// LINQ's First throws if no spot has this city index, so a city missing from every stage
		// makes the test fail here.
		return MonoSingleton<StageManager>.Instance.StageList.SelectMany(s => s.transform.GetChild(2).GetComponent<SpotManager>().SpotList).Select(s => s.GetComponent<Grid_Spot>()).First(s => s.cityindex == city);
	}

	[Fact]
	public void StageMapBuysTheNextCityMovesAndOpensItsOffers()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			// The happy points and coins make the next city reachable. Its price is 500, so after
			// the move the coin total must fall to 700.
			Info.UpdatePlayerHappyPoint(60);
			Info.UpdateCoin(1200);
			var map = OpenMap();
			Assert.Equal("StageMap", map.name);
			// The first stage has three spots and the second has two.
			Assert.Equal(new[] { 3, 2 }, MonoSingleton<StageManager>.Instance.StageList.Select(s => s.transform.GetChild(2).GetComponent<SpotManager>().SpotList.Count));
			Assert.Equal("Harbor 1", Spot(201).Label_Stage_Num.text);   // category 2's spots wake and keep their cities
			Assert.Equal("Harbor 2", Spot(202).Label_Stage_Num.text);
			Assert.False(Spot(201).MyPosObject.activeSelf || Spot(201).Button_AD.activeSelf);
			Assert.Equal("2", map.Label_Lv.text);
			Assert.Equal("60/120", map.Label_HappyPoint.text);
			Assert.Equal("500", map.Label_StageGold.text);
			map.OnClickButton_Next();
			Engine.RunSeconds(2);
			Assert.Equal(700, Info.coin);
			// The move adds city 102 to 101, and the office achievement counts two cities; the
			// next price then reads 2.00K.
			Assert.Equal(new[] { 101, 102 }, Info.ownedCityList);
			Assert.Equal(2, DataManager.GetData.achievementInfo.achievementData[AchievementType.OFFICE].value1);
			Assert.Equal("2.00K", map.Label_StageGold.text);
			MonoSingleton<StageManager>.Instance.StageList[0].GetComponent<Grid_Stage>().OnClickButton_BuyCloth();
			Assert.True(Open(PrefabName.InGame_Popup_ImportCall));
			Sandbox.Popup<InGame_Popup_ImportCall>(PrefabName.InGame_Popup_ImportCall).OnClickButton_AD();   // the dress for an ad
			Engine.RunSeconds(1);
			// Picking the ad option does not grant cloth 1 within the second that passes.
			Assert.False(Info.CHECK_GET_Cloth(1));
			Assert.True(Spot(103).gameObject.activeInHierarchy);   // its category's spots stay shown
			map.OnClickButton_x2();
			Assert.True(MonoSingleton<StageManager>.Instance.isPopup);
			// Closing the map also closes the import-call popup left open from it and clears
			// isStage.
			map.OnClickButton_Close();
			Assert.False(Open(PrefabName.StageMap));
			Assert.False(Open(PrefabName.InGame_Popup_ImportCall));
			Assert.False(EventSingleton<GameManager>.Instance.isStage);
			OpenMap();
			// Tapping an owned spot moves to that city and closes the map.
			Spot(101).OnClick_Button();
			Assert.Equal(101, Info.curcityIndex);
			Assert.False(Open(PrefabName.StageMap));
			Assert.False(EventSingleton<GameManager>.Instance.isStage);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void TheAlarmCitySpotOpensTheAdRewardPopup()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			Info.SettingAdReward();   // as ADBuff does at the alarm's fifth second
			Info.AlarmTime = 5;
			Info.UpdateCityHappyPoint(101, 100);
			// An InCome2Time one minute ahead keeps the x2 income boost active while the map is
			// open.
			Info.InCome2Time = NJUtil.GetTime().AddSeconds(60);
			OpenMap();
			var spot = Spot(Info.AlarmCity);
			Assert.True(spot.Button_AD.activeSelf);
			NJUtil.SendGameEvent(GameEventType.ChangeCity);   // SetUI again: still one timer
			Engine.RunSeconds(5.5f);
			// A second timer started by ChangeCity would make the countdown run faster and show a
			// lower value than 00:15.
			Assert.Equal("00:15", spot.Label_ADTime.text);
			Assert.Equal("72.00K/H", Spot(101).Label_Gold_Num.text);   // the x2 boost counts once
			spot.OnClick_Button();
			Assert.True(Open(PrefabName.Lobby_Popup_AD_Reward));
			Assert.True(MonoSingleton<StageManager>.Instance.isAlarm);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void HappyPointsPastAThresholdPromoteAndTheFrameAdvertisesAGame()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			Info.UpdatePlayerHappyPoint(130);   // as the result screen counts them in
			// 130 points raise the position index to 2 and set isLevelUp. The promotion popup
			// shows level 3, one above the index, and clears the flag.
			Assert.Equal(2, Info.CurPositionIndex);
			Assert.True(Info.isLevelUp);
			NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_Promoted);
			var promoted = UIController.GetUIObject(PrefabName.Lobby_Popup_Promoted).GetComponent<Lobby_Popup_Promoted>();
			Assert.Equal("3", promoted.Label_Lv.text);
			Assert.False(Info.isLevelUp);
			promoted.OnClickButton_Close();
			Assert.False(Open(PrefabName.Lobby_Popup_Promoted));

			var frame = UI_Lobby.inst.GetComponentsInChildren<Frame_AD>(true).Single();
			// With three rounds played, LobbyActive decides again whether the frame is shown.
			Info.InGamePlayEndNum = 3;
			NJUtil.SendGameEvent(GameEventType.LobbyActive);
			Assert.False(frame.gameObject.activeSelf);   // hidden while the tutorial is in use
			// Only after the tutorial manager is disabled and all three tutorial flags are cleared
			// does the frame appear.
			TutorialManager2.Instance.enabled = false;
			Info.isInGameTutorial = Info.isLobbyTutorial = Info.isLobby2Tutorial = false;
			NJUtil.SendGameEvent(GameEventType.LobbyActive);
			Assert.True(frame.gameObject.activeSelf);
			var game = MonoSingleton<TableManager>.Instance.games_table.games[0];
			// The frame shows the first game in the games table, and tapping it with isWelcome off
			// opens that game's aos_address.
			Assert.Equal(game.image, frame.img_Ad.spriteName);
			EventSingleton<TouchController>.Instance.isWelcome = false;
			frame.OnClickButton_Frame();
			Assert.Equal(game.aos_address, Application.OpenedURLs.Last());
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void TheTutorialStepsThroughItsChainKeepsItInPlayerPrefsAndEnds()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var t = TutorialManager2.Instance;
			var lobby = UI_Lobby.inst;
			// Checks that the step in memory and the copy in PlayerPrefs agree, with PlayStart
			// read when no copy has been stored.
			System.Action<TutorialManager2.STEP> at = s => { Assert.Equal(s, t.nowStep.value); Assert.Equal(s.ToString(), PlayerPrefs.GetString("nowStep", "PlayStart")); };
			// Lobby tutorial hints appear after a delay, so every return to the lobby waits 1.2
			// seconds.
			System.Action lobbyBack = () => { NJUtil.SendGameEvent(GameEventType.LobbyActive); Engine.RunSeconds(1.2f); };
			at(TutorialManager2.STEP.PlayStart);
			// Closing the first stage map is what advances the chain to PlayTouch1.
			OpenMap().OnClickButton_Close();
			at(TutorialManager2.STEP.PlayTouch1);
			// the round's gauges, where Player calls them
			t.FOCUS_GUAGE();
			Assert.True(t.uiPlayTouch1.activeSelf);
			Assert.True(t.UPDATE_GUAGE(0.98f));
			// A release at 0.98 moves on to PlayTouch2, and three releases at 0.5 then move on to
			// GiftTap.
			t.RELEASE_GUAGE(0.98f);
			at(TutorialManager2.STEP.PlayTouch2);
			t.RELEASE_GUAGE(0.5f); t.RELEASE_GUAGE(0.5f); t.RELEASE_GUAGE(0.5f);
			at(TutorialManager2.STEP.GiftTap);
			RewardBoxTests.ClearRound();   // the toilet's gift box is raised over the result's gray panel
			Engine.RunSeconds(1);
			Assert.True(t.uiGiftTap.activeSelf && t.uiTutoPanelGray.activeSelf && InGame_Result.inst.transform.Find("Button_Box") != null);
			MonoSingleton<EventManager>.Instance.OnClickButton_SkinBox();   // the gift box tap
			Engine.RunFrames(1);
			Assert.Null(InGame_Result.inst.transform.Find("Button_Box"));
			at(TutorialManager2.STEP.LobbyCheese);
			Sandbox.Popup<InGame_Popup_ImportCall>(PrefabName.InGame_Popup_ImportCall).OnClickButton_Close();
			Info.curMissionValue = 0;   // the round cleared the first mission: its tutorial is taken below
			// Two widgets are added to the cheese icon, one at depth 0 and one at 1500, to show
			// how the highlight raises the icon and restores it afterwards.
			var low = t.uiCheeseIcon.AddComponent<UISprite>(); var high = t.uiCheeseIcon.AddComponent<UILabel>(); high.depth = 1500;
			InGame_Result.inst.OnClickButton_PlayTouch();
			Engine.RunSeconds(1.2f);
			// While LobbyCheese is shown, the lower widget is raised to depth 1000.
			Assert.True(t.uiLobbyCheese.activeSelf && low.depth == 1000);
			lobby.OnClickButton_Food(); lobby.OnClickButton_FoodDown();
			Assert.Equal(new[] { 0, 1500 }, new[] { low.depth, high.depth });   // the popped icon's widgets are back at their depths
			at(TutorialManager2.STEP.ResultCoin);
			// GameClear, then focusing and releasing the result, moves the chain to LobbyBattery.
			NJUtil.SendGameEvent(GameEventType.GameClear);
			t.FOCUS_Result(); Engine.RunSeconds(1);
			Assert.True(t.uiResultCoin.activeSelf);
			t.RELEASE_Result();   // the result's play button
			at(TutorialManager2.STEP.LobbyBattery);
			lobbyBack();
			Assert.True(t.uiLobbyBattery.activeSelf);
			// The battery tap ends the in-game chain and hands over to the group tutorials.
			lobby.OnClickButton_Colon();
			at(TutorialManager2.STEP.GROUP_TUTO);
			// the lobby group tutorials
			Info.UpdatePlayerHappyPoint(60); Info.UpdateCoin(1000);
			lobbyBack();
			Assert.True(t.uiNewBranch.activeSelf);
			var map = OpenMap();
			Assert.True(t.tapNewBranch.value);
			Engine.RunFrames(5);
			Assert.True(t.uiMoveBranch.activeSelf && map.tuto_Gray.activeSelf);
			map.OnClickButton_Next(); Engine.RunSeconds(2);
			Assert.True(t.tapMoveBranch.value);
			Assert.False(map.tuto_Gray.activeSelf);
			map.OnClickButton_Close();
			// Setting the mission value to the clear value makes the mission hint appear on the
			// next return to the lobby.
			Info.curMissionValue = Info.clearMissionValue;
			lobbyBack();
			Assert.True(t.uiMission.activeSelf);
			lobby.OnClickButton_Mission(); Engine.RunFrames(5);
			Assert.True(t.tapMissionCheck.value && t.uiMissionRew.activeSelf);
			UIController.GetUIObject(PrefabName.Lobby_Popup_Mission).GetComponent<Lobby_Popup_Mission>().OnClickButton_OK();
			Engine.RunSeconds(1.2f);
			Assert.True(t.tapMissionReward.value);
			Assert.True(t.uiOfficeDeco.activeSelf);
			lobby.OnClickButton_Interior();
			Assert.True(t.tapOfficeDeco.value);
			// Taking the first cloth from the table sets up the get-dress hint.
			Info.Take_Cloth(MonoSingleton<TableManager>.Instance.cloth_table.cloth_list[0]);
			lobbyBack();
			Assert.True(t.uiGetDress.activeSelf);
			lobby.OnClickButton_Clothes();
			// IsAllClear is true once the clothes are opened, and the next return to the lobby
			// stores COMPLETE.
			Assert.True(t.IsAllClear());
			lobbyBack();
			at(TutorialManager2.STEP.COMPLETE);
			// At completion none of the tutorial overlays remain active.
			Assert.DoesNotContain(new[] { t.uiGiftTap, t.uiNewBranch, t.uiMoveBranch, t.uiMission, t.uiMissionRew, t.uiOfficeDeco, t.uiGetDress, t.uiLobbyCheese, t.uiLobbyBattery }, u => u.activeSelf);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void ALaterStartSkipsTheIntro()
	{
		var folder = Sandbox.NewDataFolder();
		// The first run leaves a save in the folder, and the second boots from that save.
		Sandbox.Run(() => { Boot.ToLobby(); Engine.Quit(); }, folder);
		Sandbox.Run(() =>
		{
			Boot.Start();
			bool intro = false;
			// The intro flag latches any frame in which the intro was active on the way to the
			// lobby, so a brief showing still fails the test.
			Assert.True(Engine.RunUntil(() => { intro |= ObjectManager.inst != null && ObjectManager.inst.introMgr.gameObject.activeInHierarchy; return UI_Lobby.inst != null && UI_Lobby.inst.gameObject.activeInHierarchy; }));
			Assert.False(intro || Panel_UI.inst.Tutorial_Intro.activeSelf);
			Assert.Empty(Engine.Errors);
		}, folder);
	}

	[Fact]
	public void NextCityNeedsRankAndCoinsCrossesCategoriesAndStopsAtTheLast()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var map = OpenMap();
			Info.UpdateCoin(100000);
			// 100000 coins cannot buy the next city while the rank is too low.
			map.OnClickButton_Next();   // rank too low: refuses, pays nothing
			Engine.RunSeconds(2);
			Assert.Equal(100000, Info.coin);
			Assert.Equal(101, Info.maxcityIndex);
			Info.UpdatePlayerHappyPoint(300);
			// 300 happy points raise the rank, but only 400 coins remain (100000 − 99600), which
			// is too few.
			Info.UpdateCoin(-99600);
			map.OnClickButton_Next();   // too few coins: refuses, pays nothing
			Engine.RunSeconds(2);
			Assert.Equal(400, Info.coin);
			// The total is now 10500, and it is all spent on the moves to 102, 103 and then 201.
			Info.UpdateCoin(10100);
			map.OnClickButton_Next(); Engine.RunSeconds(2);
			map.OnClickButton_Next(); Engine.RunSeconds(2);
			Assert.Equal(103, Info.maxcityIndex);
			map.OnClickButton_Next();   // the category's last city: the plane crosses, the next category unlocks
			Engine.RunSeconds(5);
			Assert.Equal(201, Info.curcityIndex);
			Assert.Equal(0, Info.coin);
			// Crossing into the second category turns on its stage particle.
			Assert.True(MonoSingleton<StageManager>.Instance.StageList[1].GetComponent<Grid_Stage>().particle.activeSelf);
			// City 202 is owned directly, so Next at the last city neither moves nor takes coins.
			Info.UPDATE_OwnedCity(202);   // the last city
			Info.UpdateCoin(1000000);
			map.OnClickButton_Next();
			Engine.RunSeconds(5);
			Assert.Equal(1000000, Info.coin);
			Assert.Equal(202, Info.maxcityIndex);
			Assert.Empty(Engine.Errors);
		});
	}
}
