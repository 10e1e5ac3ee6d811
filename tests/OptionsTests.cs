/*
 * Exercises the options popup, the quit and rate prompts, achievements and the leaderboard, the
 * caption table and the map tool's test mode by calling UI handlers and sending events, then
 * reading labels, save keys, logs and local social records. Open fetches a popup's component by
 * prefab name, and Music reads the first AudioSource on the AudioManager. The first test runs two
 * Sandbox sessions over one data folder, so the second boots from what the first saved on
 * Engine.Quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Options and language, quit and rate, leaderboard and achievements, the map tool.</summary>
public class OptionsTests
{
	static T Open<T>(PrefabName name) where T : Component { return UIController.GetUIObject(name).GetComponent<T>(); }
	static AudioSource Music { get { return EventSingleton<AudioManager>.Instance.GetComponents<AudioSource>()[0]; } }

	[Fact]
	public void OptionsToggleTheMusicAndChangeTheLanguageKeptAcrossARestart()
	{
		var folder = Sandbox.NewDataFolder();
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			Assert.True(Music.isPlaying);
			UI_Lobby.inst.OnClickButton_Option();
			var option = Open<Lobby_Popup_Option>(PrefabName.Lobby_Popup_Option);
			Assert.True(option.gameObject.activeInHierarchy);
			// Turning sound off stops music and effects and shows the off icon.
			option.OnClickButton_Sound();
			Assert.False(Music.isPlaying);
			Assert.False(EventSingleton<AudioManager>.Instance.IsPlayingSFX);
			Assert.True(option.img_SoundOff.gameObject.activeSelf);
			option.OnClickButton_Sound();
			Assert.True(Music.isPlaying);
			// A third press leaves sound off, which the second session checks after the restart.
			option.OnClickButton_Sound();
			option.OnClickButton_Languege();
			Engine.RunFrames(2);
			Assert.False(option.gameObject.activeSelf);
			var popup = UIController.GetUIObject(PrefabName.Lobby_Popup_Language);
			var rows = popup.GetComponentsInChildren<Grid_Language>();
			// Twelve languages are listed, and the highlighted row is the one saved as m_LangType.
			Assert.Equal(12, rows.Length);
			Assert.Equal(DataManager.GetData.commonInfo.m_LangType, rows.Single(r => r.img_Select.activeSelf).m_Language);
			Assert.Equal("Language", popup.GetComponentInChildren<UILabelLocal>().GetComponent<UILabel>().text);
			rows.First(r => r.m_Language == SystemLanguage.Korean).OnClickButton();
			Engine.RunFrames(2);
			// Rows are read again so the check sees them after the choice; the English row's name
			// now comes in Korean.
			rows = popup.GetComponentsInChildren<Grid_Language>();
			Assert.Equal(12, rows.Length);
			Assert.Equal(SystemLanguage.Korean, rows.Single(r => r.img_Select.activeSelf).m_Language);
			Assert.Equal("영어", rows.First(r => r.m_Language == SystemLanguage.English).Label_Language.text);
			popup.GetComponent<Lobby_Popup_Language>().OnClickButton_Close();
			UI_Lobby.inst.OnClickButton_Option();
			// Reopened, the options label and the language popup's title are in Korean too.
			Assert.Equal("언어", option.Label_Language.text);
			option.OnClickButton_Languege();
			Assert.Equal("언어", popup.GetComponentInChildren<UILabelLocal>().GetComponent<UILabel>().text);
			popup.GetComponent<Lobby_Popup_Language>().OnClickButton_Close();
			UI_Lobby.inst.OnClickButton_Option();
			// ETC signs in to Facebook and Achievement to the game service; NoAds swaps the
			// options popup for the shop.
			option.OnClickButton_ETC();
			Assert.True(Facebook.Unity.FB.IsLoggedIn);
			option.OnClickButton_Achievement();
			Assert.True(EventSingleton<GameServiceManager>.Instance.IsLogin);
			option.OnClickButton_NoAds();
			Assert.True(UIController.GetUIObject(PrefabName.Lobby_Popup_Shop).activeSelf);
			Assert.False(option.gameObject.activeSelf);
			Assert.Empty(Engine.Errors);
			Engine.Quit();
		}, folder);
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			Assert.False(Music.isPlaying);
			// The cp_ok caption returning Korean shows that the language choice survived the
			// restart.
			Assert.Equal("확인", MonoSingleton<TableManager>.Instance.GetCaption("cp_ok"));
			Assert.Empty(Engine.Errors);
		}, folder);
	}

	[Fact]
	public void EscapeAsksToQuitAndYesQuitsAndSaves()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			Input.PressKey(KeyCode.Escape);
			Engine.RunFrames(2);
			var quit = Open<Lobby_Popup_Two_Button>(PrefabName.Lobby_Popup_Btn_2);
			Assert.True(quit.gameObject.activeSelf);
			Assert.Equal("Quit the game?", quit.Label_Description.text);
			quit.OnClickButton_Close();
			Assert.False(quit.gameObject.activeSelf);
			Input.PressKey(KeyCode.Escape);
			Engine.RunFrames(2);
			Assert.True(quit.gameObject.activeSelf);
			// Deleting the save first makes the key found after Engine.Quit evidence that quitting
			// wrote it.
			PlayerPrefs.DeleteKey(PlayerPrefsKey.UserData.ToString());
			quit.OnClickButton_OK();
			Assert.True(Engine.QuitRequested);
			Engine.Quit();
			Assert.True(PlayerPrefs.HasKey(PlayerPrefsKey.UserData.ToString()));
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void AMessagePopupClosesAndTheFifthFailOffersTheRatePopupOnce()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			NJUtil.SendGameEvent(GameEventType.ShowAlertMessage, null, "Hello");
			var one = Open<Lobby_Popup_One_Button>(PrefabName.Lobby_Popup_Btn_1);
			Assert.Equal("Hello", one.Label_Description.text);
			one.OnClickButton_OK();
			Assert.False(one.gameObject.activeSelf);
			var info = DataManager.GetData.commonInfo;
			// With five plays ended, no pills and five deaths, a Dead_Character event brings the
			// rate popup within 5 s.
			info.InGamePlayEndNum = 5;
			info.UpdateCityFood(0);
			for (int i = 0; i < 5; i++) info.CharacterDie();
			NJUtil.SendGameEvent(GameEventType.Dead_Character);
			Engine.RunSeconds(5);
			var rate = Open<Lobby_Popup_Rate>(PrefabName.Lobby_Popup_Rate);
			Assert.True(rate.gameObject.activeSelf);
			rate.OnClickButton_OK();
			Assert.Contains("play.google.com", Application.OpenedURLs.Last());
			Assert.False(rate.gameObject.activeSelf);
			// A later death does not bring the popup back, so the offer is made once.
			info.CharacterDie();
			NJUtil.SendGameEvent(GameEventType.Dead_Character);
			Engine.RunSeconds(5);
			Assert.False(rate.gameObject.activeSelf);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void TheTrophySignsInAndReachedCountsUnlockAchievementsAndScoresGoToTheLeaderboard()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var shown = 0;
			// Counts each time the leaderboard screen is logged as shown.
			Application.logMessageReceived += (m, s, t) => { if (m.Contains("leaderboard screen")) shown++; };
			var list = MonoSingleton<TableManager>.Instance.achievement_table.achievement_list;
			var ach = DataManager.GetData.achievementInfo;
			// KILL reaches 10 while signed out, so nothing is reported yet.
			ach.UpdateData(list, AchievementType.KILL, 10);
			Assert.Empty(UnityEngine.SocialPlatforms.Local.Achievements);
			UI_Trophy.inst.OnClick();
			Assert.True(Social.localUser.authenticated);
			Assert.Equal(1, shown);
			// Once signed in, one more kill, 11 in all, reports ach_kill_10 at 100 percent but
			// leaves ach_kill_100 unsubmitted.
			ach.UpdateData(list, AchievementType.KILL, 1);
			Assert.Equal(100.0, UnityEngine.SocialPlatforms.Local.Achievements["ach_kill_10"]);
			Assert.True(ach.IsAlreadySubmit("ach_kill_10"));
			Assert.False(ach.IsAlreadySubmit("ach_kill_100"));
			var info = DataManager.GetData.commonInfo;
			info.UpdateLeaderBoard_HighScore();
			info.UpdateLeaderBoard_HappyPoint();
			// The high score and the happy points each report one score.
			Assert.Equal(2, UnityEngine.SocialPlatforms.Local.ReportedScores.Count);
			UI_Trophy.inst.OnClick();   // the trophy shows the rank on the board the high score goes to
			Assert.Equal("1", UI_Trophy.inst.uiNumber.text);
			Assert.True(UI_Trophy.inst.uiTrophyCrown.activeSelf);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void TheMapToolsTestModeRunsThePlayerAndTheTiles()
	{
		Sandbox.Run(() =>
		{
			Boot.Start("MapScene");
			Engine.RunFrames(2);
			var ui = MonoSingleton<MapUI>.Instance;
			var tiles = Object.FindObjectsOfType<TileAction>();
			// Tile 03 is the one that slides, and tile 05's first child is the one that blinks.
			var moving = tiles.First(t => t.m_TileName == ResourceName.Ingame_tile_03);
			var blinking = tiles.First(t => t.m_TileName == ResourceName.Ingame_tile_05).transform.GetChild(0).gameObject;
			var player = MonoSingleton<MapPlayerData>.Instance;
			Engine.RunFrames(10);
			// Out of test mode the player does not move.
			Assert.Equal(0f, player.Total_Distance);
			ui.OnTouchTestMode();
			Assert.True(ui.TestMode.activeSelf);
			Assert.True(MonoSingleton<MapObjectControll>.Instance.isTest);
			Engine.RunFrames(60);
			// Each test-mode frame moves the player by RUN_SPEED and the moving tile left by
			// Tile_ONE_Speed, so 60 frames give 60 × RUN_SPEED and −60 × Tile_ONE_Speed.
			Assert.Equal(60 * player.RUN_SPEED, player.Total_Distance);
			Assert.Equal(-60 * MonoSingleton<TileData>.Instance.Tile_ONE_Speed, moving.transform.localPosition.x);
			// The blinking child is hidden at frame 60 and visible again by frame 240.
			Assert.False(blinking.activeSelf);
			Engine.RunFrames(180);
			Assert.True(blinking.activeSelf);
			Engine.RunFrames(30);
			// Leaving test mode puts the tile back at 0 and clears TotalTime but not
			// Total_Distance, which then holds still.
			ui.OnTouchTestMode();
			Assert.False(MonoSingleton<MapObjectControll>.Instance.isTest);
			Assert.Equal(0f, moving.transform.localPosition.x);
			Assert.Equal(0f, player.TotalTime);
			var d = player.Total_Distance;
			Engine.RunFrames(10);
			Assert.Equal(d, player.Total_Distance);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void CaptionsComeFromTheChosenLanguagesColumnAndAMissingIdEchoesTheId()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var tm = MonoSingleton<TableManager>.Instance;
			// The columns and langs arrays pair by index: Caption_Node field columns[i] holds the
			// text for langs[i], so both must stay in step.
			var columns = new[] { "english", "korean", "portuguese", "spanish", "german", "french", "russian", "ch_simplified", "ch_traditional", "indonesian", "vietnamese", "thai" };
			var langs = new[] { SystemLanguage.English, SystemLanguage.Korean, SystemLanguage.Portuguese, SystemLanguage.Spanish, SystemLanguage.German, SystemLanguage.French,
				SystemLanguage.Russian, SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional, SystemLanguage.Indonesian, SystemLanguage.Vietnamese, SystemLanguage.Thai };
			var row = tm.caption_table.caption_list.First(r => r.caption_id == "cp_language_001");
			for (int i = 0; i < langs.Length; i++)
			{
				NJUtil.SetCurrentLanguage(langs[i]);
				foreach (var r in new[] { row, tm.caption_table.caption_list.First(x => x.caption_id == "cp_language_002") })
					Assert.Equal(typeof(TableContext_Caption.Caption_Node).GetField(columns[i]).GetValue(r), tm.GetCaption(r.caption_id));
				// An unknown id comes back unchanged in every language.
				Assert.Equal("no_such_caption", tm.GetCaption("no_such_caption"));
			}
			// Japanese has no column here, yet cp_language_002 still resolves, to English.
			NJUtil.SetCurrentLanguage(SystemLanguage.Japanese);
			Assert.Equal("English", tm.GetCaption("cp_language_002"));
		});
	}

	[Fact]
	public void AchievementCountsAddOrHoldAndUnlockOnlyWhenSignedInAndReached()
	{
		Sandbox.Run(() =>
		{
			Boot.ToLobby();
			var list = MonoSingleton<TableManager>.Instance.achievement_table.achievement_list;
			var ach = DataManager.GetData.achievementInfo;
			var unlocked = UnityEngine.SocialPlatforms.Local.Achievements;
			// FAIL at 5 while signed out is stored but neither unlocked nor marked submitted.
			ach.UpdateData(list, AchievementType.FAIL, 5);
			Assert.Empty(unlocked);
			Assert.False(ach.IsAlreadySubmit("ach_fail_5"));
			EventSingleton<GameServiceManager>.Instance.Login(null);
			// KILL adds, 4 + 5 = 9, while DEADLY keeps the value given, so 2 then 2 stays 2;
			// neither reaches an unlock yet.
			ach.UpdateData(list, AchievementType.KILL, 4);
			ach.UpdateData(list, AchievementType.KILL, 5);
			ach.UpdateData(list, AchievementType.DEADLY, 2);
			ach.UpdateData(list, AchievementType.DEADLY, 2);
			Assert.Equal(9, ach.achievementData[AchievementType.KILL].value1);
			Assert.Equal(2, ach.achievementData[AchievementType.DEADLY].value1);
			Assert.Empty(unlocked);
			// These updates unlock ach_fail_5 from the 5 stored before sign-in, ach_kill_10 at 9 +
			// 1 = 10, and ach_deadly_3 at 3.
			ach.UpdateData(list, AchievementType.FAIL, 0);
			ach.UpdateData(list, AchievementType.KILL, 1);
			ach.UpdateData(list, AchievementType.DEADLY, 3);
			// Neither 999 nor 1000000 unlocks a MADPOOPER achievement, yet a later 1000 marks
			// ach_madpooper_1000 submitted.
			ach.UpdateData(list, AchievementType.MADPOOPER, 999);
			ach.UpdateData(list, AchievementType.MADPOOPER, 1000000);
			Assert.Equal(new[] { "ach_deadly_3", "ach_fail_5", "ach_kill_10" }, unlocked.Keys.OrderBy(k => k));
			ach.UpdateData(list, AchievementType.MADPOOPER, 1000);
			Assert.True(ach.IsAlreadySubmit("ach_madpooper_1000"));
			Assert.False(ach.IsAlreadySubmit("ach_kill_100"));
		});
	}
}
