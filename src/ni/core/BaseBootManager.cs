using System;
using System.Collections.Generic;
using App.Config;
using Events;
using ni.animation;
using ni.game.achievements;
using ni.game.based;
using ni.game.briefings;
using ni.game.gameresources;
using ni.game.logic;
using ni.game.logic.events;
using ni.game.logic.savegame;
using ni.serialization;
using ni.ui;
using ni.utils.str;
using Support;
using UnityEngine;

namespace ni.core
{
	/// <summary>
	/// The object the engine starts the game with. Start creates the services and the game's
	/// resources (Config/gameResources), lets the game register what it brings, then runs the
	/// queued loading jobs in order; the last of them, started(), opens the main menu. Each frame,
	/// Update advances game time, the timed jobs, the tweens, the entities and the open windows.
	/// </summary>
	public class BaseBootManager : MonoBehaviour
	{
		public static Str str_DataWindows_map = Str.create("Data/Windows/map");
		public static Str str_DataWindows_mapExtra = Str.create("Data/Windows/mapExtra");
		public static Str str_DataWindows_debugMap = Str.create("Data/Windows/debugMap");
		public static Str str_DataWindows_DialogScreen = Str.create("Data/Windows/DialogScreen");
		private static readonly Str str_mainMenuStandard = Str.create("Data/Windows/mainMenuStandard");
		private static readonly Str str_mainMenuCollector = Str.create("Data/Windows/mainMenuCollector");
		private static readonly Str str_gameResources = Str.create("Config/gameResources");

		private readonly List<Action> myLoadingJobs = new List<Action>();
		private int myLastLevel;

		public virtual int maxWorkerIconsToShow
		{
			get { return 0; }
		}

		public virtual Str particleTexture
		{
			get { return Str.Empty; }
		}

		public virtual void Start()
		{
			GameServices.createServices(this);
			JsonSerializer.Array resources = JsonSerializer.createFromTextFile(str_gameResources).getArray("resources");
			for (int i = 0; i < resources.size(); i++)
			{
				GameResource resource = new GameResource();
				resource.unSerialize(resources.getItem(i));
			}
			onProcessDataModel(createDataModel());

			GameServices.eventRouter.registerListener<LevelLoadedEvent>(evt => onLevelLoadedHandler(evt));
			GameServices.eventRouter.registerListener<LevelUnLoadedEvent>(evt => onLevelUnLoadedHandler(evt));
			GameServices.eventRouter.registerListener<ChangePlayerEvent>(evt => onChangePlayerHandler(evt));
			GameServices.eventRouter.registerListener<SetGameplayModeEvent>(evt => onSetGameplayModeHandler(evt));
			GameServices.levelManager.setLevelObjectType(getLevelType());

			onStartBeginProcess();
			onSetupEnumerations();
			onStartEndProcess();
			for (int i = 0; i < myLoadingJobs.Count; i++)
			{
				myLoadingJobs[i]();
			}
			myLoadingJobs.Clear();
		}

		public virtual void Update()
		{
			float seconds = Time.deltaTime;
			GameTimer.update(seconds);
			GameServices.jobProcessor.update(seconds * 1000);
			GameServices.gameplayProcessor.update(seconds * 1000);
			TweenUtils.update(seconds);
			GameServices.entityEngine.update();
			foreach (UIWindowBaseObject window in GameServices.windowManager.getWindows().ToArray())
			{
				if (window.isAlive() && window.isActive())
				{
					window.update();
				}
			}
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				openPauseMenu();
			}
		}

		/// <summary>
		/// The engine's last call: the profile is saved.
		/// </summary>
		public virtual void OnApplicationQuit()
		{
			GameServices.userProfile.save(false);
		}

		protected void addLoadingJob(Action job)
		{
			myLoadingJobs.Add(job);
		}

		/// <summary>
		/// Opens the main menu: the collector one in the collector version.
		/// </summary>
		protected void started()
		{
			GameServices.levelManager.loadLevelOrWindow(AppConfig.isVersionCollector() ? str_mainMenuCollector : str_mainMenuStandard);
		}

		protected virtual DataModel createDataModel()
		{
			return new DataModel();
		}

