/*
 * Declares the empty SocialServices interface, which has no members.
 */
namespace SocialServices
{
    public interface IAchievementHash
    {
    }
}
