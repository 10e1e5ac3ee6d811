/*
 * Wraps the Social API backed by Google Play Games, activated in Awake on an object kept across
 * scenes. Login reports its outcome through a callback and caches the player name. Score,
 * achievement and UI methods check IsLogin first and either skip or log in before showing UI. The
 * platform flags are fixed fields, so IsLogin here depends only on Social.localUser.authenticated.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameServiceManager : EventSingleton<GameServiceManager>
{
	private bool isAndroid = true;
	private bool isIOS = false;
	public static string userName = "JOHN";
	public bool lastFailed = false;
	public bool IsLogin { get { return Social.localUser.authenticated && (IsAndroid || IsIOS); } }
	public bool IsAndroid { get { return isAndroid; } }
	public bool IsIOS { get { return isIOS; } }

	public override void OnDestroy()
	{
		UnregisterGameEvent();
		base.OnDestroy();
	}
	public override void HandleGameEvent(GameEvent ge)
	{
		switch (ge.event_type)
		{
			default:
				break;
		}
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
	}

	public void Login(Action<bool> callBack)
	{
		// With neither platform flag set, login fails at once through the callback without
		// contacting the service.
		if (!IsAndroid && !IsIOS)
		{
			if (callBack != null)
				callBack(false);
			return;
		}

		Social.localUser.Authenticate((bool isSuccess) =>
		{
			// lastFailed reflects only the latest attempt.
			lastFailed = !isSuccess;
			if (isSuccess)
			{
				userName = Social.localUser.userName;
				if (callBack != null)
					callBack(true);
			}
			else
			{
				if (callBack != null)
					callBack(false);
			}
		});
	}
	/// <summary>
	/// callBack is invoked without a null check, so callers must pass one.
	/// </summary>
	public void Check_Login(Action<bool> callBack)
	{
		if (IsLogin)
			callBack(true);
		else
		{
			Login((bool isSuccess) => { callBack(isSuccess); });
		}
	}
	public void LogOut()
	{
		if (isAndroid)
		{
			PlayGamesPlatform.Instance.SignOut();
		}
	}
	public void UnlockAchievement(AchievementType type, string id)
	{
		if (!IsLogin)
			return;
		// Reporting 100.0 marks the achievement complete; only on success is the id stored in
		// local achievement data.
		Social.ReportProgress(id, 100.0, (bool isSuccess) =>
		{
			if (isSuccess)
			{
				DataManager.GetData.achievementInfo.SubmitAchievement(id);
			}
		});
	}
	public void UpdateLeaderBoardScore(string code, int score)
	{
		if (!IsLogin)
			return;
		Social.ReportScore(score, code, (bool succ) =>
		{
			if (!succ)
			{
				DebugPanel.Log("Update Leadboard faile: {0} - {1}", code, score);
			}
		});
	}
	public void ShowLeaderBoardUI(Action fail_callBack)
	{

		// Covers exceptions raised while this method runs; a login callback invoked after it
		// returns is outside the try.
		try
		{
			if (IsLogin)
			{
				Social.ShowLeaderboardUI();
			}
			else
			{
				Login((bool isSuccess) =>
				{
					if (isSuccess)
					{
						Social.ShowLeaderboardUI();
					}
					else
					{
						if (fail_callBack != null)
							fail_callBack();
					}
				});
			}
		}
		catch (Exception e)
		{

			DebugPanel.Log(e.ToString());
		}
	}
	public void ShowAchievementUI(Action fail_callBack)
	{
		if (IsLogin)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			Login((bool isSuccess) =>
			{
				if (isSuccess)
				{
					Social.ShowAchievementsUI();
				}
				else
				{
					if (fail_callBack != null)
						fail_callBack();
				}
			});
		}
	}
}
