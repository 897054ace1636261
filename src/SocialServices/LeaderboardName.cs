/*
 * Lists leaderboard names that GetLeaderboardID turns into IDs; only Distance is defined.
 */
namespace SocialServices
{
    public enum LeaderboardName
    {
        Distance = 0,
    }
}
