using System.Collections.Generic;
using ni.animation;
using ni.animation.mesh;
using ni.game.based;
using UnityEngine;

namespace ni.ui
{
	/// <summary>
	/// The game's tweens: windows and popups appear over a short time, animated buttons cycle
	/// their frames, objects slide.
	/// </summary>
	public static class TweenFactoryProvider
	{
		private const int ANIMATION_FRAMES = 8;

		public static object getTweenFabric(BaseObject window)
		{
			return startTween(new Tween(0.3f, progress => { }));
		}

		public static object getPopupTweenFabric(BaseObject window)
		{
			return startTween(new Tween(0.2f, progress => { }));
		}

		/// <summary>
		/// Cycles the animator's frames once a second, started.
		/// </summary>
		public static Tween getTween(MeshAnimator animator, bool flag)
		{
			Tween tween = new Tween(1f, progress => animator.myFrame = (int)(progress * (ANIMATION_FRAMES - 1)), true);
			tween.start();
			return tween;
		}

		/// <summary>
		/// Slides the target from where it is when made to the position; start it to run.
		/// </summary>
		public static Tween MoveTo(Transform target, Vector3 to, bool flag, float duration)
		{
			Vector3 from = target.position;
			return new Tween(duration, progress => target.position = from + (to - from) * progress);
		}

		private static Tween startTween(Tween tween)
		{
			tween.start();
			TweenUtils.addTween(tween);
			return tween;
		}
	}

	/// <summary>
	/// The tweens that run each frame.
	/// </summary>
	public static class TweenUtils
	{
		private static readonly List<Tween> myTweens = new List<Tween>();

		public static void addTween(Tween tween)
		{
			myTweens.Add(tween);
		}

		public static bool isWorking(Tween tween)
		{
			return tween != null && tween.isWorking();
		}

		/// <summary>
		/// Advances the running tweens; the ended ones are dropped.
		/// </summary>
		public static void update(float seconds)
		{
			foreach (Tween tween in myTweens.ToArray())
			{
				tween.update(seconds);
			}
			myTweens.RemoveAll(tween => !tween.isWorking());
		}
	}
}
