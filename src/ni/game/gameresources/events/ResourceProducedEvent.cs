/*
 * An event carrying a resource name, a float amount and an optional producer object that stays
 * null when none is passed.
 */
using ni.events;
using ni.game.based;
using ni.utils.str;

namespace ni.game.gameresources.events
{
    public class ResourceProducedEvent : AbstractEvent
    {
        public Str RESOURCE_NAME;
        public BaseObject RESOURCE_PRODUCER = null;
        public float AMOUNT;

        public ResourceProducedEvent(Str resourceName, float amount, BaseObject producer = null)
        {
            RESOURCE_NAME = resourceName;
            RESOURCE_PRODUCER = producer;
            AMOUNT = amount;
        }
    }
}
