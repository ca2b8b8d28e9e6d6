/*
 * Sets up the game layer on top of the shared boot manager and then drives it through routed
 * events. At start it registers features, script actions, a click-condition hook, frame-rate
 * settings, gameplay states, window factories and role-based speed handlers, and it queues loading
 * jobs that build persistent windows and effects. ActionEvent strings then switch between menus,
 * maps and levels. The levelCompleted trigger computes time, stars, shop points, faith and egg
 * deltas, writes them to the user profile, plays fireworks and opens the win popup. Profile keys
 * join the gameplay mode string with fixed suffixes, so rewards and shop state are kept per mode,
 * and a static cache holds the current mode's shop building levels.
 */
using System;
using System.Collections.Generic;
using hermes;
using hermes.logic;
using hermes.logic.actions;
using hermes.logic.features;
using hermes.manuscript;
using hermes.ui;
using hermes.ui.extra;
using ni.core;
using ni.events;
using ni.game.achievements;
using ni.game.based;
using ni.game.briefings;
using ni.game.gameresources;
using ni.game.gameresources.events;
using ni.game.logic;
using ni.game.logic.actions;
using ni.game.logic.craft;
using ni.game.logic.events;
using ni.game.logic.features;
using ni.game.logic.workqueue;
using ni.game.tutorial;
using ni.manuscript;
using ni.ui;
using UnityEngine;
using ni.game.logic.savegame;
using ni.utils;
using ni.utils.math;
using ni.utils.str;
using ni.utils.calc;
using ni.utils.mesh;
using ni.utils.debug;
using ni.utils.material;
using ni.camera;
using App.Config;
using Events;
using Core;
using Support;
using Collections;
using Components;

namespace hermes
{
    /// <summary>
    /// Game-specific boot manager. Its overrides supply the data model, the level and tutorial
    /// window types, the dialog and level-info popups, and constant lookups that all go to
    /// GameSettings.
    /// </summary>
    public class HermesBootManager : BaseBootManager
    {
        /// <summary>
        /// Static so that static helpers and the level-completed handler can reach the HUD. It is
        /// created inactive in initGameLogic and stays null until then, which toggleShowUI and
        /// showUI check for.
        /// </summary>
        public static LevelMainUIWindow myLevelMainUIWindow;
        /// <summary>
        /// Parent of the two border planes built by createOuterBorders, so setOuterBordersVisible
        /// can switch both with one call.
        /// </summary>
        private static BaseObject myScreenBordersHolder;
        /// <summary>
        /// Created hidden in initGameLogic and registered persistent; the level-completed job
        /// initializes and shows it after the afterword has run.
        /// </summary>
        public LevelWinPopup myLevelWinPopup;
        /// <summary>
        /// HUD popup opened hidden in initGameLogic.
        /// </summary>
        public LevelMenuPopup myLevelMenuPopup;
        /// <summary>
        /// Opened with either the collector or the standard layout in initGameLogic; openPauseMenu
        /// shows it only after isCanOpenPauseMenu passes.
        /// </summary>
        private HermesPauseWindow myPauseWindow;
        /// <summary>
        /// Non-modal top-level tooltip; while it is active the pause menu cannot be opened.
        /// </summary>
        private AchieveFoundWindow myAchieveFoundTooltip;

        /// <summary>
        /// Window resource paths used for openWindow calls and factory registration; the two
        /// main-menu paths are also compared with UIWindowLoadedEvent.windowPath to detect that the
        /// main menu has loaded.
        /// </summary>
        private static readonly Str str_DataWindows_PauseGameBoxCollector = Str.create("Data/Windows/PauseGameBoxCollector");
        private static readonly Str str_DataWindows_PauseGameBoxStandard = Str.create("Data/Windows/PauseGameBoxStandard");
        private static readonly Str str_DataWindows_achieves = Str.create("Data/Windows/achieves");
        private static readonly Str str_DataWindows_collectibles = Str.create("Data/Windows/collectibles");
        private static readonly Str str_DataWindows_AchieveFound = Str.create("Data/Windows/AchieveFound");
        private static readonly Str str_DataWindows_CraftCompleteWindow = Str.create("Data/Windows/CraftCompleteWindow");
        private static readonly Str str_DataWindows_LevelWinPopup = Str.create("Data/Windows/LevelWinPopup");
        private static readonly Str str_DataWindows_authors = Str.create("Data/Windows/authors");
        private static readonly Str str_DataWindows_changePlayerWindow = Str.create("Data/Windows/changePlayerWindow");
        private static readonly Str str_DataWindows_mainMenuStandard = Str.create("Data/Windows/mainMenuStandard");
        private static readonly Str str_DataWindows_mainMenuCollector = Str.create("Data/Windows/mainMenuCollector");
        private static readonly Str str_DataWindows_infoWindow = Str.create("Data/Windows/infoWindow");
        private static readonly Str str_DataWindows_MessageGodBox = Str.create("Data/Windows/MessageGodBox");
        private static readonly Str str_DataWindows_ExtraBox = Str.create("Data/Windows/ExtraBox");

        public override Str particleTexture
        {
            get
            {
                return HermesStrings.str_particlestar;
            }
        }

        public override int maxWorkerIconsToShow
        {
            get
            {
                return GameSettings.GetMaxWorkerIconsToShow();
            }
        }

        /// <summary>
        /// Logic variable names checked when a level is completed; each whose value is above zero
        /// is written to the profile as found for the current gameplay mode.
        /// </summary>
        public static List<Str> collectibleNames = new List<Str> {
			Str.create("caduceus"),
			Str.create("treasurefiv"),
			Str.create("eyecyclops"),
			Str.create("sirenamulet"),
			Str.create("brotherlystaff"),
			Str.create("goldfeather"),
			Str.create("knowledgepriests"),
			Str.create("cornucopia"),
			Str.create("flutemarsyas"),
			Str.create("corinthianhelmet"),
			Str.create("kanfarcup"),
			Str.create("goldenapple"),
			Str.create("giftprometheus12"),
			Str.create("maplabminotaur13"),
			Str.create("ancientlyre15")
		};

        /// <summary>
        /// Label carried by egg entities that are still in the level; getCollectedEggsCount
        /// subtracts how many of them remain.
        /// </summary>
        private static readonly Str easterEggLabel = Str.create("easterEgg");

        /// <summary>
        /// Shop buildings whose upgrade level and pending upgrade timers are kept in the profile
        /// under keys made of mode string plus building name.
        /// </summary>
        public static List<Str> myShopBuildingNames = new List<Str> {
			Str.create("questbuilding6"),
			Str.create("questbuilding7"),
			Str.create("questbuilding8"),
			Str.create("questbuilding9"),
			Str.create("questbuilding10")
        };

        /// <summary>
        /// Building levels for the current gameplay mode only. initializeShop rebuilds it on player
        /// or mode change, and finishShopBuildingUpgrade updates it only when the finished upgrade
        /// belongs to the current mode.
        /// </summary>
        private static readonly KeyedStore<Str, int> myShopBuildingsLevels = new KeyedStore<Str, int>();

        /// <summary>
        /// Built once, because initGameLogic creates it only while it is null, and registered
        /// persistent so it outlives level changes; the fireworks helpers use it without a null
        /// check.
        /// </summary>
        private static PrefabObject myRocket;

        /// <summary>
        /// Particle system of the rocket prefab instance, stopped right after creation and driven
        /// by startFireworks and stopAndHideFireworks.
        /// </summary>
        private static ParticleSystem myRocketParticleSystem;

        protected override void onProcessDataModel(DataModel model)
        {
        }

