/*
 * Wraps Google Play Games sign-in, leaderboard and achievements through Unity's Social API.
 * Initialize loads the achievement IDs already unlocked from a JSON array stored in GameProperty;
 * AchivementReportProgress skips those and, after a successful report, appends the ID and writes
 * the list back. Sign-in is tried once automatically unless the caller forces it, and a successful
 * sign-in updates the main panel's buttons, builds a global all-time leaderboard and loads it to
 * show the player's rank on MainPanel.
 */
using System;
using System.Collections.Generic;

using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using LitJson;

using Melreza;

public class GooglePlayServiceController : Singleton<GooglePlayServiceController> {
    /// <summary>
    /// Set after the first sign-in attempt, so AuthenticateAndLoaddRanking does not retry unless
    /// ignoreAttempt is true.
    /// </summary>
    private bool attemptGPGLogin = false;
    //成就
    public List<string> successAchivement;
    //排行Leaderboade
    public ILeaderboard bestScoreLeaderboard;

    protected override void Initialize () {
        base.Initialize();
        this.successAchivement = new List<string>();
        // An empty string leaves the list empty, and JSON that is not an array is ignored.
        if (Singleton<GameProperty>.Instance.GetAchivementsJsonstring().Length > 0) {
            JsonData jsonstring = JsonMapper.ToObject(Singleton<GameProperty>.Instance.GetAchivementsJsonstring());
            if (jsonstring.IsArray) {
                for (int i = 0; i < jsonstring.Count; i++) {
                    this.successAchivement.Add(jsonstring[i].ToString());
                }
            }
        }
    }

    public bool IsAuthenticate {
        get {
            return Social.localUser.authenticated;
        }
    }

    //登录并加载排名
    public void AuthenticateAndLoaddRanking(bool ignoreAttempt) {
        if (IsAuthenticate) {
            LoadUsersAndDisplay();
        } else if (!attemptGPGLogin || ignoreAttempt) {
            // Activating the Play Games platform before sign-in makes the Social calls go through
            // it.
            this.ActivatePlayGameService();
            this.Authenticate();
            attemptGPGLogin = true;
        }
    }

    public void Authenticate() {
        Social.localUser.Authenticate(delegate(bool success) {
            UIController ui = UnityEngine.Object.FindObjectOfType<UIController>();
            ui.mainPanel.ToggleGPGButtons(success);
            if (success) {
                this.bestScoreLeaderboard = Social.CreateLeaderboard();
                this.bestScoreLeaderboard.id = "YOUR_LEADERBOARD_ID";
                this.bestScoreLeaderboard.userScope = UserScope.Global;
                this.bestScoreLeaderboard.timeScope = TimeScope.AllTime;
                // Filtering to the local user's ID limits the loaded scores to that player, whose
                // rank MainPanel shows.
                string[] userIds = {Social.localUser.id};
                this.bestScoreLeaderboard.SetUserFilter(userIds);
                this.LoadUsersAndDisplay();
            }
        });
    }

    public void ActivatePlayGameService() {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .Build();
                
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public void RecordScore(long score) {
        Social.ReportScore(score, "YOUR_LEADERBOARD_ID", delegate(bool success) {
        });
    }

    public void ShowLeaderboard() {
        PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    public void ShowAchivement() {
        Social.ShowAchievementsUI();
    }

    public void AchivementReportProgress(string name) {
        if (this.successAchivement.Contains(name)) {
            return;
        }
        // A progress of 100 marks the achievement fully unlocked.
        Social.ReportProgress(name, 100, delegate(bool success) {
            if (success) {
                // Checked again because the callback can run after another report of the same ID
                // has already added it.
                if (!this.successAchivement.Contains(name)) {
                    this.successAchivement.Add(name);
                    string jsonstring = JsonMapper.ToJson(this.successAchivement);
                    Singleton<GameProperty>.Instance.SetAchivementsJsonstring(jsonstring);
                }
            }
        });
    }

    /// <summary>
    /// Only the highest tier reached is reported: a combo of 150 reports the 100 tier, and below 10
    /// nothing is reported.
    /// </summary>
    public void CheckAchivementForCombo(int combo) {
        if (combo >= 300) {
            this.AchivementReportProgress("YOUR_ACHIEVEMENT_ID_COMBO_300");
        } else if (combo >= 200) {
            this.AchivementReportProgress("YOUR_ACHIEVEMENT_ID_COMBO_200");
        } else if (combo >= 100) {
            this.AchivementReportProgress("YOUR_ACHIEVEMENT_ID_COMBO_100");
        } else if (combo >= 50) {
            this.AchivementReportProgress("YOUR_ACHIEVEMENT_ID_COMBO_50");
        } else if (combo >= 10) {
            this.AchivementReportProgress("YOUR_ACHIEVEMENT_ID_COMBO_10");
        }
    }

    /// <summary>
    /// Same highest-tier rule: 12 reports the 10 tier, and under 5 nothing is reported.
    /// </summary>
    public void CheckAchivementForCostumeCount(int count) {
        if (count >= 20) {
            this.AchivementReportProgress("YOUR_ACHIEVEMENT_ID_COSTUME_20");
        } else if (count >= 10) {
            this.AchivementReportProgress("YOUR_ACHIEVEMENT_ID_COSTUME_10");
        } else if (count >= 5) {
            this.AchivementReportProgress("YOUR_ACHIEVEMENT_ID_COSTUME_5");
        }
    }

    public void LoadUsersAndDisplay() {
        if (!IsAuthenticate) return;
        // Shows the rank loading indicator before the asynchronous load.
        GameObject.FindObjectOfType<MainPanel>().rankActivityIndicatorView.SetActive(true);
        bestScoreLeaderboard.LoadScores(delegate(bool success) {
            // The main panel may be gone by the time the scores arrive, so it is looked up again.
            if (UnityEngine.Object.FindObjectOfType<MainPanel>() != null) {
                UnityEngine.Object.FindObjectOfType<MainPanel>().SetRank(bestScoreLeaderboard.localUserScore.rank);  
            }
        });
    }
}
