// Stand-in for the platform's games service (sign-in, leaderboards, achievements): it signs in at
// once, takes every report and logs the screens that it would show.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SocialServices
{
    public class PlatformSocialService : ISocialService
    {
        public bool IsAuthenticated { get; private set; }

        public void AskForAuthIfNedeed(Action<bool> callback)
        {
            this.IsAuthenticated = true;
            callback(true);
        }

        public void ReportAchievementProgress(double progress, string achievementID, Action<bool> callback)
        {
            callback(this.IsAuthenticated);
        }

        public void ReportLeaderboardScore(long score, string board, Action<bool> callback)
        {
            callback(this.IsAuthenticated);
        }

        public void LoadAchivimentsData(List<SocialServiceAchievement> achiviments, Action callback)
        {
            callback();
        }

        public string GetLeaderboardID(LeaderboardName name)
        {
            return name.ToString();
        }

        public void ShowDefaultLeaderboard()
        {
            Debug.Log("Social: leaderboard " + this.GetLeaderboardID(LeaderboardName.Distance) + " shown");
        }

        public void ShowDefaultAchievementsUI()
        {
            Debug.Log("Social: achievements shown");
        }
    }
}
