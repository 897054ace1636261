/*
 * Declares a callback-based social service covering authentication, achievement progress and score
 * reporting, loading achievement data into a supplied list, and showing default leaderboard and
 * achievement screens, plus inherited ID lookups.
 */
using System;
using System.Collections.Generic;

namespace SocialServices
{
    public interface ISocialService : ILeaderboardHash, IAchievementHash
    {
        bool IsAuthenticated { get; }
        void AskForAuthIfNedeed(Action<bool> callback);

        void ReportAchievementProgress(double progress, string achievementID, Action<bool> callback);
        void ReportLeaderboardScore(long score, string board, Action<bool> callback);

        void LoadAchivimentsData(List<SocialServiceAchievement> achiviments, Action callback);

        void ShowDefaultLeaderboard();
        void ShowDefaultAchievementsUI();
    }
}
