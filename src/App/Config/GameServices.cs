using Core;
using ni.events;
using ni.game.logic;
using ni.ui;

namespace App.Config
{
    /// <summary>
    /// The game's services, reached from everywhere; the boot manager creates them at start.
    /// </summary>
    public static class GameServices
    {
        public static EventRouter eventRouter;
        public static ErrorManager errorManager;
        public static EntityEngine entityEngine;
        public static LogicManager logicManager;
        public static UserProfile userProfile;
        public static WindowManager windowManager;
        public static AudioManager audioManager;
        public static ResourceManager resourceManager;

        private static readonly Logger[] myLoggers = { new Logger(l.error), new Logger(l.warning), new Logger(l.info) };

        public static Logger B(l level)
        {
            return myLoggers[(int)level];
        }
    }
}
