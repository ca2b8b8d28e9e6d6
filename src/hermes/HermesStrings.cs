/*
 * Holds fixed Str keys as static readonly fields, each created once when the class is first used
 * and then shared by every caller.
 */
using ni.utils.str;

namespace hermes
{
    /// <summary>
    /// Names of the game's own variables, roles, game states and resources.
    /// </summary>
    public static class HermesStrings
    {
        /// <summary>
        /// getLevelStarsAmount compares the current game state with this value to grant the newbie
        /// extra time for three stars.
        /// </summary>
        public static readonly Str str_newbie = Str.create("newbie");
        public static readonly Str str_expert = Str.create("expert");
        public static readonly Str str_relax = Str.create("relax");
        public static readonly Str str_faithingods = Str.create("faithingods");
        public static readonly Str str_deltafaithingods = Str.create("deltafaithingods");
        public static readonly Str str_lastShopPoints = Str.create("lastShopPoints");
        /// <summary>
        /// The field name differs from its text, so the stored data is keyed by the text, not the
        /// field's name.
        /// </summary>
        public static readonly Str str_hiddenObjectVar = Str.create("hiddenObjects");
        public static readonly Str str_killPower = Str.create("killPower");
        public static readonly Str str_mainbase = Str.create("mainbase");
        public static readonly Str str_zeus = Str.create("zeus");
        public static readonly Str str_nioba = Str.create("nioba");
        public static readonly Str str_boosterUpgradeProduction = Str.create("boosterUpgradeProduction");
        public static readonly Str str_particlestar = Str.create("particlestar");
        /// <summary>
        /// Not a key but a layout path: LevelMainUIWindow passes it to
        /// FaithInGodsPanel.loadFromFile.
        /// </summary>
        public static readonly Str str_LevelFaithInGodsPanelPath = Str.create("Data/Windows/LevelFaithInGodsPanel");
    }
}
