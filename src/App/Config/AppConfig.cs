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
        public static bool isAchievementsOn()
        {
            return json.getBool("achievementsOn");
        }

        public static bool isVersionCollector()
        {
            return json.getBool("versionCollector");
        }

        public static bool isDebugOn()
        {
            return json.getBool("debugOn");
        }

        /// <summary>
        /// In debug builds, the level that the main menu starts at once; -1 for none.
        /// </summary>
        public static int getStartFromLevelSettings()
        {
            return json.getInt("startFromLevel", -1);
        }

        /// <summary>
        /// The vsync count: 0 is off.
        /// </summary>
        public static int isVSyncOn()
        {
            return json.getInt("vSync");
        }

        public static int getTargetFrameRate()
        {
            return json.getInt("targetFrameRate");
        }

        public static bool isAspectRatio_21x9Support()
        {
            return json.getBool("aspectRatio21x9Support");
        }

        public static int getLevelsCount()
        {
            return json.getInt("levelsCount");
        }

        public static int getExtraLevelsCount()
        {
            return json.getInt("extraLevelsCount");
        }

        public static bool isCheatLevelUnlock()
        {
            return json.getBool("cheatLevelUnlock");
        }

        public static bool isCheatAdLevelUnlock()
        {
            return json.getBool("cheatAdLevelUnlock");
        }
    }
}