        protected override DataModel createDataModel()
        {
            return new HermesGameDataModel();
        }

        /// <summary>
        /// Forwards to the HUD only once initGameLogic has created it.
        /// </summary>
        public override void toggleShowUI()
        {
            if (myLevelMainUIWindow != null)
            {
                myLevelMainUIWindow.toggleShowUI();
            }
        }

        public override void showUI(bool isShow)
        {
            if (myLevelMainUIWindow != null)
            {
                // In action mode the UI is hidden whatever isShow says.
                myLevelMainUIWindow.showUI(!GameServices.isActionModeType() ? isShow : false);
            }
        }

        protected override void onStartBeginProcess()
        {
            // Feature names read from data are mapped to factories that make a fresh instance per
            // use.
            FeatureFabric.registerFeatureFabric(SystemStrings.str_workCompleted, () => { return new WorkCompletedFeature(); });
            FeatureFabric.registerFeatureFabric(Str.create("catchFeature"), () => { return new CatchFeature(); });
            // Runs after a feature's click conditions are evaluated and decides the final click
            // result, giving the player feedback when the click cannot proceed.
            FeatureBase.myClickConditionHook = (EntityBase entity, FeatureBase feature, bool allConditionsCheckState) =>
            {
                // The production booster feature skips every branch below, so its condition state
                // is returned unchanged and the disabled-click check does not apply to it.
                if (feature.getName() != HermesStrings.str_boosterUpgradeProduction)
                {
                    if (!allConditionsCheckState)
                    {
                        // Feedback for failed conditions is given only if at least one entity has
                        // the main-base role: a worker path from the clicked entity to a main base
                        // is looked up and shown as impassable, then CantDoActionsEvent fires.
                        var listOfMainBases = GameServices.gameObjectDescriptorManager.getEntitiesWithRole(HermesStrings.str_mainbase);
                        if (listOfMainBases != null && listOfMainBases.Count > 0)
                        {
                            WorkerBaseFeature mainBaseFeature;
                            WorkerBaseFeature.showImpassablePath(WorkerBaseFeature.findPathTo(entity, out mainBaseFeature, SystemStrings.str_worker), mainBaseFeature);
                            GameServices.eventRouter.fireEvent(new CantDoActionsEvent());
                        }
                    }
                    else
                    if (!feature.hasActions())
                    {
                        // Conditions pass but the feature has no actions to run, so the player
                        // still gets the cannot-do feedback.
                        GameServices.eventRouter.fireEvent(new CantDoActionsEvent());
                    }

                    // Checked after the feedback, so a disabled entity still gets it, but its
                    // click is then refused whatever the condition state was.
                    if (EntityUtils.isClickActionsDisabled(entity))
                    {
                        return false;
                    }
                }
                return allConditionsCheckState;
            };
            // Each script action name maps to a single action instance created here and handed to
            // ActionFabric.
            ActionFabric.registerAction(Str.create("freeCaughtWorker"), new FreeCaughtWorkerAction());
            ActionFabric.registerAction(Str.create("setSelectorByName"), new SetSelectorByObjName());
            ActionFabric.registerAction(Str.create("fireResourceAddedEvent"), new FireResourceAddedEvent());
            ActionFabric.registerAction(Str.create("createIconsCarousel"), new CreateIconsCarouselAction());
            ActionFabric.registerAction(Str.create("createFaithInGodsEffect"), new CreateFaithInGodsEffectAction());
            ActionFabric.registerAction(Str.create("createBaseOfWorker"), new CreateBaseOfWorker());
            ActionFabric.registerAction(Str.create("insertBrain"), new InsertBrain());
            ActionFabric.registerAction(Str.create("traderCounterAction"), new TraderCounterAction());
            ActionFabric.registerAction(Str.create("orientBird"), new BirdOrientationAction());
            ActionFabric.registerAction(Str.create("limitedRotateToTarget"), new LimitedRotateToTargetAction());
            ActionFabric.registerAction(Str.create("runAround"), new RunAroundAction());
            ActionFabric.registerAction(Str.create("delayProgressbar"), new DelayProgressbarAction(0));
            ActionFabric.registerAction(Str.create("harvestEffect"), new HarvestEffectAction());
            ActionFabric.registerAction(Str.create("repeater"), new RepeaterAction());
            ActionFabric.registerAction(Str.create("checkCraft"), new CheckCraftAction());
            ActionFabric.registerAction(Str.create("addActorToBase"), new AddActorToBase());
            ActionFabric.registerAction(Str.create("saveDotPositions"), new SaveDotPositionsToBlackBoardAction());
            ActionFabric.registerAction(Str.create("changePart"), new ChangePartAction());
            ActionFabric.registerAction(Str.create("circlesEffect"), new CirclesEffectAction());
            ActionFabric.registerAction(Str.create("weatherlightning"), new WeatherLightningAction());
            ActionFabric.registerAction(Str.create("openFailedMenu"), new OpenFailedMenuAction());
            ActionFabric.registerAction(Str.create("sendWorker"), new SendWorkerAction());
            ActionFabric.registerAction(Str.create("throwObject"), new ThrowObject());
            ActionFabric.registerAction(Str.create("waitEvent"), new WaitEventAction());
            ActionFabric.registerAction(Str.create("tryCancelWork"), new TryCancelWorkAction());
            ActionFabric.registerAction(Str.create("checkNearest"), new CheckNearestAction());
            ActionFabric.registerAction(Str.create("checkCollectingAllHidden"), new CheckCollectingAllHidden());
            ActionFabric.registerAction(Str.create("workerRunAndWorkCoefficient"), new WorkerRunAndWorkCoefficientAction());
            ActionFabric.registerAction(Str.create("launchArmageddon"), new LaunchArmageddonAction());
            // The config value is used directly as Unity's vSync count.
            QualitySettings.vSyncCount = AppConfig.isVSyncOn();
            // With vSync off the configured frame rate caps rendering; with it on, -1 asks for the
            // platform default and Unity paces frames by vSync.
            if (AppConfig.isVSyncOn() == 0)
            {
                Application.targetFrameRate = AppConfig.getTargetFrameRate();
            }
            else
            {
                Application.targetFrameRate = -1;
            }
            hermes.ai.HermesAI.initAI();
            // Level101 gets its own level class; every other level uses HermesLevel, set as the
            // default in onStartEndProcess.
            GameServices.levelManager.setLevelObjectType(Str.create("Data/Levels/level101"), typeof(OlympicVillageLevel));
        }

        public override Type getTutorialWindowClass()
        {
            return typeof(HermesTutorialWindow);
        }

        protected override Type getLevelType()
        {
            return typeof(HermesLevel);
        }

