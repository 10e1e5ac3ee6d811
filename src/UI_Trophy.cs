/*
 * Fetches the local player's all-time leaderboard rank and shows a trophy tier for it.
 * UpdateRank_Service_Android, or the Social variant, checks login and loads the score
 * asynchronously. It stores score and rank in the public fields, then calls UpdateTrophy.
 * UpdateTrophy picks the tier from trophyRangeMin and plays uiEffect when the tier differs from
 * the one saved in PlayerPrefs. OnClick starts a refresh and opens the leaderboard screen at the
 * same time.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Neon;

public class UI_Trophy : MonoBehaviour{
    /// <summary>
    /// Set to the most recently awakened instance in Awake.
    /// </summary>
    public static UI_Trophy inst;
    public ParticleSystem uiEffect;
    public GameObject uiTrophyCrown;
    public GameObject uiTrophyGold;
    public GameObject uiTrophySilver;
    public GameObject uiTrophyBronze;
    public UILabel uiNumber;

    /// <summary>
    /// Upper rank bounds per tier in ascending order: index 0 is crown, 1 gold, 2 silver, and 3 or
    /// later bronze.
    /// </summary>
    public int[] trophyRangeMin;

    public long score;
    public int rank;

    public void UpdateTrophy()
    {
        // Last tier saved on the device. The default of 3 means a first bronze result plays no
        // effect.
        var curTrophyType = PlayerPrefs.GetInt("trophyType", 3);
        // A rank beyond every bound falls to the last tier. With an empty array this is -1, which
        // also shows bronze.
        var trophyType = trophyRangeMin.Length - 1;

        for (int i = 0; i < trophyRangeMin.Length; i++)
        {
            // The first bound the rank does not exceed wins. With bounds {1, 10, 100, 1000}, rank
            // 7 passes 1 and stops at 10, giving tier 1 (gold); rank 5000 meets none and keeps
            // tier 3 (bronze).
            if (rank <= trophyRangeMin[i])
            {
                trophyType = i;
                break;
            }
        }

        uiNumber.text = rank.ToString();

        switch (trophyType)
        {
            case 0:
                uiTrophyCrown.SetActive(true);
                uiTrophyGold.SetActive(false);
                uiTrophySilver.SetActive(false);
                uiTrophyBronze.SetActive(false);
                break;
            case 1:
                uiTrophyCrown.SetActive(false);
                uiTrophyGold.SetActive(true);
                uiTrophySilver.SetActive(false);
                uiTrophyBronze.SetActive(false);
                break;
            case 2:
                uiTrophyCrown.SetActive(false);
                uiTrophyGold.SetActive(false);
                uiTrophySilver.SetActive(true);
                uiTrophyBronze.SetActive(false);
                break;
            default:
                uiTrophyCrown.SetActive(false);
                uiTrophyGold.SetActive(false);
                uiTrophySilver.SetActive(false);
                uiTrophyBronze.SetActive(true);
                break;
        }

        // The effect plays on any tier change, up or down, and the new tier is saved at once so
        // the effect does not replay next time.
        if (curTrophyType != trophyType)
        {
            curTrophyType = trophyType;
            PlayerPrefs.SetInt("trophyType", curTrophyType);
            PlayerPrefs.Save();
            uiEffect.gameObject.SetActive(true);
        }
    }

    public void UpdateRank_Service_Android(string boardID)
    {
        DebugPanel.Log("UpdateRank ANDROID");
        try
        {
            // After a recorded service failure no request is made, and the trophy keeps its last
            // values.
            if (EventSingleton<GameServiceManager>.Instance.lastFailed)
            {
                return;
            }

            // The try block only covers work done before Check_Login returns; exceptions inside
            // callbacks that run later are not caught here.
            EventSingleton<GameServiceManager>.Instance.Check_Login((succ) =>
            {
                if (!succ)
                {
                    DebugPanel.Log("Login fail");
                    return;
                }
                DebugPanel.Log("Login succ");
                // Asks the public all-time board for one row centred on the local player; the
                // player's own value and rank are read from data.PlayerScore.
                GooglePlayGames.PlayGamesPlatform.Instance.LoadScores(
                    boardID,
                    GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered,
                    1,
                    GooglePlayGames.BasicApi.LeaderboardCollection.Public,
                    GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
                    (data) =>
                    {
                        DebugPanel.Log("LoadScores !!");
                        if (data.PlayerScore == null)
                            return;
                        DebugPanel.Log(
                            SBuild.New()
                            .Add("Valid:{0} ", data.Valid)
                            .Add("Id:{0} ", data.Id)
                            .Add("Score:{0} ", data.PlayerScore.value)
                            .Add("Rank:{0} ", data.PlayerScore.rank)
                            .Add("form:{0} ", data.PlayerScore.formattedValue)
                            .ToString());

                        // The fields are set before UpdateTrophy because it reads rank from the
                        // field rather than taking it as an argument.
                        score = data.PlayerScore.value;
                        rank = data.PlayerScore.rank;
                        UpdateTrophy();
                    }
               );
            });
        }
        catch (System.Exception e)
        {
            DebugPanel.Log(e.ToString());
        }
    }

    public void UpdateRank_Service_Social(string boardID)
    {
        DebugPanel.inst.AddLog("UpdateRank SOCIAL");
        try
        {
            if (EventSingleton<GameServiceManager>.Instance.lastFailed)
            {
                return;
            }

            EventSingleton<GameServiceManager>.Instance.Check_Login((succ) =>
            {
                if (!succ)
                {
                    return;
                }

                ILeaderboard board = Social.CreateLeaderboard();
                board.id = boardID;
                board.timeScope = TimeScope.AllTime;
                board.LoadScores((bool success) =>
                {
                    var scores = board.scores;

                    // Only the entry whose user id equals the local user's updates the trophy. If
                    // the player is not among the loaded scores, nothing changes.
                    if (scores.Length > 0)
                    {
                        DebugPanel.inst.AddLog("userID: {0}", Social.localUser.id);
                        foreach (var entry in scores)
                        {
                            DebugPanel.inst.AddLog(
                                SBuild.New()
                                .Add("Id:{0} ", entry.userID)
                                .Add("Score:{0} ", entry.value)
                                .Add("Rank:{0} ", entry.rank)
                                .ToString());
                            if (Social.localUser.id == entry.userID)
                            {
                                score = entry.value;
                                rank = entry.rank;
                                UpdateTrophy();
                            }
                        }
                    }
                });
            });
        }
        catch (System.Exception e)
        {
            DebugPanel.inst.AddLog(e.ToString());
        }
    }

    public void UpdateRank_Service()
    {
        UpdateRank_Service_Android("YOUR_HIGHSCORE_LEADERBOARD_ID");
    }

    public void OnClick()
    {
        // The rank request and the leaderboard screen start together, and the trophy updates
        // whenever the scores arrive.
        UpdateRank_Service();

        EventSingleton<GameServiceManager>.Instance.ShowLeaderBoardUI(() =>
        {
        });
    }

    // Use this for initialization
    void Awake ()
    {
        inst = this;
    }

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }
}
