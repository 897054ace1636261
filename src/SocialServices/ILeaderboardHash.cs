/*
 * Declares a lookup from a LeaderboardName value to its string leaderboard ID.
 */
namespace SocialServices
{
    public interface ILeaderboardHash
    {
        string GetLeaderboardID(LeaderboardName name);
    }
}
