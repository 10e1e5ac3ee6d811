/*
 * Test buttons for the game-service integration. Each handler calls login, logout, a leaderboard
 * or achievement UI, score or achievement reporting, or a vibration, and logs the outcome to
 * DebugPanel. The rank queries check GameServiceManager's lastFailed flag, then log in, then load
 * scores in nested callbacks. Start calls Vibration.Init.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GPGS_Tester : MonoBehaviour
{
	/// <summary>
	/// Each OnScore click adds 110 before reporting, so the first report sends 1232.
	/// </summary>
	public int score = 1122;

	public void OnLogin()
	{
		EventSingleton<GameServiceManager>.Instance.Check_Login((bool succ) =>
		{
			DebugPanel.Log("Res Login: {0}--", succ);
		});
	}

	public void OnLogout()
	{
		DebugPanel.Log("Logout");
		EventSingleton<GameServiceManager>.Instance.LogOut();
	}
	public void OnShow1()
	{
		EventSingleton<GameServiceManager>.Instance.ShowLeaderBoardUI(() =>
		{
			DebugPanel.Log("Res ShowLeaderBoardUI --");
		});
	}
	public void OnShow2()
	{
		EventSingleton<GameServiceManager>.Instance.ShowAchievementUI(() =>
		{
			DebugPanel.Log("Res ShowAchievementUI --");
		});
	}
	public void OnUnlock()
	{
		DebugPanel.Log("UnlockAchievement");
		string achievementId = "no id";
		achievementId = "ACHIEVEMENT_ID_PLACEHOLDER";//TEST ACHIEVE ID
		// A progress of 100 reports the achievement as fully complete.
		Social.ReportProgress(achievementId, 100, (bool succ) =>
		{
			DebugPanel.Log("Unlock: {0}--", succ);
		});

	}
	public void OnScore()
	{
		score += 110;
		DebugPanel.Log("UpdateLeaderBoardScore: {0}", score);
		string leaderboardId = "no id";
		leaderboardId = "LEADERBOARD_ID_PLACEHOLDER";//TEST LEADER ID
		Social.ReportScore(score, leaderboardId, (bool succ) =>
		{
			DebugPanel.Log("Score: {0}--", succ);
		});
	}
   public void UpdateRank_Service_Android(string boardID)
	{
		DebugPanel.inst.AddLog("UpdateRank ANDROID");
		// Exceptions thrown inside the callbacks reach this catch only if those callbacks run
		// before Check_Login returns.
		try
		{
			// After a recorded failure the query is skipped silently, with no log line.
			if (EventSingleton<GameServiceManager>.Instance.lastFailed)
			{
				return;
			}
			EventSingleton<GameServiceManager>.Instance.Check_Login((bool succ) =>
			{
				if (!succ)
				{
					DebugPanel.inst.AddLog("Login fail");
					return;
				}
				DebugPanel.inst.AddLog("Login succ");
				// Asks for one all-time public entry centred on the signed-in player, so
				// data.PlayerScore holds that player's own score and rank.
				PlayGamesPlatform.Instance.LoadScores(
				boardID,
				LeaderboardStart.PlayerCentered,
				1/*count*/,
				LeaderboardCollection.Public,
				LeaderboardTimeSpan.AllTime,
				(LeaderboardScoreData data) =>
				{
					DebugPanel.inst.AddLog("LoadScores !!");
					DebugPanel.inst.AddLog(Neon.SBuild.New()
						.Add("Valid:{0} ", data.Valid)
						.Add("Id:{0} ", data.Id)
						.Add("Score:{0} ", data.PlayerScore.value)
						.Add("Rank:{0} ", data.PlayerScore.rank)
						.Add("form:{0} ", data.PlayerScore.formattedValue) );
				});
			});
		}
		catch (System.Exception ex)
		{
			DebugPanel.inst.AddLog(ex.ToString());
		}
	}
	public void UpdateRank_Service_Social(string boardID)
	{
		DebugPanel.inst.AddLog("UpdateRank SOCIAL");
		try
		{
			// Same guard and login sequence as the Android path.
			if (EventSingleton<GameServiceManager>.Instance.lastFailed)
			{
				return;
			}
			EventSingleton<GameServiceManager>.Instance.Check_Login((bool succ) =>
			{
				if (!succ)
				{
					return;
				}
				ILeaderboard board = Social.CreateLeaderboard();
				board.id = boardID;
				// Unlike the Android path, this reads only today's scores, and it logs every
				// returned entry.
				board.timeScope = TimeScope.Today;
				board.LoadScores((bool success) =>
				{
					// The success flag is not checked: scores are read either way, and an empty
					// result logs nothing.
					IScore[] scores = board.scores;
					if (scores.Length > 0)
					{
						foreach (var e in scores)
						{
							DebugPanel.inst.AddLog(Neon.SBuild.New()
								.Add("Id:{0} ", e.userID)
								.Add("Score:{0} ", e.value)
								.Add("Rank:{0} ", e.rank) );
						}
					}
					else
					{
					}

				});
			});
		}
		catch (System.Exception ex)
		{
			DebugPanel.inst.AddLog(ex.ToString());
		}
	}

	public void OnCheck()
	{
		DebugPanel.inst.AddLog("OnCheck");
		UpdateRank_Service_Android("LEADERBOARD_ID_PLACEHOLDER"); // TEST BOARD ID
	}

	public void OnClickVibratePop()
	{
		Vibration.VibratePop();
	}
	public void OnClickVibratePeek()
	{
		Vibration.VibratePeek();
	}
	public void OnClickVibrateNope()
	{
		Vibration.VibrateNope();
	}
    // Use this for initialization
    void Start()
	{
		Vibration.Init();
	}

	// Update is called once per frame
	void Update()
	{

	}
}
