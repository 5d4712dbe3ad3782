/*
 * Wraps Google Play Games sign-in, leaderboards and achievements behind static state. Initialize
 * activates the platform and starts authentication. On success its callback sets logged, pushes
 * achievement progress through CalcPercents and runs any one-shot logAction queued while signed
 * out; whatever the outcome, it then sets ready. ShowLeaderboard queues itself on logAction and
 * starts sign-in when needed, so the request finishes after authentication. ReportScore and
 * CalcPercents do nothing until logged is true. Successful score reports are mirrored into
 * SaveCentral, and prePercents caches reported achievement progress so finished achievements are
 * not resent.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using System;
using UnityEngine.SocialPlatforms;
using Belnoren;

public static class GCenter
{
    /// <summary>
    /// Set only by a successful authentication and cleared by Toggle's sign-out; the reporting
    /// methods check it first.
    /// </summary>
    public static bool logged = false;
    /// <summary>
    /// Becomes true after the first authentication attempt finishes, whether or not it succeeded,
    /// so a pending sign-in can be told apart from a failed one.
    /// </summary>
    public static bool ready = false;

    /// <summary>
    /// One-shot callback run after the next successful sign-in and then set to null.
    /// </summary>
    public static System.Action logAction = null;
    public static string id { get { return Social.localUser.id; } }

    public static void Toggle()
    {
        if (logged)
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
            logged = false;
        }
        else
        {
            Initialize();
        }
    }

    public static void Initialize()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
        
        // Authentication completes asynchronously, so everything in this lambda runs after
        // Initialize has already returned.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Octahedron.Connected();
                RecheckScores();
                logged = true;
                // Must follow the assignment to logged, because CalcPercents returns at once while
                // logged is false.
                CalcPercents();

                if (logAction != null)
                {
                    logAction();
                    logAction = null;
                }
            }
            // Set on failure as well as success.
            ready = true;

            if (Options.instance != null)
            {
                Options.instance.RefreshOptions();
            }
        });

        
    }

    /// <summary>
    /// Character passed to the last ShowLeaderboard call made while signed out; the parameterless
    /// overload replays it after sign-in.
    /// </summary>
    static int delayedCharacterLeaderborad = 0;

    static void ShowLeaderboard()
    {
        ShowLeaderboard(delayedCharacterLeaderborad);
    }

    public static void ShowLeaderboard(int _characer)
    {
        if (!logged)
        {
            // Persists the connected option as on before sign-in starts.
            Options.connected.SetValue(true);
            delayedCharacterLeaderborad = _characer;
            // Removing before adding keeps at most one copy of the handler in the delegate, even
            // when the leaderboard is requested several times before sign-in finishes.
            logAction -= ShowLeaderboard;
            logAction += ShowLeaderboard;
            Initialize();
            return;
        }
        Social.ShowLeaderboardUI();
    }

    public static void RecheckScores()
    {
        if (!logged)
        {
            return;
        }
    }

    public static void ReportScore(int _points, int _meemo)
    {
        // Scores below 2, and any call made while signed out, are dropped.
        if (!logged || _points < 2)
        {
            return;
        }

        string[] _leaderboardIds = new string[] { "YOUR_LEADERBOARD_ID_1", "YOUR_LEADERBOARD_ID_2", "YOUR_LEADERBOARD_ID_3", "YOUR_LEADERBOARD_ID_4" };

        // 27, 17 and 77 select the first three boards and any other value goes to the fourth. Each
        // branch stores the points under its own SaveCentral key only when the report succeeds.
        if (_meemo == 27)
        {
            Social.ReportScore(_points, _leaderboardIds[0], (bool success) =>
            {
                if (success)
                {
                    SaveCentral.SetInt("sub_recordNova", _points);
                }
            }
            );
        }
        else if (_meemo == 17)
        {
            Social.ReportScore(_points, _leaderboardIds[1], (bool success) =>
            {
                if (success)
                {
                    SaveCentral.SetInt("sub_recordRug", _points);
                }
            }
            );
        }
        else if (_meemo == 77)
        {
            Social.ReportScore(_points, _leaderboardIds[2], (bool success) =>
            {
                if (success)
                {
                    SaveCentral.SetInt("sub_recordHypno", _points);
                }
            }
            );
        }
        else
        {
            Social.ReportScore(_points, _leaderboardIds[3], (bool success) =>
            {
                if (success)
                {
                    SaveCentral.SetInt("sub_record", _points);
                }
            }
            );
        }
    }

    static PrefInt totalPinatas;

    static PrefInt m_totalMiimolands;

    static PrefInt totalMiimolands
    {
        get
        {
            if(m_totalMiimolands == null)
            {
                m_totalMiimolands = SaveCentral.GetPref("totalMiimolands") as PrefInt;
            }
            return m_totalMiimolands;
        }
    }

    static PrefInt sameSide;
    /// <summary>
    /// Keeps the highest combo seen in the sameSide pref; an equal or smaller combo leaves it
    /// unchanged. The pref is fetched lazily on the first call.
    /// </summary>
    public static void ChainJumps(int _combo)
    {
        if(sameSide == null)
        {
            sameSide = SaveCentral.GetPref("sameSide") as PrefInt;
        }

        if(sameSide.content < _combo)
        {
            sameSide.SetValue(_combo);
        }
    }

    static float[] prePercents;

    /// <summary>
    /// _specific limits recalculation to the achievements tied to one stat group, and any negative
    /// value, the default, recalculates all eight. Entries left at 0 are skipped by
    /// SendAchievements, so a partial update never lowers the others. For example, _specific 6
    /// refreshes only the three fishing counts.
    /// </summary>
    public static void CalcPercents(int _specific = -1)
    {
        if (!logged)
        {
            return;
        }


        if (prePercents == null)
        {
            prePercents = new float[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
        }

        float[] _newPercentages = new float[8] { 0, 0, 0, 0, 0, 0, 0, 0 };

        //collection connoisseur
        if (_specific == 0 || _specific < 0)
        {
            _newPercentages[0] = Mathf.Clamp01((float)GeneralStats.openedBottles.content);
        }

        //ancient relic
        if (_specific == 3 || _specific < 0)
        {
			_newPercentages [1] = Mathf.Clamp01(RelicSystem.TotalRelics() > 0 ? 1 : 0); 
        }

        //repair artist
        if (_specific == 2 || _specific < 0)
        {
			_newPercentages [2] = Mathf.Clamp01(GeneralStats.firstFixDone.content ? 1 : 0);
        }

        //globetrotter
        if (_specific == 1 || _specific == 3 || _specific < 0)
        {
            _newPercentages[3] = Mathf.Clamp01(GeneralStats.GetZonesUnlocked() > 1 ? 1 : 0);
        }

        //deep-sea fisherman
        if (_specific == 6 || _specific < 0)
        {
            // Progress is a fraction of a target count. With 120 catches this gives 120/50 = 2.4,
            // clamped to 1; the next two give 120/500 = 0.24 and 120/5000 = 0.024.
            _newPercentages[4] = Mathf.Clamp01((float)GeneralStats.timesFished.content / 50);
        }

        //deep-sea connoisseur
        if (_specific == 6 || _specific < 0)
        {
            _newPercentages[5] = Mathf.Clamp01((float)GeneralStats.timesFished.content / 500);
        }

        //deep-sea fishing enthusiast
        if (_specific == 6 || _specific < 0)
        {
            _newPercentages[6] = Mathf.Clamp01((float)GeneralStats.timesFished.content / 5000);
        }

        //voyager
        if (_specific == 1 || _specific == 3 || _specific < 0)
        {
            // With 3 zones unlocked this gives 3/8 = 0.375, which is sent as 37.5 percent.
            _newPercentages[7] = Mathf.Clamp01((float)GeneralStats.GetZonesUnlocked() / 8);
        }

        SendAchievements(_newPercentages);
    }

    static void SendAchievements(float[] _progress)
    {
        string[] _achievements = new string[] { "YOUR_ACHIEVEMENT_ID_1",
        "YOUR_ACHIEVEMENT_ID_2",
        "YOUR_ACHIEVEMENT_ID_3",
        "YOUR_ACHIEVEMENT_ID_4",
        "YOUR_ACHIEVEMENT_ID_5",
        "YOUR_ACHIEVEMENT_ID_6",
        "YOUR_ACHIEVEMENT_ID_7",
        "YOUR_ACHIEVEMENT_ID_8" };



        for (int i = 0; i < _progress.Length; i++)
        {
            // The lambda needs its own copy of i. The for-loop variable is shared across
            // iterations, so capturing i directly would show its final value when the async
            // callbacks run.
            int ii = i;
            float prog = _progress[ii];
            // Skips zero progress and achievements whose last successful report reached 1. The
            // cache changes only on success, so a failed report is retried on the next call.
            if (prog > 0 && prePercents[ii] < 1)
            {
                Social.ReportProgress(_achievements[ii], prog * 100f, (success) => { if (success) prePercents[ii] = prog; });
            }
        }
    }

	public static void ShowAchievements(){
		GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
	}
}