        protected override void onStartEndProcess()
        {
            // Loading jobs are queued in this order: cursor textures, the three gameplay states
            // with indices 0 to 2, game logic, GUI quality, then started.
            addLoadingJob(() =>
            {
                GameServices.cursorManager.readCursorTextures(CursorSet.getSizeDependedWindowName());
            });
            addLoadingJob(() =>
            {
                GameServices.registerGameState(0, HermesStrings.str_newbie, true, true);
                GameServices.registerGameState(1, HermesStrings.str_expert, true, true);
                GameServices.registerGameState(2, HermesStrings.str_relax, false, true);
            });

            addLoadingJob(() =>
            {
                initGameLogic();
            });
            addLoadingJob(() =>
            {
                initGUI();
            });
            addLoadingJob(() =>
            {
                started();
            });
            // Every loaded window starts an unshading tween; only the two main-menu windows also
            // trigger profile loading and fading.
            GameServices.eventRouter.registerListener<UIWindowLoadedEvent>((UIWindowLoadedEvent evt) =>
            {
                GameServices.levelManager.createUnshadingTween(0.5f);
                if (evt.windowPath == str_DataWindows_mainMenuStandard || evt.windowPath == str_DataWindows_mainMenuCollector)
                {
                    onMainMenuLoaded(evt.windowObject);
                    GameServices.levelManager.fadingOn();
                    // Debug shortcut: a non-negative start level such as 5 fires PLAY_LEVEL_5,
                    // which the ActionEvent listener in initGameLogic turns back into
                    // playLevel("5").
                    if (AppConfig.isDebugOn() && AppConfig.getStartFromLevelSettings() >= 0)
                    {
                        GameServices.eventRouter.fireEvent(new ActionEvent("PLAY_LEVEL_" + AppConfig.getStartFromLevelSettings().ToString(), null));
                    }
                }
            });
            // Feature bindings are routed to onBindFeature, which rescales production timers.
            GameServices.eventRouter.registerListener<BindFeatureEvent>((BindFeatureEvent evt) => {
                onBindFeature(evt.myEntity, evt.myFeature);
            });
            GameServices.levelManager.setLevelObjectType(typeof(HermesLevel));
        }
        public void initGUI()
        {
            // Quality level 0 is applied with expensive changes allowed, the true argument of
            // Unity's SetQualityLevel.
            QualitySettings.SetQualityLevel(0, true);
        }
        public void initGameLogic()
        {
            // Captured by the trigger listener below and shared by every levelCompleted trigger:
            // each completion overwrites it with a new fog screen, and the level-completed job
            // destroys the screen it holds when it runs.
            BaseObject fogScreen = null;
            // Every descriptor bind and unbind runs the base handler first and then this class's
            // hook.
            GameObjectDescriptorManager.bindHook = (GameObjectDescriptor entity) => { bindHandler(entity); onBindEntity(entity); };
            GameObjectDescriptorManager.unbindHook = (GameObjectDescriptor entity) => { unbindHandler(entity); onUnbindEntity(entity); };
            registerWindowFabrics();
            registerManuscriptFabrics();
            // Maps UI action strings to navigation; map entries save the target path so
            // RETURN_TO_MAP can come back to the same map.
            GameServices.eventRouter.registerListener<ActionEvent>(delegate(ActionEvent evt)
            {
                switch (evt.ACTION)
                {
                    case "REPLAY_LEVEL":
                        replayLevel();
                        break;
                    case "PLAY_NEXT_LEVEL":
                        playNextLevel();
                        break;
                    case "GOTO_EXTRA_MAP_FROM_LOBBY":
                    case "GOTO_EXTRA_MAP":
                        GameServices.userProfile.setStringValue(SystemStrings.str_lastMapEntered.String, str_DataWindows_mapExtra.String);
                        // The map briefing plays only until EXTRA_MAP_COMICS_PLAYED is set, or
                        // never in a debug build with ShowComicsAndDialogs off; the flag is
                        // written only in the briefing's completion delegate, just before the map
                        // loads.
                        if (GameServices.userProfile.getBoolValue("EXTRA_MAP_COMICS_PLAYED", false) || (AppConfig.isDebugOn() && !ni.utils.debug.DebugConfig.getBool("ShowComicsAndDialogs", true)))
                        {
                            GameServices.levelManager.loadLevelOrWindow(str_DataWindows_mapExtra);
                        }
                        else
                        {
                            loadAndRunBriefing(Str.create("MapExtra"), delegate
                            {
                                GameServices.userProfile.setBoolValue("EXTRA_MAP_COMICS_PLAYED", true);
                                GameServices.levelManager.loadLevelOrWindow(str_DataWindows_mapExtra);
                            });
                        }
                        break;
                    case "GOTO_MAP_FROM_LOBBY":
                    case "GOTO_MAP":
                        GameServices.userProfile.setStringValue(SystemStrings.str_lastMapEntered.String, str_DataWindows_map.String);
                        // Same flow as the extra map, with its own MAP_COMICS_PLAYED flag and map
                        // window.
                        if (GameServices.userProfile.getBoolValue("MAP_COMICS_PLAYED", false) || (AppConfig.isDebugOn() && !ni.utils.debug.DebugConfig.getBool("ShowComicsAndDialogs", true)))
                        {
                            GameServices.levelManager.loadLevelOrWindow(str_DataWindows_map);
                        }
                        else
                        {
                            loadAndRunBriefing(Str.create("Map"), delegate
                            {
                                GameServices.userProfile.setBoolValue("MAP_COMICS_PLAYED", true);
                                GameServices.levelManager.loadLevelOrWindow(str_DataWindows_map);
                            });
                        }
                        break;
                    case "RETURN_TO_MAP":
                        // Uses the path stored by whichever map case ran last.
                        GameServices.levelManager.loadLevelOrWindow(GameServices.userProfile.getString(SystemStrings.str_lastMapEntered.String));
                        break;
                    case "GOTO_DEBUG_MAP":
                        GameServices.userProfile.setStringValue(SystemStrings.str_lastMapEntered.String, str_DataWindows_debugMap.String);
                        GameServices.levelManager.loadLevelOrWindow(str_DataWindows_debugMap);
                        break;
                    case "GOTO_MENU":
                        // The collector build uses its own main-menu window; both menus share
                        // MainMenuWindowFabric.
                        if (AppConfig.isVersionCollector()) {
                            GameServices.levelManager.loadLevelOrWindow(str_DataWindows_mainMenuCollector);
                        }
                        else {
                            GameServices.levelManager.loadLevelOrWindow(str_DataWindows_mainMenuStandard);
                        }
                        break;
                    case "GOTO_ACHIEVES":
                        GameServices.windowManager.openWindowWithFog<AchievesWindow>(str_DataWindows_achieves, ni.ui.WindowType.System, TweenFactoryProvider.getTweenFabric);
                        break;
                    case "GOTO_COLLECTIBLE_WINDOW":
                        GameServices.windowManager.openWindowWithFog<MapCollectiblesWindow>(str_DataWindows_collectibles, ni.ui.WindowType.System, TweenFactoryProvider.getTweenFabric);
                        break;
                    case "GOTO_AUTHORS":
                        openAuthorsWindow();
                        break;
                    case "EXTRA_WINDOW":
                        GameServices.windowManager.openWindowWithFog<ExtraBoxWindow>(str_DataWindows_ExtraBox, ni.ui.WindowType.System, TweenFactoryProvider.getTweenFabric);
                        break;
                    case "CHANGE_PLAYER":
                        openChangePlayerWindow();
                        break;
                    default :
                        // Any other action that starts with PLAY_LEVEL_ passes the rest as the
                        // level id, for example PLAY_LEVEL_12 gives "12"; unmatched actions are
                        // ignored.
                        if (evt.ACTION.IndexOf("PLAY_LEVEL_") == 0) {
                            playLevel(evt.ACTION.Substring("PLAY_LEVEL_".Length));
                        }
                        break;
                }
            });
            // Created inactive and parented under this manager so it follows the manager's
            // transform.
            myLevelMainUIWindow = BaseObject.createObject<LevelMainUIWindow>();
            myLevelMainUIWindow.transform.parent = transform;
            myLevelMainUIWindow.setActive(false);

            // Creation is guarded so a repeated initGameLogic call reuses the same persistent
            // rocket rather than building a second one.
            if (myRocket == null)
            {
                myRocket = BaseObject.createObject<PrefabObject>();
                myRocket.setFromResource(Str.create("Prefabs/Rocket"));
                GameServices.registerPersistentObject(myRocket);
                myRocket.transform.localPosition = new Vector3(0f, -5f, 510f);
                myRocket.setActive(false);

                // Stopped at once so the effect only plays when startFireworks is called.
                myRocketParticleSystem = myRocket.getPrefabInstance().GetComponent<ParticleSystem>();
                myRocketParticleSystem.Stop();
            }

            myAchieveFoundTooltip = GameServices.windowManager.openWindow<AchieveFoundWindow>(str_DataWindows_AchieveFound, WindowType.SystemTopNoModal, null, false);
            // The tooltip keeps a fixed offset whose vertical part comes from GameSettings.
            myAchieveFoundTooltip.myPositionOffset =  new Vector3(0.29f, GameSettings.GetAchieveTooltipOffsetY(), -1f);
            myAchieveFoundTooltip.hideNow();
            GameServices.registerPersistentObject(myAchieveFoundTooltip);

            myLevelMenuPopup = GameServices.windowManager.openWindow<LevelMenuPopup>(Str.create("Data/Windows/LevelMenuPopup"), WindowType.HUD, null, false);
            myLevelMenuPopup.hideNow();
            createOuterBorders();
            // The event carries no value that is used; borders are shown outside action mode and
            // hidden in it.
            GameServices.eventRouter.registerListener<BordersVisibilityEvent>((BordersVisibilityEvent evt) =>
            {
                setOuterBordersVisible(!GameServices.isActionModeType());
            });
            GameServices.eventRouter.registerListener<ShopUpdateEvent>((ShopUpdateEvent evt) =>
            {
                updateShopBuildingStatus();
            });
            myLevelWinPopup = GameServices.windowManager.openWindow<LevelWinPopup>(str_DataWindows_LevelWinPopup, WindowType.System, null, false);
            myLevelWinPopup.hideNow();
            GameServices.registerPersistentObject(myLevelWinPopup);
            // The collector layout is used only when the build is the collector version and level
            // guides are enabled.
            if (AppConfig.isVersionCollector() && GameSettings.GetShowLevelGuides()) {
                myPauseWindow = GameServices.windowManager.openWindow<HermesPauseWindow>(str_DataWindows_PauseGameBoxCollector, WindowType.System, null, false);
            }
            else
            {
                myPauseWindow = GameServices.windowManager.openWindow<HermesPauseWindow>(str_DataWindows_PauseGameBoxStandard, WindowType.System, null, false);
            }
            myPauseWindow.hideNow();
            GameServices.registerPersistentObject(myPauseWindow);

            // Handles script trigger completions; only levelCompleted and craft.open are acted on,
            // other triggers fall through.
            GameServices.eventRouter.registerListener<TriggerCompletedEvent>((TriggerCompletedEvent action) => {
                switch (action.TRIGGER_ACTION)
                {
                    case "levelCompleted":
                        {
                            // A top-level fog screen covers the level while the completion
                            // sequence runs, and the level-completed job removes it.
                            fogScreen = GameServices.windowManager.createFogScreen(ni.ui.WindowType.SystemTop);
                            fogScreen.name = "fog: levelCompleted";
                            var levelObject = LevelObject.getLevelObject();
                            Guard.NullLocalVariable(levelObject, "levelObject");
                            levelObject.setCompleted(true);

                            int levelTime = 0;
                            // Time is measured only for levels with a non-negative number once
                            // time logic has started; otherwise 0 is used for stars and profile
                            // info.
                            int i = levelObject.getLevelNum();
                            if (i >= 0 && GameServices.isTimeLogicInited())
                            {
                                levelTime = TypeConvert.asInt(GameServices.getNotSilentGameTime());
                            }
                            GameServices.eventRouter.fireEvent(new ActionEvent("levelCompleted", null));

                            // A delay variable of 10 gives 10000 ms, so the fireworks start at
                            // 10000 - 7000 = 3000 ms; any timeout below 7000 ms starts them at
                            // once, and a negative timeout is clamped to 0.
                            int levelCompletedTimeOut = calculateLevelCompletedTimeOut();////in milliseconds
                            int timeFirework = levelCompletedTimeOut - 7000;
                            if (timeFirework < 0)
                            {
                                timeFirework = 0;
                            }
                            if (levelCompletedTimeOut < 0)
                            {
                                levelCompletedTimeOut = 0;
                            }
                            // The rocket loops from the firework start, with two bursts of sounds
                            // at 0 and 3000 ms after it.
                            JobHandle runFirework = GameServices.gameplayProcessor.processAfterTimeout(timeFirework, delegate
                            {
                                startFireworks(true);
                                playFireworksSound(0);
                                playFireworksSound(3000);
                            }, "runFirework");
                            GameServices.logicManager.setVariableValue(SystemStrings.str_lastLevelTime, levelTime);
                            // Stars depend on the measured level time and the level object; the
                            // logic variables let the win popup read the last time and stars.
                            var levelStars = HermesLogicHelper.getLevelStarsAmount(levelTime, levelObject);
                            string gameplayMode = GameServices.getGameState().String;
                            // savedStars is read before the profile is updated and is captured by
                            // the delayed job below, so the reward deltas compare with the
                            // previous best. The stored best is only ever raised.
                            int savedStars = GameServices.userProfile.getIntValue(gameplayMode + "_STARS_LEVEL_" + i.ToString());
                            if (levelStars > savedStars)
                            {
                                GameServices.userProfile.setIntValue(gameplayMode + "_STARS_LEVEL_" + i.ToString(), levelStars);
                            }
                            GameServices.logicManager.setVariableValue(SystemStrings.str_lastLevelStars, levelStars);
                            LogicHelper.writeLevelInfoToProfile(gameplayMode, i, levelTime);
                            // Rewards are applied one second later. Shop points grow by the star
                            // improvement, for example going from 1 to 3 stars adds 2.
                            GameServices.jobProcessor.processAfterTimeout(1000, delegate
                            {
                                if (levelStars > savedStars)
                                {
                                    int shopPoints = GameServices.userProfile.getIntValue(gameplayMode + "_SHOP_POINTS");
                                    shopPoints += (levelStars - savedStars);
                                    GameServices.userProfile.setIntValue(gameplayMode + "_SHOP_POINTS", shopPoints);
                                    GameServices.logicManager.setVariableValue(HermesStrings.str_lastShopPoints, levelStars - savedStars);
                                }

                                // Faith delta is the level's current faith minus its saved amount
                                // plus the star bonus; for example current 50, saved 40 and stars
                                // 1 to 2 gives 10 + 30 = 40, which is added to the mode's total,
                                // and the level's saved amount becomes 50.
                                int currentAmount = TypeConvert.asInt(GameServices.logicManager.getVariable(HermesStrings.str_faithingods).getValue());
                                int savedAmount = GameServices.userProfile.getIntValue(gameplayMode + "_FAITH_IN_GODS_" + i.ToString());
                                int deltaAmount = currentAmount - savedAmount;
                                deltaAmount += getAdditionalFaithInGods(levelStars, savedStars);

                                // When the delta is zero or negative, nothing is written; a star
                                // bonus with less faith than saved keeps the saved amount, so the
                                // saved per-level faith amount never drops.
                                if (deltaAmount > 0)
                                {
                                    myLevelMainUIWindow.myLevelFaithInGodsPanel.setFaithInGodsValue(deltaAmount.ToString());
                                    GameServices.logicManager.setVariableValue(HermesStrings.str_deltafaithingods, deltaAmount);
                                    GameServices.userProfile.setIntValue(gameplayMode + "_FAITH_IN_GODS_" + i.ToString(), Math.Max(currentAmount, savedAmount));
                                    HermesLogicHelper.setFaithInGodsAmount(HermesLogicHelper.getFaithInGodsAmount(gameplayMode) + deltaAmount, gameplayMode);
                                }

                                // Only newly collected eggs count: with 3 collected and 1 saved,
                                // the level's count becomes 3 and the mode total rises by 2.
                                int currentEggsCount = getCollectedEggsCount();
                                int savedEggsCount = GameServices.userProfile.getIntValue(gameplayMode + "_EGGS_COUNT_ON_LVL_" + i.ToString());
                                int deltaEggs = currentEggsCount - savedEggsCount;
                                if (deltaEggs > 0)
                                {
                                    GameServices.userProfile.setIntValue(gameplayMode + "_EGGS_COUNT_ON_LVL_" + i.ToString(), currentEggsCount);
                                    int totalEggsCount = GameServices.userProfile.getIntValue(gameplayMode + "_TOTAL_EGGS_COUNT_");
                                    GameServices.userProfile.setIntValue(gameplayMode + "_TOTAL_EGGS_COUNT_", totalEggsCount + deltaEggs);
                                }

                                // Collectible flags are set from the logic variables as they are
                                // at this point.
                                checkForCollectibles(gameplayMode);
                            }, "levelCompleted");

                            // The HUD is shown again for the completion sequence, unless in action
                            // mode.
                            showUI(true);
                            // After the full timeout the game timer is shown, the fog screen and
                            // fireworks are cleared, and the afterword for the level's window runs
                            // before the win popup opens.
                            JobHandle jobLevelCompleted = GameServices.gameplayProcessor.processAfterTimeout(levelCompletedTimeOut, delegate
                            {
                                GameTimer.showGameTime(true);
                                if (fogScreen != null)
                                {
                                    fogScreen.destroy();
                                }
                                stopAndHideFireworks();
                                processAfterword(levelObject.getWindowName(), delegate
                                {
                                    // Achievement tracking stops before the popup appears; music
                                    // is stopped and all audio cleared so only the win sound
                                    // plays.
                                    AchieveManager.stopListen();
                                    myLevelWinPopup.initialize();
                                    myLevelWinPopup.show();
                                    GameServices.audioManager.stopMusic(false);
                                    GameServices.audioManager.clearAllAudio();
                                    GameServices.audioManager.playSFXSound("win_window", false, 8, false);
                                });
                            }, "LevelCompletedJob");
                            // If the level object is destroyed before the timeouts fire, the
                            // completed job and the fireworks job are removed from the gameplay
                            // processor.
                            levelObject.addDestroyHandler(new HookHandler(() =>
                            {
                                GameServices.gameplayProcessor.removeJob(jobLevelCompleted);
                                GameServices.gameplayProcessor.removeJob(runFirework);
                            }), null);
                            break;
                        }
                    case "craft.open":
                        {
                            CraftRecipeOpenEvent evt;
                            // The trigger parameter is cast to a string recipe name; the recipe is
                            // marked as opened by the user before the event fires.
                            evt = new CraftRecipeOpenEvent((string) action.myParameter);
                            GameServices.gameObjectDescriptorManager.getCraftRecipeByName(Str.create((string) action.myParameter)).setIsOpenByUser(true);
                            GameServices.eventRouter.fireEvent(evt);
                            break;
                        }
                }


            });
            GameServices.eventRouter.registerListener<ResourceSetEvent>((ResourceSetEvent evt) =>
            {
                // Resource amounts are copied into the logic variable of the same name; names
                // without a variable are ignored.
                CalcVarBase resourceVariable = GameServices.logicManager.tryGetVariable(evt.RESOURCE_NAME);
                if (resourceVariable != null)
                {
                    resourceVariable.setValue(evt.AMOUNT);
                }
            });
            // Runs for descriptors with the character role and sets their run and job speed
            // providers according to the sub-role.
            GameServices.gameObjectDescriptorManager.registerRoleTypeHandler(SystemStrings.str_character, (GameObjectDescriptor character, Str role) =>
            {
                // Components are reused when present and created otherwise, so running this
                // handler again only replaces the delegates.
                JobSpeedComponent jobSpeed = character.getComponent<JobSpeedComponent>(JobSpeedComponent.index);
                if (jobSpeed == null)
                {
                    jobSpeed = character.addComponent<JobSpeedComponent>((ComponentKey)GameServices.entityEngine.createComponent<JobSpeedComponent>());
                }
                RunSpeedComponent runSpeed = character.getComponent<RunSpeedComponent>(RunSpeedComponent.index);
                if (runSpeed == null)
                {
                    runSpeed = character.addComponent<RunSpeedComponent>((ComponentKey)GameServices.entityEngine.createComponent<RunSpeedComponent>());
                }
                if (role == SystemStrings.str_worker)
                {
                    // Evaluated on every read, so coefficient changes apply at once; for example
                    // worker speed 2, level coefficient 1, gameplay coefficient 1.5 and Tanatos
                    // coefficient 0.5 give 1.5.
                    runSpeed.getValue = () =>
                    {
                        return GameSettings.GetWorkerSpeed() * EELevelObject.myWorkerRunSpeedCoeff * GameplayCoefficientsManager.getCharacterSpeedCoefficient(SystemStrings.str_worker) * HermesLevel.myWorkerRunSpeedTanatosCoeff;
                    };
                    jobSpeed.myJobSpeedCoeff = () =>
                    {
                        return EELevelObject.myWorkerJobSpeedCoeff * GameplayCoefficientsManager.getCharacterWorkTimeCoefficient(SystemStrings.str_worker) * HermesLevel.myWorkerJobSpeedTanatosCoeff;
                    };
                    return;
                }
                // Zeus and Nioba use their own base speeds but the same character coefficients as
                // the default branch.
                if (role == HermesStrings.str_zeus)
                {
                    runSpeed.getValue = () =>
                    {
                        return GameSettings.GetZeusSpeed() * EELevelObject.myCharacterRunSpeedCoeff * GameplayCoefficientsManager.getCharacterSpeedCoefficient(role);
                    };
                    jobSpeed.myJobSpeedCoeff = () =>
                    {
                        return EELevelObject.myCharacterJobSpeedCoeff * GameplayCoefficientsManager.getCharacterWorkTimeCoefficient(role);
                    };
                    return;
                }
                if (role == HermesStrings.str_nioba)
                {
                    runSpeed.getValue = () =>
                    {
                        return GameSettings.GetNiobaSpeed() * EELevelObject.myCharacterRunSpeedCoeff * GameplayCoefficientsManager.getCharacterSpeedCoefficient(role);
                    };
                    jobSpeed.myJobSpeedCoeff = () =>
                    {
                        return EELevelObject.myCharacterJobSpeedCoeff * GameplayCoefficientsManager.getCharacterWorkTimeCoefficient(role);
                    };
                    return;
                }
                // Any other character role uses the generic character speed with its role's
                // gameplay coefficients.
                runSpeed.getValue = () =>
                {
                    return GameSettings.GetCharacterSpeed() * EELevelObject.myCharacterRunSpeedCoeff * GameplayCoefficientsManager.getCharacterSpeedCoefficient(role);
                };
                jobSpeed.myJobSpeedCoeff = () =>
                {
                    return EELevelObject.myCharacterJobSpeedCoeff * GameplayCoefficientsManager.getCharacterWorkTimeCoefficient(role);
                };
            });
            // People use only the base character speed and the level coefficients, with no
            // per-role gameplay coefficient.
            GameServices.gameObjectDescriptorManager.registerRoleTypeHandler(Str.create("people"), (GameObjectDescriptor character, Str role) =>
            {
                JobSpeedComponent jobSpeed = character.getComponent<JobSpeedComponent>(JobSpeedComponent.index);
                if (jobSpeed == null)
                {
                    jobSpeed = character.addComponent<JobSpeedComponent>((ComponentKey)GameServices.entityEngine.createComponent<JobSpeedComponent>());
                }
                RunSpeedComponent runSpeed = character.getComponent<RunSpeedComponent>(RunSpeedComponent.index);
                if (runSpeed == null)
                {
                    runSpeed = character.addComponent<RunSpeedComponent>((ComponentKey)GameServices.entityEngine.createComponent<RunSpeedComponent>());
                }
                runSpeed.getValue = () =>
                {
                    return GameSettings.GetCharacterSpeed() * EELevelObject.myCharacterRunSpeedCoeff;
                };
                jobSpeed.myJobSpeedCoeff = () =>
                {
                    return EELevelObject.myCharacterJobSpeedCoeff;
                };
            });
        }
        private void checkForCollectibles(string gameplayMode)
        {
            // Each name is checked independently; found flags are only ever set to 1 and never
            // cleared here.
            for (int i = 0; i < collectibleNames.Count; i++)
            {
                checkForCollectibleSingle(gameplayMode, collectibleNames[i].String);
            }
        }
        private void checkForCollectibleSingle(string gameplayMode, string collectibleName)
        {
            var hasCollectible = GameServices.logicManager.getVariable(Str.create(collectibleName)).getValue() > 0;
            if (hasCollectible)
            {
                GameServices.userProfile.setIntValue(gameplayMode + "_found_" + collectibleName, 1);
            }
        }

