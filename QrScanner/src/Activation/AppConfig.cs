using System.Diagnostics;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using App.Resources;

namespace Activation
{
    static class AppConfig
    {
        /// <summary>
        /// Created once by the static initializer, so every caller of GetConfiguration shares this
        /// one configuration object.
        /// </summary>
        static readonly IConfiguration configuration = BuildConfiguration();
        
        public static IConfiguration GetConfiguration() => configuration;

        static IConfigurationRoot BuildConfiguration()
        {
            var assembly = typeof(QrScanner.App).Assembly;

            // Reads a JSON resource embedded in the assembly that holds QrScanner.App; its name
            // comes from the string table.
            var stream = assembly.GetManifestResourceStream(StringTable.GetText78());

            var builder = new ConfigurationBuilder();
            builder.AddJsonStream(stream);
            return builder.Build();
        }

        /// <summary>
        /// Adds debug settings stream if in debug mode.
        /// </summary>
        [Conditional("DEBUG")]
        static void AddDebugSettings(Assembly assembly, ConfigurationBuilder builder)
        {
            // Because of the Conditional attribute, calls to this method are compiled away unless
            // DEBUG is defined; keys from a JSON stream added later override matching earlier
            // keys.
            var debugStream = assembly.GetManifestResourceStream(StringTable.GetText79());
            builder.AddJsonStream(debugStream);
        }
    }
}
