using System;

namespace ni.animation
{
	/// <summary>
	/// Runs a change over a duration once started: each update hands its progress, 0 to 1 (1 to 0
	/// when set backward), to the change. A looped tween starts over when it ends.
	/// </summary>
	public class Tween
	{
		private readonly float myDuration;
		private readonly Action<float> myApply;
		private readonly bool myIsLooped;
		private float myTime;
		private bool myIsForward = true;
		private bool myIsStarted;
		private bool myIsDestroyed;

		public Tween(float duration, Action<float> apply, bool isLooped = false)
		{
			myDuration = duration;
			myApply = apply;
			myIsLooped = isLooped;
		}

		public void start()
		{
			myIsStarted = true;
		}

		public void setForward(bool forward)
		{
			myIsForward = forward;
		}

		public void destroy(bool flag)
		{
			myIsDestroyed = true;
		}

		public bool isWorking()
		{
			return myIsStarted && !myIsDestroyed && (myIsLooped || myTime < myDuration);
		}

		public void update(float seconds)
		{
			if (!isWorking())
			{
				return;
			}
			myTime += seconds;
			if (myTime >= myDuration)
			{
				myTime = myIsLooped ? myTime % myDuration : myDuration;
			}
			float progress = myDuration <= 0 ? 1 : myTime / myDuration;
			myApply(myIsForward ? progress : 1 - progress);
		}
	}
}
