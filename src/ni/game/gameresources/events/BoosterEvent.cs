/*
 * An event naming a booster, with isStarted and isBoosterUsed flags that are true unless given;
 * check tests whether the booster name equals a given Str.
 */
using ni.events;
using ni.utils.str;

namespace ni.game.gameresources.events
{
    public class BoosterEvent : AbstractEvent
    {
        public readonly Str boosterName = Str.Empty;
        public bool isStarted;
        public bool isBoosterUsed;

        public BoosterEvent(Str boosterName, bool isStarted = true, bool isBoosterUsed = true)
        {
            this.boosterName = boosterName;
            this.isStarted = isStarted;
            this.isBoosterUsed = isBoosterUsed;
        }

        public bool check(Str action)
        {
            return boosterName == action;
        }
    }
}
