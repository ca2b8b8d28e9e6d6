namespace ni.game.logic
{
	/// <summary>
	/// The timer of a timed feature: the time it was loaded with and the time it takes now.
	/// </summary>
	public class TimerTween
	{
		private readonly float myBaseTime;
		private float myTime;

		public TimerTween(float baseTime)
		{
			myBaseTime = baseTime;
			myTime = baseTime;
		}

		public float getBaseTime()
		{
			return myBaseTime;
		}

		public float getTime()
		{
			return myTime;
		}

		public void setTime(float time)
		{
			myTime = time;
		}
	}
}
