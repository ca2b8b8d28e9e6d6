using Core;
using ni.events;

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
    }
}