        /// <summary>
        /// The hidden-object variable minus the egg entities still labelled in the level; for
        /// example 5 and 2 remaining give 3.
        /// </summary>
        public static int getCollectedEggsCount()
        {
            var allEggs = EntityFinder.findByLabel(easterEggLabel);
            return GameServices.logicManager.getVariableValueAsInt(HermesStrings.str_hiddenObjectVar) - allEggs.Count;
        }
        private int calculateLevelCompletedTimeOut()
        {
            // The delay variable is taken as seconds.
            int time = GameServices.logicManager.getVariableValueAsInt(SystemStrings.str_levelCompletedDelay);
            float startTime = Time.realtimeSinceStartup;
            // The whole seconds between the two reads, truncated by the int cast, are subtracted
            // before the result is converted to milliseconds.
            int workTime = (int)(Time.realtimeSinceStartup - startTime);
            return (time - workTime) * 1000;
        }

        public override bool openPauseMenu()
        {
            if (isCanOpenPauseMenu())
            {
                // The tutorial scripts' enabled state is saved to
                // OptionsWindow.lastTutorialScriptsState and the scripts are switched off while
                // paused; this method does not switch them back on.
                OptionsWindow.lastTutorialScriptsState = ManuscriptEngine.isEnabledScriptsForType(SystemStrings.str_tutorial);
                if (OptionsWindow.lastTutorialScriptsState)
                {
                    ManuscriptEngine.enableScriptsForType(SystemStrings.str_tutorial, false);
                }
                myPauseWindow.showNow();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The pause menu opens only when it exists and is not already shown or showing, and no
        /// tutorial, level start window, comics, dialog or achievement tooltip is active.
        /// </summary>
        private bool isCanOpenPauseMenu()
        {
            if (myPauseWindow != null && !myPauseWindow.isActive() && !myPauseWindow.isShowingNow && !TutorialManager.isTutorialActive() && (HermesLevel.myLevelStartWindow == null || !HermesLevel.myLevelStartWindow.isActive()) && !Comics.isActive && !Dialog.isActive && (myAchieveFoundTooltip == null || !myAchieveFoundTooltip.isActive()))
                return true;

            return false;
        }

        /// <summary>
        /// Bonus faith for improving a level's best stars; for example 3 stars after a saved 1
        /// gives 70, while equal or fewer stars give 0.
        /// </summary>
        private int getAdditionalFaithInGods(int currentStars, int savedStars)
        {
            switch (currentStars)
            {
                case 1:
                    if (savedStars == 0) { return 30; }
                    break;
                case 2:
                    if (savedStars == 0) { return 60; }
                    if (savedStars == 1) { return 30; }
                    break;
                case 3:
                    if (savedStars == 0) { return 100; }
                    if (savedStars == 1) { return 70; }
                    if (savedStars == 2) { return 40; }
                    break;
            }
            return 0;
        }

        public static void startFireworks(bool loop = false)
        {
            // Loop is set on the particle system's main module before playing, so the
            // level-completed sequence can keep it running until it is stopped.
            var main = myRocketParticleSystem.main;
            main.loop = loop;
            myRocketParticleSystem.Play();
            myRocket.setActive(true);
        }

        public static void stopAndHideFireworks()
        {
            myRocketParticleSystem.Stop();
            myRocket.setActive(false);
        }

        /// <summary>
        /// Each call schedules four sounds at delay, delay + 1500, delay + 2250 and delay + 2500
        /// ms; the last two use the same clip.
        /// </summary>
        public void playFireworksSound(int delay)
        {
            GameServices.jobProcessor.processAfterTimeout(delay, delegate
            {
                GameServices.audioManager.playSFXSound("Fireworks1", false, 8, false);
            }, "FireLaunch");
            GameServices.jobProcessor.processAfterTimeout(delay + 1500, delegate
            {
                GameServices.audioManager.playSFXSound("Fireworks2", false, 8, false);
            }, "FireBoom1");
            GameServices.jobProcessor.processAfterTimeout(delay + 2250, delegate
            {
                GameServices.audioManager.playSFXSound("Fireworks3", false, 8, false);
            }, "FireBoom2");
            GameServices.jobProcessor.processAfterTimeout(delay + 2500, delegate
            {
                GameServices.audioManager.playSFXSound("Fireworks3", false, 8, false);
            }, "FireAfter");
        }

        private void createOuterBorders()
        {
            // The holder is persistent, so the borders outlive level changes once created.
            myScreenBordersHolder = BaseObject.createObject<BaseObject>();
            myScreenBordersHolder.name = "ScreenBordersHolder";
            GameServices.registerPersistentObject(myScreenBordersHolder);
            BaseObject screenBorderObjectTop = BaseObject.createObject<BaseObject>();
            screenBorderObjectTop.name = "screenBorderObjectTop";
            // Two 25.6 by 7.4 planes placed at y = 12.8 and y = -12.8 under the holder, each with
            // its own HSBA material.
            MeshUtils.createPlaneMesh(screenBorderObjectTop, 25.6f, 7.4f);
            screenBorderObjectTop.initializeRendererHolder();
            myScreenBordersHolder.addChild(screenBorderObjectTop, new Vector3(0f, 12.8f, 0f), false);
            screenBorderObjectTop.rendererHolder.allocMaterial("top", MaterialUtils.shaderHSBA);
            screenBorderObjectTop.rendererHolder.setHSBA(new Vector4(0f, 0f, -100f, 1f));
            screenBorderObjectTop.rendererHolder.updateShader();
            BaseObject screenBorderObjectBottom = BaseObject.createObject<BaseObject>();
            screenBorderObjectBottom.name = "screenBorderObjectBottom";
            MeshUtils.createPlaneMesh(screenBorderObjectBottom, 25.6f, 7.4f);
            myScreenBordersHolder.addChild(screenBorderObjectBottom, new Vector3(0f, -12.8f, 0f), false);
            screenBorderObjectBottom.initializeRendererHolder();
            screenBorderObjectBottom.rendererHolder.allocMaterial("bottom", MaterialUtils.shaderHSBA);
            screenBorderObjectBottom.rendererHolder.setHSBA(new Vector4(0f, 0f, -100f, 1f));
            screenBorderObjectBottom.rendererHolder.updateShader();
        }

        public void setOuterBordersVisible(bool isVisible)
        {
            if (myScreenBordersHolder != null)
            {
                myScreenBordersHolder.setActive(isVisible);
            }
        }

        /// <summary>
        /// Opens with a fog screen and the default tween factory, and returns the window to the
        /// caller.
        /// </summary>
        public static AuthorsWindow openAuthorsWindow()
        {
            return GameServices.windowManager.openWindowWithFog<AuthorsWindow>(str_DataWindows_authors, ni.ui.WindowType.System, TweenFactoryProvider.getTweenFabric);
        }

        public static void openChangePlayerWindow()
        {
            GameServices.windowManager.openWindowWithFog<ChangePlayerWindow>(str_DataWindows_changePlayerWindow, ni.ui.WindowType.System, null);
        }

        /// <summary>
        /// Adds 20000 to the current faith amount and saves the profile at once under the current
        /// mode's global faith key.
        /// </summary>
        public override void addGlobalResource()
        {
            Str currentGameplayMode = GameServices.getGameState();
            int currentAmount = HermesLogicHelper.getFaithInGodsAmount(null);
            GameServices.userProfile.setIntValue(currentGameplayMode + "_GLOBAL_FAITH_IN_GODS", currentAmount + 20000);
            GameServices.userProfile.save(false);
        }

        private void registerWindowFabrics()
        {
            // Both main menus share one factory type, and all three map windows share
            // HermesMapWindowFabric.
            GameServices.windowManager.registerWindowFabric(str_DataWindows_mainMenuStandard, new MainMenuWindowFabric());
            GameServices.windowManager.registerWindowFabric(str_DataWindows_mainMenuCollector, new MainMenuWindowFabric());
            GameServices.windowManager.registerWindowFabric(str_DataWindows_map, new HermesMapWindowFabric());
            GameServices.windowManager.registerWindowFabric(str_DataWindows_mapExtra, new HermesMapWindowFabric());
            GameServices.windowManager.registerWindowFabric(str_DataWindows_debugMap, new HermesMapWindowFabric());
            GameServices.windowManager.registerWindowFabric(str_DataWindows_MessageGodBox, new MessageBoxFabric());
        }

        private void registerManuscriptFabrics()
        {
            Manuscript.addFactoryClass(new OpenFaceTutorialBox());
        }

        public override void onSetupEnumerations()
        {
        }

        /// <summary>
        /// Each frame, when 21:9 support is enabled and not in action mode, the camera is adjusted
        /// between 21:9 and 4:3 with a 5.4 size value.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (AppConfig.isAspectRatio_21x9Support() && !GameServices.isActionModeType())
            {
                CameraUtils.adjustBetween_21x9_And_4x3(GameServices.getCamera(), 5.4f);
            }
        }

        protected override void onChangePlayerHandler(ChangePlayerEvent evt)
        {
            // Runs before the base handler and only restamps the update time of pending upgrades,
            // without subtracting elapsed time.
            updateShopBuildingStatus(false);
            base.onChangePlayerHandler(evt);

            // A failure to initialize achievements is registered and not rethrown, so the shop is
            // still initialized for the new player.
            try
            {
                AchieveManager.initialize();
            }
            catch (Exception e)
            {
                GameServices.errorManager.registerException(e, "");
            }
            initializeShop();
        }

        void onMainMenuLoaded(UIWindowBaseObject windowObject)
        {
            // Loading runs only when the profile is not already valid.
            if (!GameServices.userProfile.isValid())
            {
                try
                {
                    GameServices.userProfile.loadUserProfile();
                }
                catch (Exception)
                {
                    // On a load failure the profile falls back to defaults and an info window
                    // explains the error; the player change waits until that window closes.
                    GameServices.userProfile.initAsDefaultValues();
                    InfoWindow infoWindow = GameServices.windowManager.openWindowWithFog<InfoWindow>(str_DataWindows_infoWindow, ni.ui.WindowType.System, null);
                    infoWindow.setInfoText("%USER_PROFILES_INFO_FILE_ERROR%");
                    infoWindow.setClosedDelegate(delegate
                    {
                        // Deferred with a zero timeout so the player change runs as its own job
                        // after the window's close handling.
                        GameServices.jobProcessor.processAfterTimeout(0, delegate
                        {
                            tryToChangePlayer(GameServices.userProfile.getPlayerName(), onPlayerChangedFirstTime);
                            ((MainMenuWindow)windowObject).setUserName(GameServices.userProfile.getUserName());
                        }, "SetOrCreatePlayerJob");
                    });
                    // Returns before the camera filter is loaded on this path.
                    return;
                }
            }

            // The window is cast to MainMenuWindow; only the two main-menu paths reach this
            // method.
            tryToChangePlayer(GameServices.userProfile.getPlayerName(), onPlayerChangedFirstTime);
            ((MainMenuWindow)windowObject).setUserName(GameServices.userProfile.getUserName());
            loadCameraFilterIfNecessary();
        }

        private void onPlayerChangedFirstTime()
        {
        }

        protected override void onLevelLoadedHandler(LevelLoadedEvent anEvent)
        {
            base.onLevelLoadedHandler(anEvent);
            // Outside action mode the level fades in with the same tween length as loaded windows.
            if (!GameServices.isActionModeType())
            {
                GameServices.levelManager.createUnshadingTween(0.5f);
            }
        }

        protected override void onLevelUnLoadedHandler(LevelUnLoadedEvent anEvent)
        {
            base.onLevelUnLoadedHandler(anEvent);
            // The HUD is hidden whenever a level is unloaded.
            showUI(false);
        }

        /// <summary>
        /// Every constant lookup from the base class is answered from GameSettings by key.
        /// </summary>
        public override int getIntSourceConstant(string key)
        {
            return GameSettings.LookupInt(key);
        }

        public override float getFloatSourceConstant(string key)
        {
            return GameSettings.LookupFloat(key);
        }

        public override bool getBoolSourceConstant(string key)
        {
            return GameSettings.LookupBool(key);
        }

        public override Str getStrSourceConstant(string key)
        {
            return GameSettings.LookupString(key);
        }

        public override BaseDialogWindow createDialogWindow()
        {
            // Dialogs open as popups with the popup tween factory.
            return GameServices.windowManager.openWindow<HermesDialogWindow>(str_DataWindows_DialogScreen, ni.ui.WindowType.Popup, TweenFactoryProvider.getPopupTweenFabric, false);
        }

        protected override void onSetGameplayModeHandler(SetGameplayModeEvent evt)
        {
            base.onSetGameplayModeHandler(evt);
            // Shop levels are reloaded for the newly selected gameplay mode.
            initializeShop();
        }

        private void onBindFeature(EntityBase entity, FeatureBase feature)
        {
            GameObjectDescriptor entityEx = (GameObjectDescriptor)entity;
            Str featureName = feature.getName();
            // Only the auto-production and item-production features are rescaled.
            if (featureName == SystemStrings.str_autoproduction || featureName == SystemStrings.str_itemProduction)
            {
                float productionCoeff = GameplayCoefficientsManager.getProductionTimeCoefficient(EntityUtils.getRole(entityEx));
                // A non-positive coefficient leaves the timer as it is; otherwise the base time is
                // scaled, so 20 seconds with 0.8 becomes 16.
                if (productionCoeff > 0)
                {
                    TimerTween timerTween = EntityUtils.getTimerTween(entityEx, feature);
                    if (timerTween != null)
                    {
                        float currentTime = timerTween.getBaseTime();
                        timerTween.setTime(currentTime * productionCoeff);
                    }
                }
            }
        }

        void onBindEntity(GameObjectDescriptor entity)
        {
            Str role = EntityUtils.getRole(entity);
            // Entities without a work feature are skipped; the role is captured at bind time for
            // the cost coefficient.
            ActorWorkFeature workFeature = EntityUtils.getActorWorkFeature(entity);
            if (workFeature != null)
            {
                workFeature.myCostFilterDelegate = (List<CalcVarBase> baseCost) => {
                    return getCorrectedCostList(baseCost, GameplayCoefficientsManager.getCostCoefficient(role));
                };
            }
        }

        void onUnbindEntity(GameObjectDescriptor entity)
        {
        }

        /// <summary>
        /// Scales costs by the role's coefficient; resources tagged special.resource keep their
        /// rounded value.
        /// </summary>
        private List<CalcVarBase> getCorrectedCostList(List<CalcVarBase> baseCost, float multiplier)
        {
            // A multiplier of exactly 1 returns the same list instance rather than a copy.
            if (multiplier == 1f)
            {
                return baseCost;
            }
            List<CalcVarBase> resultCost = new List<CalcVarBase>(baseCost.Count);
            LogicManager lm = GameServices.logicManager;
            for (int i = 0; i < baseCost.Count; i++)
            {
                Str varName = baseCost[i].getName();
                int resultValue;
                if (lm.isVariableTagged(varName, Str.create("special.resource")))
                {
                    resultValue = Mathf.RoundToInt(baseCost[i].getValue());  // resources
                }
                else
                {
                    // Mathf.RoundToInt rounds halves to the even number, so 10 times 1.25 gives 12
                    // and 15 times 1.3 gives 20.
                    resultValue = Mathf.RoundToInt(baseCost[i].getValue() * multiplier);
                }
                resultCost.Add(new CalcVarInt(varName, resultValue));
            }
            return resultCost;
        }

        /// <summary>
        /// Requires a valid profile; otherwise the cached levels are left as they were.
        /// </summary>
        private void initializeShop()
        {
            if (GameServices.userProfile.isValid())
            {
                foreach (Str buildingName in myShopBuildingNames)
                {
                    // The key joins the mode string and the building name with no separator,
                    // followed by _LEVEL.
                    int status = GameServices.userProfile.getIntValue(GameServices.getGameState().String + buildingName.String + "_LEVEL");
                    myShopBuildingsLevels.atPut(buildingName, status);
                }
            }
        }

        public static int getSumOfBuildingLevels()
        {
            int sum = 0;
            // Sums the levels cached for the current mode; entries that are not key-value pairs
            // are skipped.
            foreach (var item in myShopBuildingsLevels)
            {
                var pair = item as KeyedStore<Str, int>.Entry;
                if (pair != null)
                {
                    sum += pair.Value;
                }
            }
            return sum;
        }

        /// <summary>
        /// Buildings that are not cached report level 0.
        /// </summary>
        public static int getShopBuildingLevel(Str buildingName)
        {
            if (myShopBuildingsLevels.containsKey(buildingName))
            {
                return myShopBuildingsLevels.at(buildingName);
            }
            return 0;
        }

        /// <summary>
        /// The next deal is the cached level plus one, for example level 2 of questbuilding7 gives
        /// questbuilding7_3; an uncached building gives the _1 deal.
        /// </summary>
        public static Str getShopBuildingNextDealName(Str buildingName)
        {
            if (myShopBuildingsLevels.containsKey(buildingName))
            {
                return Str.create(buildingName.String + "_" + (myShopBuildingsLevels.at(buildingName) + 1).ToString());
            }
            return Str.create(buildingName.String + "_1");
        }

        /// <summary>
        /// Walks every gameplay mode, not only the current one, and advances pending upgrade timers
        /// with elapsed game time.
        /// </summary>
        private void updateShopBuildingStatus(bool changeRemaining = true)
        {
            for (int i = 0; i < GameServices.getGameStatesCount(); i++)
            {
                Str gameMode = GameServices.getGameStateByIndex(i);
                foreach (Str buildingName in myShopBuildingNames)
                {
                    // A missing key yields -1, so only a positive remaining time means an upgrade
                    // is pending.
                    float wholeRemainingTime = GameServices.userProfile.getFloat(gameMode.String + buildingName.String + "_REMAINING_TIME", -1f);
                    if (wholeRemainingTime > 0)
                    {
                        if (changeRemaining)
                        {
                            float lastUpdatedtime = GameServices.userProfile.getFloat(gameMode.String + buildingName.String + "_UPDATE_TIME", -1f);
                            // For example remaining 300, last update 1000 and now 1200 leave 100;
                            // now 1400 would give -100 and finish the upgrade.
                            float gameTimeDif = GameTimer.getTotalGameTime(false) - lastUpdatedtime;
                            float newRemainingTime = wholeRemainingTime - gameTimeDif;
                            if (newRemainingTime < 0)
                            {
                                finishShopBuildingUpgrade(gameMode, buildingName);
                            }
                            else
                            {
                                GameServices.userProfile.setFloat(gameMode.String + buildingName.String + "_UPDATE_TIME", GameTimer.getTotalGameTime(false));
                                GameServices.userProfile.setFloat(gameMode.String + buildingName.String + "_REMAINING_TIME", newRemainingTime);
                            }
                        }
                        else
                        {
                            // Without changeRemaining only the timestamp moves to now, so the time
                            // since the last update is not counted against the upgrade.
                            GameServices.userProfile.setFloat(gameMode.String + buildingName.String + "_UPDATE_TIME", GameTimer.getTotalGameTime(false));
                        }
                    }
                }
            }
        }

        public static void finishShopBuildingUpgrade(Str gameMode, Str buildingName)
        {
            String key = gameMode.String + buildingName.String + "_REMAINING_TIME";
            // The remaining-time key marks a pending upgrade; once it is removed, further calls
            // for the same building do nothing.
            if (GameServices.userProfile.hasValue(key))
            {
                GameServices.userProfile.removeValue(gameMode.String + buildingName.String + "_UPDATE_TIME");
                GameServices.userProfile.removeValue(key);
                // The deal applied is named from this mode's saved level plus one, for example
                // questbuilding6_1 when the level is 0. Only the current mode's levels are held
                // in memory.
                int level = GameServices.userProfile.getIntValue(gameMode.String + buildingName.String + "_LEVEL") + 1;
                ShopManager.getShopItem(Str.create(buildingName.String + "_" + level.ToString())).applyModifiers();
                // The cache holds only the current mode, so other modes are updated in the profile
                // alone.
                if (gameMode == GameServices.getGameState())
                {
                    myShopBuildingsLevels.put(buildingName, level);
                }
                GameServices.userProfile.setIntValue(gameMode.String + buildingName.String + "_LEVEL", level);
            }
        }

        public override LevelInfoPopup createLevelInfoPopup()
        {
            return BaseObject.createObject<HermesLevelInfoPopup>();
        }

        public override void addGameplayResources()
        {
            base.addGameplayResources();
            // Adds 100 kill power after the base resources are set up.
            GameServices.logicManager.getVariable(HermesStrings.str_killPower).inc(100);
        }
    }

}
