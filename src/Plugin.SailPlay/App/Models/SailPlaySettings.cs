/*
 * Connection settings read from SailPlaySettings.xml; BaseUrl must end with a slash.
 */
namespace Plugin.SailPlay.App.Models
{
    public class SailPlaySettings
    {
        public string BaseUrl { get; set; }

        public string Token { get; set; }

        public string StoreDepartmentId { get; set; }
    }
}
