/*
 * Signs the player in to Google Play Games through Unity's Social API, opens achievement and
 * leaderboard screens and reports achievement progress, writing status text into two UI labels.
 * Every public entry point first runs GPGS_Initialize, which activates the platform once, then
 * Check_Login, which authenticates only if this session has not signed in yet, before the guarded
 * GPGS_ methods act. Sign-in state lives in two flags and two PlayerPrefs keys that survive
 * restarts.
 */
using System;
using System.Text;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;




using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

public class ServiceGPGS : MonoBehaviour {

    public static ServiceGPGS inst;

    /// <summary>
    /// PlayerPrefs keys: the first holds 1 or 0 for the last sign-in result, the second holds the
    /// user ID saved on success.
    /// </summary>
    public static string PROPAUTH = "GameGPGS_Authenticated";
    public static string PROPEMAIL = "GameGPGS_Email";

    bool gpgSystemInited = false;
    bool processingAuth = false;
    Action<bool> pendingAuth = null;

    /// <summary>
    /// authenticated is restored from PlayerPrefs at initialisation, while authLogined only becomes
    /// true after a sign-in in this run, so a returning player is asked to authenticate again once
    /// per session.
    /// </summary>
    bool authenticated = false;
    bool authLogined = false;

    string authCode = null;
    public string userID = null;
    public string userName = null;
    public string userEmail = null;
    public string userEmail2 = null;
    public string userImageURL = null;
    public Texture2D userTex = null;

    public Text text01 = null;
    public Text text02 = null;

    /// <summary>
    /// Both DebugLog and NoticeShow write to text01 and text02, so both labels must be assigned in
    /// the inspector.
    /// </summary>
    public void DebugLog( string title, string msg = "" )
    {
        text01.text = title;
        text02.text = msg;
    }

    public void NoticeShow(string title, string msg = "" )
    {
        text01.text = title;
        text02.text = msg;
    }

    /// <summary>
    /// The time argument is not used; calling with no message clears text01.
    /// </summary>
    public void SystemShow(float t, string msg="")
    {
        text01.text = msg;
    }

    /// <summary>
    /// True only when the stored flag is 1 and a non-empty ID was saved, e.g. after sign-out the ID
    /// is empty so it reads false.
    /// </summary>
    public static bool IsAuthenticated {
        get {
            int authFlag = PlayerPrefs.GetInt( PROPAUTH, 0 );
            string savedId = PlayerPrefs.GetString( PROPEMAIL );

            return (authFlag == 1 && savedId != string.Empty )? true: false;
        }
    }

    public void GPGS_Initialize()
    {
		// Runs once per component; later calls return here, so the configuration below is applied
		// only the first time.
		if( gpgSystemInited )
			return;

		gpgSystemInited = true;
		authenticated = (PlayerPrefs.GetInt( PROPAUTH, 0 ) == 1 )? true : false;

        DebugLog( "Init_GPGS START" );

        var config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance( config );
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        DebugLog( "Init_GPGS END" );

    }

    void GPGS_OnInvitationReceived( Invitation invitation, bool shouldAutoAccept )
    {

    }
    void GPGS_OnGotMatch( TurnBasedMatch match, bool shouldAutoLaunch )
    {

    }

   
    public void GPGS_Authenticate(Action<bool> fn = null )
    {

        // Blocks overlapping sign-ins; a call made while one is pending gets that sign-in's result.
        if( processingAuth ) {
            pendingAuth += fn;
            return;
        }

        processingAuth = true;

		Social.localUser.Authenticate((bool success) => {
            if(success) {

				authCode = PlayGamesPlatform.Instance.GetServerAuthCode();

                userID = PlayGamesPlatform.Instance.GetUserId();
                userName = Social.localUser.userName;
				userEmail2 = ((PlayGamesLocalUser)Social.localUser).Email;
                userEmail = PlayGamesPlatform.Instance.GetUserEmail();
				userImageURL = PlayGamesPlatform.Instance.GetUserImageUrl();
                
                userTex = Social.localUser.image;

                PlayerPrefs.SetString( PROPEMAIL, userID );
            }

            StringBuilder sb = new StringBuilder();

            sb.AppendFormat( "Authenticate result: {0} ", success )
              .AppendFormat( "userID={0} ", userID )
              .AppendFormat( "userName={0} ", userName )
              .AppendFormat( "userEmail={0} ", userEmail )
              .AppendFormat( "userEmail2={0} ", userEmail2 )
              .AppendFormat( "userImageURL={0} ", userImageURL )
              .AppendFormat( "authCode={0} ", string.IsNullOrEmpty( authCode ) ? "(none)" : "(set)" );

            DebugLog( sb.ToString() );

            authenticated = success;

            authLogined = success;

            // A failed attempt writes 0, which also makes IsAuthenticated false even if an older
            // ID is still stored.
            PlayerPrefs.SetInt( PROPAUTH, (authenticated)? 1: 0 );
            PlayerPrefs.Save();

            fn += pendingAuth;
            pendingAuth = null;

			if( null != fn )
				fn( success );

            processingAuth = false;

        });

    }

