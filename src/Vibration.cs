/*
 * Calls Android's vibrator service through Unity's Java bridge. Init must run first, since every
 * vibrate and cancel call uses the cached service, which is null until then. Patterns alternate
 * off and on durations in milliseconds, so VibrateNope waits 50 ms and buzzes 50 ms three times,
 * and repeat -1 plays the pattern once.
 */
using UnityEngine;

/// <summary>
/// 振動相関.
/// </summary>
public static class Vibration
{
	static AndroidJavaObject  vibrator;

	//!< 振動セット取得
	public static void Init()
	{
		AndroidJavaClass  uPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject  currentActivity = uPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		vibrator =  currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
	}

	//<! あるかー
	public static bool HasVibrator()
	{
		// Looks the service up again on each call, so it works without Init.
		AndroidJavaClass  unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject  currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject  context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");

		AndroidJavaObject  systemService = context.Call<AndroidJavaObject>("getSystemService", "vibrator");
		return systemService.Call<bool>("hasVibrator");
	}
	
	// 指定時間振動          //例　Vibrate(1000L);     ※1000L　＝　1000ミリ秒
	public static void Vibrate()
	{
		vibrator.Call("vibrate");
	}

	// 指定時間振動
	public static void  Vibrate(long milliseconds)
	{
		// Passed as a Java long, matching Android's vibrate(long) overload.
		vibrator.Call("vibrate", milliseconds);
	}

	// 無限振動
	public static void VibratePattern(int repeat, params long[] pattern)
	{
		//repeat : 何番目のインデックスから繰り返すか？(-1：一回のみ) 
		vibrator.Call("vibrate", pattern, repeat);
	}
	
	// 振動停止        //Updateメソッド内でアプリケーションがバックグラウンドに行った場合に発動させたい
	public static void Cancel()
	{
		vibrator.Call("cancel");
	}
	
	// ポップ
	public static void VibratePop(){     Vibrate(100);  }
	// 通知をちょっと遅らせる
	public static void VibratePeek(){    Vibrate(50);   }
	// 通知をバッサリカット　拒否
	public static void VibrateNope(){    VibratePattern(-1, 50, 50, 50, 50, 50, 50);  }
}
