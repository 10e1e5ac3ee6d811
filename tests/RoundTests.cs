/*
 * Drives whole rounds through the game's own input and events to check the round's outcomes: the
 * clear, the no-touch fail, the result screen's counting and buttons, the reward box, the lost
 * pills, and pause and resume. Its later tests check the rules the round rests on: how gauge fills
 * are graded, the deadly buff, the three-tap gauge and the city's minimum score. ToLobby,
 * StartRound, Tap and ClearRound are shared with the partial class's other file and with other
 * test classes. Rounds advance only as far as RunUntil lets the engine run, counted in frames at
 * 60 a second.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;


/// <summary>A round, its result, the reward box, the lost poop and the pause; then the grading and clear/fail rules.</summary>
public partial class RoundTests
{
	static UserData.CommonInfo C { get { return DataManager.GetData.commonInfo; } }
	static Player P { get { return EventSingleton<Player>.Instance; } }

	/// <summary>A player past the tutorial, in the lobby.</summary>
	internal static void ToLobby()
	{
		// Marks the tutorial and the three gauge-type tap tutorials as done, so Boot lands in the
		// lobby with no tutorial step in the way. They are saved before Boot starts the game.
		PlayerPrefs.SetString("nowStep", "COMPLETE");
		foreach (var k in new[] { "tapPlayThree", "tapPlayContinue", "tapPlayFishing" }) PlayerPrefs.SetInt(k, 1);
		PlayerPrefs.Save();
		Boot.ToLobby();
	}

	/// <summary>Taps the lobby, plays the start clip's end, and runs the countdown until the first gauge fills.</summary>
	internal static void StartRound()
	{
		// A click at the screen origin is the lobby tap. The start animation's end is then called
		// directly instead of waiting for the clip to play out.
		Input.Click(Vector3.zero);
		Engine.RunFrames(1);
		UI_Lobby.inst.AnimationEnd_Start();
	}

	/// <summary>
	/// A gauge takes a tap only while the player is in its loop and in the Ready state. Tap and the
	/// other helpers wait on this.
	/// </summary>
	static bool Gauging() { return P.inLoop && P.m_currentState == Player.PlayerState.Ready; }

	/// <summary>Taps once the gauge reaches the given fill.</summary>
	static void Tap(float at)
	{
		// Waits at most 1200 frames (20 seconds at 60 a second) for the gauge to reach the fill.
		// It then clicks and runs one frame so the tap is read.
		Assert.True(Engine.RunUntil(() => Gauging() && P.TouchGauge.value >= at, 60 * 20));
		Input.Click(Vector3.zero);
		Engine.RunFrames(1);
	}

	static bool ResultShown() { return InGame_Result.inst != null && InGame_Result.inst.gameObject.activeInHierarchy; }

	/// <summary>A round of insane taps to the toilet; the toilet clip ends it (GameEnd) and the result opens.</summary>
	internal static void ClearRound(float at = 0.95f)
	{
		StartRound();
		// Taps once per gauge, and GET_CityColon gives the round's gauge count for the current
		// city.
		for (int i = 0; i < C.GET_CityColon(); i++) Tap(at);
		// The player object goes inactive once the run reaches the toilet. GameEnd is then sent by
		// hand in place of the toilet clip's event.
		Assert.True(Engine.RunUntil(() => !P.gameObject.activeSelf, 60 * 20));
		MonoSingleton<EventManager>.Instance.SendEvent_GameEnd();
		Assert.True(Engine.RunUntil(ResultShown, 60 * 5));
	}

	[Fact]
	public void ARoundClearedWithGoodTapsRunsOffToTheToilet()
	{
		Sandbox.Run(() =>
		{
			ToLobby();
			// Read before the round starts, because it sets both the number of taps and the
			// expected coins.
			int gauges = C.GET_CityColon();
			StartRound();
			Assert.Equal(GameController.InGameState.GameReady, GameController.Instance.m_currentState);
			Assert.True(EventSingleton<GameManager>.Instance.IsPlaying);
			for (int i = 0; i < gauges; i++)
			{
				Tap(0.95f);
				Assert.Equal(GaugeState.INSANE, P.m_GaugeState);
				Assert.Equal(i + 1, P.m_Combo);
			}
			// Each insane tap pays INSANE_Gold times the city's gold_boost. So n gauges leave n
			// times that product in lastCoin.
			Assert.Equal(gauges * CommonInfo.INSANE_Gold * C.GetCurrCityTable().gold_boost, C.lastCoin);
			// After the insane taps the run speeds up toward InsaneSpeed. The 0.1 margin lets the
			// speed be just short of it.
			Assert.True(Engine.RunUntil(() => BGManager.Instance.speed >= MonoSingleton<CustomData>.Instance.InsaneSpeed - 0.1f, 60 * 5));
			Assert.True(Engine.RunUntil(() => GameController.Instance.m_currentState == GameController.InGameState.GameClear, 60 * 20));
			Assert.True(Engine.RunUntil(() => BGManager.Instance.Toilet.activeSelf, 60 * 20));
			MonoSingleton<EventManager>.Instance.SendEvent_GameEnd();
			Assert.True(C.isVictory);
			Assert.True(C.lastScore >= C.GetMinScoreCurrentCityTable());
			// A fresh save holds no earlier score, so this round's score becomes the high score.
			Assert.Equal(C.lastScore, C.highScore);
			Assert.True(Engine.RunUntil(ResultShown, 60 * 5));
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void ARoundWithNoTapDiesOfNoTouchAndShowsTheFail()
	{
		Sandbox.Run(() =>
		{
			ToLobby();
			StartRound();
			Assert.True(Engine.RunUntil(() => GameController.Instance.m_currentState == GameController.InGameState.GameOver, 60 * 20));
			Assert.Equal(Player.PlayerState.Dead, P.m_currentState);
			Assert.Equal(1, DataManager.GetData.achievementInfo.GET_FailCount());
			Assert.True(Panel_UI.inst.Label_Fail.gameObject.activeSelf);
			Assert.False(C.isVictory);
			// The first end of a round offers the membership before the result.
			Assert.True(Engine.RunUntil(() => UIController.GetUIObject(PrefabName.Popup_AD) != null, 60 * 6));
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void TheResultCountsTheRewardsAndLeadsBackToTheLobby()
	{
		Sandbox.Run(() =>
		{
			var logs = new List<string>();
			// Collects log lines so the interstitial and the leaderboard can be checked by their
			// log text.
			Application.logMessageReceived += (m, st, t) => logs.Add(m);
			ToLobby();
			C.InGamePlayEndNum = 1;
			C.UpdateCityFood(50);
			// A 0.45 fill grades GOOD, as the grading test below shows, and good taps take no
			// screenshot, so the result's texture stays null.
			ClearRound(0.45f);   // good taps take no screenshot: the result opens without one
			Assert.Null(InGame_Result.inst.Screen_Texture.mainTexture);
			double coin = C.coin;
			int won = C.lastCoin, before = C.curHappyPoint;
			Assert.Equal(string.Format("{0:0,0}", C.lastScore), InGame_Result.inst.Label_Score.text);
			Assert.Equal(string.Format("{0:0,0}", C.highScore), InGame_Result.inst.Label_BestScore.text);
			Assert.True(Engine.RunUntil(() => InGame_Result.inst.btn_Like.gameObject.activeSelf, 60 * 20));
			// Once the count-in finishes, lastCoin has moved into coin, with up to 100 extra
			// allowed for city income in the meantime. The 50 food has become happy points, food
			// is back to zero, and the position index and play-end counter have each gone up by
			// one.
			Assert.Equal(0, C.lastCoin);
			Assert.InRange(C.coin, coin + won, coin + won + 100);
			Assert.Equal(0, C.GET_curCityFood());
			Assert.Equal(before + 50, C.curHappyPoint);
			Assert.Equal(1, C.CurPositionIndex);
			Assert.NotNull(UIController.GetUIObject(PrefabName.Lobby_Popup_Promoted));
			Assert.Equal(2, C.InGamePlayEndNum);
			Assert.Contains(logs, m => m.Contains("interstitial shown"));
			InGame_Result.inst.OnClickButton_Like();
			Assert.Single(Application.OpenedURLs);
			InGame_Result.inst.OnClickButton_Share();
			// The share call's third entry is the screenshot path.
			Assert.EndsWith("ScreenShot.png", SocialConnector.SocialConnector.Shares.Single()[2]);
			InGame_Result.inst.OnClickButton_Leaderboard();
			Assert.Contains(logs, m => m.Contains("leaderboard screen"));
			// PlayTouch leads back to the lobby: the result hides, the in-game state returns to
			// NONE and the start label shows again.
			InGame_Result.inst.OnClickButton_PlayTouch();
			Engine.RunFrames(2);
			Assert.False(ResultShown());
			Assert.Equal(GameController.InGameState.NONE, GameController.Instance.m_currentState);
			Assert.False(EventSingleton<GameManager>.Instance.IsPlaying);
			Assert.True(Panel_UI.inst.Label_Start.gameObject.activeSelf);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void TheRewardBoxGivesASkinForAnAd()
	{
		Sandbox.Run(() =>
		{
			ToLobby();
			ClearRound();
			Assert.True(Engine.RunUntil(() => InGame_Result.inst.btn_Like.gameObject.activeSelf, 60 * 20));
			// After a won round, the reward box opens the important-call popup offering a skin not
			// yet owned. The first AD press grants the skin, the second closes the popup, and a
			// second press of the box opens nothing.
			MonoSingleton<EventManager>.Instance.OnClickButton_SkinBox();
			var call = UIController.GetUIObject(PrefabName.InGame_Popup_ImportCall).GetComponent<InGame_Popup_ImportCall>();
			var skin = C.GiveSkinInfo;
			Assert.NotNull(skin);
			Assert.True(call.SkinObject.activeSelf);
			Assert.DoesNotContain(skin, C.GetSkinList);
			call.OnClickButton_AD();
			Assert.Contains(skin, C.GetSkinList);
			call.OnClickButton_AD();
			Assert.False(call.gameObject.activeSelf);
			MonoSingleton<EventManager>.Instance.OnClickButton_SkinBox();
			Assert.False(call.gameObject.activeSelf);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void LostPillsAreKeptForTheNextRoundByAnAd()
	{
		Sandbox.Run(() =>
		{
			// Leaves a screenshot file in place before the round, as an earlier round would have.
			ScreenCapture.CaptureScreenshot("ScreenShot.png"); // an earlier round's
			ToLobby();
			C.UpdateCityFood(20);
			StartRound();
			Assert.True(Engine.RunUntil(() => UIController.GetUIObject(PrefabName.InGame_Popup_LostPoop) != null, 60 * 30));
			var lost = UIController.GetUIObject(PrefabName.InGame_Popup_LostPoop).GetComponent<InGame_Popup_LostPoop>();
			// The first AD press sets food to zero for this round but keeps the 20 pills aside.
			// They come back when PlayTouch leads on to the next round.
			lost.OnClickButton_AD();
			Assert.Equal(0, C.GET_curCityFood());
			lost.OnClickButton_AD();
			Assert.False(lost.gameObject.activeSelf);
			Assert.True(Engine.RunUntil(() => InGame_Result.inst.btn_Like.gameObject.activeSelf, 60 * 20));
			InGame_Result.inst.OnClickButton_PlayTouch();
			Assert.Equal(20, C.GET_curCityFood());
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void PauseStopsTheRunAndSavesAndResumeRestoresIt()
	{
		Sandbox.Run(() =>
		{
			ToLobby();
			Assert.False(ObjectManager.inst.GamePause.activeSelf);
			StartRound();
			Tap(0.95f);
			Engine.RunFrames(30);
			float speed = BGManager.Instance.speed;
			// Wipes PlayerPrefs so that the key check below shows the pause itself wrote the user
			// data.
			PlayerPrefs.DeleteAll();
			Engine.Pause(true);
			Assert.Equal(0, BGManager.Instance.speed);
			Assert.True(ObjectManager.inst.GamePause.activeSelf);
			Assert.True(PlayerPrefs.HasKey(PlayerPrefsKey.UserData.ToString()));
			Engine.Pause(false);
			// Resume restores the exact speed read before the pause. The next insane tap then
			// brings the combo to 2, which shows the combo survived the pause.
			Assert.Equal(speed, BGManager.Instance.speed);
			Assert.False(ObjectManager.inst.GamePause.activeSelf);
			Tap(0.95f);
			Assert.Equal(2, P.m_Combo);
			Assert.Empty(Engine.Errors);
		});
	}

	// ---- the rules the round rests on ----

	[Fact]
	public void TouchGaugesAreGradedByTheTimingTableAndOnlyInsaneKeepsTheCombo()
	{
		Sandbox.Run(() =>
		{
			ToLobby();
			StartRound();
			var grades = new List<GaugeState>();
			// Fills of 0.95, 0.85, 0.65 and 0.45 grade INSANE, PERFECT, GREAT and GOOD, in that
			// order. Only the first keeps the combo (1), and each later tap resets it to 0. At the
			// end, lastCoin holds one payout for each grade.
			foreach (var at in new[] { 0.95f, 0.85f, 0.65f, 0.45f })
			{
				int coins = C.lastCoin;
				Tap(at);
				grades.Add(P.m_GaugeState);
				if (grades.Count == 1) Assert.Equal(1, P.m_Combo); else Assert.Equal(0, P.m_Combo);
			}
			Assert.Equal(new[] { GaugeState.INSANE, GaugeState.PERFECT, GaugeState.GREAT, GaugeState.GOOD }, grades.ToArray());
			Assert.Equal(CommonInfo.INSANE_Gold + CommonInfo.PERFECT_Gold + CommonInfo.GREAT_Gold + CommonInfo.GOOD_Gold, C.lastCoin);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void TheDeadlyBuffTurnsGreatAndPerfectIntoInsaneButNotGood()
	{
		Sandbox.Run(() =>
		{
			ToLobby();
			// Deadly level 3 lifts a GREAT tap (0.65) and a PERFECT tap (0.85) to INSANE, so the
			// combo reaches 2. A GOOD tap (0.45) stays GOOD and resets the combo.
			C.Update_CityDeadly(3);
			StartRound();
			Tap(0.65f);
			Assert.Equal(GaugeState.INSANE, P.m_GaugeState);
			Tap(0.85f);
			Assert.Equal(2, P.m_Combo);
			Tap(0.45f);
			Assert.Equal(GaugeState.GOOD, P.m_GaugeState);
			Assert.Equal(0, P.m_Combo);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void AThreeGaugeIsGradedByItsWorstTap()
	{
		Sandbox.Run(() =>
		{
			ToLobby();
			var gm = EventSingleton<GameManager>.Instance;
			gm.testGauge = true;
			gm.testGaugeType = Player.TYPE.Three;
			StartRound();
			// Each Three gauge takes three taps. Taps at 0.30, 0.63 and 0.94 still grade INSANE,
			// but swapping 0.63 for 0.47 grades BAD.
			foreach (var at in new[] { 0.30f, 0.63f, 0.94f }) Tap(at);
			Assert.Equal(GaugeState.INSANE, P.m_GaugeState);
			foreach (var at in new[] { 0.30f, 0.47f, 0.94f }) Tap(at);
			Assert.Equal(GaugeState.BAD, P.m_GaugeState);
			Assert.Empty(Engine.Errors);
		});
	}

	[Fact]
	public void ARoundClearsOnlyWhenTheScoreReachesTheCityMinimum()
	{
		Sandbox.Run(() =>
		{
			ToLobby();
			// The city's points are set before the minimum is read. Taps at a 0.2 fill then keep
			// the bonus score below that minimum, so the round ends in GameOver with the player
			// dead.
			C.citiesPoint[C.curcityIndex] = 950;
			int min = C.GetMinScoreCurrentCityTable();
			StartRound();
			for (int i = 0; i < C.GET_CityColon(); i++) Tap(0.2f);
			Assert.True(Engine.RunUntil(() => GameController.Instance.m_currentState == GameController.InGameState.GameOver, 60 * 20));
			Assert.True(BGManager.Instance.GetBonusScore() < min);
			Assert.Equal(Player.PlayerState.Dead, P.m_currentState);
			Assert.False(C.isVictory);
			Assert.Empty(Engine.Errors);
		});
	}
}