    public void GPGS_SignOut()
    {
        if(!gpgSystemInited)
            return;
        
        PlayGamesPlatform.Instance.SignOut();

        authenticated = false;
        authLogined = false;

        PlayerPrefs.SetString( PROPEMAIL, string.Empty );
        PlayerPrefs.SetInt( PROPAUTH, 0 );
        PlayerPrefs.Save();

        DebugLog("GPGS SignOut");
    
    }

    /// <summary>
    /// Returns without any message when not signed in; callers reach here through Check_Login,
    /// which tries to sign in first.
    /// </summary>
    public void GPGS_ShowAchievementUI()
    {
        if(!gpgSystemInited)
            return;

        if(!authenticated)
            return;

        DebugLog( "ShowAchievement - Show" );

        Social.ShowAchievementsUI();
    
    }
    public void GPGS_ShowLeaderboardUI()
    {
        if(!gpgSystemInited)
            return;

        if(!authenticated)
            return;


        DebugLog( "ShowAchievement - Show" );
        Social.ShowLeaderboardUI();
    
    }

    /// <summary>
    /// The rate is a completion percentage passed to Social.ReportProgress, with 100 meaning fully
    /// unlocked; the result callback ignores failure.
    /// </summary>
    public void GPGS_ReportProgress( string achievementId, double rate = 100.0f )
    {

        if(!gpgSystemInited)
            return;

        if(!authenticated)
            return;

        Social.ReportProgress( achievementId, rate, (bool success)=> {
        } );
    }

    /// <summary>
    /// Shows a 'login in progress' line, authenticates, shows a failure notice if that fails, then
    /// reports the result; an already signed-in session gets true at once without contacting the
    /// service.
    /// </summary>
    public void Check_Login(Action<bool> fn = null)
    {

		if( !authLogined )
		{
            SystemShow( 10.0f, "로그인 진행중!!");

			GPGS_Authenticate( (bool succ)=> {
                SystemShow(0.0f);

				if(!succ )
                    NoticeShow("Google Play Game", "로그인에 실패 하였습니다." );

				if( null != fn )
					fn( succ );

			} );
		}
		else {

			if( null != fn )
				fn( true );
		}
    
    }

    public void Login(Action<bool> fn = null)
    {
        GPGS_Initialize();

        if(authLogined)
        {
            DebugLog("Google Play Game", "이미 로그인 되었습니다." );
            if( null != fn )
                fn( true );
            return;
        }

        Check_Login( fn );
    }

    public void Logout()
    {
        GPGS_Initialize();


        if( !authLogined )
        {
            NoticeShow("Google Play Game", "로그인 되지 않았습니다." );
            return;
        }
    
        NoticeShow( "Google Play Game", "로그아웃 합니다." );

        GPGS_SignOut();
    
    }

    public void ShowAchievementUI()
    {
        GPGS_Initialize();

        // The callback ignores succ; after a failed sign-in GPGS_ShowAchievementUI returns early
        // because authenticated is false.
        Check_Login( (bool succ)=> {

            GPGS_ShowAchievementUI();
        });
    
    }


    public void ShowLeaderboardUI()
    {
        GPGS_Initialize();

        Check_Login( (bool succ)=> {

            GPGS_ShowLeaderboardUI();
        });
    
    }

    public void ReportProgress( string achievementId, double rate = 100.0f)
    {
        GPGS_Initialize();

        Check_Login( (bool succ)=> {

            GPGS_ReportProgress( achievementId, rate );
            
        });
    
    }

    public bool CheckAuthenticated()
    {
        GPGS_Initialize();
        // Asks the platform directly instead of reading the cached flags, so it can differ from
        // IsAuthenticated.
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public void OnLogin()
    {
        Login( null );
    }

    public void OnLogout()
    {
        Logout();
    }

    public void OnReportProgress()
    {
        ReportProgress( "123", 50.0f );
    }

    public void OnShowAchievementUI()
    {
        ShowAchievementUI();
    }

    public void OnShowLeaderboardUI()
    {
        ShowLeaderboardUI();
    }

    //------------------
    // MonoBehaviour
    //------------------
    	
	// Use this for initialization
	void Awake () {

        inst = this;


    }
}
