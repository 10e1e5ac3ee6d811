/*
 * Checks the services around the game, each in a fresh sandboxed run. Sounds sent through
 * PlaySound and StopSound events land on the audio manager's channels. The music and effect
 * switches are kept across a quit and restart that share one data folder. Pause and resume
 * schedule and clear the local notification and activate Facebook. The debug panel and its testers
 * write rows and log lines. The game manager's debug flags and the tutorial's cheat taps change
 * the save when it is read or written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Notes = UTNotifications.Manager;
using FB = Facebook.Unity.FB;

/// <summary>Sound, local notifications, Facebook, the debug tools.</summary>
public class ServicesTests
{
	/// <summary>
	/// Channel 0 carries the music, and the rest carry effects, so Playing skips the first.
	/// </summary>
	static AudioSource[] Channels { get { return EventSingleton<AudioManager>.Instance.GetComponents<AudioSource>(); } }
	static AudioSource[] Playing(string clip) { return Channels.Skip(1).Where(c => c.isPlaying && c.clip.name == clip).ToArray(); }
	static void Sound(string name) { NJUtil.SendGameEvent(GameEventType.PlaySound, null, name); }
	static UserData.CommonInfo Info { get { return DataManager.GetData.commonInfo; } }

	[Fact]
	public void SoundPlaysEachNamedClipOnAFreeChannelAndTheMusicSwitchIsKept()
	{
		var folder = Sandbox.NewDataFolder();
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var ch = Channels;
			// There are 31 channels: one for music and thirty for effects.
			Assert.Equal(31, ch.Length);
			Assert.True(ch[0].isPlaying && ch[0].loop);
			Assert.Equal("bgm_lobby", ch[0].clip.name);
			Engine.RunSeconds(1.1f);
			Sound("btn_ok");
			Sound("btn_ok");
			// Playing the same clip again takes the next free channel, 1 and then 2, and effects
			// do not loop.
			Assert.Equal(new[] { ch[1], ch[2] }, Playing("btn_ok"));
			Assert.False(ch[1].loop);
			// After 1.1 seconds both btn_ok plays have ended, so coins takes channel 1, the lowest
			// free one.
			Engine.RunSeconds(1.1f);
			Assert.Empty(Playing("btn_ok"));
			Sound("coins");
			Assert.Equal(new[] { ch[1] }, Playing("coins"));
			// Turning the music off stops channel 0. The setting survives Engine.Quit, so the
			// second run starts with the lobby music loaded but not playing.
			EventSingleton<AudioManager>.Instance.IsPlayingBGM = false;
			Assert.False(ch[0].isPlaying);
			Sound("btn_ok");   // effects keep their own switch
			Assert.Single(Playing("btn_ok"));
			Engine.Quit();
		}, folder);
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var music = Channels[0];
			Assert.Equal("bgm_lobby", music.clip.name);
			Assert.False(music.isPlaying);
			EventSingleton<AudioManager>.Instance.IsPlayingBGM = true;
			Assert.True(music.isPlaying);
			// With the effect switch off, a sound request plays nothing.
			EventSingleton<AudioManager>.Instance.IsPlayingSFX = false;
			Sound("btn_ok");
			Assert.Empty(Playing("btn_ok"));
			Assert.Empty(Engine.Errors);
		}, folder);
	}

	[Fact]
	public void EffectsStopByNameOrAllAndUnknownNamesPlayNothing()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			// An unknown clip name takes no channel, so only coins and get_item play.
			Sound("no_such_clip");
			Sound("coins");
			Sound("get_item");
			Assert.Equal(2, Channels.Skip(1).Count(c => c.isPlaying));
			NJUtil.SendGameEvent(GameEventType.StopSound, null, "coins");
			Assert.Empty(Playing("coins"));
			Assert.Single(Playing("get_item"));
			NJUtil.SendGameEvent(GameEventType.StopSound_ALL);
			Assert.True(Channels.All(c => !c.isPlaying));
			// Plays coins twice, half a second apart. After another 0.6 seconds the first has
			// ended and one play remains, which StopSound by name then stops.
			Sound("coins"); Engine.RunSeconds(0.5f);
			Sound("coins"); Engine.RunSeconds(0.6f);
			Assert.Single(Playing("coins"));   // the first has ended, the second plays
			NJUtil.SendGameEvent(GameEventType.StopSound, null, "coins");
			Assert.Empty(Playing("coins"));
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void PauseSchedulesTheComeBackNotificationAndResumeClearsIt()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			Assert.Empty(Notes.Instance.Scheduled);
			// Two pauses in a row schedule only one notification, due six hours ahead with the
			// push title and subtitle captions. Resume removes it and sets the badge to 0.
			Engine.Pause(true);
			Engine.Pause(true);
			var n = Notes.Instance.Scheduled.Single();
			var table = MonoSingleton<TableManager>.Instance;
			Assert.Equal(table.GetCaption("cp_push_title_001"), n.title);
			Assert.Equal(table.GetCaption("cp_push_sub_001"), n.text);
			Assert.InRange((n.triggerDateTime - DateTime.Now).TotalHours, 5.99, 6.01);
			Engine.Pause(false);
			Assert.Empty(Notes.Instance.Scheduled);
			Assert.Equal(0, Notes.Instance.Badge);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void FacebookActivatesOnEachResumeLogsInAndLogsTheWatchedAd()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			Assert.True(FB.IsInitialized);   // the title scene starts it with the game
			// The count holds one activation for the start and then one per resume.
			Assert.Equal(1, FB.Activations);
			Engine.Pause(true);
			Engine.Pause(false);
			Assert.Equal(2, FB.Activations);
			Engine.Pause(true);
			Engine.Pause(false);
			Assert.Equal(3, FB.Activations);
			MonoSingleton<FaceBookManager>.Instance.facebookLogin();
			Assert.True(FB.IsLoggedIn);
			Assert.Equal(new[] { "public_profile" }, Facebook.Unity.AccessToken.CurrentAccessToken.Permissions);
			// After the login, which asks only for public_profile, watching the add-pills reward
			// ad logs exactly one app event with that name.
			UI_Lobby.inst.OnClickButton_AddPoop();
			UIController.GetUIObject(PrefabName.Lobby_Popup_AD_Reward).GetComponent<Lobby_Popup_AD_Reward>().OnClickButton_Watch();
			Assert.Equal(new[] { "Add pills" }, FB.LoggedEvents);
			Assert.Empty(Engine.Errors);
		});
	}

	static string[] Rows(DebugPanel p) { return Enumerable.Range(0, p.uiContent.childCount).Select(i => p.uiContent.GetChild(i).GetComponent<DebugItem>().uiText.text).ToArray(); }

	[Fact]
	public void DebugConsoleShowsRowsTogglesScrollsAndTheTestersReportThere()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			UI_Lobby.inst.OnClickButton_Option();
			var option = Sandbox.Popup<Lobby_Popup_Option>(PrefabName.Lobby_Popup_Option);
			option.OnClickButton_Debug();
			option.OnClickButton_Close();
			// The option popup's debug button brings up the debug tools under the test location
			// service's base object.
			var tools = TestLocationService.inst.baseObject;
			var panel = tools.GetComponentInChildren<DebugPanel>();
			Engine.RunFrames(1);
			Assert.Equal("bundle:1", panel.uiBuildTime.text);
			UI_Lobby.inst.OnClickButton_AddPoop();
			Sandbox.Popup<Lobby_Popup_AD_Reward>(PrefabName.Lobby_Popup_AD_Reward).OnClickButton_Watch();
			Engine.RunFrames(2);
			// The rewarded ad writes eight rows: the start row, the SHOW row, then show, complete
			// and hide for both the display and the network side. The content is scrolled to its
			// bottom, so its anchored y equals contentHeight.
			Assert.Equal(new[] { "---- Start ----", "## IncentivizedAd SHOW", "@@ display : show", "@@ network : show", "@@ display : incentivized_result_complete", "@@ network : incentivized_result_complete", "@@ display : hide", "@@ network : hide" }, Rows(panel));
			Assert.Equal(panel.contentHeight, panel.uiContent.anchoredPosition.y);
			tools.GetComponentInChildren<BtnDebug>().OnClick();
			Assert.False(panel.uiScrollView.activeSelf || panel.uiDescObject.activeSelf);
			Input.PressKey(KeyCode.I);
			Engine.RunFrames(1);
			Assert.True(panel.uiScrollView.activeSelf);
			var y = panel.uiContent.anchoredPosition.y;
			Input.PressKey(KeyCode.U);
			Engine.RunFrames(1);
			Assert.Equal(y - 50, panel.uiContent.anchoredPosition.y);

			var gpgs = tools.GetComponentInChildren<GPGS_Tester>();
			gpgs.OnLogin();
			gpgs.OnScore();
			Engine.RunFrames(1);
			gpgs.OnCheck();
			// These are the seven rows that follow the eight ad rows, and the last row reports the
			// score of 1232.
			Assert.Equal(new[] { "Res Login: True--", "UpdateLeaderBoardScore: 1232", "Score: True--", "OnCheck", "UpdateRank ANDROID", "Login succ", "LoadScores !!" }, Rows(panel).Skip(8).Take(7));
			Assert.Contains("Score:1232", Rows(panel).Last());

			var service = tools.GetComponentInChildren<ServiceGPGS>();
			service.OnLogin();
			Assert.True(ServiceGPGS.IsAuthenticated);
			// A second login while already authenticated only reports that in text02.
			service.OnLogin();
			Assert.Equal("이미 로그인 되었습니다.", service.text02.text);
			service.OnShowAchievementUI();
			Assert.Equal("ShowAchievement - Show", service.text01.text);
			service.OnLogout();
			Assert.Equal("GPGS SignOut", service.text01.text);
			Assert.False(ServiceGPGS.IsAuthenticated);

			var log = new List<string>();
			Application.logMessageReceived += (m, s, t) => log.Add(m);
			var admob = tools.GetComponentInChildren<AdmobTester>();
			admob.OnInit();
			admob.OnShowBanner();
			admob.OnShowInterstitial();
			Assert.True(admob.admob.IsInterstitialLoaded());
			admob.admob.HideBicBanner();
			// The second word of each AdMob log line names the ad kind: three banner lines and one
			// interstitial. The last banner line shows the banner at the bottom.
			Assert.Equal(new[] { "banner", "banner", "banner", "interstitial" }, log.Where(m => m.StartsWith("AdMob")).Select(m => m.Split(' ')[1]));
			Assert.EndsWith("shown at Bottom", log.Last(m => m.Contains("banner")));
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void DebugFlagsSetOnTheGameManagerActWhenTheSaveIsRead()
	{
		var folder = Sandbox.NewDataFolder();
		Sandbox.Run(() =>
		{
			Boot.Start();
			var gm = EventSingleton<GameManager>.Instance;
			// The flags are set after Boot.Start and before the intro, and they act when the save
			// is read: the coin reaches at least 100000000, desk object 1 is owned and no-ads is
			// bought. Food down and then food leaves 500 more food and, with free food on, costs
			// no coin.
			gm.FREEFOOD = gm.is100Food = gm.addStartItem = gm.setNoADS = true;
			Boot.ThroughIntro();
			Assert.True(Info.coin >= 100000000f);
			Assert.Contains(Info.haveInteriorList, i => i.type == InteriorType.DeskObject && i.name == 1);
			Assert.True(Info.isPurchasedNoADS);
			var coin = Info.coin;
			var food = Info.GET_curCityFood();
			UI_Lobby.inst.OnClickButton_FoodDown();
			UI_Lobby.inst.OnClickButton_Food();
			Assert.Equal(food + 500, Info.GET_curCityFood());
			Assert.Equal(coin, Info.coin);
			Engine.Quit();
			// The stored user data is encrypted: the coin key shows only after decrypting with
			// DataManager's password.
			var saved = PlayerPrefs.GetString(PlayerPrefsKey.UserData.ToString());
			Assert.DoesNotContain("\"coin\"", saved);
			Assert.Contains("\"coin\"", NJUtil.DecryptString(saved, DataManager.GetPW()));
		}, folder);
		Sandbox.Run(() =>
		{
			Boot.Start();
			// In the second run, getAllItemCity sets the coin to 200000000 and gives one interior
			// for each mission reward image.
			EventSingleton<GameManager>.Instance.getAllItemCity = true;
			Boot.ThroughIntro();
			Assert.Equal(200000000d, Info.coin);
			Assert.Equal(MonoSingleton<TableManager>.Instance.mission_table.reward_list.Count, Info.haveInteriorList.Select(i => i.image).Distinct().Count());
			Assert.Empty(Engine.Errors);
		}, folder);
	}

	[Fact]
	public void TutorialCheatTapsGiveEverythingThenAutoRunThenWipeAndQuit()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var tuto = TutorialManager2.Instance;
			// Cheat taps act in steps. The first five give 200000000 coins, five more turn on
			// auto-insane, and ten more delete the saved BGM status and request a quit.
			for (int i = 0; i < 5; i++) tuto.OnCheat();
			Assert.Equal(200000000d, Info.coin);
			Assert.False(EventSingleton<GameManager>.Instance.isAutoInsane);
			for (int i = 0; i < 5; i++) tuto.OnCheat();
			Assert.True(EventSingleton<GameManager>.Instance.isAutoInsane);
			for (int i = 0; i < 10; i++) tuto.OnCheat();
			Assert.True(Engine.QuitRequested);
			Assert.False(NJUtil.PlayerPrefs_HasKey(PlayerPrefsKey.BGM_Status));
			Assert.Empty(Engine.Errors);
		});
	}
}
