/*
 * An event carrying a resource name and a float amount, with no producer field, unlike
 * ResourceProducedEvent.
 */
using ni.events;
using ni.utils.str;

namespace ni.game.gameresources.events
{
    public class ResourceSetEvent : AbstractEvent
    {
        public Str RESOURCE_NAME;
        public float AMOUNT;

        public ResourceSetEvent(Str resourceName, float amount)
        {
            RESOURCE_NAME = resourceName;
            AMOUNT = amount;
        }
    }
}
