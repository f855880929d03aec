/*
 * Static state that the SailPlayPlugin constructor fills and other code reads; nothing is set
 * before a plug-in is built, and each new plug-in overwrites everything.
 */
namespace Plugin.SailPlay
{
    using Clients.SailPlay;
    using Clients.SailPlay.Interfaces;

    using Resto.Front.Api;

    public static class PluginContext
    {
        public static IOperationService Operations { get; internal set; }

        public static ICredentials Credentials { get; internal set; }

        public static ILog IikoLogger { get; internal set; }

        public static IUserClient UserClient { get; internal set; }

        public static MarketingActionClient MarketingActionClient { get; internal set; }
    }
}
