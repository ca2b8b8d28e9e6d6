using App.Config;
using ni.core;

namespace ni.game.logic
{
	/// <summary>
	/// The player's progress on the map being played, read from the profile: a level is passed
	/// once it has stars in the current game state. The extra map holds levels 101 on.
	/// </summary>
	public static class LogicHelper
	{
		public static bool isExtraMode()
		{
			return GameServices.userProfile.getString(SystemStrings.str_lastMapEntered.String) == BaseBootManager.str_DataWindows_mapExtra;
		}

		public static int getPassedLevelsCount()
		{
			int count = 0;
			for (int level = getFirstLevel(); level <= getLastLevel(); level++)
			{
				count += isLevelPassed(level) ? 1 : 0;
			}
			return count;
		}

		/// <summary>
		/// One past the last level when all are passed.
		/// </summary>
		public static int getFirstNotPassedLevel()
		{
			int level = getFirstLevel();
			while (level <= getLastLevel() && isLevelPassed(level))
			{
				level++;
			}
			return level;
		}

		/// <summary>
		/// The first level not passed, or the last level when all are.
		/// </summary>
		public static int getLevelToPlay()
		{
			return System.Math.Min(getFirstNotPassedLevel(), getLastLevel());
		}

		/// <summary>
		/// Keeps the level's best (shortest) time.
		/// </summary>
		public static void writeLevelInfoToProfile(string gameplayMode, int levelNum, int levelTime)
		{
			string key = gameplayMode + "_TIME_LEVEL_" + levelNum;
			int bestTime = GameServices.userProfile.getIntValue(key);
			if (bestTime == 0 || levelTime < bestTime)
			{
				GameServices.userProfile.setIntValue(key, levelTime);
			}
		}

		private static bool isLevelPassed(int level)
		{
			return GameServices.userProfile.getIntValue(GameServices.getGameState().String + "_STARS_LEVEL_" + level) > 0;
		}

		private static int getFirstLevel()
		{
			return isExtraMode() ? 101 : 1;
		}

		private static int getLastLevel()
		{
			return isExtraMode() ? 100 + AppConfig.getExtraLevelsCount() : AppConfig.getLevelsCount();
		}
	}
}
