/*
 * Looks up localized text by key in the plug-in's embedded Strings resources for the current UI
 * culture; an unknown key gives null.
 */
namespace Plugin.SailPlay.App.Helpers
{
    using System.Resources;

    public static class CultureHelper
    {
        private static readonly ResourceManager Strings = new ResourceManager("Plugin.SailPlay.Resources.Strings", typeof(CultureHelper).Assembly);

        public static string GetCultureString(string key) => Strings.GetString(key);
    }
}
