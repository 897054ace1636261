/*
 * Empty SocialServices class, used as the element type of the achievement lists passed to the
 * service.
 */
namespace SocialServices
{
    public class SocialServiceAchievement
    {
    }
}
