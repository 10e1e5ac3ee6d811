/*
 * Keeps a game controller alive across scenes that sets a 60 fps target, starts ads in Start and,
 * on the StartGame event, checks the screen aspect and downloads asset bundles while the title
 * scene is active. A successful download initialises tables, audio, purchasing on mobile and local
 * notifications, then loads the main scene. Pause and quit save user data with an end time, and a
 * resume outside play compares that time with now to decide on the welcome popup.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.SceneManagement;

public class GameManager : EventSingleton<GameManager>
{

	public ProjectType projectType;

	//테스트
	public bool isAssetBundle;
	public bool isCacheClear;
	public bool useLog_BUILD;
	public bool isAutoInsane;
	public bool is100Food;
	public bool FREEFOOD;

	public bool IsPlaying;
	public bool isStage = false;

	public bool PlayTutorial;
	public TutorialManager2.STEP startTuto;

	public bool resetTutoState;
	public int addHappyPoint;
	public bool addStartItem;
	public bool succMission;
	public bool getAllItemCity;
	public bool resetGaugeTuto = false;

	public bool testGauge = false;
	public Player.TYPE testGaugeType;
	public bool testAnalytics = false;

	public bool setNoADS;
	public bool Use_Subscription;

	private void Awake()
	{
		GameManager inst = EventSingleton<GameManager>.Instance;

		RegisterGameEvent(GameEventType.StartGame);
		Application.targetFrameRate = 60;
		DontDestroyOnLoad(gameObject);
	}

	public ResolutionType currentResolution;
	private bool isAssetBundleInit = false;
	public bool IsAssetBundleInit { get { return isAssetBundleInit; } }
	void Start()
	{
		ADManager2.Instance.Init_Admob();
	}
	IEnumerator GoToMain()
	{
		if (SceneManager.GetActiveScene().name == "TitleScene")
		{
			CheckResolution();
			DownloadAssetBundle();
		}
		yield return null;
	}
	void OnApplicationPause(bool pause)
	{
		if (!DataManager.IsNull)
		{
			if (pause)
			{
				// The resume branch subtracts this stored time, so it must be set before
				// SetUserData writes the data.
				DataManager.GetData.commonInfo.GameEndTime = NJUtil.GetTime();
				DataManager.SetUserData();
				if (IsPlaying)
					NJUtil.SendGameEvent(GameEventType.InGamePause, null);
			}
			else
			{
				if (IsPlaying)
				{
					NJUtil.SendGameEvent(GameEventType.InGameResume, null);
				}
				else
				{
					TimeSpan tmpTS = NJUtil.GetTime() - DataManager.GetData.commonInfo.GameEndTime;
					// The welcome popup needs welcome gold, no stage, isUnityAds unset and at
					// least 60 whole seconds away; 59.9 seconds truncates to 59 and shows nothing.
					if (DataManager.GetData.commonInfo.CheckWelcomeGold() > 0 && !isStage && (int)tmpTS.TotalSeconds >= 60 && !UIController.isUnityAds)
						NJUtil.SendGameEvent(GameEventType.View_Welcome, null);
				}
				MonoSingleton<FaceBookManager>.Instance.FacebookConnect();
			}
		}
	}
	void OnApplicationQuit()
	{
		DataManager.GetData.commonInfo.GameEndTime = NJUtil.GetTime();
		DataManager.SetUserData();
	}
	public override void OnDestroy()
	{
		UnregisterGameEvent();
		base.OnDestroy();
	}
	public override void HandleGameEvent(GameEvent ge)
	{
		switch (ge.event_type)
		{
			case GameEventType.StartGame:
				StartCoroutine(GoToMain());
				MonoSingleton<TableManager>.Instance.Init();
				break;
		}
	}

	private void CheckResolution()
	{
		// The first matching upper bound on width over height wins: 1920x1080 gives 1.777, under
		// 1.78, so 16:9; 2340x1080 gives 2.167, so 19.5:9; anything from 2.17 up falls back to
		// 16:9.
		if (UICamera.mainCamera.aspect <= 1.34f)    //os x의 default ipod retina 4:3
		{
			currentResolution = ResolutionType.resolution_4v3;
		}
		else if (UICamera.mainCamera.aspect <= 1.6f)   // 16:10
		{
			currentResolution = ResolutionType.resolution_16v10;
		}
		else if (UICamera.mainCamera.aspect < 1.78f)  // 16:9
		{
			currentResolution = ResolutionType.resolution_16v9;
		}
		else if (UICamera.mainCamera.aspect <= 2f) // 18:9
		{
			currentResolution = ResolutionType.resolution_18v9;
		}
		else if (UICamera.mainCamera.aspect < 2.06f) // 18.5:9
		{
			currentResolution = ResolutionType.resolution_18_5v9;
		}
		else if (UICamera.mainCamera.aspect < 2.17f) // 19.5:9
		{
			currentResolution = ResolutionType.resolution_19_5v9;
		}
		else
		{
			currentResolution = ResolutionType.resolution_16v9;
		}
	}
	private void DownloadAssetBundle()
	{
		AssetBundleManager.OnCompleteAssetBundle += OnCompleteAssetBundle;
		MonoSingleton<AssetBundleManager>.Instance.StartDownload();
	}
	private void OnCompleteAssetBundle(bool isSuccess)
	{
		// Removing the handler first means each DownloadAssetBundle call gets one completion; on
		// failure isAssetBundleInit stays false and nothing further starts.
		AssetBundleManager.OnCompleteAssetBundle -= OnCompleteAssetBundle;
		isAssetBundleInit = isSuccess;
		if (isSuccess)
		{
			MonoSingleton<TableManager>.Instance.Init();
			EventSingleton<AudioManager>.Instance.Init();
			if (Application.isMobilePlatform)
			{
				MonoSingleton<PaymentManager>.Instance.InitializePurchasing();
			}
			MonoSingleton<NotificationManager>.Instance.Init_LocalPush();
			StartCoroutine(LoadMainScene());
		}
		else
		{
		}
	}
	private IEnumerator LoadMainScene()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync("MainScene");
		// With activation held back, Unity stops load progress at 0.9, so the loop waits for that
		// point before allowing the scene switch.
		async.allowSceneActivation = false;

		while ((!async.isDone) && (async.progress < 0.9f))
		{
			yield return null;
		}
		async.allowSceneActivation = true;
		yield return async;
	}
}
