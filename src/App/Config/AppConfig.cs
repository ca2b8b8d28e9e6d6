using ni.serialization;
using ni.utils.str;

namespace App.Config
{
    /// <summary>
    /// The build's flags, read once from Config/appConfig.
    /// </summary>
    public static class AppConfig
    {
        private static readonly JsonSerializer json = JsonSerializer.createFromTextFile(Str.create("Config/appConfig"));

        /// <summary>
        /// Whether the achievements are on.
        /// </summary>
        public static bool k()
        {
            return json.getBool("achievementsOn");
        }

        public static bool isVersionCollector()
        {
            return json.getBool("versionCollector");
        }
    }
}
