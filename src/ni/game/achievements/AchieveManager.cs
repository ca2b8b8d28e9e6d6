/*
 * Static registry for achievements: loads definitions from a JSON config, creates a listener
 * holder for each target variable of each achievement, and queues completed achievements for
 * display. startListen and stopListen set the level number and flag that the holders check before
 * recording progress. Completing an achievement stores the state in the user profile, enqueues the
 * achievement and fires an ActionEvent named "showAchieveWindow"; getAchieveToShow then hands them
 * out in completion order.
 */
using System.Collections.Generic;
using App.Config;
using ni.game.gameresources.events;
using ni.serialization;
using ni.utils.str;

namespace ni.game.achievements {
	public static class AchieveManager
	{
		private static OrderedMap<int, Achieve> _achievements = new OrderedMap<int, Achieve>(false, "");
		
		private static List<AchieveListenerHolder> _holders = new List<AchieveListenerHolder>();

		private static Queue<Achieve> _showAchievesQueue = new Queue<Achieve>();

		private static readonly string _strConfigAchievements = "Assets/DontCommit/Resources/Common/Config/Achievements.txt";
		private static readonly Str _achievementsShortPath = Str.create("Config/Achievements");

		public static Achieve getAchieveToShow()
		{
			if (_showAchievesQueue.Count > 0)
			{
				return _showAchievesQueue.Dequeue();
			}
			
			// An empty queue logs an error and returns null; isShowQueueEmpty lets callers avoid
			// that.
			GameServices.getLogger(LogLevel.error)?.log("red", "Queue to show is empty!");
			return null;
		}

		public static bool isShowQueueEmpty()
		{
			return _showAchievesQueue.Count == 0;
		}

		/// <summary>
		/// Order matters: createListeners reads _achievements, so it runs after reloadAchieves.
		/// </summary>
		public static void initialize()
		{
			reloadAchieves();
			createListeners();
		}

		private static void createListeners()
		{
			// Destroys earlier holders first so a repeated initialize does not leave old value
			// listeners attached to the counter variables.
			for (int i = 0; i < _holders.Count; i++)
			{
				_holders[i].destroy();
			}
			
			_holders.Clear();
			
			for (int i = 0; i < _achievements.Count(); i++)
			{
				Achieve achieve = _achievements.GetValueAt(i);
				IReadOnlyList<Str> targetValueNames = achieve.getTargetVariableNames();

				foreach (Str varName in targetValueNames)
				{
					AchieveListenerHolder holder = new AchieveListenerHolder(varName, achieve);
					_holders.Add(holder);
				}
			}
		}

		private static void reloadAchieves()
		{
			// A new map replaces the old one, so when achievements are off or no config is found
			// the registry ends up empty.
			_achievements = new OrderedMap<int, Achieve>(false, "");

			if (AppConfig.isAchievementsOn())
			{
				// Tries the full asset path first and falls back to the short text-file path when
				// that returns null.
				JsonSerializer serializer = JsonSerializer.create(_strConfigAchievements, true);

				if (serializer == null)
				{
					serializer = JsonSerializer.createFromTextFile(_achievementsShortPath);
				}

				if (serializer != null)
				{
					JsonSerializer.Array achievementsArray = serializer.getArray("achievements");

					if (achievementsArray != null)
					{
						for (int i = 0; i < achievementsArray.size(); i++)
						{
							JsonSerializer achieveSerializer = achievementsArray.getItem(i);
							Achieve achieve = new Achieve(GameServices.logicManager);
							
							achieve.unSerialize(achieveSerializer);

							// Collector achievements are kept only when AppConfig.isVersionCollector() is true.
							if (!achieve.IsCollector || AppConfig.isVersionCollector())
							{
								_achievements.Put(achieve.getId(), achieve);
							}
						}
					}
				}
			}
		}

		public static int getAchievesCount()
		{
			return _achievements.Count();
		}

		public static OrderedMap<int, Achieve> getAchievements()
		{
			return _achievements;
		}

		public static int getCompletedAchievesCount()
		{
			int count = 0;

			for (int i = 0; i < _achievements.Count(); i++)
			{
				if (_achievements.GetValueAt(i).isCompleted())
				{
					count++;
				}
			}

			return count;
		}

		public static void setAchieveCompleted(Achieve achieve, bool isCompleted)
		{
			GameServices.userProfile.setAchievementCompleted(achieve.getId(), isCompleted);

			// Passing false only updates the profile; nothing is queued or fired.
			if (isCompleted)
			{
				_showAchievesQueue.Enqueue(achieve);
				GameServices.eventRouter.fireEvent(new ActionEvent("showAchieveWindow"));
			}
		}

		public static void startListen(int levelNum)
		{
			IsListening = true;
			CurrentLevelNum = levelNum;
		}

		public static void stopListen()
		{
			IsListening = false;
			// -1 is the not-on-a-level value that AchieveListenerHolder rejects before recording
			// anything.
			CurrentLevelNum = -1;
		}

		public static float getCollectedVarValueForAchieve(int achieveId, Str varName)
		{
			Achievement dataContainer = GameServices.userProfile.getAchievement(achieveId);

			if (dataContainer == null)
			{
				return 0;
			}

			return dataContainer.GetCurrentSum(varName);
		}

		public static bool IsListening = false;

		public static int CurrentLevelNum = -1;
	}
}
