/*
 * Starts the plug-in the way the host does: it keeps the host's services in PluginContext, builds
 * both SailPlay clients from SailPlaySettings.xml beside the plug-in's assembly and opens a
 * Serilog file log, and disposing the plug-in closes and flushes that log.
 */
namespace Plugin.SailPlay
{
    using System.IO;

    using Clients.SailPlay;

    using Plugin.SailPlay.App.Extensions;
    using Plugin.SailPlay.App.Models;

    using Resto.Front.Api;

    using Serilog;

    public class SailPlayPlugin : IFrontPlugin
    {
        public SailPlayPlugin(IOperationService operations, ICredentials credentials, ILog iikoLogger)
        {
            PluginContext.Operations = operations;
            PluginContext.Credentials = credentials;
            PluginContext.IikoLogger = iikoLogger;

            var folder = Path.GetDirectoryName(GetType().Assembly.Location);
            // A missing or unreadable settings file throws here, after the host services are set
            // but before any client or log exists.
            var settings = File.ReadAllText(Path.Combine(folder, "SailPlaySettings.xml")).FromXml<SailPlaySettings>();
            PluginContext.UserClient = new UserClient(settings.BaseUrl, settings.Token, settings.StoreDepartmentId);
            PluginContext.MarketingActionClient = new MarketingActionClient(settings.BaseUrl, settings.Token, settings.StoreDepartmentId);

            // This replaces the global Serilog logger, so every Log call in the plug-in writes to
            // Logs/SailPlay.log beside the assembly, including MarketingActionCalc's error log.
            Log.Logger = new LoggerConfiguration().WriteTo.File(Path.Combine(folder, "Logs", "SailPlay.log")).CreateLogger();
        }

        public void Dispose() => Log.CloseAndFlush();
    }
}
