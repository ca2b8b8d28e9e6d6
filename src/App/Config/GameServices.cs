/*
 * Holds the game's shared services and a little global state in static fields. createServices,
 * called with the boot manager, builds every service anew, makes a camera object, and resets the
 * game-state table, the current state index, action mode and the persistent-object list. Until it
 * runs, the service fields are null, and getBootManager and getCamera return null. Game states are
 * stored by the index given at registration, and getGameState and getLevelsPack read the one
 * picked by setGameState. Persistent objects are appended by registerPersistentObject and handed
 * back as the live list.
 */
using System.Collections.Generic;
using Core;
using ni.core;
using ni.events;
using ni.game.based;
using ni.game.logic;
using ni.game.logic.workqueue;
using ni.ui;
using ni.utils.str;
using Support;
using UnityEngine;

namespace App.Config
{
    /// <summary>
    /// The game's services, reached from everywhere; the boot manager creates them at start. It
    /// also keeps the game states (gameplay modes) by index, the current one, and the objects that
    /// outlive screen changes.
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
        public static LevelManager levelManager;
        public static JobProcessor jobProcessor;
        public static JobProcessor gameplayProcessor;
        public static Locale locale;
        public static CursorManager cursorManager;
        public static GameObjectDescriptorManager gameObjectDescriptorManager;

        /// <summary>
        /// Holds a single logger, and getLogger indexes this array by the level's numeric value, so
        /// only a level whose value is 0 finds an entry; any other level throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static readonly Logger[] myLoggers = { new Logger(LogLevel.error) };
        private static BaseBootManager myBootManager;
        private static Camera myCamera;
        /// <summary>
        /// Slot i holds the name registered for state i; slots skipped over by registerGameState
        /// hold null.
        /// </summary>
        private static readonly List<Str> myGameStates = new List<Str>();
        /// <summary>
        /// Not range-checked when set, so a bad index only fails when getGameState reads it.
        /// </summary>
        private static int myGameStateIndex;
        private static bool myIsActionMode;
        private static readonly List<BaseObject> myPersistentObjects = new List<BaseObject>();

        public static void createServices(BaseBootManager bootManager)
        {
            myBootManager = bootManager;
            eventRouter = new EventRouter();
            errorManager = new ErrorManager();
            entityEngine = new EntityEngine();
            logicManager = new LogicManager();
            userProfile = new UserProfile();
            windowManager = new WindowManager();
            audioManager = new AudioManager();
            resourceManager = new ResourceManager();
            levelManager = new LevelManager();
            jobProcessor = new JobProcessor();
            gameplayProcessor = new JobProcessor();
            locale = new Locale();
            cursorManager = new CursorManager();
            gameObjectDescriptorManager = new GameObjectDescriptorManager();
            // Each call adds a new Camera game object and points myCamera at it.
            myCamera = new GameObject("Camera").AddComponent<Camera>();
            myGameStates.Clear();
            myGameStateIndex = 0;
            myIsActionMode = false;
            myPersistentObjects.Clear();
        }

        public static Logger getLogger(LogLevel level)
        {
            return myLoggers[(int)level];
        }

        public static BaseBootManager getBootManager()
        {
            return myBootManager;
        }

        public static Camera getCamera()
        {
            return myCamera;
        }

        public static void registerGameState(int index, Str stateName, bool flag1, bool flag2)
        {
            // Pads with nulls so that states can be registered in any order. Registering index 2
            // into an empty table adds three nulls (Count 3) and then sets slot 2, leaving slots 0
            // and 1 null until they are registered. Registering an index again overwrites its
            // name.
            while (myGameStates.Count <= index)
            {
                myGameStates.Add(null);
            }
            myGameStates[index] = stateName;
        }

        public static int getGameStatesCount()
        {
            return myGameStates.Count;
        }

        public static Str getGameStateByIndex(int index)
        {
            return myGameStates[index];
        }

        public static Str getGameState()
        {
            // Throws ArgumentOutOfRangeException when no state has been registered, since the
            // index starts at 0; a padded slot gives null.
            return myGameStates[myGameStateIndex];
        }

        public static void setGameState(int index)
        {
            myGameStateIndex = index;
        }

        /// <summary>
        /// The key that level records start with: the game state's name.
        /// </summary>
        public static string getLevelsPack()
        {
            // Reads .String from the state name, so a null slot throws NullReferenceException
            // here.
            return getGameState().String;
        }

        /// <summary>
        /// Action mode hides the game's interface.
        /// </summary>
        public static bool isActionModeType()
        {
            return myIsActionMode;
        }

        public static void setActionModeType(bool isActionMode)
        {
            myIsActionMode = isActionMode;
        }

        /// <summary>
        /// Whether a level's time is being counted.
        /// </summary>
        public static bool isTimeLogicInited()
        {
            return GameTimer.isLevelTimeRunning();
        }

        /// <summary>
        /// The seconds the level has been played.
        /// </summary>
        public static float getNotSilentGameTime()
        {
            return GameTimer.getLevelTime();
        }

        public static void registerPersistentObject(BaseObject obj)
        {
            // There is no duplicate check, so registering an object twice lists it twice.
            myPersistentObjects.Add(obj);
        }

        public static List<BaseObject> getPersistentObjects()
        {
            // Returns the list itself, not a copy, so callers see later registrations, and any
            // change a caller makes changes it here.
            return myPersistentObjects;
        }

        /// <summary>
        /// Puts the object in the scene under the boot object, if there is one.
        /// </summary>
        public static void safe_addChild(BaseObject child)
        {
            // Before createServices has set a boot manager, the call does nothing and the object's
            // parent stays unchanged.
            if (myBootManager != null)
            {
                child.transform.parent = myBootManager.transform;
            }
        }
    }
}
