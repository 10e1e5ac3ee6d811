using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Facebook.Unity;

public class FaceBookManager : MonoSingleton<FaceBookManager>
{
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		FacebookConnect();
	}

#region facebook
	public void FacebookConnect()
	{
		if (!FB.IsInitialized)
		{
			FB.Init(delegate()
			{
				FB.ActivateApp();
			});
		}
		else
			FB.ActivateApp();
	}

	private void InitCallback()
	{
		if (FB.IsInitialized)
		{
			// Signal an app activation App Event
			FB.ActivateApp();
		}
	}
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
	public void facebookLogin()
	{
		var perms = new List<string>() { "public_profile" };
		FB.LogInWithReadPermissions(perms, AuthCallback);
	}
	private void AuthCallback(ILoginResult result)
	{
		if (FB.IsLoggedIn)
		{
			// AccessToken class will have session details
			var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
			string _userId = aToken.TokenString;
		}
	}

	public void Send_FaceBookLog(string str)
	{
		FB.LogAppEvent(str, null);
	}
	#endregion facebook
}