		protected virtual void onProcessDataModel(DataModel model)
		{
		}

		protected virtual void onStartBeginProcess()
		{
		}

		public virtual void onSetupEnumerations()
		{
		}

		protected virtual void onStartEndProcess()
		{
		}

		protected virtual Type getLevelType()
		{
			return typeof(LevelObject);
		}

		public virtual Type getTutorialWindowClass()
		{
			return null;
		}

		public virtual BaseDialogWindow createDialogWindow()
		{
			return GameServices.windowManager.openWindow<BaseDialogWindow>(str_DataWindows_DialogScreen, WindowType.Popup, null, false);
		}

		public virtual LevelInfoPopup createLevelInfoPopup()
		{
			return BaseObject.createObject<LevelInfoPopup>();
		}

		/// <summary>
		/// A loaded level shows the game's interface and counts towards the achievements of its
		/// number.
		/// </summary>
		protected virtual void onLevelLoadedHandler(LevelLoadedEvent anEvent)
		{
			showUI(true);
			AchieveManager.startListen(anEvent.myLevel.getLevelNum());
		}

		protected virtual void onLevelUnLoadedHandler(LevelUnLoadedEvent anEvent)
		{
			AchieveManager.stopListen();
		}

		protected virtual void onChangePlayerHandler(ChangePlayerEvent evt)
		{
			GameServices.userProfile.setCurrentPlayer(evt.index);
		}

		protected virtual void onSetGameplayModeHandler(SetGameplayModeEvent evt)
		{
			GameServices.setGameState(evt.myIndex);
		}

		/// <summary>
		/// Chooses the player of that name, new or known, saves the profile, then calls back.
		/// </summary>
		protected void tryToChangePlayer(string playerName, Action onChanged)
		{
			int index = GameServices.userProfile.findOrAddPlayer(playerName);
			GameServices.eventRouter.fireEvent(new ChangePlayerEvent(index));
			GameServices.userProfile.save(false);
			onChanged();
		}

		public void playLevel(string levelId)
		{
			myLastLevel = int.Parse(levelId);
			GameServices.levelManager.loadLevelOrWindow(Str.create("Data/Levels/level" + levelId));
		}

		protected void replayLevel()
		{
			playLevel(myLastLevel.ToString());
		}

		protected void playNextLevel()
		{
			playLevel((myLastLevel + 1).ToString());
		}

		/// <summary>
		/// Shows the briefing's dialog, then calls back once it is over.
		/// </summary>
		protected void loadAndRunBriefing(Str briefingName, Action onComplete)
		{
			new Dialog(briefingName).run(createDialogWindow(), onComplete);
		}

		/// <summary>
		/// Shows the window that follows a level, if it has one, and calls back once it closes.
		/// </summary>
		protected void processAfterword(Str windowName, Action onComplete)
		{
			if (Str.isNullOrEmpty(windowName))
			{
				onComplete();
				return;
			}
			GameServices.windowManager.openWindowWithFog<UIWindowBaseObject>(windowName, WindowType.System, null).addDestroyHandler(() => onComplete());
		}

		/// <summary>
		/// The camera filter belongs to the renderer; the game loads none.
		/// </summary>
		protected void loadCameraFilterIfNecessary()
		{
		}

		protected void bindHandler(GameObjectDescriptor entity)
		{
			GameServices.entityEngine.addEntity(entity);
		}

		protected void unbindHandler(GameObjectDescriptor entity)
		{
			GameServices.entityEngine.removeEntity(entity);
		}

		public virtual bool openPauseMenu()
		{
			return false;
		}

		public virtual void showUI(bool isShow)
		{
		}

		public virtual void toggleShowUI()
		{
		}

		public virtual void addGlobalResource()
		{
		}

		public virtual void addGameplayResources()
		{
		}

		public virtual int getIntSourceConstant(string key)
		{
			return 0;
		}

		public virtual float getFloatSourceConstant(string key)
		{
			return 0;
		}

		public virtual bool getBoolSourceConstant(string key)
		{
			return false;
		}

		public virtual Str getStrSourceConstant(string key)
		{
			return null;
		}
	}
}
