/*
 * An event carrying a booster name, Str.Empty unless set, and a group number.
 */
using ni.events;
using ni.utils.str;

namespace ni.game.gameresources.events {
	public class BoosterAddEvent : AbstractEvent
	{
		public Str boosterName = Str.Empty;

		public int group;

		public BoosterAddEvent(Str boosterName, int group)
		{
			this.boosterName = boosterName;
			this.group = group;
		}
	}
}
