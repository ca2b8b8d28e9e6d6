namespace ni.game.logic
{
	/// <summary>
	/// Game time in seconds: the total the profile has played and the time of the level being
	/// played.
	/// </summary>
	public static class GameTimer
	{
		private static float myTotalGameTime;
		private static float myLevelTime;
		private static bool myIsLevelTimeRunning;

		public static float getTotalGameTime(bool flag)
		{
			return myTotalGameTime;
		}

		public static void setTotalGameTime(float time)
		{
			myTotalGameTime = time;
		}

		public static float getLevelTime()
		{
			return myLevelTime;
		}

		public static bool isLevelTimeRunning()
		{
			return myIsLevelTimeRunning;
		}

		/// <summary>
		/// A level starts its time from 0; stopping it keeps the time reached.
		/// </summary>
		public static void startLevelTime(bool start)
		{
			if (start)
			{
				myLevelTime = 0;
			}
			myIsLevelTimeRunning = start;
		}

		public static void showGameTime(bool show)
		{
		}

		public static void update(float seconds)
		{
			myTotalGameTime += seconds;
			if (myIsLevelTimeRunning)
			{
				myLevelTime += seconds;
			}
		}
	}
}
