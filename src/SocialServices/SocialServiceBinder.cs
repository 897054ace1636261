namespace SocialServices
{
    /// <summary>
    /// The platform's social service, made on first use.
    /// </summary>
    public static class SocialServiceBinder
    {
        private static ISocialService instance;

        public static ISocialService Instance
        {
            get { return instance ?? (instance = new PlatformSocialService()); }
        }
    }
}
