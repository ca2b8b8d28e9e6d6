/*
 * An event carrying the GameObjectDescriptor passed in as the building.
 */
using ni.events;
using Support;

namespace ni.game.gameresources.events
{
	public class ProducedItemRemovedEvent : AbstractEvent
	{
		public GameObjectDescriptor myBuilding;

		public ProducedItemRemovedEvent(GameObjectDescriptor building)
		{
			myBuilding = building;
		}
	}
}
